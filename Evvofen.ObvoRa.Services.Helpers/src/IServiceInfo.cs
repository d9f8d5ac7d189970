/*
 * Declares the four connection kinds and the members each service description exposes, ending in a
 * factory that turns an IP endpoint and a kind into a WCF ServiceEndpoint.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Helpers
{
    public enum ConnectionTypes
    {
        /// <summary>
        /// Numbering starts at zero, so the four kinds take 0 to 3 in declared order.
        /// </summary>
        WebHttp = 0,
        BasicHttp,
        Tcp,
        NamedPipe
    }

    public interface IServiceInfo
    {
        Type        ServiceType         { get; }
        String[]    BaseAddressesFormat { get; }

        IEnumerable<ConnectionTypes> SupportedConnectionTypes { get; }

        bool IsConnectionSupported(ConnectionTypes connectionType);

        ServiceEndpoint BuildConnection(IPEndPoint endpoint, ConnectionTypes connectionType); 
    }
}
