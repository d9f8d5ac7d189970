using System.Collections.ObjectModel;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    /// <summary>
    /// Announcement operations of the controller (written from AnnouncementClient and
    /// ControllerClient).
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/")]
    public interface IAnnouncementService
    {
        [OperationContract]
        AnnouncementStatus GetAnnouncementStatus(int anncId);

        [OperationContract]
        Collection<AnnouncementStatus> GetEventAnnouncementStatuses(int eventId);

        [OperationContract]
        AnnouncementStatus Start(SimpleAnnouncementRequest request);

        [OperationContract]
        SimpleResponse Stop(int announcementId);

        [OperationContract]
        SimpleResponse StopAll();

        [OperationContract]
        SimpleResponse CancelAndStop(int announcementId);
    }
}
