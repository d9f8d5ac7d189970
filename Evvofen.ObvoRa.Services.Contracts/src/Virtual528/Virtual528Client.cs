/*
 * Two WCF clients for related services. The caller client echoes a message and reports a
 * controller status for a system number. The service client echoes a message and starts an action
 * from an entry code, returning the request status. Both forward each call to the Channel proxy
 * that ClientBase builds from the endpoint.
 */
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.Virtual528
{
    public class Virtual528CallerClient : ClientBase<IVirtual528CallerService>, IVirtual528CallerService
    {
        public Virtual528CallerClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }

        public void ReportControllerStatus(ushort systemNumber, ControllerStatus status)
        {
            Channel.ReportControllerStatus(systemNumber, status);
        }
    }

    public class Virtual528Client : ClientBase<IVirtual528Service>, IVirtual528Service
    {
        public Virtual528Client(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }

        public AnnounceRequestStatus InitiateAction(uint entryCode)
        {
            return Channel.InitiateAction(entryCode);
        }
    }
}
