using System;
using System.Net;

namespace Evvofen.ObvoRa.Services.Helpers
{
    /// <summary>
    /// Arguments given on service location events.
    /// </summary>
    public class ServiceLocatorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the IP endpoint.
        /// </summary>
        public IPEndPoint IpAddress { get; private set; }

        /// <summary>
        /// Gets the service type.
        /// </summary>
        public Type ServiceType { get; private set; }

        /// <summary>
        /// Initialises a new instance of the ServiceLocatorEventArgs class.
        /// </summary>
        /// <param name="serviceType">Service type.</param>
        /// <param name="ipAddress">IP address in x.x.x.x format.</param>
        /// <param name="port">Port.</param>
        public ServiceLocatorEventArgs(Type serviceType, string ipAddress, int port)
            : this(serviceType, new IPEndPoint(IPAddress.Parse(ipAddress), port))
        {
        }

        /// <summary>
        /// Initialises a new instance of the ServiceLocatorEventArgs class.
        /// </summary>
        /// <param name="serviceType">Service type.</param>
        /// <param name="ipAddress">IP address.</param>
        public ServiceLocatorEventArgs(Type serviceType, IPEndPoint ipAddress)
        {
            IpAddress = ipAddress;
            ServiceType = serviceType;
        }
    }
}
