/*
 * Request body for a delayed dial-out announcement, sent through Start as a
 * SimpleAnnouncementRequest. Numbers, zones and zone groups are each held in one string, not a
 * list. Property names, including the Id casing, become the wire names.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class DialoutDelayedRequest : SimpleAnnouncementRequest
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
