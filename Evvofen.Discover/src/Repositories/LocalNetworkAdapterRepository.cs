/*
 * Lists the local network adapters that are up, are Ethernet or Wi-Fi, and have at least one
 * usable IPv4 address. Each one becomes a NetworkAdapterViewModel whose address fields are
 * comma-separated strings. GetAllNetworkInterfaces runs when the method is called, but the filters
 * and properties are read only when the result is enumerated.
 */
using Evvofen.Discover.Repositories;
using Evvofen.Discover.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Evvofen.Discover.Repositories
{
    /// <summary>
    /// Implements Interface for accessing local network adapters.
    /// </summary>
    public class LocalNetworkAdapterRepository : INetworkAdapterRepository
    {
        /// <summary>
        /// Gets the network adapters.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NetworkAdapterViewModel> GetNetworkAdapters()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nif=>(nif.NetworkInterfaceType == NetworkInterfaceType.Ethernet || nif.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) && nif.OperationalStatus == OperationalStatus.Up)
                .Where(nif=> nif.Supports(NetworkInterfaceComponent.IPv4))
                .Select(nif => new { nif, adapterProperties = nif.GetIPProperties() })
                .Select(a => new { a.nif, a.adapterProperties, ipv4Properties = a.adapterProperties.GetIPv4Properties() })
                .Select(a => new { a.nif, a.adapterProperties, a.ipv4Properties, unicastAddresses = a.adapterProperties.UnicastAddresses.Where(b => b.Address.AddressFamily != AddressFamily.InterNetworkV6 && !(b.Address.GetAddressBytes()[0] == 169 && b.Address.GetAddressBytes()[1] == 254)).ToList() })
                .Where(a=>a.unicastAddresses.Any(b=>b.Address.AddressFamily == AddressFamily.InterNetwork)) 
                .Select(a => new NetworkAdapterViewModel()
                {
                    Guid = Guid.Parse(a.nif.Id),
                    Name = a.nif.Name,
                    DhcpEnabled = a.ipv4Properties.IsDhcpEnabled.ToString(),
                    MacAddress = a.nif.GetPhysicalAddress().ToString(),
                    Description = a.nif.Description,
                    IpAddresses = string.Join(", ", a.unicastAddresses.Select(c => c.Address)),
                    SubnetMasks = string.Join(", ", a.unicastAddresses.Select(d => d.IPv4Mask)),
                    Gateways = string.Join(", ", a.adapterProperties.GatewayAddresses.Select(e => e.Address)),
                    DnsServers = string.Join(", ", a.adapterProperties.DnsAddresses.Where(f => f.AddressFamily != AddressFamily.InterNetworkV6).ToList())
                });

        }
    }
}
