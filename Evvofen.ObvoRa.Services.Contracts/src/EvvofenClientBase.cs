/*
 * Shared WCF client base for external services that expose reset, reboot, echo and config calls,
 * with the config type chosen per service. Each method forwards to the Channel proxy that
 * ClientBase builds from the endpoint and returns the service's reply unchanged.
 */
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts
{
    public abstract class EvvofenClientBase<TChannel, TConfigData> : ClientBase<TChannel>, IExternalService<TConfigData>
            where TChannel : class, IExternalService<TConfigData> where TConfigData : class
    {
        protected EvvofenClientBase(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public void Reset()
        {
            Channel.Reset();
        }

        public void Reboot()
        {
            Channel.Reboot();
        }

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }

        public SimpleResponse UpdateConfig(TConfigData data)
        {
            return Channel.UpdateConfig(data);
        }

        public TConfigData GetConfig()
        {
            return Channel.GetConfig();
        }
    }
}
