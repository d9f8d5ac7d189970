using System;
using System.Net;

namespace Evvofen.En54.Common
{
    public static class IpHelpers
    {
        /// <summary>
        /// Returns the broadcast address of the specified <see cref="IPAddress"/> based on it's associated subnet mask (IPv4 only).
        /// </summary>
        /// <param name="address">The <see cref="IPAddress"/> to associate.</param>
        /// <param name="subnetMask">The <see cref="IPAddress"/> of the subnet mask to associate with the associated <see cref="IPAddress"/>.</param>
        /// <returns>The associated <see cref="IPAddress"/>.</returns>
        public static System.Net.IPAddress GetBroadcastAddress(this System.Net.IPAddress address, System.Net.IPAddress subnetMask)
        {
            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            // IPv4 and IPv6 give 4 and 16 bytes, so mixing the two families throws.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }
            
            return new System.Net.IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Returns the network address of the specified <see cref="IPAddress"/> based on it's associated subnet mask (IPv4 only).
        /// </summary>
        /// <param name="address">The <see cref="IPAddress"/> to associate.</param>
        /// <param name="subnetMask">The <see cref="IPAddress"/> of the subnet mask to associate with the associated <see cref="IPAddress"/>.</param>
        /// <returns>The associated <see cref="IPAddress"/>.</returns>
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            var networkAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < networkAddress.Length; i++)
            {
                networkAddress[i] = (byte)(ipAdressBytes[i] & subnetMaskBytes[i]);
            }

            return new IPAddress(networkAddress);
        }

        /// <summary>
        /// Checks if two IP addresses are on the same network
        /// </summary>
        /// <param name="address2">The second IP address</param>
        /// <param name="address">The first IP address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns>`true` if the IP addresses are on the same network; else `false`.</returns>
        public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask)
        {
            // Both addresses are masked with the same mask before they are compared.
            IPAddress network1 = address.GetNetworkAddress(subnetMask);
            IPAddress network2 = address2.GetNetworkAddress(subnetMask);

            return network1.Equals(network2);
        }
    }
}
