/*
 * Reports the status of an incoming RTP route, adding an IP address string and a port to
 * AnnouncementStatus.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class RouteIncomingRtpAnnouncementStatus : AnnouncementStatus
    {
        /// <summary>
        /// status must be non-null since its Code and HelpfulMessage feed the base; the address and
        /// port are not validated.
        /// </summary>
        public RouteIncomingRtpAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type, string ipAddress, int port) : base(announcementId, status.Code, status.HelpfulMessage, type)
        {
            IpAddress = ipAddress;
            Port = port;
        }

        [DataMember]
        public string IpAddress { get; private set; }
        [DataMember]
        public int Port { get; private set; }
    }
}
