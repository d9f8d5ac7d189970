/*
 * Listens with SharpPcap on one or more network adapters for Ethernet frames that match a fixed
 * destination address and EtherType. It raises CobraNetDeviceDiscovered once for each new source
 * MAC whose payload passes a shape check. Each constructor picks adapters, by broadcast address or
 * by GUID, and hands them to RestartCobranetDiscovery. That method reopens each adapter in
 * promiscuous mode, then waits on the cancellation token to either reopen the adapters again or
 * stop them. The packet handler and Clear share the list of already reported MACs under one lock,
 * and static helpers read identifiers over SNMP for a discovered IP.
 */
using PacketDotNet;
using SharpPcap;
using SharpPcap.LibPcap;
using WinPcapDevice = SharpPcap.LibPcap.LibPcapLiveDevice;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Logging;
using Types = Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

using Microsoft.VisualStudio.Threading;


namespace Evvofen.Communication.CobraNet.Discovery
{
    public class CobraNetDiscoveryServer
    {
        /// <summary>
        /// Source MAC bytes of devices already reported; compared by content, since byte arrays
        /// have reference equality.
        /// </summary>
        private readonly List<byte[]> _cnMacs = new List<byte[]>();
        /// <summary>
        /// Guards _cnMacs so the packet handler's check-then-add and Clear cannot interleave.
        /// </summary>
        private readonly object _macLocker = new object();
        /// <summary>
        /// Serialises the timed restart and the final stop of the capture devices.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// Captures on every adapter that has an IPv4 address whose broadcast address appears in
        /// addressesToPoll.
        /// </summary>
        public CobraNetDiscoveryServer(IEnumerable<IPAddress> addressesToPoll, CancellationTokenSource cancelPolling)
        {
            List<WinPcapDevice> devices = new List<WinPcapDevice>();
            devices.AddRange(GetCapturingDevices(addressesToPoll));
            RestartCobranetDiscovery(devices, cancelPolling);
        }

        /// <summary>
        /// Finds the adapter by GUID and starts it, and the restart then stops, closes and reopens
        /// that same device.
        /// </summary>
        public CobraNetDiscoveryServer(Guid adapterGuid, CancellationTokenSource cancelPolling)
        {
            // Only a device that StartCapturing found is passed on to the restart.
            RestartCobranetDiscovery(new[] { StartCapturing(adapterGuid) }.Where(d => d != null), cancelPolling);

        }

        private WinPcapDevice StartCapturing(Guid adapterGuid)
        {
            // Refreshes the library's device list so adapters added since the last refresh can
            // match.
            CaptureDeviceList.Instance.Refresh();
            WinPcapDevice captureDevice = CaptureDeviceList.Instance.OfType<WinPcapDevice>()
                .FirstOrDefault(a => a.ToString().Contains(adapterGuid.ToString().ToUpper()));
            if (captureDevice != null)
            {
                captureDevice.StopCapture();
                captureDevice.Close();
                captureDevice.Open(DeviceModes.Promiscuous);
                captureDevice.Filter = "ether dst 01:60:2B:FF:FF:01 and ether proto 0x8819";
                // Removing before adding keeps exactly one subscription of each handler if this
                // device was already wired.
                captureDevice.OnPacketArrival -= CaptureDevice_OnPacketArrival;
                captureDevice.OnPacketArrival += CaptureDevice_OnPacketArrival;
                captureDevice.OnCaptureStopped -= CaptureDevice_OnCaptureStopped;
                captureDevice.OnCaptureStopped += CaptureDevice_OnCaptureStopped;
                captureDevice.StartCapture();
            }

            return captureDevice;
        }

