using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Discovery;
using System.Threading;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa;
using Evvofen.ObvoRa.Services.Contracts.DCS;
using Evvofen.ObvoRa.Services.Contracts.FAS.Desktop;
using Evvofen.ObvoRa.Services.Contracts.FaultLogger;
using Evvofen.ObvoRa.Services.Contracts.Lir;
using Evvofen.ObvoRa.Services.Contracts.MSG;
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;
using Evvofen.ObvoRa.Services.Contracts.Telephone;
using Evvofen.ObvoRa.Services.Contracts.Virtual528;
using Evvofen.ObvoRa.Services.Helpers.Controller;
using Evvofen.ObvoRa.Services.Helpers.Data.Obvora;
using Evvofen.ObvoRa.Services.Helpers.DCS;
using Evvofen.ObvoRa.Services.Helpers.FAS.Widget;
using Evvofen.ObvoRa.Services.Helpers.FaultLogger;
using Evvofen.ObvoRa.Services.Helpers.Lir;
using Evvofen.ObvoRa.Services.Helpers.MSG;
using Evvofen.ObvoRa.Services.Helpers.Telephone;
using Evvofen.ObvoRa.Services.Helpers.SystemSupervision;
using Evvofen.ObvoRa.Services.Helpers.Virtual528;

namespace Evvofen.ObvoRa.Services.Helpers
{
    /// <summary>
    /// Provides Service discovery facilities.
    /// </summary>
    public class ServiceLocator : IDisposable
    {
        /// <summary>
        /// Maps each supported contract to its IServiceInfo type. GetServiceInfo, KnownServices and
        /// both factories accept only these keys. Every value type must have a public parameterless
        /// constructor.
        /// </summary>
        private static readonly Dictionary<Type, Type> Services = new Dictionary<Type, Type>
            {
                { typeof(IControllerService), typeof(ControllerServiceInfo) },
                { typeof(IMSGService), typeof(MSGServiceInfo) },
                { typeof(ITelephoneService), typeof(TelephoneServiceInfo) },
                { typeof(ILirService), typeof(LirServiceInfo) },
                { typeof(ISystemSupervisionService), typeof(SystemSupervisionServiceInfo) },
                { typeof(IFASDesktopService), typeof(FASDesktopServiceInfo) },
                { typeof(IDeviceControlService), typeof(DeviceControlServiceInfo) },
                { typeof(Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa.IDataService), typeof(DataServiceInfo) },
                { typeof(IFaultLoggerService), typeof(FaultLoggerServiceInfo) },
                { typeof(IVirtual528Service), typeof(Virtual528ServiceInfo) },
                { typeof(IVirtual528CallerService), typeof(Virtual528CallerServiceInfo) }
            };

        private readonly List<Type> discoverableServices;
        private readonly ServiceHost host;
        private readonly AnnouncementService announcementServiceSingleton;
        private bool disposed = false;

        /// <summary>
        /// Initialises a new instance of the ServiceLocator class.
        /// </summary>
        /// <param name="discoverableServices">Services to find.</param>
        public ServiceLocator(IEnumerable<Type> discoverableServices)
        {
            if (discoverableServices == null)
            {
                throw new ArgumentNullException("discoverableServices");
            }

            // A copy is made, so later changes to the caller's sequence do not affect which
            // contracts are matched.
            this.discoverableServices = new List<Type>(discoverableServices);

            announcementServiceSingleton = new AnnouncementService();

            announcementServiceSingleton.OnlineAnnouncementReceived += AnnouncementServiceSingleton_OnlineAnnouncementReceived;
            announcementServiceSingleton.OfflineAnnouncementReceived += AnnouncementServiceSingleton_OfflineAnnouncementReceived;

            // Hosts one AnnouncementService instance, so both announcement handlers run on this
            // locator.
            host = new ServiceHost(announcementServiceSingleton);
            host.AddServiceEndpoint(new UdpAnnouncementEndpoint());
        }

        /// <summary>
        /// Opens discovery services.
        /// </summary>
        public void Open()
        {
            host.Open();
        }

        /// <summary>
        /// Closes discovery services.
        /// </summary>
        public void Close()
        {
            // The host is closed through Dispose. After that the locator cannot be reopened.
            Dispose();
        }

