/*
 * A zone with an id and a name under reference-preserving serialization. The id is fixed at
 * construction, while the name can change.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Transit.Data
{
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class Zone
    {
        public Zone(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        [DataMemberAttribute]
        public int ID { get; private set; }

        [DataMemberAttribute]
        public string Name { get; set; }
    }
}
