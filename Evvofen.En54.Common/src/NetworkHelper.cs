/*
 * Reads and changes the IPv4 settings of one local network adapter. The getters all go through
 * GetLocalNetworkInterface and return null or false, or leave their out-values null, when no
 * interface or IPv4 address is found. The setters and EnableDhcp go through WMI's
 * Win32_NetworkAdapterConfiguration instead. IsIpOnSameNetwork tests whether an address falls in
 * the subnet range of an interface's first IPv4 address.
 */
using Evvofen.ObvoRa.Logging;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Holds only static members and no state, so every call queries the operating system again and
    /// reflects the adapter state at that moment.
    /// </summary>
    public class NetworkHelper
    {
        //--------------------------------------------------------------------------
        public static bool IsDhcpEnabled()
        {
            // With no usable interface the answer is false, so EnableDhcp then goes on to its WMI
            // call instead of returning early.
            NetworkInterface NI = GetLocalNetworkInterface();
            if (NI == null)
            {
                return false;
            }
            // Only the IPv4 DHCP flag is read; the IPv6 configuration does not affect the result.
            return NI.GetIPProperties().GetIPv4Properties().IsDhcpEnabled;
        }
        //--------------------------------------------------------------------------
        private static NetworkInterface GetLocalNetworkInterface()
        {
            // Returns null when the machine lists no interfaces, or when neither the named
            // interface nor an up Ethernet interface exists.
            var allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            if (allNetworkInterfaces.Length == 0)
            {
                return null;
            }

			// The interface named "Local Area Connection" is preferred; otherwise the first
			// Ethernet interface that is up is used.
			var result = allNetworkInterfaces.FirstOrDefault(i => i.Name == "Local Area Connection");
            // The named interface is returned whatever its status or type; the Up and Ethernet
            // filters apply only to the fallback.
            if (result != null)
            {
                return result;
            }

            // Wireless and other non-Ethernet types are never picked here, and the first match in
            // the order the system lists them wins.
            result = NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                .FirstOrDefault();
            return result;
        }
        //................................................
        public static IPAddress GetLocalIPAddress()
        {
            // When GetLocalIP returns null or text that does not parse, TryParse fails, a warning
            // is logged and null is returned, so callers must handle a null address.
            IPAddress addr = null;
            string localIp = GetLocalIP();
            if(!IPAddress.TryParse(localIp, out addr))
                Logger.Warning("Failed to parse IP Address: {Address}", Logger.LogParams(localIp));
            return addr;
        }
        //................................................
        public static string GetLocalIP()
        {
			// Returns the dotted-decimal text of the address, or null when there is no interface
			// or it has no IPv4 address.
			var network_interface = GetLocalNetworkInterface();
			if (network_interface == null)
			{
				return null;
			}

			// Only the first IPv4 address counts; IPv6 entries are skipped.
			var unicast = network_interface.GetIPProperties().UnicastAddresses.FirstOrDefault(A => A.Address.AddressFamily == AddressFamily.InterNetwork);
			if (unicast != null)
			{
				return unicast.Address.ToString();
			}

			return null;
        }
        //................................................
        public static void GetLocalIPAndSubnet(out string ipAddress, out string subnetMask)
        {
            // Both outputs start as null so that the early return and the no-IPv4 case still
            // assign them, as out parameters require.
            ipAddress = null;
            subnetMask = null;

			var network_interface = GetLocalNetworkInterface();
			if (network_interface == null)
			{
				return;
			}

			var unicastAddress = network_interface.GetIPProperties().UnicastAddresses
				.FirstOrDefault(A => A.Address.AddressFamily == AddressFamily.InterNetwork);
			if (unicastAddress != null)
			{
				ipAddress = unicastAddress.Address.ToString();
				// Mask is the one paired with that same address, for example 255.255.255.0.
				subnetMask = unicastAddress.IPv4Mask.ToString();
			}
        }
        //................................................
        public static bool GetLocalNetworkStatus()
        {
            // An interface with that name in any state other than Up gives false, and so does a
            // machine with no interface of that name.
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface ni in interfaces)
            {
                // Only the interface by this name is checked; there is no Ethernet fallback here,
                // unlike GetLocalNetworkInterface.
                if (ni.Name == "Local Area Connection")
                {
                    if (ni.OperationalStatus == OperationalStatus.Up)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }
        //................................................
        public static string GetDefaultGateway()
        {
            // Returns null when there is no interface or it lists no gateway; otherwise it returns
            // the gateway address as text.
            NetworkInterface currentInterface = GetLocalNetworkInterface();

            if (currentInterface == null)
                return null;

            GatewayIPAddressInformationCollection gateways = currentInterface.GetIPProperties().GatewayAddresses;
            if (gateways.Count == 0)
                return null;
            
            // The first listed gateway is taken as the default one.
            GatewayIPAddressInformation def_gateway = gateways.First();
            // The gateway list is not filtered by address family, so this text may be an IPv4 or
            // an IPv6 address.
            return def_gateway.Address.ToString();
        }
        //................................................
        public static void SetLocalIPAndSubnet(string ipAddress, string subnetMask)
        {
            // Both values are required; if either is null or empty nothing is changed.
            if (ipAddress == null || ipAddress == "")
                return;

            if (subnetMask == null || subnetMask == "")
                return;

            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

            // WMI picks the first IP-enabled adapter, which is chosen differently from the
            // interface the getters above use.
            var moc = mc.GetInstances().OfType<ManagementObject>().Where(mo => (bool)mo["IPEnabled"]);
            ManagementObject mo2 = moc.FirstOrDefault();
            // GetMethodParameters returns an input-parameter object for EnableStatic, which is
            // filled in by name below.
            ManagementBaseObject mbo_new_ip = mo2.GetMethodParameters("EnableStatic");

            //Set IP address
            mbo_new_ip["IPAddress"] = new string[] { ipAddress };
            // EnableStatic takes parallel arrays of addresses and masks, so each string is wrapped
            // in a one-element array and passed on without parsing.
            mbo_new_ip["SubnetMask"] = new string[] { subnetMask };
            // EnableStatic also turns DHCP off on that adapter.
            mo2.InvokeMethod("EnableStatic", mbo_new_ip, null);
        }

		//................................................
		/// <summary>
		/// Get MAC address
		/// </summary>
		/// <returns>Returns the hardware address as hexadecimal digits or null</returns>
		public static string GetLocalMac()
		{
			NetworkInterface network_interface = GetLocalNetworkInterface();

			if (network_interface == null)
			{
				return null;
			}

			// PhysicalAddress.ToString gives the bytes as uppercase hex digits with no separators,
			// so a six-byte address becomes a 12-character string.
			return network_interface.GetPhysicalAddress().ToString();
		}
		//................................................
		public static void SetDefaultGateway(string gateway)
        {
            if (gateway == null || gateway == "")
                return;

            // The all-zero gateway is replaced by the IPv4 address that GetLocalIP reads from the
            // interface the getters choose.
            if (gateway == "0.0.0.0")
            {
                gateway = GetLocalIP();
            }

            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

            var moc = mc.GetInstances().OfType<ManagementObject>().Where(mo => (bool)mo["IPEnabled"]);
            ManagementObject mo2 = moc.FirstOrDefault();
            // The parameter object for SetGateways is filled in by name below and then passed to
            // InvokeMethod with no options.
            ManagementBaseObject mbo_new_ip = mo2.GetMethodParameters("SetGateways");

            mbo_new_ip["DefaultIPGateway"] = new string[] { gateway };
            // One metric value is given for the single gateway in the array.
            mbo_new_ip["GatewayCostMetric"] = new int[] {1};
            mo2.InvokeMethod("SetGateways", mbo_new_ip, null);
        }
        //................................................
        public static void EnableDhcp()
        {
            // Returns early when the interface picked by the getters already uses DHCP.
            if (IsDhcpEnabled())
                return;

            // EnableDHCP takes no input parameters, so null is passed both for them and for the
            // invoke options.
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

            var moc = mc.GetInstances().OfType<ManagementObject>().Where(mo => (bool)mo["IPEnabled"]);

            ManagementObject mo2 = moc.FirstOrDefault();

            mo2.InvokeMethod("EnableDHCP", null, null);
        }
        //................................................
        public static bool IsIpOnSameNetwork(NetworkInterface currentInterface, IPAddress ipToCheck)
        {
            // Only the interface's first IPv4 address and its mask are used; an interface with no
            // IPv4 address gives false.
            UnicastIPAddressInformation unicast_ip_info = currentInterface.GetIPProperties().UnicastAddresses
                .FirstOrDefault(A => A.Address.AddressFamily == AddressFamily.InterNetwork);

            return (unicast_ip_info != null) && IsIpOnSameNetwork(unicast_ip_info.Address, unicast_ip_info.IPv4Mask, ipToCheck);
        }
        //................................................
        public static bool IsIpOnSameNetwork(IPAddress currentIp, IPAddress currentSubnet, IPAddress ipToCheck)
        {
            // Only an IPv4 current address is compared; anything else gives false.
            if (currentIp.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }

            var addressBytes = currentIp.GetAddressBytes();
            var subnetBytes = currentSubnet.GetAddressBytes();
            var checkBytes = ipToCheck.GetAddressBytes();

            for (int i = 0; i < 4; ++i)
            {
                // The byte casts are needed because ~ and | work on int: ~255 is -256, and 192 |
                // -256 is -64, which the cast turns back into 192.
                if (checkBytes[i] < (byte)(addressBytes[i] & subnetBytes[i]) || checkBytes[i] > (byte)(addressBytes[i] | (~subnetBytes[i])))
                {
                    return false;
                }
            }
            // Reaching here means all four bytes fell inside their ranges, so the network and
            // broadcast addresses themselves also count as on the same network.
            return true;

        }
        //................................................
    }
}
