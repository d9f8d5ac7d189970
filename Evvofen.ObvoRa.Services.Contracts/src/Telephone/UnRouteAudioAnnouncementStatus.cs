/*
 * Reports the status of removing a route, adding the transmitter and receiver endpoints to
 * AnnouncementStatus.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class UnRouteAudioAnnouncementStatus : AnnouncementStatus
    {
        /// <summary>
        /// status must be non-null, since the base call reads its Code and HelpfulMessage; the
        /// endpoints are stored unchecked.
        /// </summary>
        public UnRouteAudioAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type, Endpoint transmitter, Endpoint receiver) : base(announcementId, status.Code, status.HelpfulMessage, type)
        {
            Transmitter = transmitter;
            Receiver = receiver;
        }

        [DataMember]
        public Endpoint Transmitter { get; private set; }
        [DataMember]
        public Endpoint Receiver { get; private set; }
    }
}
