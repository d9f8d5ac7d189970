/*
 * Describes one input field by line code, name, data type and display label, with an optional set
 * of code/value choices.
 */
namespace Evvofen.Services.FAS.Desktop
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://vendor.example/")]
    public class FASInputField
    {
        [DataMember]
        public string LineCode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DataType { get; set; }

        [DataMember]
        public string DisplayLabel { get; set; }

        /// <summary>
        /// The initializer gives an empty list to instances built in code. Deserialization skips
        /// constructors, so a missing member leaves this null.
        /// </summary>
        [DataMember]
        public IEnumerable<FASInputFieldValue> PossibleValues { get; set; } = new List<FASInputFieldValue>();
    }
}
