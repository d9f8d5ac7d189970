/*
 * Holds one process-wide HPI subsystem handle, created when the class is first used and freed on
 * request, and uses it to pick the host network interface and to find adapters by IP.
 * FindAdapterIndex first chooses a local interface on the target's subnet if none is recorded yet.
 * It then walks the adapters and matches each one's reported address against the target.
 * SetInterfaceIPAsync and FindAdapterIndex share _interfaceIP, so once an address is recorded,
 * setting the same address again makes no native call.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    /// <summary>
    ///     HpiSystem holds the host subsystem
    /// </summary>
    public static class HpiSystem
    {
        /// <summary>
        /// Last host interface address recorded; null until SetInterfaceIPAsync or FindAdapterIndex
        /// sets it.
        /// </summary>
        private static IPAddress _interfaceIP;

        static HpiSystem()
        {
            Handle = Hpi_Pinvoke.HPI_SubSysCreate();
            Logger.Verbose("Returned -> {Ptr}", Logger.LogParams(Handle));
        }

        public static IntPtr Handle { get; }

        public static async Task SetInterfaceIPAsync(IPAddress value)
        {
            if (!Equals(_interfaceIP, value))
            {
                _interfaceIP = value;
                // The 3 second wait runs only when Hpi.IsErrored returns false for the native
                // call; _interfaceIP has already been updated either way.
                if (!Hpi.IsErrored("setting host interface",
                    Hpi_Pinvoke.HPI_SubSysSetHostNetworkInterface(Handle,
                        Encoding.ASCII.GetBytes(value.ToString()))))
                {
                    await Task.Delay(TimeSpan.FromSeconds(3)).ConfigureAwait(false);
                }
            }
        }
        
        public static void ReleaseUnmanagedResources()
        {
            if (Handle != IntPtr.Zero)
            {
                Logger.Verbose("Freeing = {SubSys}", Logger.LogParams(Handle));
                Hpi_Pinvoke.HPI_SubSysFree(Handle);
            }
        }

        private static IPAddress GetBestInterface(IPAddress ipAddress)
        {
            foreach(var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (var unicastIPAddressInformation in networkInterface.GetIPProperties().UnicastAddresses
                        .Where(a => !a.IPv4Mask.Equals(IPAddress.Any)))
                    {
                        var a = ipAddress.GetAddressBytes();
                        var b = unicastIPAddressInformation.Address.GetAddressBytes();
                        var m = unicastIPAddressInformation.IPv4Mask.GetAddressBytes();
                        var d = a.Zip(m, (b1, b2) => (byte) (b1 & b2)).ToArray();
                        var d1 = b.Zip(m, (b1, b2) => (byte) (b1 & b2)).ToArray();
                        if (d.SequenceEqual(d1))
                        {
                            Hpi_Pinvoke.HPI_SubSysSetHostNetworkInterface(Handle, 
                                Encoding.ASCII.GetBytes(unicastIPAddressInformation.Address.ToString()));
                            return unicastIPAddressInformation.Address;
                        }
                    }
                }
            }

            return ipAddress;
        }

        public static uint? FindAdapterIndex(IPAddress ip)
        {
            if (_interfaceIP == null)
            {
                _interfaceIP = GetBestInterface(ip);
            }
            if (!Hpi.IsErrored("getting number of adapters",
                Hpi_Pinvoke.HPI_SubSysGetNumAdapters(Handle, out var adapters)))
            {
                /*
                 * the IPAddress values are stored "ABCD" => A.B.C.D in Little-Endian format, in adapters.
                 * So you need to swap them to get "DCBA" => A.B.C.D in Big-Endian format!
                 */
                var looping = ip.GetAddressBytes();
                for (var i = 0; i < adapters; i++)
                {
                    // The reported adapterIndex, not the loop counter i, is what gets queried and
                    // returned.
                    if (!Hpi.IsErrored("getting adapter", Hpi_Pinvoke.HPI_SubSysGetAdapter(Handle, i, out var adapterIndex, out _)))
                    {
                        if (!Hpi.IsErrored("getting ip from adapters",
                            Hpi_Pinvoke.HPI_AdapterGetProperty(Handle, (ushort) adapterIndex, 
                                (ushort) HPI_ADAPTER_PROPERTIES.HPI_ADAPTER_PROPERTY_IP_ADDRESS, 
                                out var ipAddress, out var subnetMask)))
                        {
                            var ipbytes = BitConverter.GetBytes(ipAddress);
                            var sbnetbytes = BitConverter.GetBytes(subnetMask);
                            if (ipbytes[1] == looping[0] && ipbytes[0] == looping[1] &&
                                (sbnetbytes[1] == looping[2] && sbnetbytes[0] == looping[3]))
                                return adapterIndex;
                        }
                    }
                }
            }

            // Reached when no adapter matches or when an HPI call reports an error.
            return null;
        }
    }
}
