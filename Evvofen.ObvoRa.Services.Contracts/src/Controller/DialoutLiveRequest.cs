/*
 * Request body for a live dial-out announcement. It has the same members as DialoutDelayedRequest
 * but is a separate contract type, so the service can tell the two apart only by the type sent.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class DialoutLiveRequest : SimpleAnnouncementRequest
    {
        [DataMember]
        public string NumbersToDial { get; set; }

        [DataMember]
        public string ZoneGroupIds { get; set; }

        [DataMember]
        public string ZoneIds { get; set; }

        [DataMember]
        public string CallerId { get; set; }

        [DataMember]
        public int AnnouncementClassId { get; set; }
    }
}
