/*
 * The partial Device class works out a device's zone numbering and network addresses from its
 * DeviceTypes value. Start gives the first zone number. It is either derived from the device's
 * position among same-kind devices in ParentSystem.DeviceList or requested from
 * ParentSystem.NextZoneNumber, and is then cached in the start field. Total gives the zone count,
 * which is fixed for most types, while a few types keep a stored, defaulted value in total. Both
 * setters raise change notifications for Start, Total and ExtraInfo and call InvalidateZones, so a
 * change to either refreshes zone-dependent state. IPAddresses assembles a per-type address list,
 * AllTypedIpAddresses parses it, and CobraNetIP and BackupCobranetIP read and write fixed slots of
 * ipAddresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using GalaSoft.MvvmLight.Messaging;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using System.Net;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        /// <summary>
        /// First zone number of the device, or null for types without zone numbering. For numbered
        /// types the first read computes and stores a value. Some branches write through the
        /// setter, so a plain read can raise PropertyChanged and call InvalidateZones.
        /// </summary>
        public int? Start
        {
            get
            {
                DeviceTypes? type = Type;
                if (type.HasValue)
                {
                    switch (type.GetValueOrDefault())
                    {
                        case DeviceTypes.CobraNetSpeakerSystem:
                        case DeviceTypes.DanteSpeakerSystem:
                            if (!start.HasValue)
                            {
                                // CobraNet and Dante speaker systems share one sequence spaced
                                // 1000 apart, starting at 1000. For example, the second such
                                // device (index 1) gets 2000. The value goes into the field
                                // directly, so no notification fires here.
                                List<IDevice> speakerDevices = ParentSystem.DeviceList.Where(d => d.Type == DeviceTypes.CobraNetSpeakerSystem || d.Type == DeviceTypes.DanteSpeakerSystem).ToList();
                                start = (speakerDevices.IndexOf(this) + 1) * 1000;
                            }
                            return start;
                        case DeviceTypes.Desigo:
                            if (!start.HasValue)
                            {
                                List<IDevice> desigoDevices = ParentSystem.DeviceList.Where(d => d.Type == DeviceTypes.Desigo).ToList();
                                // Desigo devices are numbered 500, 1500, 2500 and so on by their
                                // index among Desigo devices. For example, the third one (index 2)
                                // gets 2*1000+500 = 2500.
                                start = (desigoDevices.IndexOf(this)) * 1000 + 500;
                            }
                            return start;
                        case DeviceTypes.AmpSystem:
                        case DeviceTypes.MatrixMixer:
                        case DeviceTypes.ClockedOutput:
                        case DeviceTypes.BX3nSF:
                        case DeviceTypes.BX4n:
                        case DeviceTypes.ClockedRelay:
                        case DeviceTypes.EchoSip:
                        case DeviceTypes.NeuronDevice:
                        case DeviceTypes.ClockedInput:
                        case DeviceTypes.PexDrawBridge:
                        case DeviceTypes.McOutput:
                        case DeviceTypes.VisSelect:
                        case DeviceTypes.McApp:
                        case DeviceTypes.VisEvent:
                        case DeviceTypes.IntelligentGTV3:
                        case DeviceTypes.Junction:
                        case DeviceTypes.IgnitionModule:
                        case DeviceTypes.Echo:
                        case DeviceTypes.Toccata:
                        case DeviceTypes.SimpleLogicModule:
                        case DeviceTypes.IconoclastLogicModule:
                        case DeviceTypes.PEXigital6:
                        case DeviceTypes.PEXigital14:
                        case DeviceTypes.PEXigital30:
                        case DeviceTypes.PEXigital56:
                        case DeviceTypes.BiampTesira:
                        case DeviceTypes.MessageTranslator:
                        case DeviceTypes.RalrilioDevice:
                        case DeviceTypes.DalriniaDevice:
                        case DeviceTypes.BX4150n:
                            if (!start.HasValue)
                            {
                                // Writing 0 through the setter first means a device without a
                                // ParentSystem keeps 0. The cached value then stops the lookup
                                // from repeating on later reads.
                                this.Start = 0;
                                if (ParentSystem != null)
                                    this.Start = ParentSystem.NextZoneNumber(0, MaxZones, this);
                            }
                            return start;
                        case DeviceTypes.PEXivar:
                            {
                                if (!start.HasValue)
                                {
                                    // Same lazy lookup as the branch above, but NextZoneNumber
                                    // receives 100 instead of 0 as its first argument.
                                    this.Start = 0;
                                    if (ParentSystem != null)
                                        this.Start = ParentSystem.NextZoneNumber(100, MaxZones, this);
                                }
                                return start;
                            }
                        case DeviceTypes.PEXtreme:
                        case DeviceTypes.SimpleShield:
                        case DeviceTypes.AvSourceSelector:
                            // These types are numbered only as output devices; a null
                            // IsOutputDevice counts as false. A non-output device returns null
                            // even if start holds a value.
                            if (IsOutputDevice.GetValueOrDefault())
                            {
                                if (!start.HasValue)
                                {
                                    this.Start = 0;
                                    if (ParentSystem != null)
                                        this.Start = ParentSystem.NextZoneNumber(0, MaxZones, this);
                                }
                                return start;
                            }
                            return null;
                        case DeviceTypes.VisPanel:
                            // A panel is numbered only once it has at least one zone and a
                            // parent system.
                            if (Total > 0 && !start.HasValue && ParentSystem != null)
                                Start = ParentSystem.NextZoneNumber(0, MaxZones, this);
                            return start;
                        // A remote's start is never computed here; it returns whatever was
                        // assigned, and that value alone decides its Total.
                        case DeviceTypes.VisRemote:
                            return start;
                    }
                }
                // Reached when Type is null or not listed above.
                return null;
            }
            set
            {
                // Acting only on a real change means the lazy writes in the getter notify just
                // once. Total is notified too because the VisRemote zone count depends on start.
                if (start != value)
                {
                    start = value;
                    this.RaisePropertyChanged(() => Start);
                    this.RaisePropertyChanged(() => Total);
                    this.RaisePropertyChanged(() => this.ExtraInfo);
                    InvalidateZones();
                }
            }
        }

        /// <summary>
        /// Number of zones for the device type. Most types return a constant. MatrixMixer, Toccata
        /// and RalrilioDevice follow the zones collection, and EchoSip, BiampTesira, VisPanel and
        /// Desigo keep an editable value in total that is defaulted on first read.
        /// </summary>
        public int? Total
        {
            get
            {
                DeviceTypes? type = Type;
                if (type.HasValue)
                {
                    switch (type.GetValueOrDefault())
                    {
                        case DeviceTypes.BX4n:
                            return 4;
                        case DeviceTypes.PEXtreme:
                        case DeviceTypes.SimpleShield:
                        case DeviceTypes.AvSourceSelector:
                            return IsOutputDevice.GetValueOrDefault() ? 1 : 0;
                        case DeviceTypes.PexDrawBridge:
                            return 2;
                        case DeviceTypes.VisRemote:
                            // A remote has one zone once it has a start number, otherwise none
                            // (null).
                            if (start.HasValue)
                                return 1;
                            return null;
                        case DeviceTypes.PEXivar:
                            return 8;
                        case DeviceTypes.MatrixMixer:
                        case DeviceTypes.Toccata:
                        case DeviceTypes.RalrilioDevice:
                            // The count of existing zones, or 16 while the collection is empty.
                            // For example, 24 zones give 24 and no zones give 16.
                            return zones.Count == 0 ? 16 : zones.Count;
                        case DeviceTypes.IconoclastLogicModule:
                        case DeviceTypes.DalriniaDevice:
                            return 12;
                        case DeviceTypes.SimpleLogicModule:
                        case DeviceTypes.MessageTranslator:
                            return 4;
                        case DeviceTypes.AmpSystem:
                            return 16;
                        case DeviceTypes.PEXigital6:
                            return 8;
                        case DeviceTypes.PEXigital14:
                            return 16;
                        case DeviceTypes.PEXigital30:
                            return 24;
                        case DeviceTypes.PEXigital56:
                            return 32;
                        case DeviceTypes.ClockedRelay:
                            return 2;
                        case DeviceTypes.McOutput:
                        case DeviceTypes.VisSelect:
                            return 2;
                        case DeviceTypes.McApp:
                        case DeviceTypes.VisEvent:
                            return 1;
                        case DeviceTypes.IgnitionModule:
                        case DeviceTypes.ClockedInput:
                            return 4;
                        case DeviceTypes.ClockedOutput:
                            return 8;
                        case DeviceTypes.EchoSip:
                            // The default is written through the setter, so it is stored and
                            // notified. Later reads return whatever value was stored.
                            if (!total.HasValue)
                                this.Total = 4;
                            return total;
                        case DeviceTypes.BiampTesira:
                            if (!total.HasValue)
                                this.Total = 1;
                            return total;
                        case DeviceTypes.NeuronDevice:
                            return 1;
                        case DeviceTypes.Junction:
                            return 16;
                        case DeviceTypes.Echo:
                            return 32;
                        case DeviceTypes.BX4150n:
                            return 6;
                        case DeviceTypes.BX3nSF:
                            return 2;
                        case DeviceTypes.VisPanel:
                            if (!total.HasValue)
                                this.Total = 0;
                            return total;
                        case DeviceTypes.Desigo:
                            {
                                // Forces at least one zone before the value is widened to fit the
                                // screens below.
                                if (!total.HasValue || total < 1)
                                    this.Total = 1;
                                if (this.Type == DeviceTypes.Desigo)
                                {
                                    // Gathers the VisScreens of every IVisScreenOwner in
                                    // DeviceList; a null DeviceList leaves an empty list.
                                    var visScreens = DeviceList?.Where(d => d is IVisScreenOwner).OfType<IVisScreenOwner>().SelectMany(m => m.VisScreens).ToList();
                                    if (visScreens == null)
                                    {
                                        visScreens = new List<IVisScreen>();
                                    }
                                    var maxIndex = 1;
                                    if (visScreens.Any())
                                    {
                                        // Highest ZoneID among the screens, with null IDs counted
                                        // as 0.
                                        maxIndex = visScreens.Max(v => v.ZoneID ?? 0);
                                    }
                                    if (maxIndex < 1)
                                        maxIndex = 1;
                                    // Grows Total to cover the highest screen ZoneID but never
                                    // lowers a larger stored value. For example, a stored 3 with
                                    // ZoneIDs 2 and 7 becomes 7, while a stored 9 stays 9.
                                    this.Total = Math.Max(maxIndex, total.GetValueOrDefault(maxIndex));
                                }
                                return total;
                            }
                        case DeviceTypes.CobraNetSpeakerSystem:
                        case DeviceTypes.DanteSpeakerSystem:
                            // Each speaker system claims 256 zones, which fits within the
                            // 1000-wide spacing that Start uses.
                            return 256;
                    }
                }
                return null;
            }
            set
            {
                // A VisPanel whose action slots were already built rebuilds them against the new
                // total. Clearing builtActionSlots first lets BuildActionSlots run again.
                if (total != value)
                {
                    total = value;
                    if (this.Type == DeviceTypes.VisPanel && builtActionSlots)
                    {
                        builtActionSlots = false;
                        BuildActionSlots();
                    }
                    this.RaisePropertyChanged(() => Start);
                    this.RaisePropertyChanged(() => Total);
                    this.RaisePropertyChanged(() => this.ExtraInfo);
                    InvalidateZones();
                }
            }
        }

        /// <summary>
        /// The device's addresses, shaped by type. Some types build the list from DanteModules or
        /// named CobraNet properties, and the rest return the stored ipAddresses.
        /// </summary>
        public IEnumerable<string> IPAddresses
        {
            get
            {
                // These types expose their single Dante module's address twice. With no module
                // both entries are null, and AllTypedIpAddresses filters out null entries.
                if (SingleDanteModuleDevices.Contains(Type.GetValueOrDefault()))
                {
                    var dmod = DanteModules?.FirstOrDefault();
                    return new[] { dmod?.IpAddress, dmod?.IpAddress };
                }
                if (Type == DeviceTypes.DanteWireless)
                {
                    // One address per Dante module, in module order. If DanteModules is null,
                    // control falls through to the later checks.
                    if (this.DanteModules is object)
                    {
                        return new List<string>(this.DanteModules.Select(x => x.IpAddress));
                    }
                }
                if (Type == DeviceTypes.SpeakerSystemRedundancyDevice)
                {
                    // Four fixed slots: primary CobraNet, first Dante module, backup CobraNet,
                    // second Dante module. A missing module address becomes EmptyIP.
                    var retList = new string[]
                    {
                        CobraNetIP,
                        DanteModules?.ElementAt(0)?.IpAddress ?? EmptyIP,
                        BackupCobranetIP,
                        DanteModules?.ElementAt(1)?.IpAddress ?? EmptyIP
                    }.ToList();

                    return retList;
                }
                if (Type == DeviceTypes.CobraNetAudioReceiver)
                {
                    // The backup local/global pair is appended only when both backup addresses are
                    // non-blank; otherwise only the primary pair is returned.
                    if (!string.IsNullOrWhiteSpace(BackupLocalCobraNetIP) && !string.IsNullOrWhiteSpace(BackupGlobalCobraNetIP))
                        return new[]
                        {
                            LocalCobraNetIP, GlobalCobraNetIP,
                            BackupLocalCobraNetIP, BackupGlobalCobraNetIP
                        };
                    else
                        return new[] { LocalCobraNetIP, GlobalCobraNetIP };
                }
                // All remaining types return the stored list, after running CalculateIP when
                // OwnerDeviceID is set.
                if (OwnerDeviceID != null)
                    this.CalculateIP();
                return ipAddresses;


            }
            set
            {
                // A null assignment is ignored. Otherwise the value is copied into a new list and
                // CalculateIP runs before the notification.
                if (value != null)
                {
                    ipAddresses = value.ToList();
                    this.CalculateIP();
                    this.RaisePropertyChanged(() => IPAddresses);
                }
            }
        }

        public IEnumerable<string> AllIpAddresses
        {
            get
            {
                // String form of the parsed addresses, so empty or unparsable entries are already
                // removed.
                return AllTypedIpAddresses.Select(x => x.ToString());
            }
        }

        public IEnumerable<IPAddress> AllTypedIpAddresses
        {
            get
            {
                // Addresses are listed when OwnerDeviceID is anything but -1, including null, or
                // when the type is ControlCenter or SipExtReceiver. Otherwise the result is empty.
                if (OwnerDeviceID != -1 || Type == DeviceTypes.ControlCenter || Type == DeviceTypes.SipExtReceiver)
                {
                    var ips = new List<IPAddress>();
                    foreach (var ip in IPAddresses.Where(e => !string.IsNullOrEmpty(e)))
                    {
                        IPAddress addr;
                        // Entries that fail IPAddress.TryParse are skipped without error. Order
                        // and duplicates are kept.
                        if (IPAddress.TryParse(ip, out addr))
                            ips.Add(addr);
                    }
                    return ips;
                }
                return new IPAddress[] { };
            }
        }

        /// <summary>
        /// The CobraNet address is kept in slot 1 of ipAddresses for PEXtreme, DalriniaDevice and
        /// MessageTranslator, and in slot 0 for the redundancy device; other types give null.
        /// Reading pads the list with EmptyIP, so a read can change ipAddresses. For example, a
        /// PEXtreme with a one-entry list gains an EmptyIP second entry and returns it.
        /// </summary>
        [IpAddressAttribute]
        public string CobraNetIP
        {
            get
            {

                if (this.Type == DeviceTypes.PEXtreme || this.Type == DeviceTypes.DalriniaDevice || this.Type == DeviceTypes.MessageTranslator)
                {
                    while (ipAddresses.Count < 2)
                        ipAddresses.Add(EmptyIP);
                    return ipAddresses[1];
                }

                else if (this.Type == DeviceTypes.SpeakerSystemRedundancyDevice)
                {
                    while (ipAddresses.Count < 1)
                        ipAddresses.Add(EmptyIP);
                    return ipAddresses[0];
                }
                return null;

            }
            // Writes land in the same slots as the getter reads, after the same padding. Other
            // types ignore the value. IP is notified as well.
            set
            {
                if (this.Type == DeviceTypes.PEXtreme || this.Type == DeviceTypes.DalriniaDevice || this.Type == DeviceTypes.MessageTranslator)
                {
                    while (ipAddresses.Count < 2)
                        ipAddresses.Add(EmptyIP);
                    ipAddresses[1] = value;
                    this.RaisePropertyChanged(() => this.CobraNetIP);
                    this.RaisePropertyChanged(() => this.IP);
                }
                else if (this.Type == DeviceTypes.SpeakerSystemRedundancyDevice)
                {
                    while (ipAddresses.Count < 1)
                        ipAddresses.Add(EmptyIP);
                    ipAddresses[0] = value;
                    this.RaisePropertyChanged(() => this.CobraNetIP);
                    this.RaisePropertyChanged(() => this.IP);
                }
            }
        }
        /// <summary>
        /// Backup CobraNet address, held in slot 2 of ipAddresses and only for the redundancy
        /// device. It returns null when the list has fewer than three entries.
        /// </summary>
        [IpAddress(AllowEmptyIp = true)]
        public string BackupCobranetIP
        {
            get
            {
                if (this.Type == DeviceTypes.SpeakerSystemRedundancyDevice)
                    if (ipAddresses.Count >= 3)
                        return ipAddresses[2];
                return null;
            }
            set
            {
                if (this.Type == DeviceTypes.SpeakerSystemRedundancyDevice)
                {
                    // A blank or EmptyIP value removes the backup by trimming the list to two
                    // entries, which drops slot 3 as well.
                    if (string.IsNullOrWhiteSpace(value) || value == EmptyIP)
                    {
                        while (ipAddresses.Count > 2)
                            ipAddresses.RemoveAt(ipAddresses.Count - 1);
                    }
                    else
                    {
                        // Padding to four entries keeps slot 3 present alongside the backup. For
                        // example, a two-entry list becomes [a, b, value, EmptyIP].
                        while (ipAddresses.Count < 4)
                            ipAddresses.Add(EmptyIP);
                        ipAddresses[2] = value;
                    }
                    this.RaisePropertyChanged(() => this.BackupCobranetIP);
                    this.RaisePropertyChanged(() => this.IP);
                }
            }

        }
    }
}
