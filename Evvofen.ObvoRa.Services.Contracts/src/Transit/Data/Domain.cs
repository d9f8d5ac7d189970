/*
 * A transit domain with an id, a name, an optional activation status and an optional announcement
 * request id. IsReference keeps object identity, so a domain shared within one graph is written
 * once and then referenced.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Transit.Data
{
    using System.Runtime.Serialization;
    using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

    [DataContract(IsReference = true)]
    public class Domain
    {
        public Domain(int id, string name)
        {
            ID = id;
            Name = name;
        }

        [DataMemberAttribute]
        public int ID { get; private set; }

        [DataMemberAttribute]
        public string Name { get; private set; }

        [DataMemberAttribute]
        public ActivationStatus? ActivationStatus { get; set; }

        [DataMemberAttribute]
        public int? AnnouncementRequestID { get; set; }

        public Domain Clone()
        {
            // ID and Name have private setters, so the copy sets them through the constructor and
            // the other two fields afterward.
            return new Domain(this.ID, this.Name) { ActivationStatus = this.ActivationStatus, AnnouncementRequestID = this.AnnouncementRequestID };
        }
    }
}
