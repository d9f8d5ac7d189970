/*
 * Start request that names an event by its integer id; it reaches the service through the
 * base-typed Start parameter.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class EventAnnouncementRequest : SimpleAnnouncementRequest
    {
        [DataMember]
        public int EventId { get; set; }
    }
}
