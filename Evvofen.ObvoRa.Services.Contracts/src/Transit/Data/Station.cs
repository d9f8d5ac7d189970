/*
 * A transit station with an id, a name, a status, and optional activation and announcement values,
 * serialized with reference tracking.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Transit.Data
{
    using System.Runtime.Serialization;
    using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

    [DataContract(IsReference = true)]
    public class Station
    {
        public Station(int id, string name)
        {
            this.Name = name;
            this.ID = id;
            // New stations start as Unknown until a status is set.
            this.Status = StationStatus.Unknown;
        }

        [DataMemberAttribute]
        public int ID { get; private set; }

        [DataMemberAttribute]
        public string Name { get; private set; }

        [DataMemberAttribute]
        public StationStatus Status { get; set; }

        [DataMemberAttribute]
        public ActivationStatus? ActivationStatus { get; set; }

        [DataMemberAttribute]
        public int? AnnouncementRequestID { get; set; }

        public Station Clone()
        {
            // Copies every field. Status is assigned after construction because the constructor
            // resets it to Unknown.
            return new Station(this.ID, this.Name) { ActivationStatus = this.ActivationStatus, Status = this.Status, AnnouncementRequestID = this.AnnouncementRequestID };
        }
    }
}
