using System.ServiceModel;
using System.ServiceModel.Web;

namespace Evvofen.ObvoRa.Services.Contracts.Virtual528
{
    /// <summary>
    /// Starts actions by entry code (written from Virtual528Client).
    /// </summary>
    [ServiceContract]
    public interface IVirtual528Service
    {
        [OperationContract]
        string Echo(string message);

        [OperationContract]
        AnnounceRequestStatus InitiateAction(uint entryCode);
    }

    /// <summary>
    /// Takes controller status reports on the caller side (written from Virtual528CallerClient).
    /// </summary>
    [ServiceContract]
    public interface IVirtual528CallerService
    {
        [OperationContract]
        string Echo(string message);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        void ReportControllerStatus(ushort systemNumber, ControllerStatus status);
    }
}