        /// <summary>
        /// Performs a discovery on all services requested and returns the IP endpoints found.
        /// </summary>
        /// <returns>List of service type and ip endpoints found.</returns>
        public IEnumerable<Tuple<Type, IPEndPoint>> DiscoverAll()
        {
            return DiscoverAll(10);
        }

        /// <summary>
        /// Performs a discovery on all services requested and returns the IP endpoints found.
        /// </summary>
        /// <param name="probeTimeout">Time in seconds to look for the service.</param>
        /// <returns>List of service type and ip endpoints found.</returns>
        public IEnumerable<Tuple<Type, IPEndPoint>> DiscoverAll(double probeTimeout)
        {
            // One event and one probe per contract. WaitHandle.WaitAll accepts at most 64 handles,
            // so more than 64 contracts throws. An empty list also throws, because WaitAll rejects
            // an empty array.
            var events = new ManualResetEvent[discoverableServices.Count];
            var serviceProbes = new ServiceProbe[discoverableServices.Count];

            // we are going to do this in parallel and then combine results.
            for (var index = 0; index < discoverableServices.Count; index++)
            {
                var service = discoverableServices[index];

                events[index] = new ManualResetEvent(false);
                serviceProbes[index] = new ServiceProbe(service,
                                                        events[index],
                                                        probeTimeout,
                                                        Discover);

                // Probes run at the same time, so the total wait is about one probeTimeout rather
                // than one per contract.
                ThreadPool.QueueUserWorkItem(serviceProbes[index].Probe);
            }

            // Wait for all probes to complete.
            WaitHandle.WaitAll(events);

            // Clean up.
            foreach (var eventToClose in events)
            {
                // Closing is safe here, because every probe has already signalled.
                eventToClose.Close();
            }

            var results = new List<Tuple<Type, IPEndPoint>>();

            foreach (var query in serviceProbes)
            {
                // FoundIpAddresses holds the result of Discover, which never returns null, even
                // after an exception.
                var queryResults = query.FoundIpAddresses
                                        .Distinct()
                                        .Select(ipEndpoint => new Tuple<Type, IPEndPoint>(query.ServiceType, ipEndpoint));

                results.AddRange(queryResults);
            }

            return results;
        }

        /// <summary>
        /// Searches for addresses for the specified IP service.
        /// </summary>
        /// <typeparam name="TServiceType">Service contract type to search for.</typeparam>
        /// <returns>List of addresses found.</returns>
        public IEnumerable<IPEndPoint> Discover<TServiceType>() where TServiceType : class
        {
            return Discover<TServiceType>(10);
        }

        /// <summary>
        /// Searches for addresses for the specified service.
        /// </summary>
        /// <typeparam name="TServiceType">Service contract type to search for.</typeparam>
        /// <param name="probeTimeout">Timeout to use when looking for services.</param>
        /// <returns>List of addresses found.</returns>
        public IEnumerable<IPEndPoint> Discover<TServiceType>(double probeTimeout) where TServiceType : class
        {
            return Discover(typeof(TServiceType), probeTimeout);
        }

        /// <summary>
        /// Searches for addresses for the specified service.
        /// </summary>
        /// <param name="serviceType">Service type to search for.</param>
        /// <returns>List of addresses found.</returns>
        public IEnumerable<IPEndPoint> Discover(Type serviceType)
        {
            return Discover(serviceType, 10);
        }

        /// <summary>
        /// Searches for addresses for the specified service.
        /// </summary>
        /// <param name="serviceType">Service type to search for.</param>
        /// <param name="probeTimeout">Timeout to use when looking for services.</param>
        /// <returns>List of addresses found.</returns>
        public IEnumerable<IPEndPoint> Discover(Type serviceType, double probeTimeout)
        {
            try
            {
                var result = new List<IPEndPoint>();

                // Duration sets how long Find waits for responses. With the default of 10, each
                // call blocks for about 10 seconds.
                var criteria = new FindCriteria(serviceType)
                                   {
                                       Duration = TimeSpan.FromSeconds(probeTimeout)
                                   };

                var client = new DiscoveryClient(new UdpDiscoveryEndpoint());

                var response = client.Find(criteria);

                client.Close();

                foreach (var metadata in response.Endpoints)
                {
                    // Skips endpoints without a port, such as announced pipe or UDP addresses.
                    if (metadata.Address.Uri.Port > 0)
                    {
                        // A host name is resolved; an IP address is taken as it is.
                        var ipEndpoint = new IPEndPoint(Dns.GetHostAddresses(metadata.Address.Uri.Host)[0],
                                                        metadata.Address.Uri.Port);

                        result.Add(ipEndpoint);
                    }
                }

                return result.Distinct();
            }
            catch (Exception theException)
            {
                // Any failure, including network errors, is reported only on the console, and the
                // caller gets an empty list.
                Console.WriteLine(theException.Message);

                return new List<IPEndPoint>();
            }
        }

