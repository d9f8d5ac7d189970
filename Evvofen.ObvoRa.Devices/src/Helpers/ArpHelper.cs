using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.Helpers
{
    /// <summary>
    /// The MAC address behind an IP address, from the operating system's neighbour (ARP) table.
    /// MACs are returned normalized: upper-case hex digits without separators.
    /// </summary>
    public static class ArpHelper
    {
        private const string LinuxArpTable = "/proc/net/arp";

        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(uint destIp, uint srcIp, byte[] macAddress, ref uint physicalAddrLen);

        /// <summary>
        /// Upper case, separators ('-', ':', '.') removed; null stays null.
        /// </summary>
        public static string NormalizeMac(string mac) =>
            mac?.Trim().ToUpperInvariant().Replace("-", string.Empty).Replace(":", string.Empty).Replace(".", string.Empty);

        /// <summary>
        /// An address of this machine gives the MAC of its own interface. Returns null when the
        /// address cannot be resolved.
        /// </summary>
        public static Task<string> GetMacAddressAsync(IPAddress ip) => Task.Run(() => GetMacAddress(ip));

        /// <summary>
        /// A device behind a router resolves to the router's MAC. When the looked-up MAC is that of
        /// a gateway of this machine, or nothing is found, the MAC the device announced is kept.
        /// </summary>
        public static async Task<string> GetMacAddressAvoidingGatewaysAsync(IPAddress ip, string announcedMac, string context)
        {
            string mac = await GetMacAddressAsync(ip).ConfigureAwait(false);
            if (string.IsNullOrEmpty(mac))
                return NormalizeMac(announcedMac);

            var gatewayMacs = NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().GatewayAddresses)
                .Select(g => g.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork && !a.Equals(IPAddress.Any))
                .Select(GetMacAddress)
                .Where(m => !string.IsNullOrEmpty(m));
            if (gatewayMacs.Contains(mac))
            {
                Logger.Verbose("{Context}: {IP} resolves to a gateway MAC, keeping {Mac}", Logger.LogParams(context, ip, announcedMac));
                return NormalizeMac(announcedMac);
            }
            return mac;
        }

        private static string GetMacAddress(IPAddress ip)
        {
            if (ip == null || ip.AddressFamily != AddressFamily.InterNetwork)
                return null;

            NetworkInterface own = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(ip)));
            if (own != null)
                return NormalizeMac(BitConverter.ToString(own.GetPhysicalAddress().GetAddressBytes()));

            if (File.Exists(LinuxArpTable))
                return FromArpTable(File.ReadAllLines(LinuxArpTable), ip);

            byte[] mac = new byte[6];
            uint length = (uint)mac.Length;
            uint dest = BitConverter.ToUInt32(ip.GetAddressBytes(), 0);
            return SendARP(dest, 0, mac, ref length) == 0 && length > 0
                ? NormalizeMac(BitConverter.ToString(mac, 0, (int)length))
                : null;
        }

        /// <summary>
        /// Lines of /proc/net/arp: "IP address  HW type  Flags  HW address  Mask  Device". An
        /// incomplete entry (flags 0x0) or an all-zero MAC is no answer.
        /// </summary>
        internal static string FromArpTable(string[] lines, IPAddress ip)
        {
            foreach (string line in lines.Skip(1))
            {
                string[] cols = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (cols.Length < 4 || cols[0] != ip.ToString() || cols[2] == "0x0")
                    continue;
                string mac = NormalizeMac(cols[3]);
                return mac.Trim('0').Length == 0 ? null : mac;
            }
            return null;
        }
    }
}
