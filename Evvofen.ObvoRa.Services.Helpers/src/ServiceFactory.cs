/*
 * Builds, but does not open, WCF ServiceHosts for classes that implement one or more of the
 * contracts registered in ServiceLocator. Each CreateService overload finds those contracts among
 * the class's interfaces and sets up UDP discovery and announcements. It then adds
 * metadata-exchange endpoints and one service endpoint per supported connection type, all on the
 * one IP endpoint. The hosts announce themselves on the same UDP discovery channels that
 * ServiceLocator listens on and probes, which is how clients find them. The static DebugLogger,
 * when set, receives a trace of the endpoints each new host ends up with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using Evvofen.ObvoRa.Services.Contracts.DCS;
using Evvofen.ObvoRa.Services.Contracts.FAS.Desktop;
using Evvofen.ObvoRa.Services.Contracts.MSG;
using Evvofen.ObvoRa.Services.Helpers.FAS.Widget;
using System.Diagnostics;
using System.Net;
using System.Text;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Services.Helpers.Controller;
using Evvofen.ObvoRa.Services.Helpers.DCS;
using Evvofen.ObvoRa.Services.Helpers.MSG;
using Evvofen.ObvoRa.Services.Helpers.Virtual528;

namespace Evvofen.ObvoRa.Services.Helpers
{
    /// <summary>
    /// Factory that creates services.
    /// </summary>
    public static class ServiceFactory
    {
        /// <summary>
        /// Shared by all calls and left null unless a caller assigns it; while it is null, endpoint
        /// logging is skipped.
        /// </summary>
        public static TraceSource DebugLogger = null;

        /// <summary>
        /// Creates a "standard" service host for a service class.
        /// </summary>
        /// <typeparam name="TServiceClass">Type of service class.</typeparam>
        /// <param name="ipAddress">Node's IP address.</param>
        /// <param name="port">Port to use.</param>
        /// <returns>The service host.</returns>
        public static ServiceHost CreateService<TServiceClass>(string ipAddress, int port) {
            // IPAddress.Parse throws FormatException on a malformed address before anything is
            // built.
            return CreateService<TServiceClass>(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipAddress), port));
        }

        /// <summary>
        /// Creates a "standard" service host for a service class.
        /// </summary>
        /// <typeparam name="TServiceClass">Type of service class.</typeparam>
        /// <param name="endpoint">The endpoint to use.</param>
        /// <returns>The service host.</returns>
        public static ServiceHost CreateService<TServiceClass>(IPEndPoint endpoint)
        {
            // Only interfaces found in ServiceLocator's table count; a class that implements none
            // of them is rejected before any host exists.
            var serviceInfos = ExtractServiceInfos(typeof (TServiceClass)).ToList();
            if (!serviceInfos.Any())
            {
                throw new ArgumentException(string.Format("Class {0} does not implement any known services", typeof (TServiceClass)));
            }

            // Hosting by type lets WCF create the service instances itself, as the class's
            // instancing settings direct.
            var host = new ServiceHost(typeof (TServiceClass));
            // The announcement endpoint makes the host send UDP online and offline announcements
            // when it opens and closes, and the UdpDiscoveryEndpoint added below answers probes
            // from DiscoveryClient.
            var behavior = new ServiceDiscoveryBehavior();
            behavior.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint());
            host.Description.Behaviors.Add(behavior);
            host.AddServiceEndpoint(new UdpDiscoveryEndpoint());
            // The IMetadataExchange endpoints added next depend on this behavior; WCF does not
            // recognise IMetadataExchange as a contract of the service without it.
            host.Description.Behaviors.Add(new ServiceMetadataBehavior());

            // Both steps only add endpoints to the description; nothing listens until the caller
            // opens the returned host.
            AttachMetadataEndpoints(host, endpoint, serviceInfos);
            AttachServiceEndpoints(host, endpoint, serviceInfos);

            // Logging runs after all endpoints are attached, so the trace shows the host's final
            // endpoint list.
            if (DebugLogger != null)
            {
                var builder = new StringBuilder("Service Endpoints:");
                builder.AppendLine();

                // Lists every endpoint on the host, including the discovery and metadata ones,
                // with its binding, contract and address.
                foreach (ServiceEndpoint se in host.Description.Endpoints)
                {
                    builder.AppendFormat("B: {0}, C: {1}, A: {2}", se.Binding.Name, se.Contract.Name, se.Address); 
                }

                DebugLogger.TraceEvent(TraceEventType.Information, 0, builder.ToString());
            }

            // The caller owns the returned host and must open and later close it.
            return host;
        }

        /// <summary>
        /// Creates a "standard" service host for a service class.
        /// </summary>
        /// <typeparam name="TServiceClass">Type of service class.</typeparam>
        /// <param name="ipAddress">Node's IP address.</param>
        /// <param name="port">Port to use.</param>
        /// <param name="singletonInstance">Class to use as the singleton figure.</param>
        /// <returns>The service host.</returns>
        public static ServiceHost CreateService<TServiceClass>(string ipAddress, int port, TServiceClass singletonInstance)
        {
            return CreateService<TServiceClass>(new IPEndPoint(IPAddress.Parse(ipAddress), port), singletonInstance);
        }

        /// <summary>
        /// Creates a "standard" service host for a service class.
        /// </summary>
        /// <typeparam name="TServiceClass">Type of service class.</typeparam>
        /// <param name="endpoint">The endpoint to use.</param>
        /// <param name="singletonInstance">Class to use as the singleton figure.</param>
        /// <returns>The service host.</returns>
        public static ServiceHost CreateService<TServiceClass>(IPEndPoint endpoint, TServiceClass singletonInstance)
        {
            var serviceInfos = ExtractServiceInfos(typeof(TServiceClass)).ToList();
            if (!serviceInfos.Any())
            {
                throw new ArgumentException(string.Format("Class {0} does not implement any known services", typeof(TServiceClass)));
            }

            // Hosting a ready instance makes WCF route every call to that one object; WCF requires
            // the class to be configured for single instancing when a host is built from an
            // instance.
            var host = new ServiceHost(singletonInstance);
            var behavior = new ServiceDiscoveryBehavior();
            behavior.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint());
            host.Description.Behaviors.Add(behavior);
            host.AddServiceEndpoint(new UdpDiscoveryEndpoint());
            host.Description.Behaviors.Add(new ServiceMetadataBehavior());

            AttachMetadataEndpoints(host, endpoint, serviceInfos);
            AttachServiceEndpoints(host, endpoint, serviceInfos);

            if (DebugLogger != null)
            {
                var builder = new StringBuilder("Service Endpoints:");
                builder.AppendLine();

                foreach (ServiceEndpoint se in host.Description.Endpoints)
                {
                    builder.AppendFormat("B: {0}, C: {1}, A: {2}", se.Binding.Name, se.Contract.Name, se.Address);
                }

                DebugLogger.TraceEvent(TraceEventType.Information, 0, builder.ToString());
            }
            return host;
        }

        /// <summary>
        /// Creates a "standard" service host for a service class.
        /// </summary>
        /// <typeparam name="TServiceClass">Type of service class.</typeparam>
        /// <param name="endpoint">The endpoint to use.</param>
        /// <param name="singletonInstance">Class to use as the singleton figure.</param>
        /// <param name="ignoreInterfaces">Interfaces to ignore when implementing this class.</param>
        /// <returns>The service host.</returns>
        public static ServiceHost CreateService<TServiceClass>(IPEndPoint endpoint, TServiceClass singletonInstance, params Type[] ignoreInterfaces)
        {
            // Interfaces listed in ignoreInterfaces are dropped before lookup, so a class can
            // implement a known contract without exposing it; the check still fails if that leaves
            // nothing.
            var serviceInfos = ExtractServiceInfos(typeof(TServiceClass), ignoreInterfaces).ToList();
            if (!serviceInfos.Any())
            {
                throw new ArgumentException(string.Format("Class {0} does not implement any known services", typeof(TServiceClass)));
            }

            // Built from the instance, like the overload above, so the same single-instancing
            // requirement applies.
            var host = new ServiceHost(singletonInstance);
            var behavior = new ServiceDiscoveryBehavior();
            behavior.AnnouncementEndpoints.Add(new UdpAnnouncementEndpoint());
            host.Description.Behaviors.Add(behavior);
            host.AddServiceEndpoint(new UdpDiscoveryEndpoint());
            host.Description.Behaviors.Add(new ServiceMetadataBehavior());

            AttachMetadataEndpoints(host, endpoint, serviceInfos);
            AttachServiceEndpoints(host, endpoint, serviceInfos);

            if (DebugLogger != null)
            {
                var builder = new StringBuilder("Service Endpoints:");
                builder.AppendLine();

                foreach (ServiceEndpoint se in host.Description.Endpoints)
                {
                    builder.AppendFormat("B: {0}, C: {1}, A: {2}", se.Binding.Name, se.Contract.Name, se.Address);
                }

                DebugLogger.TraceEvent(TraceEventType.Information, 0, builder.ToString());
            }
            return host;
        }

        /// <summary>
        /// GetInterfaces includes inherited interfaces; any not in ServiceLocator's table, such as
        /// IDisposable, are skipped, and each match yields a new info object.
        /// </summary>
        private static IEnumerable<IServiceInfo> ExtractServiceInfos(Type serviceClass)
        {
            var interfaces = serviceClass.GetInterfaces();
            var results = new List<IServiceInfo>();

            foreach (var @interface in interfaces)
            {
                var serviceInfo = ServiceLocator.GetServiceInfo(@interface);
                if (serviceInfo != null)
                {
                    results.Add(serviceInfo);
                }
            }

            return results;
        }

        /// <summary>
        /// Same as the overload above, except interfaces in ignoreInterfaces, compared by exact
        /// Type, are skipped before the lookup; an empty array ignores nothing.
        /// </summary>
        private static IEnumerable<IServiceInfo> ExtractServiceInfos(Type serviceClass, params Type[] ignoreInterfaces)
        {
            var interfaces = serviceClass.GetInterfaces();
            var results = new List<IServiceInfo>();

            foreach (var @interface in interfaces)
            {
                // See if we should ignore this interface.
                if (ignoreInterfaces.Contains(@interface))
                {
                    continue;
                }

                var serviceInfo = ServiceLocator.GetServiceInfo(@interface);
                if (serviceInfo != null)
                {
                    results.Add(serviceInfo);
                }
            }

            return results;
        }

        private static void AttachServiceEndpoints(ServiceHost host, IPEndPoint endpoint, IEnumerable<IServiceInfo> serviceInfos)
        {
            foreach (var serviceInfo in serviceInfos)
            {
                if (serviceInfo.IsConnectionSupported(ConnectionTypes.WebHttp))
                {
                    var serviceEndpoint = serviceInfo.BuildConnection(endpoint, ConnectionTypes.WebHttp);
                    // AddServiceEndpoint receives a ready ServiceEndpoint whose address, binding
                    // and contract come entirely from the info.
                    host.AddServiceEndpoint(serviceEndpoint);
                }

                if (serviceInfo.IsConnectionSupported(ConnectionTypes.BasicHttp))
                {
                    var serviceEndpoint = serviceInfo.BuildConnection(endpoint, ConnectionTypes.BasicHttp);
                    host.AddServiceEndpoint(serviceEndpoint);
                }

                if (serviceInfo.IsConnectionSupported(ConnectionTypes.NamedPipe))
                {
                    var serviceEndpoint = serviceInfo.BuildConnection(endpoint, ConnectionTypes.NamedPipe);
                    host.AddServiceEndpoint(serviceEndpoint);
                }

                // Tcp is tried only when an info lists it; the base BuildConnection has no Tcp
                // case and would throw.
                if (serviceInfo.IsConnectionSupported(ConnectionTypes.Tcp))
                {
                    var serviceEndpoint = serviceInfo.BuildConnection(endpoint, ConnectionTypes.Tcp);
                    host.AddServiceEndpoint(serviceEndpoint);
                }
            }
        }

        /// <summary>
        /// Metadata endpoints come from each info's base-address formats rather than from its
        /// connections, so the default info gets a single HTTP mex endpoint.
        /// </summary>
        private static void AttachMetadataEndpoints(ServiceHost host, IPEndPoint endpoint, IEnumerable<IServiceInfo> serviceInfos)
        {
            foreach (var serviceInfo in serviceInfos)
            {
                foreach (var addressFormat in serviceInfo.BaseAddressesFormat)
                {
                    switch (addressFormat.Split(':')[0])
                    {
                        case "http":
                            var httpAddress = string.Format(addressFormat, endpoint) + "mex/";
                            host.AddServiceEndpoint(typeof (IMetadataExchange),
                                                    MetadataExchangeBindings.CreateMexHttpBinding(),
                                                    httpAddress);
                            break;

                        case "https":
                            var httpsAddress = string.Format(addressFormat, endpoint) + "mex/";
                            host.AddServiceEndpoint(typeof (IMetadataExchange),
                                                    MetadataExchangeBindings.CreateMexHttpsBinding(),
                                                    httpsAddress);
                            break;
                        // TCP mex endpoints use the full ip:port, just like the HTTP ones.
                        case "net.tcp":
                            var tcpAddress = string.Format(addressFormat, endpoint) + "mex/";
                            host.AddServiceEndpoint(typeof (IMetadataExchange),
                                                    MetadataExchangeBindings.CreateMexTcpBinding(),
                                                    tcpAddress);
                            break;

                        case "net.pipe":
                            // Only the IP address is filled in here, because a named-pipe address
                            // has no port.
                            var pipeAddress = string.Format(addressFormat, endpoint.Address) + "mex/";
                            host.AddServiceEndpoint(typeof (IMetadataExchange),
                                                    MetadataExchangeBindings.CreateMexNamedPipeBinding(),
                                                    pipeAddress);
                            break;
                    }
                }
            }
        }
    }
}
