/*
 * Same shape as EventAnnouncementRequest, holding only an event id; only the type tells the
 * service which was sent.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class EventStopRequest : SimpleAnnouncementRequest
    {
        [DataMember]
        public int EventId { get; set; }
    }
}
