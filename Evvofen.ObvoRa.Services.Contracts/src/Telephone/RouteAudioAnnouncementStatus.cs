/*
 * Reports the status of a route announcement, adding the transmitter and receiver endpoints to
 * AnnouncementStatus.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class RouteAudioAnnouncementStatus : AnnouncementStatus
    {
        /// <summary>
        /// Code and HelpfulMessage are read from status in the base call, so status must not be
        /// null; both endpoints are stored unchecked.
        /// </summary>
        public RouteAudioAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type, Endpoint transmitter, Endpoint receiver) : base(announcementId, status.Code, status.HelpfulMessage, type)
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
