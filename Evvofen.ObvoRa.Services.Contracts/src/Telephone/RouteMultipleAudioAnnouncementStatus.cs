/*
 * Reports the status of a route to several RTP destinations, holding transmitter and receiver
 * endpoints plus a list of IPEndPoint values.
 */
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class RouteMultipleAudioAnnouncementStatus : AnnouncementStatus
    {
        /// <summary>
        /// As with the other status types, status must be non-null because the base call reads its
        /// members.
        /// </summary>
        public RouteMultipleAudioAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type, Endpoint transmitter, Endpoint receiver, List<IPEndPoint> rtpEndpoints) : base(announcementId, status.Code, status.HelpfulMessage, type)
        {
            Transmitter = transmitter;
            Receiver = receiver;
            // The list reference is kept as given, so edits the caller later makes to it also
            // change Endpoints.
            Endpoints = rtpEndpoints;
        }

        [DataMember]
        public Endpoint Transmitter { get; private set; }
        [DataMember]
        public Endpoint Receiver { get; private set; }
        [DataMember]
        public List<IPEndPoint> Endpoints { get; private set; }
    }
}
