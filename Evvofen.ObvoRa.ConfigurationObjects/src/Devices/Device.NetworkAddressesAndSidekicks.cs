/*
 * Exposes a device's network addresses, MAC address, sidekick types and external points setting as
 * change-notifying properties whose meaning depends on Type. IP sends reads and writes to
 * different storage by device type: the first Dante module's address, the AVSA16 CobraNet slots,
 * CobraNetIP, or ipAddresses[0] after CalculateIP. ipAddresses is shared state. Index 0 holds the
 * primary or local CobraNet address, and index 2 holds the AVSA16 backup local address. Setters
 * raise notifications for the dependent properties that read the same slots, and each sidekick
 * setter rebuilds the action slots.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.Model.Devices;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using Evvofen.ObvoRa.Model.Serialization;
    using Evvofen.GUI.Tools;

    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, Interfaces.IZoneOwner, IDevice, ConfigurationObjects.Interfaces.IIPv4Device, IModelParser<Model.Devices.Device>, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, ConfigurationObjects.Interfaces.IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        /// <summary>
        /// For AVSA16 devices the local CobraNet address is ipAddresses[0]; for other types it
        /// reads as null and writes are ignored without notification.
        /// </summary>
        [IpAddress]
        public string LocalCobraNetIP
        {
            get
            {
                if (Type == DeviceTypes.AVSA16)
                {
                    // Reading pads the list so index 0 exists, which changes ipAddresses. For
                    // example, an empty list becomes [EmptyIP] and EmptyIP is returned.
                    while (ipAddresses.Count < 1)
                        ipAddresses.Add(EmptyIP);

                    return ipAddresses[0];
                }

                return null;
            }

            set
            {
                if (Type == DeviceTypes.AVSA16)
                {
                    if (!ipAddresses.Any())
                        ipAddresses.Add(value);
                    else
                        ipAddresses[0] = value;

                    RaisePropertyChanged(() => LocalCobraNetIP);
                    // IP returns LocalCobraNetIP for AVSA16, so it changes too.
                    RaisePropertyChanged(() => IP);
                }
            }
        }

        [IpAddress(AllowEmptyIp = true)]
        public string BackupLocalCobraNetIP
        {
            get
            {
                // An unset backup reads as null, not as the EmptyIP placeholder: the list must
                // have at least 3 entries and index 2 must differ from EmptyIP.
                if (Type == DeviceTypes.AVSA16)
                    if (ipAddresses.Count >= 3 && ipAddresses[2] != EmptyIP)
                        return ipAddresses[2];

                return null;
            }
            set
            {
                if (Type == DeviceTypes.AVSA16)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        // A null or blank value truncates the list to its first two entries, so
                        // index 2 and everything after it are dropped. For example, 4 entries
                        // become 2.
                        while (ipAddresses.Count > 2)
                            ipAddresses.RemoveAt(ipAddresses.Count - 1);
                    }
                    else
                    {
                        // Pads with EmptyIP to four entries so that indices 2 and 3 exist. For
                        // example, [a] becomes [a, Empty, Empty, Empty], then index 2 takes the
                        // value.
                        while (ipAddresses.Count < 4)
                            ipAddresses.Add(EmptyIP);

                        ipAddresses[2] = value;
                    }

                    RaisePropertyChanged(() => BackupLocalCobraNetIP);
                    RaisePropertyChanged(() => BackupGlobalCobraNetIP);
                    RaisePropertyChanged(() => IP);
                }
            }
        }

        [IpAddress(AllowEmptyIp = true)]
        public string IP
        {
            get
            {
                // Single-Dante-module types are checked first, and a null Type is tested as the
                // enum default. With no modules the result is null.
                if (SingleDanteModuleDevices.Contains(Type.GetValueOrDefault()))
                    return DanteModules?.FirstOrDefault()?.IpAddress;
                else if (Type == DeviceTypes.DA64)
                    return DanteModules?.FirstOrDefault()?.IpAddress;
                else if (Type == DeviceTypes.SipExtension)
                    return CobraNetIP;
                else if (Type == DeviceTypes.AVSA16)
                    return LocalCobraNetIP;
                else
                {
                    // Remaining types run CalculateIP first, then return the first entry, or null
                    // when the list is empty.
                    CalculateIP();
                    var results = default(string);
                    if (ipAddresses.Any())
                        results = ipAddresses.First();

                    return results;
                }
            }

            set
            {
                // Writes are routed differently from reads: only single-Dante-module types write
                // to the module, and DA64, SipExtension and AVSA16 write ipAddresses[0] directly.
                // When there is no module, the value is dropped.
                if (SingleDanteModuleDevices.Contains(Type.GetValueOrDefault()))
                {
                    var danteModule = DanteModules?.FirstOrDefault();
                    if (danteModule != null)
                        danteModule.IpAddress = value;
                }
                else
                {
                    // On the list path a null value leaves index 0 unchanged, but the
                    // notifications below still fire.
                    if (value != null)
                        if (!ipAddresses.Any())
                            ipAddresses.Add(value);
                        else
                            ipAddresses[0] = value;
                }


                RaisePropertyChanged(() => IP);
                RaisePropertyChanged(() => DeviceStatusIcon);
            }
        }

        public string MACAddress
        {
            get
            {
                // Virtual types report the literal "Virtual" whatever macAddress holds.
                switch (Type)
                {
                    case DeviceTypes.VIRTUAL:
                    case DeviceTypes.VirtualRouter:
                    case DeviceTypes.VirtualPanel:
                        return "Virtual";
                }

                // Owned devices keep their own MAC only for the listed types and otherwise report
                // "Virtual". A null field reads as empty here without being stored.
                if (OwnerDeviceID.HasValue)
                {
                    switch (Type)
                    {
                        case DeviceTypes.AMP1:
                        case DeviceTypes.AMP2:
                        case DeviceTypes.MA2P:
                        case DeviceTypes.MA2:
                        case DeviceTypes.MA8:
                        case DeviceTypes.WPA100:
                            return macAddress ?? string.Empty;

                        default:
                            return "Virtual";
                    }
                }

                // Starts a null field as empty through the setter, so this read raises a change
                // notification.
                if (macAddress == null)
                    MACAddress = string.Empty;

                return macAddress;
            }

            set
            {
                // The comparison uses the raw value before normalization, so "AA:BB" against a
                // stored "aabb" counts as a change and notifies again with the same stored result.
                if (macAddress != value)
                {
                    macAddress = value;
                    // For example, " AA-BB:CC " becomes "aabbcc": separators are removed, letters
                    // are lowered and the spaces are trimmed.
                    macAddress = NormalizeMac(macAddress);
                    RaisePropertyChanged(() => MACAddress);
                }
            }
        }

        /// <summary>
        /// The form MACAddress stores: separators removed, lower case, trimmed.
        /// </summary>
        internal static string NormalizeMac(string mac) => mac?.Replace(":", string.Empty).Replace("-", string.Empty).ToLower().Trim();

        public SidekickType? SidekickType1
        {
            // Only SX8 devices have sidekicks; the first read stores None in an unset slot, and
            // other types read null.
            get { return (Type == DeviceTypes.SX8) ? sidekickType1 ?? (sidekickType1 = SidekickType.None) : null; }
            set
            {
                if (sidekickType1 != value)
                {
                    sidekickType1 = value;
                    // On every change the flag is cleared before BuildActionSlots runs. All three
                    // sidekick setters do the same.
                    builtActionSlots = false;
                    BuildActionSlots();
                    RaisePropertyChanged(() => SidekickType1);
                }
            }
        }

        public SidekickType? SidekickType2
        {
            get { return (Type == DeviceTypes.SX8) ? sidekickType2 ?? (sidekickType2 = SidekickType.None) : null; }
            set
            {
                if (sidekickType2 != value)
                {
                    sidekickType2 = value;
                    builtActionSlots = false;
                    BuildActionSlots();
                    RaisePropertyChanged(() => SidekickType2);
                }
            }
        }

        public SidekickType? SidekickType3
        {
            get { return (Type == DeviceTypes.SX8) ? sidekickType3 ?? (sidekickType3 = SidekickType.None) : null; }
            set
            {
                if (sidekickType3 != value)
                {
                    sidekickType3 = value;
                    builtActionSlots = false;
                    BuildActionSlots();
                    RaisePropertyChanged(() => SidekickType3);
                }
            }
        }

        public ExternalPointsConfiguration? ExternalPointsConfiguration
        {
            get
            {
                // Read-only and derived from Type: FIDMA gives External, DIN4 and DIN8 give
                // Contacts, and every other type gives null.
                if (Type == DeviceTypes.FIDMA)
                    return Evvofen.ObvoRa.Types.ExternalPointsConfiguration.External;
                else if (Type == DeviceTypes.DIN4 || Type == DeviceTypes.DIN8)
                    return Evvofen.ObvoRa.Types.ExternalPointsConfiguration.Contacts;
                else
                    return null;
            }
        }
    }
}