        /// <summary>
        /// Finds Capture devices with IP addresses from a list
        /// </summary>
        /// <param name="pollingAddresses"></param>
        /// <returns></returns>
        private IEnumerable<WinPcapDevice> GetCapturingDevices(IEnumerable<IPAddress> pollingAddresses)
        {
            // Materialised once because the list is scanned for every address of every device.
            IPAddress[] ipAddresses = pollingAddresses as IPAddress[] ?? pollingAddresses.ToArray();
            CaptureDeviceList.Instance.Refresh();
            foreach (WinPcapDevice captureDevice in CaptureDeviceList.Instance.OfType<WinPcapDevice>())
            {
                // Only IPv4 entries that have both an address and a netmask are considered, since
                // the broadcast calculation needs four-byte values.
                foreach (PcapAddress address in captureDevice.Addresses
                    .Where(a => a.Netmask?.ipAddress != null && a.Addr?.ipAddress != null &&
                                a.Addr.ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                {

                    IPAddress bcastAddress = GetBroadcastAddress(address.Addr.ipAddress, address.Netmask.ipAddress);
                    if (ipAddresses.Any(pollingAddress => bcastAddress.Equals(pollingAddress)))
                    {
                        // A device is yielded once for each of its addresses whose broadcast
                        // address is in the list.
                        yield return captureDevice;
                    }
                }
            }
        }

        private void RestartCobranetDiscovery(IEnumerable<WinPcapDevice> devices,
            CancellationTokenSource cancellationTokenSource)
        {
            // Materialised so the scheduled restart and the final stop act on the same device
            // objects as this pass.
            WinPcapDevice[] captureDevices = devices as WinPcapDevice[] ?? devices.ToArray();
            foreach (WinPcapDevice captureDevice in captureDevices)
            {
                // Unsubscribing first keeps one subscription per handler across repeated restarts.
                captureDevice.OnPacketArrival -= CaptureDevice_OnPacketArrival;
                captureDevice.OnCaptureStopped -= CaptureDevice_OnCaptureStopped;
                try
                {
                    captureDevice.StopCapture();
                }
                catch (Exception e)
                {
                    // Failures whose message contains "aborted" are not logged.
                    if (!e.Message.Contains("aborted"))
                    {
                        Logger.Error(e, "Error stopping capture on device");
                    }
                }

                try
                {
                    // A failed close is logged and the device is still reopened below.
                    captureDevice.Close();
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Failed to close cobranet capturing device");
                }

                captureDevice.Open(DeviceModes.Promiscuous);
                // The capture filter keeps only frames with this destination MAC and EtherType.
                captureDevice.Filter = "ether dst 01:60:2B:FF:FF:01 and ether proto 0x8819";
                captureDevice.OnPacketArrival += CaptureDevice_OnPacketArrival;
                captureDevice.OnCaptureStopped += CaptureDevice_OnCaptureStopped;
                captureDevice.StartCapture();
            }

            Task.Factory.StartNew(() =>
            {
                // With the default of 0 this waits until cancellation; with 5 it waits five
                // minutes, then sleeps one second and restarts every device, which schedules the
                // next wait.
                int delay = Properties.Settings.Default.RestartCobranetDiscoveryMinutes;
                // WaitOne returns true only when the token's handle is signalled by cancellation;
                // a timeout returns false and leads to the restart branch. -1 ms means wait
                // without a time limit.
                if (!cancellationTokenSource.Token.WaitHandle.WaitOne(delay > 0 ? TimeSpan.FromMinutes(delay) :
                    TimeSpan.FromMilliseconds(-1)))
                {
                    lock (_locker)
                    {
                        Thread.Sleep(1000);
                        RestartCobranetDiscovery(captureDevices, cancellationTokenSource);
                    }
                }
                else
                {
                    lock (_locker)
                        captureDevices.ToList().ForEach(a => a.StopCapture());
                }
            }, cancellationTokenSource.Token, TaskCreationOptions.LongRunning |
               TaskCreationOptions.DenyChildAttach, TaskScheduler.Default).Forget();
        }

        private void CaptureDevice_OnCaptureStopped(object sender, CaptureStoppedEventStatus status)
        {
        }

        public event EventHandler<CobraNetDeviceDiscoveredEventArgs> CobraNetDeviceDiscovered;
        /// <summary>
        /// Runs on the capture thread for each frame that passes the filter, and reports each
        /// source MAC only once until Clear is called.
        /// </summary>
        private void CaptureDevice_OnPacketArrival(object sender, PacketCapture c)
        {
            try
            {
                RawCapture packet = c.GetPacket();
                // Frames shorter than an Ethernet header are dropped before the source bytes are
                // copied.
                if (packet.Data.Length < EthernetFields.HeaderLength)
                {
                    return;
                }
                byte[] macBytes = new byte[6];
                // Bytes 6 to 11 of an Ethernet frame are the source MAC, after the six-byte
                // destination.
                Array.Copy(packet.Data, 6, macBytes, 0, 6);
                lock (_macLocker)
                {
                    // A MAC already reported ends processing here, before any parsing.
                    if (_cnMacs.Any(a => a.SequenceEqual(macBytes)))
                    {
                        return;
                    }
                    // The source address is recorded only once a valid announcement is reported;
                    // Clear empties the list so devices can be reported again.

                    // Packets sent by the capturing adapter itself are ignored.
                    if (
                        sender is WinPcapDevice device &&
                        packet.LinkLayerType == PacketDotNet.LinkLayers.Ethernet &&
                        Packet.ParsePacket(PacketDotNet.LinkLayers.Ethernet, packet.Data) is EthernetPacket p &&
                        !p.SourceHardwareAddress.Equals(device.MacAddress))
                    {
                        // The payload must be at least 15 bytes long and start with 1; otherwise
                        // nothing is recorded, so the same MAC is checked again on its next frame.
                        if (p.PayloadData?.Length >= 15 && p.PayloadData.FirstOrDefault() == 1)
                        {
                            // Get IP Address.
                            var ipAddress = new IPAddress(p.PayloadData.Skip(10).Take(4).ToArray());
                            // Recorded before the event is raised, so a second frame from the same
                            // source that arrives while handlers run is already filtered.
                            _cnMacs.Add(macBytes);
                            // The handlers run on a pool thread so the capture thread
                            // and the lock are not held by subscribers.
                            var handler = CobraNetDeviceDiscovered;
                            var args = new CobraNetDeviceDiscoveredEventArgs(ipAddress, p.SourceHardwareAddress);
                            if (handler != null)
                            {
                                Task.Run(() => handler(this, args)).Forget();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while handling a frame is logged here and not thrown out of the
                // capture callback.
                Logger.Exception(e);
            }
        }


        /// <summary>
        /// Calculate the BroadCast IP for a local adapter
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="netmaskAddress"></param>
        /// <returns></returns>
        private IPAddress GetBroadcastAddress(IPAddress ipAddress, IPAddress netmaskAddress)
        {
            // Assumes four-byte IPv4 addresses; the callers pass only InterNetwork addresses.
            byte[] ipBytes = ipAddress.GetAddressBytes();
            byte[] maskBytes = netmaskAddress.GetAddressBytes();
            byte[] broadcast = new byte[4];

            for (var i = 0; i < 4; i++)
            {
                broadcast[i] = (byte)(ipBytes[i] | ~maskBytes[i]);
            }

            return new IPAddress(broadcast);
        }

        public IEnumerable<string> GetAdapters()
        {
            // Uses the device list as of its last refresh. The names are produced lazily, and a
            // single placeholder entry stands in when no device is listed.
            return CaptureDeviceList.Instance.Any()
                ? CaptureDeviceList.Instance.Select(device => device.Name)
                : new[] { "[-1] No Adapters Listed" };
        }

        public void Clear()
        {
            lock (_macLocker)
            {
                _cnMacs.Clear();
            }
        }

        public static async Task<int> GetManufacturerIDAsync(IPAddress deviceIp)
        {
            // Reads one Integer32 value over SNMP from the device at deviceIp and casts the result
            // to int.
            return (int)(await SnmpMib.GetAsync(deviceIp, new SnmpProperty<Types.Integer32>("1.3.6.1.4.1.2680.1.1.1.5.0"), null, null, null)
                .ConfigureAwait(false));
        }

        public static async Task<int> GetProductIDAsync(IPAddress deviceIp)
        {
            // Same query as GetManufacturerIDAsync, with a different object identifier.
            return (int)(await SnmpMib.GetAsync(deviceIp, new SnmpProperty<Types.Integer32>("1.3.6.1.4.1.2680.1.1.1.6.0"), null, null, null)
                .ConfigureAwait(false));
        }

        public static async Task<string> GetDescriptionAsync(IPAddress deviceIp)
        {
            // Reads an OctetString value and casts it to string.
            return (string)(await SnmpMib.GetAsync(deviceIp, new SnmpProperty<Types.OctetString>("1.3.6.1.2.1.1.1.0"), null, null, null)
                .ConfigureAwait(false));
        }

        public List<IPAddress> GetPollingAddresses(string adapter)
        {
            // Exact name match; SingleOrDefault throws if two devices share the name, and an
            // unknown name yields an empty list.
            WinPcapDevice captureDevice = CaptureDeviceList.Instance.OfType<WinPcapDevice>().SingleOrDefault(a => a.Name == adapter);
            List<IPAddress> ipAddresses = new List<IPAddress>();
            if (captureDevice != null)
            {
                // Keeps IPv4 entries with a netmask, which are the addresses that the address-list
                // constructor can match.
                foreach (PcapAddress a in captureDevice.Addresses.Where(
                    a => a.Addr.type == Sockaddr.AddressTypes.AF_INET_AF_INET6 &&
                         a.Addr.ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && a.Netmask != null))
                {
                    byte[] subnetBytes = a.Addr.ipAddress.GetAddressBytes();
                    byte[] netmaskBytes = a.Netmask.ipAddress.GetAddressBytes();
                    byte[] broadcast = new byte[4];
                    broadcast[0] = (byte)(subnetBytes[0] | ~netmaskBytes[0]);
                    broadcast[1] = (byte)(subnetBytes[1] | ~netmaskBytes[1]);
                    broadcast[2] = (byte)(subnetBytes[2] | ~netmaskBytes[2]);
                    broadcast[3] = (byte)(subnetBytes[3] | ~netmaskBytes[3]);
                    ipAddresses.Add(new IPAddress(broadcast));
                }
            }

            return ipAddresses;
        }
    }
}
