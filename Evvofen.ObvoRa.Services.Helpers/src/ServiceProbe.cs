#region Using Directives

using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

#endregion

namespace Evvofen.ObvoRa.Services.Helpers
{
    /// <summary>
    /// Represents a service probe.
    /// </summary>
    internal class ServiceProbe
    {
        /// <summary>
        /// Gets the type of service to probe for.
        /// </summary>
        public Type ServiceType { get; private set; }

        /// <summary>
        /// Gets the list of found ip addresses.
        /// </summary>
        public IEnumerable<IPEndPoint> FoundIpAddresses { get; private set; }

        private readonly Func<Type, double, IEnumerable<IPEndPoint>> probeImplementation;
        private readonly ManualResetEvent completionSignal;
        private readonly double probeTimeout;

        /// <summary>
        /// Initialises a new instance of the ServiceProbe class.
        /// </summary>
        /// <param name="serviceType">Service type that has been probed for.</param>
        /// <param name="completionSignal">Event to signal when the probe is complete.</param>
        /// <param name="probeTimeout">How long to wait for this probe.</param>
        /// <param name="probeImplementation">How the probe should be implemented.</param>
        public ServiceProbe(Type serviceType,
                            ManualResetEvent completionSignal,
                            double probeTimeout,
                            Func<Type, double, IEnumerable<IPEndPoint>> probeImplementation)
        {
            // The timeout is not validated. It is passed straight to the probe implementation.
            if (probeImplementation == null) throw new ArgumentNullException("probeImplementation");
            if (completionSignal == null) throw new ArgumentNullException("completionSignal");
            if (serviceType == null) throw new ArgumentNullException("serviceType");

            ServiceType = serviceType;
            this.probeImplementation = probeImplementation;
            this.completionSignal = completionSignal;
            this.probeTimeout = probeTimeout;
        }

        /// <summary>
        /// Performs the probe.
        /// </summary>
        /// <param name="o">Probe parameters.</param>
        public void Probe(object o)
        {
            // Set is called even if the implementation throws, so DiscoverAll does not wait forever on
            // WaitAll.
            try
            {
                FoundIpAddresses = probeImplementation(ServiceType, probeTimeout);
            }
            finally
            {
                // FoundIpAddresses is written before Set, so the waiter sees it once it wakes.
                completionSignal.Set();
            }
        }
    }
}
