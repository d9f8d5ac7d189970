/*
 * Describes the ISystemSupervisionService contract, offers all four connection kinds and builds
 * Tcp endpoints itself with a NetTcpBinding, while every other kind falls through to
 * ServiceInfoBase.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;
using System.Net;

namespace Evvofen.ObvoRa.Services.Helpers.SystemSupervision
{
    class SystemSupervisionServiceInfo : ServiceInfoBase
    {
        private static readonly ContractDescription ContractSingleton = ContractDescription.GetContract(typeof(ISystemSupervisionService));

        protected override string ServiceAddressFormat 
        {
            get 
            {
                return "{0}://{1}/SystemSupervision/{2}";
            }
        }

        protected override ContractDescription Contract 
        {
            get 
            { 
                return ContractSingleton; 
            }
        }

        /// <summary>
        /// Includes Tcp, the one kind that BuildConnection below handles without the base class; a
        /// fresh list is returned on each read.
        /// </summary>
        protected override List<ConnectionTypes> Connections
        {
            get
            {
                return new List<ConnectionTypes>()
                {
                    ConnectionTypes.WebHttp,
                    ConnectionTypes.BasicHttp,
                    ConnectionTypes.NamedPipe,
                    ConnectionTypes.Tcp
                };
            }
        }


        public override ServiceEndpoint BuildConnection(IPEndPoint endpoint, ConnectionTypes connectionType)
        {
            if (connectionType == ConnectionTypes.Tcp)
            {
                string addressEndpoint = endpoint.Address.Equals(IPAddress.Loopback) ? "localhost" : endpoint.Address.ToString();
                addressEndpoint = addressEndpoint + ":" + endpoint.Port.ToString();
                string address = string.Format(ServiceAddressFormat, "net.tcp", addressEndpoint, "tcp/");
                // The endpoint reuses the static contract description, so every Tcp endpoint
                // shares it.
                ServiceEndpoint ep = new ServiceEndpoint(Contract, (new NetTcpBinding()), new EndpointAddress(address));
                ((NetTcpBinding)ep.Binding).Security.Mode = SecurityMode.None;
                // The cast above is needed because the Binding property exposes no Security; mode
                // None turns off transport and message security, so clients need a matching
                // binding.
                return ep;
            }
            else
            {
                return base.BuildConnection(endpoint, connectionType);
            }
        }
    }
}
