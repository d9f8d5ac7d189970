/*
 * Builds WCF client proxies for the known service contracts from an address given as nothing, an
 * ip:port string, an ip and port, or an IPEndPoint. Every overload turns its input into an
 * IPEndPoint and passes it on to the last method. Where they are not given, WebHttp is filled in
 * as the connection type and the client is left unopened. That method asks ServiceLocator for the
 * contract's service info, has it build the ServiceEndpoint, and hands that endpoint to the client
 * type's constructor.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Helpers
{
    public static class ClientFactory
    {
        public static TClientType CreateClient<TClientType, TServiceType>()
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            return CreateClient<TClientType, TServiceType>(new IPEndPoint(IPAddress.Loopback, 80));
        }

        /// <summary>
        /// Creates the specified communication client in the specified IP address / port.
        /// </summary>
        /// <typeparam name="TClientType">Client type.</typeparam>
        /// <typeparam name="TServiceType">Service type.</typeparam>
        /// <param name="ipEndpoint">IP endpoint in the form ip:port.</param>
        /// <returns>The created client.</returns>
        public static TClientType CreateClient<TClientType, TServiceType>(string ipEndpoint) 
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class 
        {
            string ip;
            int port;

            if (ipEndpoint.Contains(':'))
            {
                var parts = ipEndpoint.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                {
                    throw new ArgumentException(

                        "Fucker, the 'ipEndpoint' parameter is supposed to be in the format ip:port, where the ip and the port fields must be valid strings.");
                }

                ip = parts[0];
                // Convert.ToInt32 throws FormatException if the port text is not a number, and
                // IPAddress.Parse below throws the same for a bad ip; neither is caught here.
                port = Convert.ToInt32(parts[1]);
            }
            else
            {
                ip = ipEndpoint;
                port = 80;
            }

            return CreateClient<TClientType, TServiceType>(new IPEndPoint(IPAddress.Parse(ip), port));
        }

        public static TClientType CreateClient<TClientType, TServiceType>(string ip, int port)
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            return CreateClient<TClientType, TServiceType>(new IPEndPoint(IPAddress.Parse(ip), port));
        }

        public static TClientType CreateClient<TClientType, TServiceType>(IPEndPoint endpoint)
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            return CreateClient<TClientType, TServiceType>(endpoint, ConnectionTypes.WebHttp);
        }

        public static TClientType CreateClient<TClientType, TServiceType>(string ip, int port, bool openConnection)
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            return CreateClient<TClientType, TServiceType>(new IPEndPoint(IPAddress.Parse(ip), port), openConnection);
        }

        public static TClientType CreateClient<TClientType, TServiceType>(IPEndPoint endpoint, bool openConnection)
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            return CreateClient<TClientType, TServiceType>(endpoint, ConnectionTypes.WebHttp, openConnection);
        }

        public static TClientType CreateClient<TClientType, TServiceType>(string ip, int port, ConnectionTypes connectionType) 
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            return CreateClient<TClientType, TServiceType>(new IPEndPoint(IPAddress.Parse(ip), port), connectionType);
        }

        /// <summary>
        /// Creates the specified communication client using the specified endpoint.
        /// </summary>
        /// <typeparam name="TClientType">Client type.</typeparam>
        /// <typeparam name="TServiceType">Service type.</typeparam>
        /// <param name="endpoint">Service endpoint.</param>
        /// <param name="connectionType">Connection type to use when creating the client.</param>
        /// <returns>The created client.</returns>
        public static TClientType CreateClient<TClientType, TServiceType>(IPEndPoint endpoint, ConnectionTypes connectionType, bool openConnection = false) 
            where TClientType : ClientBase<TServiceType>
            where TServiceType : class
        {
            // GetServiceInfo returns null for a contract that is not in ServiceLocator's table,
            // and creates a fresh info object on each call, so nothing is shared between clients.
            var serviceInfo = ServiceLocator.GetServiceInfo(typeof (TServiceType));
            if (serviceInfo == null)
            {
                throw new ArgumentException(string.Format("{0} is not a known service.", typeof (TServiceType)));
            }

            if (!serviceInfo.IsConnectionSupported(connectionType))
            {
                throw new ArgumentException(string.Format("{0} connection is not supported by the {1} service.", connectionType, typeof (TServiceType)));
            }

            var endpointToUse = serviceInfo.BuildConnection(endpoint, connectionType);
            // TClientType needs a public constructor taking a single ServiceEndpoint; without one
            // Activator.CreateInstance throws MissingMethodException.
            var client = (TClientType) Activator.CreateInstance(typeof (TClientType), endpointToUse);

            // By default the client is returned unopened, in the Created state, and the caller
            // decides when to open it.
            if (openConnection)
            {
                client.Open();
            }

            return client;
        }
    }
}
