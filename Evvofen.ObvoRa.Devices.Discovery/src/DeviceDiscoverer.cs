/*
 * Finds devices on the local network through several channels running side by side and keeps one
 * shared list of discovered devices and one list of unreachable ones. The channels are a
 * GarriNor/i24 status poll sent to broadcast or given addresses, CobraNet discovery, a multicast
 * listener, mDNS questions, the Dante service's HTTP device list and, optionally, a WCF service
 * lookup. StartPolling first calls StopPolling, then creates one CancellationTokenSource that
 * every channel and loop of the new run shares. Each channel turns what it hears into an IDevice
 * and hands it to DeviceFoundAsync, which merges it into DiscoveredDevices under _syncObject,
 * initializes it and raises DevicesChanged. DoPollingRoutineAsync ages both lists, using a queue
 * of recent poll times to remove entries that have stopped answering.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using System.Threading;
using Evvofen.Communication.CobraNet.Discovery;
using Evvofen.ObvoRa.Devices.Discovery.Multicast;
using System.Linq;
using System.Net;
using Evvofen.Communication.mDNS.Discovery.Discovery;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Devices.Dante;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Devices.Intercoms;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Devices.NetworkAmplifiers;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Services.Contracts.Lir;
using Evvofen.ObvoRa.Services.Contracts.MSG;
using Evvofen.ObvoRa.Services.Contracts.Telephone;
using Evvofen.ObvoRa.Services.Helpers;
using Evvofen.ObvoRa.Types;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.I24;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using NetworkInterface = System.Net.NetworkInformation.NetworkInterface;
using System.Net.Sockets;
using Flurl.Http;
using Flurl;
using Evvofen.Atmosphere.Devices;
using Evvofen.ObvoRa.Devices.Dante.Beacon;
using Evvofen.ObvoRa.Devices.Dante.IPCSD;
using Evvofen.ObvoRa.Devices.Dante.Zop1544;
using Evvofen.ObvoRa.Devices.MS528;
using Evvofen.ObvoRa.Devices.TitanSubunits;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Discovery
{
    /// <summary>
    /// Callers read the two public lists as the live results, and the two events report each add,
    /// update and removal made to them.
    /// </summary>
    [System.Runtime.InteropServices.Guid("DCCDDCE2-F344-4AF8-A06E-03B40C3727B0")]
    public class DeviceDiscoverer : IDeviceDiscoverer
    {
        /// <summary>
        /// Random source for the 0 to 10 second delay each discovery handler waits before building
        /// its device, which spreads a burst of replies over time.
        /// </summary>
        private readonly Random R = new Random();
        /// <summary>
        /// Token source of the current run, replaced by every StartPolling call. DeviceFoundAsync
        /// reads it without a null check and drops results once it is cancelled, so devices are
        /// only processed after StartPolling has set it.
        /// </summary>
        private CancellationTokenSource _cancelPolling;
        private CobraNetDiscoveryServer _cobranetServer;
        private MulticastDiscoveryServer _multicastDiscoveryServer;
        private MdnsDiscoveryServer _mdnsDiscoveryServer;
        /// <summary>
        /// MACs whose failure has already been logged. HashSet.Add returns false for a MAC already
        /// present, so each MAC is logged once. Comparison is case-sensitive, and most paths store
        /// the upper-cased form.
        /// </summary>
        private HashSet<string> ErroredMacs { get; } = new HashSet<string>();
        /// <summary>
        /// Built once for the whole process; it parses the group-control status replies handled in
        /// ListenToIednet.
        /// </summary>
        private static readonly i24Interpreter Interpreter = BuildI24MessageInterpreter();
        public IList<IDevice> DiscoveredDevices { get; } = new List<IDevice>();
        public IList<UnreachableDevice> UnreachableDevices { get; } = new List<UnreachableDevice>();
        /// <summary>
        /// These switches are read when each channel starts. EnableIednet is also checked on every
        /// poll cycle and in the CobraNet 22/1 branch.
        /// </summary>
        public bool EnableIednet { get; set; } = true;
        public bool EnableDante { get; set; } = true;
        public bool EnableCobranet { get; set; } = true;
        public bool EnableMulticast { get; set; } = true;
        public bool EnableMdns { get; set; } = true;
        /// <summary>
        /// Used as an async mutex, since a lock cannot be held across await. Device insertion, list
        /// aging and the unreachable-device handler all take it before changing the lists.
        /// </summary>
        private readonly SemaphoreSlim _syncObject = new SemaphoreSlim(1);
        /// <summary>
        /// Number of poll timestamps kept before aging starts. An entry is removed once its
        /// LastResponse is older than the oldest kept timestamp. With 10 cycles at 5000 ms, that
        /// means roughly 50 s without a reply.
        /// </summary>
        public int MissedPollCycles { get; set; } = 10;
        /// <summary>
        /// Kept only so StopPolling can dispose the aggregator of the current run.
        /// </summary>
        private Evvofen.Garrinor.Messages.GarrinorCallbackAggregator _iednetCallbackAggregator;

        public event EventHandler<DeviceFoundEventArgs> DevicesChanged;
        public event EventHandler<UnreachableDeviceFoundEventArgs> UnreachableDevicesChanged;

        /// <summary>
        /// Base URL of the Dante service. When it is blank, the Dante HTTP poll is not started. The
        /// same path is passed to every Dante-based device constructor.
        /// </summary>
        private string DanteServicePath { get; }

        public DeviceDiscoverer(string danteServicePath)
        {
            DanteServicePath = danteServicePath;
        }

        /// <summary>
        /// Cancels the shared token when the object is collected, which ends the loops of the last
        /// run.
        /// </summary>
        ~DeviceDiscoverer()
        {
            StopPolling();
        }


        /// <summary>
        /// Handles a GarriNor status reply or an i24 group-control reply on a thread-pool task,
        /// after a random delay. The system type chooses the device class. Unknown types and
        /// Titanbridge replies add nothing. groupNumber is applied only to devices that implement
        /// IControllerGroupMember.
        /// </summary>
        private void EvvofenNetDeviceDiscovered(SystemTypes sysType, IPAddress iP, Version version, string name, byte groupNumber)
        {
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(R.NextDouble() * 10)).ConfigureAwait(false);
                IDevice discDev = null;
                try
                {
                    switch (sysType)
                    {
                        case SystemTypes.Titanbridge:
                            GenericTitanBridge titanT1568C = new GenericTitanBridge { IP = iP };
                            // For a Titanbridge, the installed card types are read and a narrower
                            // system type is written back to the bridge. No device is added for
                            // the bridge itself.
                            var cardsType = await titanT1568C.ObjectSet.SubunitMonitor.CardsType.GetAsync().ConfigureAwait(false);
                            switch (cardsType.Value.Length)
                            {
                                case 1:
                                    // With a single card, the low five bits of the card's second
                                    // data byte choose the type. Any value other than the two
                                    // listed leaves the bridge unchanged.
                                    switch (cardsType.Value[0].Data[1] & 0x1f)
                                    {
                                        case 0x05:
                                            await titanT1568C.ObjectSet.SubunitMonitor.NetworkStatusSysType.SetAsync((ushort)SystemTypes.T9016RY).ConfigureAwait(false);
                                            break;
                                        case 0x04:
                                            await titanT1568C.ObjectSet.SubunitMonitor.NetworkStatusSysType.SetAsync((ushort)SystemTypes.T9032NS).ConfigureAwait(false);
                                            break;
                                    }
                                    break;
                                case 2:
                                    // With two cards, the second card's low five bits must be
                                    // 0x05, and the first card then decides. For example, a first
                                    // card of 0x04 sets T9040Nlr, while 0x05 sets T9032RY.
                                    if ((cardsType.Value[1].Data[1] & 0x1F) == 0x05)
                                    {
                                        if ((cardsType.Value[0].Data[1] & 0x1f) == 0x04)
                                        {
                                            await titanT1568C.ObjectSet.SubunitMonitor.NetworkStatusSysType.SetAsync((ushort)SystemTypes.T9040Nlr).ConfigureAwait(false);
                                        }
                                        else if ((cardsType.Value[0].Data[1] & 0x1F) == 0x05)
                                        {
                                            await titanT1568C.ObjectSet.SubunitMonitor.NetworkStatusSysType.SetAsync((ushort)SystemTypes.T9032RY).ConfigureAwait(false);
                                        }
                                    }
                                    break;
                            }
                            // discDev is still null here, so the null check below ends the task
                            // after the write.
                            break;
                        case SystemTypes.Ddc:
                            discDev = Ddc.Parse(iP, name);
                            break;
                        case SystemTypes.Mic528CM1 or SystemTypes.Mic528CM2:
                            discDev = new MS528.MS528();
                            break;
                        case SystemTypes.Mic524:
                            discDev = new MS524();
                            break;
                        case SystemTypes.CS550 or SystemTypes.CS570:
                            discDev = Evvofen.ObvoRa.Devices.CS550.CS550.Parse(name);
                            break;
                        case SystemTypes.T112Amplifier:
                            discDev = Evvofen.ObvoRa.Devices.Dante.T112.T112.Parse(DanteServicePath, name);
                            break;
                        case SystemTypes.T112CAmplifier:
                            discDev = Evvofen.ObvoRa.Devices.TitanOne.T112C.Parse(name);
                            break;
                        case SystemTypes.DNA2404D:
                            discDev = Evvofen.ObvoRa.Devices.Dante.Dna2404D.Dna2404D.Parse(DanteServicePath, name);
                            discDev.IP = iP;
                            break;
                        case SystemTypes.ZOP1544:
                            discDev = new Zop1544(DanteServicePath) { IP = iP };
                            break;
                        case SystemTypes.ZOP1544C:
                            discDev = new Devices.Zop1544C.Zop1544C() { IP = iP };
                            break;
                        case SystemTypes.CS5416:
                            discDev = new Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5416(DanteServicePath) { IP = iP };
                            break;
                        case SystemTypes.CS5450 or SystemTypes.IPCSDTouch or SystemTypes.CS570D:
                            discDev = new Evvofen.ObvoRa.Devices.Dante.IPCSD.IPCSDTouch(DanteServicePath) { IP = iP };
                            break;
                        case SystemTypes.MSCS571C:
                            discDev = Evvofen.ObvoRa.Devices.MS571C.MS571C.Parse(name);
                            break;
                        case SystemTypes.MSCS571D:
                            discDev = new Evvofen.ObvoRa.Devices.Dante.MS571D.MS571D(this.DanteServicePath) { IP = iP };
                            break;
                        case SystemTypes.T9032MT:
                            //Titan T9032MT
                            discDev = new TitanT9032MT() { IP = iP };
                            break;
                        case SystemTypes.T9032NS:
                            //Titan T9032NS
                            discDev = new TitanT9032NS() { IP = iP, Name = name };
                            break;
                        case SystemTypes.T9016RY:
                            discDev = new TitanT9016RY() { IP = iP };
                            break;
                        case SystemTypes.T9032RY:
                            //Titan T9032RY
                            discDev = new TitanT9032RY() { IP = iP, Name = name };
                            break;
                        case SystemTypes.T9040Nlr:
                            //Titan T9040Nlr
                            discDev = new TitanT9040Nlr() { IP = iP, Name = name };
                            break;
                        case SystemTypes.T9032Lvio:
                            //Titan T9032Lvio
                            discDev = new TitanT9032Lvio() { IP = iP };
                            break;
                        case SystemTypes.T9064Lvio:
                            //Titan T9064Lvio 
                            discDev = new TitanT9064Lvio() { IP = iP };
                            break;
                        case SystemTypes.AtlasIPSpeaker or SystemTypes.I8Sck or SystemTypes.I8Smck or SystemTypes.I8Scck or SystemTypes.IpsZC:
                            // The cast keeps the numeric value of sysType, so each of these five
                            // SystemTypes values must also be a defined value of Option.
                            discDev = new Evvofen.ObvoRa.Devices.Intercoms.AtlasIPSpeaker((Evvofen.ObvoRa.Devices.Intercoms.AtlasIPSpeaker.Option)sysType) { IP = iP, Name = name };
                            break;
                        case SystemTypes.LI1516:
                            discDev = new LI1516() { IP = iP, Name = name };
                            break;
                        case SystemTypes.Bas1544:
                            discDev = new Bas1544() { IP = iP, Name = name };
                            break;
                        case SystemTypes.T9160Ipau:
                            discDev = new Devices.TitanFrame.TitanT9160 { IP = iP };
                            break;
                        case SystemTypes.T9160MT48:
                            discDev = new Devices.TitanFrame.TitanT9160MT48 { IP = iP };
                            break;
                        case SystemTypes.T9008Dsp:
                            discDev = new Devices.TitanFrame.TitanT9008DSP { IP = iP };
                            break;
                        case SystemTypes.T9016Dsp:
                            discDev = new Devices.TitanFrame.TitanT9016DSP { IP = iP };
                            break;
                        case SystemTypes.T9024Dsp:
                            discDev = new Devices.TitanFrame.TitanT9024DSP { IP = iP };
                            break;
                        case SystemTypes.T9032Dsp:
                            discDev = new Devices.TitanFrame.TitanT9032DSP { IP = iP };
                            break;
                        case SystemTypes.T9116Zop:
                            discDev = new Devices.TitanFrame.TitanT9116Zop { IP = iP };
                            break;
                        // Unlisted system types are dropped without logging.
                        default:
                            return;
                    }

                    // The Parse helpers can return null, and the Titanbridge branch leaves discDev
                    // null; both end here.
                    if (discDev == null)
                    {
                        return;
                    }
                    discDev.IP = iP;
                    // Status replies and connect broadcasts pass 0 as the group; only
                    // group-control replies from I24DeviceDiscovered pass a real group number.
                    if (discDev is IControllerGroupMember cgm)
                    {
                        cgm.GroupNumber = groupNumber;
                    }

                    // A version the device already carries wins over the one in the reply. A null
                    // reply version sends null to DeviceVersion.Parse.
                    if (discDev.Version == null)
                    {
                        discDev.Version = DeviceVersion.Parse(version?.ToString());
                    }
                    await DeviceFoundAsync(discDev).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // Errors are logged only for a device with a real MAC. A failure before
                    // discDev is set, such as in the Titanbridge branch, or a blank or VIRTUAL
                    // MAC, is dropped silently.
                    if (string.IsNullOrWhiteSpace(discDev?.Mac) || string.Equals(discDev.Mac,"VIRTUAL",StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                    // Add returns false for a MAC that has already failed, so each MAC is logged
                    // only once.
                    if (!ErroredMacs.Add(discDev.Mac))
                    {
                        return;
                    }
                    Logger.Error(e, "Error discovering device {ip}", Logger.LogParams(iP));
                }
            }).Forget();

        }

        /// <summary>
        /// Matches when the adapter Id contains the GUID's text anywhere, ignoring case, so braces
        /// around the Id do not prevent a match. Returns null when no adapter matches.
        /// </summary>
        private static NetworkInterface FindNetworkInterfaceById(Guid adapterGuid)
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(a => a.Id.IndexOf(adapterGuid.ToString(), StringComparison.InvariantCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// Returns the first adapter that has ip as one of its unicast addresses, or null.
        /// </summary>
        private static NetworkInterface FindNetworkInterfaceByIp(IPAddress ip)
        {
            return Array.Find(NetworkInterface.GetAllNetworkInterfaces(),
                a => a.GetIPProperties().UnicastAddresses.Any(i => Equals(ip, i.Address)));
        }

        /// <summary>
        /// Lazily yields one broadcast address for each IPv4 address on the adapter, and nothing
        /// when the adapter is not found. StartPolling calls ToList on it, so the addresses are
        /// fixed when polling starts.
        /// </summary>
        private IEnumerable<IPAddress> GetBroadcastAddresses(Guid adapterGuid)
        {
            var nic = FindNetworkInterfaceById(adapterGuid);
            if (nic != null)
                foreach (var unicastIpAddressInformation in nic.GetIPProperties().UnicastAddresses.Where(unicastIpAddressInformation => unicastIpAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork))
                    yield return GetBroadcastAddress(unicastIpAddressInformation.Address, unicastIpAddressInformation.IPv4Mask);
        }

        private IPAddress GetBroadcastAddress(IPAddress currentIp, IPAddress currentNetmask)
        {
            var ipBytes0 = currentIp.GetAddressBytes()[0];
            var ipBytes1 = currentIp.GetAddressBytes()[1];
            var ipBytes2 = currentIp.GetAddressBytes()[2];
            var ipBytes3 = currentIp.GetAddressBytes()[3];

            var netmaskBytes0 = currentNetmask.GetAddressBytes()[0];
            var netmaskBytes1 = currentNetmask.GetAddressBytes()[1];
            var netmaskBytes2 = currentNetmask.GetAddressBytes()[2];
            var netmaskBytes3 = currentNetmask.GetAddressBytes()[3];

            ipBytes0 = (byte)(ipBytes0 & netmaskBytes0);
            ipBytes1 = (byte)(ipBytes1 & netmaskBytes1);
            ipBytes2 = (byte)(ipBytes2 & netmaskBytes2);
            ipBytes3 = (byte)(ipBytes3 & netmaskBytes3);
            ipBytes0 = (byte)(ipBytes0 | ~netmaskBytes0);
            ipBytes1 = (byte)(ipBytes1 | ~netmaskBytes1);
            ipBytes2 = (byte)(ipBytes2 | ~netmaskBytes2);
            ipBytes3 = (byte)(ipBytes3 | ~netmaskBytes3);
            return new IPAddress(new[] { ipBytes0, ipBytes1, ipBytes2, ipBytes3 });
        }

        private bool IsInSubnet(NetworkInterface network, IPAddress test)
        {
            var testBytes = test.GetAddressBytes();
            foreach (var uipai in network.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
            {
                var ipBytes = uipai.Address.GetAddressBytes();
                var maskBytes = uipai.IPv4Mask.GetAddressBytes();
                var allMatched = true;
                // test ip to make sure masked bityes match
                // against the network
                for (var i = 0; i < 4; i++)
                {
                    if ((ipBytes[i] & maskBytes[i]) != (testBytes[i] & maskBytes[i]))
                        allMatched = false;
                }
                // The first address that matches is enough. An adapter with no IPv4 address
                // returns false.
                if (allMatched == true)
                    return true;
            }
            return false;
        }



        /// <summary>
        /// Unhooks the previous server before building a new one, so its events no longer reach
        /// this object. Runs synchronously, so a constructor exception reaches the try block in
        /// StartPolling.
        /// </summary>
        private void RestartCobranetDiscovery(IEnumerable<IPAddress> addressesToPoll, CancellationTokenSource cts)
        {
            if (_cobranetServer != null)
            {
                _cobranetServer.CobraNetDeviceDiscovered -= CobranetServer_CobraNetDeviceDiscovered;
                _cobranetServer = null;
            }
            if (EnableCobranet)
            {
                _cobranetServer = new CobraNetDiscoveryServer(addressesToPoll, cts);
                _cobranetServer.CobraNetDeviceDiscovered += CobranetServer_CobraNetDeviceDiscovered;
            }
        }

        /// <summary>
        /// Same steps as the address overload, but on a thread-pool task using the adapter's GUID.
        /// A DllNotFoundException from the constructor is logged, and CobraNet discovery then stays
        /// off for this run.
        /// </summary>
        private void RestartCobranetDiscovery(Guid adapterGuid, CancellationTokenSource cts)
        {
            Task.Run(() =>
            {
                if (_cobranetServer != null)
                {
                    _cobranetServer.CobraNetDeviceDiscovered -= CobranetServer_CobraNetDeviceDiscovered;
                    _cobranetServer = null;
                }
                if (EnableCobranet)
                {
                    try
                    {
                        _cobranetServer = new CobraNetDiscoveryServer(adapterGuid, cts);
                        _cobranetServer.CobraNetDeviceDiscovered += CobranetServer_CobraNetDeviceDiscovered;
                    }
                    catch (DllNotFoundException ex)
                    {
                        Logger.Error(ex, "Cannot start CobraNetDiscoveryServer make sure winpcap is installed");
                    }
                }
            }).Forget();
        }

        /// <summary>
        /// Builds a new mDNS server for each run; the old one was already stopped and disposed by
        /// StopPolling. In the handler, a known MAC only refreshes LastResponse and raises Update
        /// directly, without going through DeviceFoundAsync. An unknown device is built from its
        /// type and model.
        /// </summary>
        private void RestartMdnsDiscovery(int pollSeconds)
        {
            if (!EnableMdns)
            {
                return;
            }
            _mdnsDiscoveryServer = new MdnsDiscoveryServer();

            _mdnsDiscoveryServer.AddAtmosphereQuestions();
            _mdnsDiscoveryServer.AddDefaultDanteQuestions();
            _mdnsDiscoveryServer.AddPelneTorQuestions();
            // JoinableTaskFactory.Run blocks the mDNS event thread until DeviceFoundAsync,
            // including device initialization, has finished.
            var tf = new JoinableTaskFactory(new JoinableTaskContext());
            _mdnsDiscoveryServer.PelneTorDeviceFound += (sender, e) =>
            {
                // Only the first reported MAC is used. With none, mac becomes an empty string,
                // which matches only entries whose MAC scrubs to empty.
                var mac = ScrubMac(e.MacAddresses?.FirstOrDefault() ?? string.Empty);
                var matchedDevice = DiscoveredDevices.FirstOrDefault(d => ScrubMac(d.Mac) == mac);
                if (matchedDevice != null)
                {
                    matchedDevice.LastResponse = DateTime.Now;
                    DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Update, matchedDevice));
                    return;
                }
                IDevice device = null;

                // Type is used first and Model as a fallback, compared in lower case. When both
                // are null, the default branch logs "NULL".
                var type = e.Type ?? e.Model;
                var version = string.Empty;
                switch (type?.ToLower())
                {
                    case "lookhear":

                        device = new LookHear(e.Endpoint.Address)
                        {
                            Description = e.Name,
                            Name = e.Name,
                            Mac = mac,
                            Port = (ushort)e.Endpoint.Port
                        };
                        // Firmware version is preferred over software version. An empty or blank
                        // result leaves Version unset.
                        version = e.FirmwareVersion ?? e.SoftwareVersion;
                        if (!string.IsNullOrWhiteSpace(version))
                            device.Version = DeviceVersion.Parse(version);
                        break;
                    case "ip-console":
                        // The model is trimmed and lower-cased. Only one console model is known;
                        // any other is logged and device stays null.
                        switch (e.Model?.Trim().ToLower())
                        {
                            case "ip-console-gh":
                                device = new IPX.IPConsole(e.Endpoint.Address, mac)
                                {
                                    Name = e.Name,
                                    SerialNumber = e.SerialNumber,
                                    Location = e.Location,
                                    Model = e.Model
                                };
                                version = e.FirmwareVersion ?? e.SoftwareVersion;
                                if (!string.IsNullOrWhiteSpace(version))
                                    device.Version = DeviceVersion.Parse(version);
                                break;
                            default:
                                Logger.Error("Unknown IP-Console model: {Model}", e.Model);
                                break;
                        }


                        break;
                    case "atmosphere":
                        // Model names that are not listed leave device null without a log entry.
                        switch ((e.Model?.ToLower()))
                        {
                            case "azm4":
                                device = new Azm4
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac,
                                };
                                break;
                            // Both spellings map to the same class.
                            case "azmp4" or "pazm4":
                                device = new AzmP4()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azm4-d":
                                device =   new Azm4d()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azmp4-d":
                                device = new Azmp4d()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azm8":
                                device = new Azm8()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azmp8" or "pazm8":
                                device = new AzmP8()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azm8-d":
                                device = new Azm8d()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azmp8-d":
                                device = new Azmp8d()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                            case "azmp8-dw":
                                device = new Azmp8dw()
                                {
                                    IP = e.Endpoint.Address,
                                    Version = DeviceVersion.Parse(e.FirmwareVersion),
                                    Description = e.Name,
                                    Location = e.Location,
                                    Mac = mac
                                };
                                break;
                        }

                        break;
                    default:
                        Logger.Error("Unknown type {Type}", type ?? "NULL");
                        break;
                }

                if (device != null)
                {
                    tf.Run(() => DeviceFoundAsync(device));
                }
            };
            // The server is tied to the run's token. pollSeconds comes from integer division, so
            // 2500 ms becomes 2 seconds.
            _mdnsDiscoveryServer.Start(_cancelPolling, pollSeconds);
        }
        /// <summary>
        /// Repeatedly fetches the device list from the Dante service's devices endpoint, waiting
        /// delay between requests. Only devices with at least one transmit or receive channel are
        /// processed. Any error, including a request cancelled by StopPolling, is logged and the
        /// loop then ends at its next cancellation check.
        /// </summary>
        private void RestartDanteDiscovery(TimeSpan delay, CancellationTokenSource cancelPolling)
        {
            if (string.IsNullOrWhiteSpace(DanteServicePath) || !EnableDante)
            {
                return;
            }

            Task.Factory.StartNew(async () =>
            {
                while (!cancelPolling.IsCancellationRequested)
                {
                    try
                    {
                        // Url.Combine joins the base path and segment with a single slash whatever
                        // the base path ends with.
                        var json = await Url.Combine(DanteServicePath, "devices").GetJsonAsync<List<Evvofen.Dante.Api.Contracts.Dante.DanteDevice>>(cancellationToken: cancelPolling.Token).ConfigureAwait(false);

                        foreach (var dev in json.Where(d => (d.TransmitChannels?.Any() == true) || (d.ReceiveChannels?.Any() == true)))
                        {
                            ProcessDanteServiceDevice(dev);
                        }

                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                    }

                    await Task.Delay(delay).ConfigureAwait(false);
                }
            }, cancelPolling.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Forget();
        }

        /// <summary>
        /// Disposes the previous multicast server before creating one bound to the adapter with
        /// this GUID. When no adapter matches, null is passed to the server.
        /// </summary>
        private void RestartMulticastDiscovery(Guid adapterGuid)
        {
            if (_multicastDiscoveryServer != null)
            {
                _multicastDiscoveryServer.DeviceDiscovered -= MulticastDiscoveryServer_DeviceDiscovered;
                _multicastDiscoveryServer?.Dispose();
                _multicastDiscoveryServer = null;
            }
            if (EnableMulticast)
            {
                _multicastDiscoveryServer = new MulticastDiscoveryServer(FindNetworkInterfaceById(adapterGuid));
                _multicastDiscoveryServer.DeviceDiscovered += MulticastDiscoveryServer_DeviceDiscovered;
            }
        }

        /// <summary>
        /// Same as the GUID overload, but selects the adapter that owns ip.
        /// </summary>
        private void RestartMulticastDiscovery(IPAddress ip)
        {
            if (_multicastDiscoveryServer != null)
            {
                _multicastDiscoveryServer.DeviceDiscovered -= MulticastDiscoveryServer_DeviceDiscovered;
                _multicastDiscoveryServer?.Dispose();
                _multicastDiscoveryServer = null;
            }
            if (EnableMulticast)
            {
                _multicastDiscoveryServer = new MulticastDiscoveryServer(FindNetworkInterfaceByIp(ip));
                _multicastDiscoveryServer.DeviceDiscovered += MulticastDiscoveryServer_DeviceDiscovered;
            }
        }

        /// <summary>
        /// Starts every channel against the adapter with this GUID. StopPolling runs first, so the
        /// previous token is cancelled and the old mDNS server and aggregator are disposed before
        /// the new ones exist. intervalMs sets the Dante delay, the mDNS period in whole seconds,
        /// the poll-loop wait and the WCF sleep.
        /// </summary>
        public void StartPolling(Guid adapter, int intervalMs, bool doWcfPollRoutine = false)
        {
            StopPolling();
            _cancelPolling = new CancellationTokenSource();
            RestartDanteDiscovery(TimeSpan.FromMilliseconds(intervalMs), _cancelPolling);
            RestartCobranetDiscovery(adapter, _cancelPolling);

            RestartMulticastDiscovery(adapter);

            this.RestartMdnsDiscovery(intervalMs / 1000);

            // The poll loop sends to the adapter's IPv4 broadcast addresses, computed once at this
            // point.
            Task.Factory.StartNew(
                async () => await this.DoPollingRoutineAsync(GetBroadcastAddresses(adapter).ToList(), intervalMs, _cancelPolling),
                _cancelPolling.Token,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Current).Forget();

            // The WCF lookup blocks its thread, so it runs on its own long-running task, and only
            // when requested.
            if (doWcfPollRoutine)
                Task.Factory.StartNew(() => WcfDiscovery(intervalMs, _cancelPolling), _cancelPolling.Token,
                    TaskCreationOptions.LongRunning, TaskScheduler.Current).Forget();

            // The GarriNor listener is registered last. Replies to the first poll cycle are
            // handled by it only if they arrive after it is registered.
            ListenToIednet(_cancelPolling);
        }

        /// <summary>
        /// Same as the GUID overload, but the poll loop sends to the given addresses as they are.
        /// The list must hold at least one address, because its first entry picks the adapter for
        /// multicast discovery. Failures while starting Dante or CobraNet are logged so that the
        /// other channels still start.
        /// </summary>
        public void StartPolling(List<IPAddress> addressesToPoll, int intervalMs, bool doWcfPollRoutine = false)
        {
            StopPolling();
            _cancelPolling = new CancellationTokenSource();
            try
            {
                RestartDanteDiscovery(TimeSpan.FromMilliseconds(intervalMs), _cancelPolling);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error starting dante discovery");
            }

            this.RestartMdnsDiscovery(intervalMs / 1000);

            try
            {
                RestartCobranetDiscovery(addressesToPoll, _cancelPolling);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error starting cobranet discovery");
            }


            // ToList copies the addresses, so later changes the caller makes to its list do not
            // reach the loop.
            Task.Factory.StartNew(
                async () => await this.DoPollingRoutineAsync(addressesToPoll.ToList(), intervalMs, _cancelPolling),
                _cancelPolling.Token,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Current).Forget();

            if (doWcfPollRoutine)
                Task.Factory.StartNew(() => WcfDiscovery(intervalMs, _cancelPolling), _cancelPolling.Token,
                    TaskCreationOptions.LongRunning, TaskScheduler.Current).Forget();


            // Picks the first adapter whose subnet contains the first address. Guid.Parse throws
            // if that adapter's Id is not GUID text.
            var nicOfIp = Array.Find(NetworkInterface.GetAllNetworkInterfaces(),
                a => IsInSubnet(a, addressesToPoll[0]));
            // When no adapter's subnet contains the address, multicast discovery is not restarted
            // for this run.
            if (nicOfIp != null)
            {
                var nicOfIpGuid = Guid.Parse(nicOfIp.Id);
                RestartMulticastDiscovery(nicOfIpGuid);
            }

            ListenToIednet(_cancelPolling);
        }


        /// <summary>
        /// Describes the group-control status reply as an ordered list of fields with byte sizes 1,
        /// 2, 2, 2, 2, then a 1-byte name length and a 14-byte name. ListenToIednet reads the
        /// fields by position: index 0 is the group, 1 the class, 2 the configuration and 6 the
        /// name.
        /// </summary>
        private static i24Interpreter BuildI24MessageInterpreter()
        {
            var interp = new GenericI24MethodInterpreter("3m1");
            interp.addReplyParameter("Device Group", 1);
            interp.addReplyParameter("Device Class", 2);
            interp.addReplyParameter("Device Configuration", 2);
            interp.addReplyParameter("Device Status", 2);
            interp.addReplyParameter("Query Mgr Obj Handle", 2);
            interp.addReplyParameter("Name Length", 1, true, false, -1, true);
            interp.addReplyParameter("Name", 14, false, false, -1, false, true);
            return interp;
        }

        /// <summary>
        /// Each cycle clears the CobraNet server's state, then for every address sends a network
        /// status request (not awaited, since its reply comes through the aggregator) and awaits a
        /// group-control status request. It then ages both lists and records the cycle's time. Any
        /// error is logged and the loop carries on.
        /// </summary>
        private async Task DoPollingRoutineAsync(List<IPAddress> broadcastAddresses, int intervalMs, CancellationTokenSource cancellationTokenSource)
        {
            // The 2 is only the queue's starting capacity; the queue grows to hold
            // MissedPollCycles entries.
            var pollTimes = new Queue<DateTime>(2);
            do
            {
                try
                {
                    _cobranetServer?.Clear();
                    foreach (var i24Ip in broadcastAddresses)
                    {
                        if (EnableIednet)
                        {
                            var requestI24Device = new Evvofen.Garrinor.Messages.Objects.NodeMonitor.RequestNetworkStatus();
                            // The reply arrives as a RequestNetworkStatusResponse and is handled
                            // by ListenToIednet.
                            _ = requestI24Device.SendAsync(i24Ip.ToString());
                            // Replies to this request arrive as GenericI24Message with ID 0x0C01
                            // and are decoded in ListenToIednet.
                            await new GroupControllerStatus()
                                .ExecuteAsync(i24Ip, 32752, 0, 0, 255, false, new aesOBJECT_ADDR(0, 32752, 1000), (uint)new aesTRANSPORT_ADDR(new byte[]
                                {
                                    10, 2, 69, 2
                                }).CastedValue,
                                new aesOBJECT_ADDR(65535, 65535, 65535), (uint)new aesTRANSPORT_ADDR(new byte[4]).CastedValue,
                                (uint)new aesTRANSPORT_ADDR(new byte[]
                                {
                                    255, 0, 0, 0
                                }).CastedValue, (uint)new aesTRANSPORT_ADDR(new byte[4]).CastedValue, 1, false).ConfigureAwait(false);
                        }
                    }

                    // Aging starts once the queue is full. With MissedPollCycles 10, cycles 1 to
                    // 10 only enqueue. Cycle 11 ages against cycle 1's time, dequeues it and then
                    // enqueues its own, so from then on each cycle compares against the time from
                    // ten cycles earlier.
                    if (pollTimes.Count == MissedPollCycles)
                    {
                        System.Diagnostics.Debug.WriteLine("ListPollCount equals missedpollcycles");
                        // Discovery tasks add devices under the same semaphore, so none is added
                        // while this cycle walks and trims the lists.
                        await _syncObject.WaitAsync().ConfigureAwait(false);
                        try
                        {
                            if (DiscoveredDevices != null)
                            {
                                // An entry is offline when its last response came before the
                                // oldest recorded poll time.
                                var offlineDevs = DiscoveredDevices.Where(a => (a.LastResponse < pollTimes.Peek()))
                                    .ToList();
                                // Dante modules get a shorter deadline of two intervals. At 5000
                                // ms, a module silent for more than 10 s is removed even if the
                                // queue deadline has not passed yet. The Contains check keeps a
                                // device from being removed twice.
                                offlineDevs.AddRange(DiscoveredDevices.OfType<IDanteModule>().Cast<IDevice>().Where(danteDev =>
                                    !offlineDevs.Contains(danteDev) &&
                                    danteDev.LastResponse < DateTime.Now - TimeSpan.FromMilliseconds(2 * intervalMs)));

                                offlineDevs.ForEach(a =>
                                {
                                    DiscoveredDevices.Remove(a);
                                    System.Diagnostics.Debug.WriteLine("Removing {0}", a);
                                    System.Diagnostics.Debug.WriteLine("Removing device {0}",
                                        a.IP);

                                    // Remove events run on the thread pool, so handlers run
                                    // outside the semaphore and in no fixed order.
                                    Task.Run(() =>
                                    {
                                        DevicesChanged?.Invoke(this,
                                            new DeviceFoundEventArgs(DiscoveryAction.Remove, a));
                                    }).Forget();
                                });
                            }

                            if (UnreachableDevices != null)
                            {
                                // Unreachable entries expire by the same oldest-poll-time rule.
                                var old = UnreachableDevices.Where(a => pollTimes.Peek() > a.LastResponse)
                                    .ToList();
                                old.ForEach(a =>
                                {
                                    UnreachableDevices.Remove(a);
                                    Task.Run(() =>
                                    {
                                        UnreachableDevicesChanged?.Invoke(this,
                                            new UnreachableDeviceFoundEventArgs(UnreachableDeviceAction.Remove, a));
                                    }).Forget();
                                });
                            }
                        }
                        finally
                        {
                            _syncObject.Release();
                        }


                        // The oldest time is dropped after the semaphore is released, which brings
                        // the count back below MissedPollCycles.
                        pollTimes.Dequeue();
                        System.Diagnostics.Debug.WriteLine("Done dequeing");
                    }

                    // This is true both on the filling cycles and right after the dequeue, so
                    // exactly one time is added per cycle.
                    if (pollTimes.Count < MissedPollCycles)
                    {
                        pollTimes.Enqueue(DateTime.Now);
                        System.Diagnostics.Debug.WriteLine("Done queing {0}", DateTime.Now);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Error in polling routine");
                }
            } while (!cancellationTokenSource.Token.WaitHandle.WaitOne(intervalMs));
        }

        /// <summary>
        /// Runs on its own thread and blocks. It asks the service locator for three contract types
        /// every cycle and also reacts when a service announces itself through ServiceOnline. Only
        /// LIR and telephone services become devices in WcfDeviceDiscovered. The wait is split into
        /// 1 s sleeps so a cancellation is noticed within about a second.
        /// </summary>
        private void WcfDiscovery(int intervalMs, CancellationTokenSource cancellationTokenSource)
        {
            var locator = new Evvofen.ObvoRa.Services.Helpers.ServiceLocator(new[] { typeof(IMSGService), typeof(ILirService),
                typeof(ITelephoneService) });
            locator.ServiceOnline += ServiceLocator_ServiceOnline;
            try
            {
                while (!cancellationTokenSource.IsCancellationRequested)
                {
                    foreach (var device in locator.DiscoverAll(2))
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }
                        WcfDeviceDiscovered(device);
                    }

                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // The wait rounds up to whole seconds. For example, 2500 ms sleeps at i = 0,
                    // 1000 and 2000, which is 3 s in total.
                    for (var i = 0; i < intervalMs; i += 1000)
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }

                        Thread.Sleep(1000);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                //ignore
            }
            finally
            {
                // The handler is removed however the loop ends, so the locator no longer calls
                // into this object.
                locator.ServiceOnline -= ServiceLocator_ServiceOnline;
            }
        }
        /// <summary>
        /// Announced services take the same path as polled ones.
        /// </summary>
        private void ServiceLocator_ServiceOnline(object sender, ServiceLocatorEventArgs e)
        {
            WcfDeviceDiscovered(new Tuple<Type, IPEndPoint>(e.ServiceType, e.IpAddress));
        }
        /// <summary>
        /// Handles a multicast announcement on a thread-pool task after a random delay. An ARP
        /// lookup replaces the reported MAC, and any failure keeps the reported MAC. The model
        /// string picks the class, and unknown models fall back to IPX.
        /// </summary>
        private void MulticastDeviceDiscovered(IPAddress iP, string model, string mac, ALXType? alxtype, string danteMac = null, string version = null, string deviceName = null)
        {
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(R.NextDouble() * 10)).ConfigureAwait(false);
                try
                {
                    mac = await ArpHelper.GetMacAddressAvoidingGatewaysAsync(iP, mac, "Multicast discovery").ConfigureAwait(false);
                }
                catch
                {
                    //ignore
                }
                // Only the ALX and IPX entries receive the MAC here. The other classes are matched
                // by IP and type, or fetch their own MAC in GetExistingDeviceFromCollectionAsync.
                IDevice discDev = model switch
                {
                    "5416CS-G" => new CS5416(DanteServicePath),
                    "5416CS-H" => new CS5416(DanteServicePath),
                    "5450CS-G" => new IPCSDTouch(DanteServicePath),
                    "5450CS-H" => new IPCSDTouch(DanteServicePath),
                    "IPCSDTouch-G" => new IPCSDTouch(DanteServicePath),
                    "IPCSDTouch-H" => new IPCSDTouch(DanteServicePath),
                    "570D" => new IPCSDTouch(DanteServicePath),
                    "550CS-G" => new Devices.CS550.CS550(),
                    "550CS-H" => new Devices.CS550.CS550(),
                    "570C" => new Devices.CS550.CS550(),
                    "571C" => new Evvofen.ObvoRa.Devices.MS571C.MS571C(),
                    "571D" => new Evvofen.ObvoRa.Devices.Dante.MS571D.MS571D(DanteServicePath),
                    "ALX" => new ALXD(DanteServicePath, iP, danteMac)
                    {
                        Version = DeviceVersion.Parse(version),
                        Model = model,
                        Mac = mac,
                        Name = deviceName,
                        ALXType = alxtype
                    },
                    _ => new IPX.IPX(iP, mac)
                };
                discDev.IP = iP;
                await DeviceFoundAsync(discDev).ConfigureAwait(false);
            }).Forget();
        }

        /// <summary>
        /// Lower-cases the MAC and removes dashes, colons and spaces, so "AA-BB-CC-DD-EE-FF" and
        /// "aa:bb:cc:dd:ee:ff" both become "aabbccddeeff". Null stays null.
        /// </summary>
        private static string ScrubMac(string mac)
        {
            return mac?.ToLower().Replace("-", string.Empty).Replace(":", string.Empty).Replace(" ", string.Empty);
        }


        /// <summary>
        ///     Handles the cobranet device discovered
        /// </summary>
        /// <param name="iP">IP address</param>
        /// <param name="mac">
        ///     OPTIONAL; If MAC Address was included in the COBRAnet response, it can be used. Otherwise the
        ///     ARP table will be queried
        /// </param>
        private void CobraNetDeviceDiscovered(IPAddress iP, string mac = null)
        {
            // Runs on a thread-pool task after a random delay. A MAC looked up through ARP is
            // upper-cased. An ARP reply failing with "error in response" drops the device quietly;
            // any other ARP error is rethrown out of the task.
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(R.NextDouble() * 10)).ConfigureAwait(false);
                if (mac == null)
                {
                    try
                    {
                        mac = (await ArpHelper.GetMacAddressAsync(iP).ConfigureAwait(false)).ToUpper();
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("error in response"))
                            return;
                        throw;
                    }
                }
                var matches = false;
                IDevice discDev = null;
                // A CobraNet device already listed with the same scrubbed MAC is reused, and the
                // ID queries are skipped. A blank MAC never matches.
                foreach (var dev in this.DiscoveredDevices.OfType<ICobranetDevice>().Where(dev =>
                             ScrubMac(dev.Mac) == ScrubMac(mac) && !string.IsNullOrWhiteSpace(mac)))
                {
                    discDev = dev;
                    matches = true;
                    break;
                }

                if (!matches)
                {
                    // Manufacturer and product IDs are read from the device and together select
                    // the class below, through case guards on the product ID.
                    var manufacturerId = await CobraNetDiscoveryServer.GetManufacturerIDAsync(iP).ConfigureAwait(false);
                    var productId = await CobraNetDiscoveryServer.GetProductIDAsync(iP).ConfigureAwait(false);
                    switch (manufacturerId)
                    {
                        case 22 when productId == 10:
                            discDev = new OutboxX2.OutboxX2();
                            break;
                        case 22 when productId == 13:
                            discDev = new Dna7800.Dna7800();
                            break;
                        case 22 when productId == 11:
                            discDev = new InboxX2();
                            break;
                        case 28 when productId == 127:
                            discDev = new InboxX2();
                            break;
                        case 3 when productId == 7:
                            {
                                // For the 3/7 pair, the description text decides. Two of the
                                // matched texts leave discDev null, so nothing is added for them.
                                var comment =
                                await CobraNetDiscoveryServer.GetDescriptionAsync(iP).ConfigureAwait(false);
                                if (comment.Contains("LanCom LC"))
                                    discDev = null; // Srm cannot build here yet: skipped
                                else if (comment.Contains("LanCom 331IC") || comment.Contains("LC331IC"))
                                {
                                    discDev = null; // Icm cannot build here yet: skipped
                                }
                                else
                                    discDev = new InboxR8();

                                break;
                            }
                        // This pair is resolved with a blocking network status request. The
                        // reported system type picks a frame class, and any other type becomes a
                        // generic 8-by-4 device. With no reply, a warning is logged once per MAC
                        // and the device is dropped. With EnableIednet off, it is dropped without
                        // a request.
                        case 22 when productId == 1: //EVENT or other EVVOFENNet device
                            {
                                var requestI24Device = new Evvofen.Garrinor.Messages.Objects.NodeMonitor.RequestNetworkStatus();
                                if (EnableIednet)
                                {
                                    var requestI24DeviceResponse = requestI24Device.Send(iP.ToString(), null);
                                    if (requestI24DeviceResponse != null)
                                    {
                                        discDev = requestI24DeviceResponse.SystemType switch
                                        {
                                            SystemTypes.T9160Ipau => new TitanFrame.TitanT9160(),
                                            SystemTypes.T9160MT48 => new TitanFrame.TitanT9160MT48(),
                                            SystemTypes.T9116Zop => new TitanFrame.TitanT9116Zop(),
                                            SystemTypes.T9008Dsp => new TitanFrame.TitanT9008DSP(),
                                            SystemTypes.T9016Dsp => new TitanFrame.TitanT9016DSP(),
                                            SystemTypes.T9024Dsp => new TitanFrame.TitanT9024DSP(),
                                            SystemTypes.T9032Dsp => new TitanFrame.TitanT9032DSP(),
                                            _ => new GenericCobranetDevice(8, 4)
                                        };
                                    }
                                    else
                                    {
                                        if (ErroredMacs.Add(mac))
                                        {
                                            Logger.Warning(
                                                "Cobranet device of type 22/1 discovered at {iP} with mac {mac}. Did not respond to the 100/1 request.",
                                                Logger.LogParams(iP, mac));
                                        }

                                        return;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                                break;
                            }
                        // All six stacked labels build the same MS528 device.
                        case 3 when productId == 5:
                        case 3 when productId == 6:
                        case 1 when productId == 4:
                        case 22 when productId == 2:
                        case 22 when productId == 5:
                        case 22 when productId == 6: //IEDX27 - From the EOM on Inbox
                            discDev = new MS528.MS528(iP, true);
                            break;
                        case 22 when productId == 4: //No comment string
                            discDev = new MS524();
                            break;
                        // Manufacturer 27 matches any one of the four listed product IDs.
                        case 27 when productId == 5408 || productId == 5308 || productId == 5316 || productId == 5416:
                            discDev = new AudioScienceSoundcard();
                            break;
                        case 22 when productId == 16: //NA1542
                            discDev = new NA1542();
                            break;
                        case 22 when productId == 15: //NA1581
                            discDev = new NA1581();
                            break;
                        case 22 when productId == 18:
                            discDev = new Aiolr1522();
                            break;
                        // Unknown pairs are still added, as a generic 8-by-4 device.
                        default:
                            Logger.Debug("Unknown mfgid/prodid discovered: {mfgid} / {mfgproductid} at IP {iP}",
                                Logger.LogParams(manufacturerId, productId, iP));
                            discDev = new GenericCobranetDevice(8, 4);
                            break;
                    }
                }
                // A device matched by MAC above also goes through DeviceFoundAsync, which
                // refreshes its IP and LastResponse.
                if (discDev != null)
                {
                    discDev.IP = iP;
                    await DeviceFoundAsync(discDev).ConfigureAwait(false);
                }
            }).Forget();
        }

        /// <summary>
        /// Item1 is the contract type found and Item2 is its endpoint. A client for that endpoint
        /// is passed to the device. Any other contract type produces no device, and errors are
        /// logged.
        /// </summary>
        private void WcfDeviceDiscovered(Tuple<Type, IPEndPoint> wcfDevice)
        {
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(R.NextDouble() * 10)).ConfigureAwait(false);
                try
                {
                    IDevice discoveredDevice = null;

                    if (wcfDevice.Item1 == typeof(ILirService))
                    {
                        var device = new Lir1200(ClientFactory.CreateClient<LirClient, ILirService>(wcfDevice.Item2))
                        {
                            IP = wcfDevice.Item2.Address
                        };
                        discoveredDevice = device;
                    }
                    else if (wcfDevice.Item1 == typeof(ITelephoneService))
                    {
                        discoveredDevice =
                            new Tel1100(ClientFactory.CreateClient<TelephoneClient, ITelephoneService>(
                                wcfDevice.Item2))
                            {
                                IP = wcfDevice.Item2.Address
                            };
                    }

                    if (discoveredDevice != null)
                    {
                        await DeviceFoundAsync(discoveredDevice).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Error in WcfDeviceDiscovered");
                }
            }).Forget();
        }
        /// <summary>
        /// The factory picks the Dante device class. DeviceFoundAsync is not awaited, so devices
        /// from one fetch are processed concurrently, one at a time through the semaphore.
        /// </summary>
        private void ProcessDanteServiceDevice(Evvofen.Dante.Api.Contracts.Dante.DanteDevice device)
        {
            var disc = DanteDeviceFactory.GenerateDanteDevice(DanteServicePath, device);

            DeviceFoundAsync(disc).Forget();
        }

        /// <summary>
        /// Either merges a found device into the entry already listed or adds it, then marks it
        /// online, initializes it, reads its optional properties and raises Add or Update. Only the
        /// list lookup and insertion run under the semaphore; the device calls after it do not, so
        /// a slow device does not hold up the others.
        /// </summary>
        private async Task DeviceFoundAsync(IDevice discDev)
        {
            // Results that arrive after StopPolling are dropped.
            if (this._cancelPolling.IsCancellationRequested) return;
            try
            {
                if (discDev == null) return;

                IDevice oldDev = null;
                await _syncObject.WaitAsync().ConfigureAwait(false);
                try
                {
                    try
                    {
                        // An IPX device is matched by equal IP address bytes against listed IPX
                        // entries that have a MAC. On a match, the old entry is refreshed and the
                        // new one disposed, and no event or initialization follows. The return
                        // still runs the finally block, which releases the semaphore.
                        if (discDev is IPX.IPX ipx)
                        {
                            var oldMacIPX = DiscoveredDevices.OfType<IPX.IPX>().FirstOrDefault(d => d.IP != null && ipx.IP != null && d.IP.GetAddressBytes().SequenceEqual(ipx.IP.GetAddressBytes()) && !string.IsNullOrWhiteSpace(d.Mac));
                            if (oldMacIPX != null)
                            {
                                Logger.Info($"Found Old IPX MAC {oldMacIPX.Mac} at {discDev.IP}");
                                oldMacIPX.IP = discDev.IP;
                                oldMacIPX.Description = discDev.Description ?? oldMacIPX.Description;
                                oldMacIPX.Name = discDev.Name ?? oldMacIPX.Name;
                                oldMacIPX.Location = discDev.Location ?? oldMacIPX.Location;
                                if (oldMacIPX.Version == null)
                                    oldMacIPX.Version = discDev.Version;
                                oldMacIPX.LastResponse = DateTime.Now;
                                ipx.Dispose();
                                return;
                            }
                        }

                        // This lookup can await GetMacAsync on the device while the semaphore is
                        // held.
                        oldDev = await GetExistingDeviceFromCollectionAsync(discDev, DiscoveredDevices).ConfigureAwait(false);
                        if (oldDev != null)
                        {
                            // Merge rule: the IP is always taken from the new device. Description,
                            // name and location are taken only when the new value is non-null, a
                            // version is filled in only when missing, and LastResponse becomes
                            // now.
                            oldDev.IP = discDev.IP;
                            oldDev.Description = discDev.Description ?? oldDev.Description;
                            oldDev.Name = discDev.Name ?? oldDev.Name;
                            oldDev.Location = discDev.Location ?? oldDev.Location;
                            if (oldDev.Version == null)
                                oldDev.Version = discDev.Version;
                            oldDev.LastResponse = DateTime.Now;

                            //Atlasdevices measure alx2/3 by the same communication protocol used to measure alx2, so we should pick older devices as the same type
                            if (oldDev is ALXD oldAlxd)
                            {
                                if (discDev is ALXD newAlxd)
                                {
                                    // ALXType only ever rises. When either side is null, the
                                    // lifted > comparison is false and nothing changes.
                                    if (newAlxd.ALXType > oldAlxd.ALXType)
                                    {
                                        oldAlxd.ALXType = newAlxd.ALXType;
                                    }
                                }

                                oldDev = oldAlxd;
                            }

                            // The freshly built duplicate is disposed, unless the lookup returned
                            // the very same instance.
                            if (discDev is IDisposable d && discDev != oldDev)
                            {
                                d.Dispose();
                            }

                            // From here on, initialization and events target the listed entry, not
                            // the duplicate.
                            discDev = oldDev;
                        }
                        else
                        {
                            discDev.LastResponse = DateTime.Now;
                            DiscoveredDevices.Add(discDev);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure while matching is logged, and processing goes on with discDev
                        // as it stands.
                        Logger.Exception(e);
                    }
                }
                finally
                {
                    _syncObject.Release();
                }

                discDev.LastResponse = DateTime.Now;
                discDev.IsOnline = true;

                // When initialization fails, the device is marked offline and no event is raised.
                // It stays in the list until aging removes it.
                if (discDev is IRequiresInitialization ri)
                {
                    if (!await ri.InitializeAsync().ConfigureAwait(false))
                    {
                        discDev.IsOnline = false;
                        return;
                    }
                }

                try
                {
                    if (discDev is IModelDistinguishable md)
                        await md.GetModelAsync().ConfigureAwait(false);
                    if (discDev is IScreenOrientable so)
                        await so.GetIsHorizontalAsync().ConfigureAwait(false);
                    // When subunits cannot be resolved, the device is taken out of the list
                    // without an event, so a later discovery can add it again.
                    if (discDev is IContainsSubunits container && ResolveSubunits(container) == false)
                    {
                        if (DiscoveredDevices.Contains(discDev))
                        {
                            DiscoveredDevices.Remove(discDev);
                        }
                        return;
                    }
                    // NoThrowAwaitable discards exceptions from these two reads, so a missing name
                    // or location does not fail discovery.
                    if (discDev.Name == null)
                        await discDev.GetNameAsync().NoThrowAwaitable(default);
                    if (discDev.Location == null)
                        await discDev.GetLocationAsync().NoThrowAwaitable(default);
                }
                catch (Exception e)
                {
                    Logger.Warning(e, "Could not get properties from device");
                }


                // For a new device, any unreachable entry with the same MAC is removed first, with
                // its event raised on this thread; then the Add event is raised on the thread
                // pool.
                if (oldDev == null)
                {
                    if (discDev.Mac != null)
                    {
                        var oldUn = UnreachableDevices.FirstOrDefault(d => ScrubMac(d.Mac?.ToString()) == ScrubMac(discDev.Mac));
                        if (oldUn != null)
                        {
                            UnreachableDevices.Remove(oldUn);
                            UnreachableDevicesChanged?.Invoke(this, new UnreachableDeviceFoundEventArgs(UnreachableDeviceAction.Remove, oldUn));
                        }
                    }
                    // Task.Run raises the event on a thread-pool thread so a slow subscriber
                    // does not hold up discovery.
                    Task.Run(() => DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Add, discDev))).Forget();
                }
                else
                {
                    Task.Run(() => DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Update, discDev))).Forget();
                }

                // Removing the upper-cased MAC lets a later failure of this device be logged
                // again.
                if (discDev.Mac != null)
                {
                    ErroredMacs.Remove(discDev.Mac.ToUpper());
                }
            }
            catch (Exception e)
            {
                //log but seems we can't do anything
                Logger.Exception(e);
                // Logged once per upper-cased MAC. The failed device is then taken out of the list
                // and disposed.
                if (!string.IsNullOrWhiteSpace(discDev.Mac) && ErroredMacs.Add(discDev.Mac.ToUpper()))
                {
                    Logger.Error(e, "Error discovering {device}", Logger.LogParams(discDev.Mac));
                }
                try
                {
                    if (DiscoveredDevices.Contains(discDev))
                    {
                        Logger.Warning("Removing {DeviceType} ({Mac}) {DeviceIp}", Logger.LogParams(discDev.GetType(), discDev.Mac, discDev.IP));
                        DiscoveredDevices.Remove(discDev);
                    }
                    (discDev as IDisposable)?.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Looks for an entry that is the same device, trying rules in order. Virtual devices with
        /// an IP must match IP, UniqueID and concrete type. Subunits with an identifier must match
        /// that identifier. Otherwise an entry with the same IP and the same concrete type matches,
        /// so two different classes at one IP stay separate entries. The last rule is a
        /// scrubbed-MAC match.
        /// </summary>
        private static async Task<IDevice> GetExistingDeviceFromCollectionAsync(IDevice justFoundDevice,
    IList<IDevice> deviceDictionary)
        {
            if (justFoundDevice is IVirtualDevice justFoundVirtualDevice && justFoundDevice.IP != null)
            {
                return deviceDictionary.OfType<IVirtualDevice>()
                    .FirstOrDefault(a =>
                        justFoundVirtualDevice.IP.Equals(a.IP) &&
                        justFoundVirtualDevice.UniqueID == a.UniqueID &&
                        justFoundVirtualDevice.GetType() == a.GetType()) as IDevice;
            }

            if (justFoundDevice is ISubunit justFoundSubunit && justFoundSubunit.UniqueIdentifier != null)
            {
                return deviceDictionary.OfType<ISubunit>()
                    .FirstOrDefault(a =>
                        a.UniqueIdentifier == justFoundSubunit.UniqueIdentifier) as IDevice;
            }

            var ipMatch = deviceDictionary.FirstOrDefault(d =>
                Equals(d.IP, justFoundDevice.IP) && d.GetType() == justFoundDevice.GetType());
            if (ipMatch != null)
            {
                return ipMatch;
            }

            // A MAC fetched from the device is stored on it, so later code and the final match
            // both see it.
            justFoundDevice.Mac ??= await justFoundDevice.GetMacAsync().ConfigureAwait(false);
            return deviceDictionary.FirstOrDefault(d => ScrubMac(d.Mac) == ScrubMac(justFoundDevice.Mac));
        }

        private void MulticastDiscoveryServer_DeviceDiscovered(object sender, MulticastDeviceDiscoveredEventArgs e)
        {
            try
            {
                if (e.IpAddress != "0.0.0.0")
                {
                    if (IPAddress.TryParse(e.IpAddress, out var ip))
                    {
                        MulticastDeviceDiscovered(ip, e.Model, e.MacAddress, e.Alxtype, e.DanteMacAddress,
                            e.FirmwareVersion, e.DeviceName);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ErroredMacs.Add(e.MacAddress.ToUpper()))
                {
                    Logger.Error(ex, "Cannot reach device at {ip} with mac {mac}", Logger.LogParams(e.IpAddress, e.MacAddress));
                }
            }
        }


        private void CobranetServer_CobraNetDeviceDiscovered(object sender, CobraNetDeviceDiscoveredEventArgs e)
        {
            try
            {
                if (e.IpAddress.ToString() != "0.0.0.0")
                    CobraNetDeviceDiscovered(e.IpAddress, e.MacAddress.ToString());
                else
                {
                    // The polling loop ages this list under the same semaphore.
                    _syncObject.Wait();
                    // The Add event below is raised while _syncObject is held, so a subscriber
                    // that waits on the same semaphore would block here.
                    try
                    {
                        var found = UnreachableDevices.FirstOrDefault(d =>
                            ScrubMac(d.Mac?.ToString()) == ScrubMac(e.MacAddress?.ToString()));
                        if (found == null)
                        {
                            found = new UnreachableDevice(e.MacAddress, e.IpAddress);
                            UnreachableDevices.Add(found);
                            UnreachableDevicesChanged?.Invoke(this,
                                new UnreachableDeviceFoundEventArgs(UnreachableDeviceAction.Add, found));
                        }

                        found.LastResponse = DateTime.Now;
                    }
                    finally
                    {
                        _syncObject.Release();
                    }
                }
            }
            catch (Exception ex)
            {
                if (ErroredMacs.Add(e.MacAddress.ToString().ToUpper()))
                {
                    Logger.Error(ex, "Cannot reach device at {ip} with mac {mac}", Logger.LogParams(e.IpAddress, e.MacAddress));
                }
            }
        }

        /// <summary>
        /// Registers handlers for status replies, connect broadcasts and group-control replies.
        /// StopPolling disposes the aggregator; the loop below disposes it again, to no effect.
        /// </summary>
        private void ListenToIednet(CancellationTokenSource cancellationTokenSource)
        {
            if (!EnableIednet)
            {
                return;
            }
            // Each run gets a new aggregator on the shared GarriNor talker. The field lets
            // StopPolling dispose it, and the local variable is what the cleanup loop at the end
            // disposes.
            var aggregator = _iednetCallbackAggregator = new GarrinorCallbackAggregator(GarriNorServiceTalker.Instance);
            // Status replies and connect broadcasts take the same path, with group number 0.
            _iednetCallbackAggregator.AddHandler<RequestNetworkStatusResponse>(
                (ip, message) =>
                {
                    EvvofenNetDeviceDiscovered(message.SystemType, IPAddress.Parse(ip), message.SoftwareVersion, message.ComputerName, 0);
                });
            _iednetCallbackAggregator.AddHandler<BroadcastNetworkConnectStatus>(
                (ip, message) =>
                {
                    EvvofenNetDeviceDiscovered(message.SystemType, IPAddress.Parse(ip), message.SoftwareVersion, message.ComputerName, 0);
                });
            _iednetCallbackAggregator.AddHandler<GenericI24Message>(
                (ip, message) =>
                {
                    // Locking the aggregator makes group-control replies parse one at a time
                    // through the shared static Interpreter.
                    lock (_iednetCallbackAggregator)
                    {
                        if (message.MessageID == 0x0C01) //group control status response
                        {
                            try
                            {
                                var buffer = message.WholeMessageBuffer();

                                var response = Interpreter.interpretResponse(buffer);
                                // Parameters are read by position from the layout built in
                                // BuildI24MessageInterpreter, so index 6 is the 14-byte name
                                // field.
                                byte group = (byte)response.Parameters[0].CastedValue;
                                ushort status = (ushort)response.Parameters[1].CastedValue;
                                string name = response.Parameters[6].CastedValue as string;
                                // Keeps the top six bits of the class field, since the mask is
                                // 0xFC00. For example, 0x0412 becomes 0x0400, which is a value
                                // I24DeviceDiscovered recognises.
                                int devclass = status & 0b1111110000000000;
                                ushort config = (ushort)response.Parameters[2].CastedValue;
                                I24DeviceDiscovered(IPAddress.Parse(ip), name, group, devclass, config);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e, "Error parsing i24 response {response}", Logger.LogParams(message));
                            }
                        }
                    }
                });
            Task.Factory.StartNew(async () =>
            {
                // The token is checked about every 1000 seconds; once it is cancelled the loop
                // ends and disposes the aggregator made here, not one a later StartPolling made.
                while (!cancellationTokenSource.Token.WaitHandle.WaitOne(1000))
                {
                    await Task.Delay(TimeSpan.FromSeconds(1000)).ConfigureAwait(false);
                }
                Console.WriteLine("Cancellation token cancelled. Disposing EVVOFENNet _iednetCallbackAggregator");
                aggregator.Dispose();
            }, cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Current).Forget();

        }

        /// <summary>
        /// Maps a group-control reply to a system type. Only class 0x400 yields one: configuration
        /// bit value 2 gives CS5450, otherwise bit value 4 gives CS5416. A configuration of 6 gives
        /// CS5450, because bit value 2 is checked first. Every other class or configuration is
        /// ignored.
        /// </summary>
        private void I24DeviceDiscovered(IPAddress iP, string name, byte groupNumber, int devClass, ushort devConfig)
        {
            SystemTypes? systemType = null;
            switch (devClass)
            {
                case 0x400:
                    if ((devConfig & 2) != 0)
                    {
                        systemType = SystemTypes.CS5450;
                    }
                    else if ((devConfig & 4) != 0)
                    {
                        systemType = SystemTypes.CS5416;
                    }
                    break;
                case 0x00:
                    break;
                case 0x1000:
                    break;
                case 0x2000:
                    break;
            }

            if (systemType is not null)
            {
                EvvofenNetDeviceDiscovered(systemType.Value, iP, null, name, groupNumber);
            }
        }

        /// <summary>
        ///     Attempts to set the subdevices in the device to the items in the device discountry
        ///     Usefull for subunits that get returned by the discovery object, to make sure were only using the one copy in the
        ///     DeviceDictionary
        /// </summary>
        /// <param name="device"></param>
        private bool ResolveSubunits(IContainsSubunits device)
        {
            // A beacon device's first subunit becomes the Dante module already listed at the same
            // IP. When none is listed yet, false makes DeviceFoundAsync drop the beacon, so it can
            // be added on a later discovery.
            if (device is IBeaconDevice)
            {
                var existingDevice = DiscoveredDevices.OfType<IDanteModule>()
                    .FirstOrDefault(d => d.IP.Equals(device.IP));
                if (existingDevice != null)
                {
                    device.SubUnits[0] = existingDevice;
                    return true;
                }

                return false;
            }
            bool ret = true;
            // Every subunit slot is visited even after a failure, so the slots that can be matched
            // are still replaced. For example, three subunits with one unmatched ID return false
            // with two slots replaced.
            for (int i = 0; i < device.SubUnits.Count; i++)
            {
                // Entries that are not devices, and devices already in the list, need no
                // replacement.
                if (device.SubUnits[i] is not IDevice { } subUnit || DiscoveredDevices.Contains(subUnit) == true)  //If not a device, or if the device is already being monitored
                {
                    Logger.Debug("Skipping subunit {SubunitNumber} ", Logger.LogParams(i));
                    continue;
                }

                var subunitId = device.SubUnits[i].UniqueIdentifier;
                Logger.Debug("Subunit ID: {SubunitId}", subunitId);

                if (!string.IsNullOrWhiteSpace(subunitId))
                {
                    var subunitMatch = DiscoveredDevices.OfType<ISubunit>().FirstOrDefault(a => a.UniqueIdentifier == subunitId);

                    if (subunitMatch != null)
                    {
                        Logger.Debug("Found subunit");

                        device.SubUnits[i] = subunitMatch;
                        device.SubUnits[i].Owner = device;
                        continue;
                    }

                    Logger.Warning("Could not find subunit");
                }
                ret = false;
            }
            return ret;
        }



        /// <summary>
        /// Stops mDNS, disposes the GarriNor aggregator so its handlers stop at once, and cancels
        /// the shared token, which ends the polling, Dante, service-lookup and aggregator loops. It
        /// is also called from the finalizer.
        /// </summary>
        public void StopPolling()
        {
            // Each step is skipped when its object was never created, so StopPolling can run
            // before the first StartPolling, as it does from StartPolling itself.
            _mdnsDiscoveryServer?.Stop();
            _mdnsDiscoveryServer?.Dispose();
            _iednetCallbackAggregator?.Dispose();
            _cancelPolling?.Cancel();
        }
    }
}
