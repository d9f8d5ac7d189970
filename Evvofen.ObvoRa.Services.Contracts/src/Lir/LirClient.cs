/*
 * WCF client that echoes a message, pushes a new config and reads back the current config. Each
 * call is forwarded through the Channel proxy built from the given endpoint.
 */
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.Lir
{
    public class LirClient : ClientBase<ILirService>, ILirService
    {
        public LirClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }

        public SimpleResponse UpdateConfig(LirConfigData data)
        {
            return Channel.UpdateConfig(data);
        }

        public LirConfigData GetConfig()
        {
            return Channel.GetConfig();
        }
    }
}
