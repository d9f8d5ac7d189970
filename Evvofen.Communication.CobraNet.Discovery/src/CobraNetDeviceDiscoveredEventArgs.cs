/*
 * Carries the IP address and hardware address of one discovered device as the data of the
 * discovery server's device-discovered event.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Evvofen.Communication.CobraNet.Discovery
{
    public class CobraNetDeviceDiscoveredEventArgs : EventArgs
    {
        public CobraNetDeviceDiscoveredEventArgs(IPAddress ipAddress, PhysicalAddress macAddress)
        {
            IpAddress = ipAddress;
            MacAddress = macAddress;
        }

        public IPAddress IpAddress { get; }

        public PhysicalAddress MacAddress { get; }
    }
}
