using System.ServiceModel;
using System.ServiceModel.Web;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    /// <summary>
    /// The controller (vACS) service: the announcement operations plus client registration and
    /// announcement notification (written from ControllerClient and VacsServiceTalker).
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/")]
    public interface IControllerService : IAnnouncementService
    {
        [OperationContract]
        string Echo(string message);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        void InitializeClient(string clientIp, ClientTypes clientType);

        [OperationContract]
        void NotifyAnnouncement(AnnouncementStatus announcementStatus);
    }
}
