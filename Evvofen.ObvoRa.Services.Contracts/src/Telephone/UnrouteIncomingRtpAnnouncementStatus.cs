/*
 * Reports the end of incoming RTP routing, adding no fields; the constructor only hands the id,
 * the status code and message, and the type to AnnouncementStatus, so status must not be null.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class UnrouteIncomingRtpAnnouncementStatus : AnnouncementStatus
    {
        public UnrouteIncomingRtpAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type) : base(announcementId, status.Code, status.HelpfulMessage, type)
        {
        }
    }
}