        /// <summary>
        /// Fired when a service comes online.
        /// </summary>
        public event EventHandler<ServiceLocatorEventArgs> ServiceOnline;

        /// <summary>
        /// Fired when a service goes offline.
        /// </summary>
        public event EventHandler<ServiceLocatorEventArgs> ServiceOffline;

        /// <summary>
        /// Fires the ServiceOnline event.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnServiceOnline(ServiceLocatorEventArgs e)
        {
            if (ServiceOnline != null)
            {
                ServiceOnline(this, e);
            }
        }

        /// <summary>
        /// Fires the ServiceOffline event.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnServiceOffline(ServiceLocatorEventArgs e)
        {
            if (ServiceOffline != null)
            {
                ServiceOffline(this, e);
            }
        }

        private void AnnouncementServiceSingleton_OfflineAnnouncementReceived(object sender, AnnouncementEventArgs e)
        {
            ParseNotification(e, OnServiceOffline);
        }

        private void AnnouncementServiceSingleton_OnlineAnnouncementReceived(object sender, AnnouncementEventArgs e)
        {
            ParseNotification(e, OnServiceOnline);
        }

        private void ParseNotification(AnnouncementEventArgs e, Action<ServiceLocatorEventArgs> eventHandler)
        {
            // The event is raised on the thread pool, so handlers run on another thread and may
            // run at the same time as each other.
            Action<object> raiseEvent = o =>
                {
                    var args = (Tuple<Type, IPEndPoint>)o;
                    eventHandler(new ServiceLocatorEventArgs(args.Item1, args.Item2));
                };

            var metadata = e.EndpointDiscoveryMetadata;

            foreach (var contract in discoverableServices)
            {
                var criteria = new FindCriteria(contract);

                // A single announcement can match several contracts and raises one event for each
                // match.
                if (criteria.IsMatch(metadata))
                {
                    // Make sure the service is listening.
                    if (metadata.Address.Uri.Port > 0)
                    {
                        var endpoint = new IPEndPoint(Dns.GetHostAddresses(metadata.Address.Uri.Host)[0],
                                                      metadata.Address.Uri.Port);

                        ThreadPool.QueueUserWorkItem(raiseEvent.Invoke, new Tuple<Type, IPEndPoint>(contract, endpoint));
                    }
                }
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Unsubscribes after the host is closed, so no handler is left attached to the
        /// announcement service. A second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects).

                    host.Close();
                    announcementServiceSingleton.OnlineAnnouncementReceived -= AnnouncementServiceSingleton_OnlineAnnouncementReceived;
                    announcementServiceSingleton.OfflineAnnouncementReceived -= AnnouncementServiceSingleton_OfflineAnnouncementReceived;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Gets the list of known services.
        /// </summary>
        public static IEnumerable<Type> KnownServices
        {
            get { return Services.Keys; }
        }

        /// <summary>
        /// Gets an instance of service information for a given service.
        /// </summary>
        /// <typeparam name="TServiceType">The service to check.</typeparam>
        /// <returns>Null if the service is not known, the service information otherwise.</returns>
        public static IServiceInfo GetServiceInfo<TServiceType>()
        {
            return GetServiceInfo(typeof (TServiceType));
        }

        /// <summary>
        /// Gets an instance of service information for a given service.
        /// </summary>
        /// <param name="serviceType">The service to check.</param>
        /// <returns>Null if the service is not known, the service information otherwise.</returns>
        public static IServiceInfo GetServiceInfo(Type serviceType)
        {
            // Returns a new instance on every call, so callers never share state.
            if (!Services.ContainsKey(serviceType))
            {
                return null;
            }

            return (IServiceInfo) Activator.CreateInstance(Services[serviceType]);
        }
    }
}
