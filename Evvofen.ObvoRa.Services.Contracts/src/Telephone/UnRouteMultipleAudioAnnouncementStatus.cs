/*
 * Reports the status of removing a multiple-destination route, with transmitter and receiver
 * endpoints on top of AnnouncementStatus.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class UnRouteMultipleAudioAnnouncementStatus : AnnouncementStatus
    {
        /// <summary>
        /// Unlike the route-multiple status, no RTP endpoint list is taken; status must be non-null
        /// for the base call.
        /// </summary>
        public UnRouteMultipleAudioAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type, Endpoint transmitter, Endpoint receiver) : base(announcementId, status.Code, status.HelpfulMessage, type)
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
