/*
 * Base type for every request passed to Start. It adds no members of its own. The KnownType list
 * lets the DataContractSerializer accept each derived request where this base type is declared, so
 * a new subclass must be added to that list or sending it fails.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [KnownType(typeof(TelephoneAnnouncementRequest))]
    [KnownType(typeof(EventAnnouncementRequest))]
    [KnownType(typeof(EventStopRequest))]
    [KnownType(typeof(PdrpAnnouncementRequest))]
    [KnownType(typeof(DialoutRequest))]
    [KnownType(typeof(DialoutDelayedRequest))]
    [KnownType(typeof(DialoutLiveRequest))]
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class SimpleAnnouncementRequest : JsonSerializableDTO
    {
    }
}
