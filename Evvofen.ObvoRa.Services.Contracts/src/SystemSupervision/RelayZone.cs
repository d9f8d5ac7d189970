/*
 * One zone of a relay device: its number, a description and whether it is activated. All three
 * come from the constructor and stay settable afterward.
 */
namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://vendor.example/SystemSupervision/")]
    public class RelayZone
    {
        public RelayZone(ushort zoneNumber, string description, bool activated)
        {
            ZoneNumber = zoneNumber;
            Description = description;
            Activated = activated;
        }

        [DataMember]
        public ushort ZoneNumber { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Activated { get; set; }
    }
}
