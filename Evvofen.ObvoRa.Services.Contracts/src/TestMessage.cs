/*
 * Test contracts for type-hinted serialization: a base message with two derived forms, one of
 * which holds an abstract property object. TestProperty repeats the type-name stamping of
 * JsonSerializableDTO, so a nested property also writes its runtime type name. The KnownType
 * attributes let the serializer accept the derived types where the base is declared.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    [KnownType(typeof(DerivedTestMessage))]
    [KnownType(typeof(DerivedTestMessage2))]
    public class TestMessage : JsonSerializableDTO
    {
        [DataMember]
        public int TestProperty1 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/")]
    public class DerivedTestMessage : TestMessage
    {
        [DataMember]
        public int TestProperty2 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/")]
    public class DerivedTestMessage2 : TestMessage
    {
        [DataMember]
        public TestProperty TestProperty2 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/")]
    [KnownType(typeof(DerivedTestProperty))]
    public abstract class TestProperty
    {
        /// <summary>
        /// Follows the same rule as the DTO base: the value is taken from GetType(), so a
        /// DerivedTestProperty writes its own name.
        /// </summary>
        [DataMember(Order = 0)]
        private string __type;

        [OnSerializing]
        private void Serializing(StreamingContext context)
        {
            __type = GetType().Name + ":" + "http://vendor.example/";
        }

        [OnDeserializing]
        private void Deserializing(StreamingContext context)
        {
            __type = GetType().Name + ":" + "http://vendor.example/";
        }
    }

    [DataContract(Namespace = "http://vendor.example/")]
    public class DerivedTestProperty : TestProperty
    {
        [DataMember]
        public int TestProperty { get; set; }
    }
}
