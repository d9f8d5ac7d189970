using System.ServiceModel;
using System.ServiceModel.Web;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    /// <summary>
    /// TEL-1100 telephone service: configuration plus intercom, monitor and dial-out calls
    /// (written from TelephoneClient and Tel1100).
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/")]
    public interface ITelephoneService : IExternalService<TelephoneConfigData>
    {
        [OperationContract]
        void NotifyAnnouncement(AnnouncementStatus status);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        IntercomStatus StartIntercom(string[] phoneNumbers, int zoneId, string callerId, int announcementClass, int chime, int tone, int toneIntervalSeconds);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        IntercomStatus StartMonitor(string[] phoneNumbers, int zoneId, string callerId, int announcementClass, int chime, int tone, int toneIntervalSeconds);

        [OperationContract]
        SimpleResponse StopIntercom(int requestId);

        [OperationContract]
        IntercomStatus GetIntercomStatus(int requestId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        IntercomStatus StartDialOutLive(string[] phoneNumbers, int[] zoneGroupIds, int[] zoneIds, string callerId, int announcementClassId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        IntercomStatus StartDialOutDelayed(string[] phoneNumbers, int[] zoneGroupIds, int[] zoneIds, string callerId, int announcementClassId);
    }
}
