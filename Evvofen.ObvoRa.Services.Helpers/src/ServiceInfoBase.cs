/*
 * Base for the per-service info classes: a subclass supplies a three-part address format and a
 * contract description. This class turns them into ServiceEndpoints for each connection type and
 * into base-address formats for metadata. The format's placeholders are filled in order with
 * scheme, host and optional path suffix. Connections drives both IsConnectionSupported and
 * SupportedConnectionTypes, so overriding it changes both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa;
using Evvofen.ObvoRa.Services.Contracts.DCS;
using Evvofen.ObvoRa.Services.Contracts.FAS.Desktop;
using Evvofen.ObvoRa.Services.Contracts.MSG;
using Evvofen.ObvoRa.Services.Contracts.Virtual528;
using Evvofen.ObvoRa.Services.Helpers.Controller;
using Evvofen.ObvoRa.Services.Helpers.Data.Obvora;
using Evvofen.ObvoRa.Services.Helpers.DCS;
using Evvofen.ObvoRa.Services.Helpers.FAS.Widget;
using Evvofen.ObvoRa.Services.Helpers.MSG;
using Evvofen.ObvoRa.Services.Helpers.Virtual528;

namespace Evvofen.ObvoRa.Services.Helpers
{
    /// <summary>
    /// Provides easier access to service configurations.
    /// </summary>
    public abstract class ServiceInfoBase : IServiceInfo
    {
        protected abstract string ServiceAddressFormat { get; }
        protected abstract ContractDescription Contract { get; }

        /// <summary>
        /// A new list is built on each access; the default offers WebHttp, BasicHttp and NamedPipe
        /// but not Tcp.
        /// </summary>
        protected virtual List<ConnectionTypes> Connections 
        {
            get
            {
                return new List<ConnectionTypes>
                    {
                        ConnectionTypes.WebHttp,
                        ConnectionTypes.BasicHttp,
                        ConnectionTypes.NamedPipe
                    };
            }
        }

        /// <summary>
        /// Gets the service type.
        /// </summary>
        public Type ServiceType
        {
            // Taken from the contract description, so it is the contract interface type.
            get { return Contract.ContractType; }
        }

        /// <summary>
        /// Gets the base addresses that need to be registered (combine with our endpoint format).
        /// </summary>
        public virtual string[] BaseAddressesFormat
        {
            get
            {
                return new[]
                    {
                        // our endpoint format is 0={IP Address}, 1={Port}
                        string.Format(ServiceAddressFormat, "http", "{0}", "")
                    };
            }
        }

        /// <summary>
        /// Gets the connection types supported.
        /// </summary>
        public virtual IEnumerable<ConnectionTypes> SupportedConnectionTypes
        {
            get { return Connections; }
        }

        /// <summary>
        /// Checks if a connection is supported.
        /// </summary>
        /// <param name="connectionType">Connection type to use when checking.</param>
        /// <returns>True if supported, false otherwise.</returns>
        public virtual bool IsConnectionSupported(ConnectionTypes connectionType)
        {
            return Connections.Contains(connectionType);
        }

        /// <summary>
        /// Throws ArgumentException for any type without a case here, including Tcp, so a subclass
        /// that adds Tcp to Connections must also override this method.
        /// </summary>
        public virtual ServiceEndpoint BuildConnection(IPEndPoint endpoint, ConnectionTypes connectionType)
        {
            switch (connectionType)
            {
                case ConnectionTypes.BasicHttp:
                    var basicAddress = string.Format(ServiceAddressFormat, "http", endpoint, "basic/");
                    return new ServiceEndpoint(Contract, new BasicHttpBinding(), new EndpointAddress(basicAddress));

                case ConnectionTypes.WebHttp:
                    var webAddress = string.Format(ServiceAddressFormat, "http", endpoint, "");
                    return new ServiceEndpoint(Contract, new WebHttpBinding(), new EndpointAddress(webAddress)) { Behaviors = { new WebHttpBehavior() } };

                case ConnectionTypes.NamedPipe:
                    var pipeAddress = string.Format(ServiceAddressFormat, "net.pipe", "localhost", "pipe/");
                    return new ServiceEndpoint(Contract, new NetNamedPipeBinding(), new EndpointAddress(pipeAddress));
            }

            throw new ArgumentException(string.Format("Connection type {0} is not supported", connectionType), "connectionType");
        }
    }

}
