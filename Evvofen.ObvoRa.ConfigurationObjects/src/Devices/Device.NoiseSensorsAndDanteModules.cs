/*
 * These members work out the child collections of a configured device: the devices that name it as
 * owner, its noise sensor groups and its Dante modules, each with their receiver and transmitter
 * channels. Noise sensor groups and Dante modules are built lazily inside the property getters
 * from the device Type, so reading a property can change the backing list. The Dante getter also
 * reads ParentSystem (IsDante, SoundcardType) and the DanteDeviceTypes set, so its result depends
 * on system-wide settings at the moment of the read. The setters copy the incoming sequence into a
 * fresh collection and raise a property change, so callers never share their list with the device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using DeviceTypes = Evvofen.ObvoRa.Types.DeviceTypes;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase,
        IMonitorTestOwner, IZoneOwner, IDevice, ConfigurationObjects.Interfaces.IIPv4Device,
        IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<Model.Devices.Device>,
        IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner,
        ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice,
        ILevelOwner
    {
        /// <summary>
        /// Child devices, meaning every device in the parent system whose OwnerDeviceID equals this
        /// device's ID.
        /// </summary>
        public IEnumerable<IDevice> DeviceList
        {
            get
            {
                // A cached list is served first, so devices added to the system later are not seen
                // until the cache entry is cleared elsewhere.
                if (HasCachedValue(() => DeviceList)) return GetCachedValue(() => DeviceList);

                // With no ParentSystem the result is an empty list rather than null.
                var list = ParentSystem?.DeviceList.Where(d => d.OwnerDeviceID == ID).ToList() ?? Enumerable.Empty<IDevice>().ToList();

                // Only a non-empty result is cached, so a device with no children re-queries the
                // system on every read and will pick up children once they exist.
                if (list.Any()) SetCachedValue(() => DeviceList, list);

                return list;
            }
        }

        /// <summary>
        /// Noise sensor groups are created on demand from the device type, numbered from 1.
        /// </summary>
        public IList<INoiseSensorGroup> NoiseSensorGroups
        {
            get
            {
                // The list is rebuilt whenever it is null or empty, not just the first time, so
                // types that get no groups re-run these checks on every read.
                if (noiseSensorGroups == null || noiseSensorGroups.Count == 0)
                {
                    if (noiseSensorGroups == null)
                        noiseSensorGroups = new List<INoiseSensorGroup>();

                    // A WVS_VIS gets two groups numbered 1 and 2. Any type other than the two
                    // handled here ends up with an empty list.
                    if (Type == DeviceTypes.WVS_VIS)
                    {
                        noiseSensorGroups.Add(new NoiseSensorGroup(this, 1));
                        noiseSensorGroups.Add(new NoiseSensorGroup(this, 2));
                    }
                    else if (Type == DeviceTypes.WVS_PLUS_VIS)
                    {
                        // A WVS_PLUS_VIS gets four groups, numbered 1 to 4.
                        noiseSensorGroups.Add(new NoiseSensorGroup(this, 1));
                        noiseSensorGroups.Add(new NoiseSensorGroup(this, 2));
                        noiseSensorGroups.Add(new NoiseSensorGroup(this, 3));
                        noiseSensorGroups.Add(new NoiseSensorGroup(this, 4));
                    }
                }
                // For any type not handled above the result is an empty list, never null, even
                // after the setter stored null.
                return noiseSensorGroups;
            }
            set
            {
                if (value != noiseSensorGroups)
                {
                    // The incoming sequence is copied, so later changes to the caller's list do
                    // not reach the device. A null value clears the field, and the next read
                    // starts a fresh empty list.
                    noiseSensorGroups = value != null ? new List<INoiseSensorGroup>(value) : null;
                    RaisePropertyChanged(() => NoiseSensorGroups);
                }
            }
        }

        /// <summary>
        /// Dante modules are shaped to fit the device type and the parent system. The getter adds,
        /// removes, renumbers and renames modules and their channels before returning them.
        /// </summary>
        public IList<IDanteModule> DanteModules
        {
            get
            {
                // When the parent system is not Dante (or there is no parent), any existing
                // modules are cleared and returned at once, except on a UDC_C1, which keeps its
                // modules. If the list is already empty, execution falls through to the type-based
                // shaping below.
                if (!(ParentSystem?.IsDante ?? false) && (danteModules?.Any() ?? false) && Type != DeviceTypes.UDC_C1)
                {
                    danteModules?.Clear();
                    return danteModules;
                }
                // Only types in DanteDeviceTypes get shaped. All other types have their modules
                // cleared in the else branch at the end.
                if (DanteDeviceTypes.Contains(Type.GetValueOrDefault()))
                {
                    // definitions are enforced exactly: module count, channel counts, numbers and
                    // names are all reset on every read. preFilledDefinitions only add what is
                    // missing and never trim or rename existing entries.
                    List<DanteModuleDefinition> definitions = new List<DanteModuleDefinition>();
                    List<DanteModuleDefinition> preFilledDefinitions = new List<DanteModuleDefinition>();
                    switch (Type)
                    {
                        // DANTE_INTERFACE has no fixed layout. It is handled after the switch by
                        // keeping at least one module.
                        case DeviceTypes.DANTE_INTERFACE:
                            break;
                        case DeviceTypes.RXA_4_CPI:
                        case DeviceTypes.RXA_4_EOIP:
                            // Each DanteModuleDefinition takes two name arrays, read back below
                            // through ReceiverNames and TransmitterNames. RXA_4_CPI and RXA_4_EOIP
                            // get two modules, and the second has an empty first array.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "Monitor",
                                                },
                                                new[]
                                                {
                                                    "AmpIn1",
                                                    "AmpIn2"
                                                }));
                            definitions.Add(new DanteModuleDefinition(
                                                new string[] { },
                                                new[]
                                                {
                                                    "AmpIn3",
                                                    "AmpIn4"
                                                }));
                            break;
                        case DeviceTypes.RXA_1:
                            // RXA_1 gets one module with two named channels in each array.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "Mic",
                                                    "Aux In",
                                                },
                                                new[]
                                                {
                                                    "Record",
                                                    "Aux Out"
                                                }));
                            break;
                        case DeviceTypes.VAC:
                            // VAC gets one module with four named channels on each side.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "TxChan 1",
                                                    "TxChan 2",
                                                    "TxChan 3",
                                                    "TxChan 4"
                                                },
                                                new[]
                                                {
                                                    "RxChan 1",
                                                    "RxChan 2",
                                                    "RxChan 3",
                                                    "RxChan 4"
                                                }));
                            break;
                        case DeviceTypes.VAC_HEADSET:
                        case DeviceTypes.VAC_HEADSET_USB:
                            // Both headset types get one module whose second array is empty, so
                            // their channel lists on that side are trimmed to zero.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "Mic",
                                                },
                                                new string[] { }));
                            break;
                        case DeviceTypes.VAC_HANDSET:
                            // VAC_HANDSET is the only type that uses prefilled definitions, so its
                            // channels are created once with default names and keep any later
                            // edits.
                            preFilledDefinitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "Mic",
                                                },
                                                new[]
                                                {
                                                    "Speaker",
                                                }));
                            break;
                        case DeviceTypes.VAC_LINE:
                            // VAC_LINE gets one module with sixteen channels per side, named "01"
                            // to "16".
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08",
                                                    "09", "10", "11", "12", "13", "14", "15", "16"
                                                },
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08",
                                                    "09", "10", "11", "12", "13", "14", "15", "16"
                                                }));
                            break;
                        case DeviceTypes.S810:
                            // S810 gets two modules with identical two-channel layouts, and the
                            // names restart at 0 in each.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "TxChan 0",
                                                    "TxChan 1"
                                                },
                                                new[]
                                                {
                                                    "RxChan 0",
                                                    "RxChan 1"
                                                }));
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "TxChan 0",
                                                    "TxChan 1"
                                                },
                                                new[]
                                                {
                                                    "RxChan 0",
                                                    "RxChan 1"
                                                }));
                            break;
                        case DeviceTypes.DDCAMP:
                            // DDCAMP gets a single module with one channel in the second array and
                            // none in the first. RDCAMP below gets the same with two channels.
                            definitions.Add(new DanteModuleDefinition(
                                                new string[] { },
                                                new[]
                                                {
                                                    "Channel 1"
                                                }));
                            break;
                        case DeviceTypes.RDCAMP:
                            definitions.Add(new DanteModuleDefinition(
                                                new string[] { },
                                                new[]
                                                {
                                                    "Channel 1",
                                                    "Channel 2"
                                                }));
                            break;
                        case DeviceTypes.VC:
                            // A VC's channel count follows the parent system's soundcard: 16 per
                            // side with DANTE_MADI, otherwise 8. Switching the soundcard trims or
                            // grows the VC's channels on the next read.
                            if (ParentSystem?.SoundcardType == SoundcardTypes.DANTE_MADI)
                                definitions.Add(new DanteModuleDefinition(
                                                    new[]
                                                    {
                                                        "01", "02", "03", "04", "05", "06", "07", "08", "09",
                                                        "10", "11", "12", "13", "14", "15", "16"
                                                    },
                                                    new[]
                                                    {
                                                        "01", "02", "03", "04", "05", "06", "07", "08", "09",
                                                        "10", "11", "12", "13", "14", "15", "16"
                                                    }));
                            else
                                definitions.Add(new DanteModuleDefinition(
                                                    new[]
                                                    {
                                                        "01", "02", "03", "04", "05", "06", "07", "08",
                                                    },
                                                    new[]
                                                    {
                                                        "01", "02", "03", "04", "05", "06", "07", "08",
                                                    }));
                            break;
                        case DeviceTypes.UDC_C1:
                            // UDC_C1 gets two modules of eight channels per side.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08",
                                                },
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08",
                                                }));
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08",
                                                },
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08",
                                                }));
                            break;
                        case DeviceTypes.VACS_AUDIO_SERVER:
                            // VACS_AUDIO_SERVER gets two modules of sixteen channels per side.
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08", "09",
                                                    "10", "11", "12", "13", "14", "15", "16"
                                                },
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08", "09",
                                                    "10", "11", "12", "13", "14", "15", "16"
                                                }));
                            definitions.Add(new DanteModuleDefinition(
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08", "09",
                                                    "10", "11", "12", "13", "14", "15", "16"
                                                },
                                                new[]
                                                {
                                                    "01", "02", "03", "04", "05", "06", "07", "08", "09",
                                                    "10", "11", "12", "13", "14", "15", "16"
                                                }));
                            break;
                        // RXA_C8_2P has no layout, so its existing modules are returned unchanged.
                        case DeviceTypes.RXA_C8_2P:
                            break;
                        default:
                            // An unhandled type in DanteDeviceTypes only reports an error. With no
                            // definitions its modules are left as they are.
                            Messages.SendError($"Device Type: {Type} does not have DanteModules Implemented");
                            break;
                    }
                    // Prefilled pass: for module index i, a module is added only if the list is
                    // shorter than i+1. Then channels are appended only for indexes the module
                    // does not yet have.
                    if (preFilledDefinitions.Any())
                    {
                        for (int i = 0; i < preFilledDefinitions.Count; i++)
                        {
                            // Example: a VAC_HANDSET with no modules gets one new module here. On
                            // later reads the count is already 1, so nothing is added.
                            if (!(danteModules.Count > i))
                                danteModules.Add(new DanteModule(ParentSystem, this));
                            var preFilledDefinition = preFilledDefinitions[i];
                            // Entries that are not the concrete DanteModule type are skipped and
                            // get no prefilled channels.
                            var module = danteModules[i] as DanteModule;
                            if (module == null)
                                continue;

                            for (int rNum = 0; rNum < preFilledDefinition.ReceiverNames.Length; rNum++)
                            {
                                // A receiver missing at index rNum is created with Number rNum+1
                                // and the definition's name. A receiver that already exists keeps
                                // its current name.
                                if (!(module.DanteReceivers.Count > rNum))
                                    module.DanteReceivers.Add(new DanteReceiver(module)
                                    {
                                        Number = rNum + 1,
                                        Name = preFilledDefinition.ReceiverNames[rNum],
                                    });
                            }
                            // Same rule for transmitters: only missing indexes are filled, so a
                            // renamed transmitter survives later reads.
                            for (int tNum = 0; tNum < preFilledDefinition.TransmitterNames.Length; tNum++)
                            {
                                if (!(module.DanteTransmitters.Count > tNum))
                                    module.DanteTransmitters.Add(new DanteTransmitter(module)
                                    {
                                        Number = tNum + 1,
                                        Name = preFilledDefinition.TransmitterNames[tNum],
                                    });
                            }
                        }
                    }
                    // Exact pass: the module list is first resized to the number of definitions.
                    // Example: an S810 holding three modules drops its last one, and one holding
                    // none gains two.
                    if (definitions.Any())
                    {
                        while (danteModules.Count < definitions.Count)
                            danteModules.Add(new DanteModule(ParentSystem, this));
                        // Extra modules are removed from the end, so the leading modules and their
                        // settings are the ones kept.
                        while (danteModules.Count > definitions.Count)
                            danteModules.Remove(danteModules.Last());

                        for (int i = 0; i < definitions.Count; i++)
                        {
                            var module = danteModules[i];
                            // Modules that do not implement the receiver-owner interface are left
                            // without receiver shaping.
                            var danteReceiverOwner = module as IDanteReceiverOwner;
                            if (danteReceiverOwner != null)
                            {
                                // A null receiver list is replaced by a new one, which is stored
                                // back on the module after shaping.
                                var dra = danteReceiverOwner.DanteReceivers ?? new List<IDanteReceiver>();
                                // The receiver list is grown or trimmed from the end until its
                                // length equals the definition's ReceiverNames length.
                                while (dra.Count < definitions[i].ReceiverNames.Length)
                                    dra.Add(new DanteReceiver(danteReceiverOwner));
                                while (dra.Count > definitions[i].ReceiverNames.Length)
                                    dra.Remove(dra.Last());

                                // Every receiver is renumbered from 1 and renamed from the
                                // definition on each read. Names edited elsewhere are overwritten
                                // here, unlike in the prefilled pass.
                                for (int j = 0; j < definitions[i].ReceiverNames.Length; j++)
                                {
                                    var dr = dra[j];
                                    dr.Number = j + 1;
                                    dr.Name = definitions[i].ReceiverNames[j];
                                }
                                // Assigning the list back matters when it was newly created above,
                                // because otherwise the module would keep its null list.
                                danteReceiverOwner.DanteReceivers = dra;
                            }
                            var danteTransmitterOwner = module as IDanteTransmitterOwner;
                            if (danteTransmitterOwner != null)
                            {

                                // Transmitters are shaped the same way as receivers: a null list
                                // is replaced, resized to TransmitterNames.Length, then renumbered
                                // and renamed.
                                var dta = danteTransmitterOwner.DanteTransmitters ?? new List<IDanteTransmitter>();
                                while (dta.Count < definitions[i].TransmitterNames.Length)
                                    dta.Add(new DanteTransmitter(danteTransmitterOwner));
                                while (dta.Count > definitions[i].TransmitterNames.Length)
                                    dta.Remove(dta.Last());
                                // Example: a VC on a DANTE_MADI system holding 8 transmitters
                                // gains 8 more. All 16 are then numbered 1 to 16 and named "01" to
                                // "16".
                                for (int j = 0; j < definitions[i].TransmitterNames.Length; j++)
                                {
                                    var dt = dta[j];
                                    dt.Number = j + 1;
                                    dt.Name = definitions[i].TransmitterNames[j];
                                }
                                danteTransmitterOwner.DanteTransmitters = dta;
                            }

                        }
                    }
                    else if (Type == DeviceTypes.DANTE_INTERFACE)
                    {
                        // A DANTE_INTERFACE is given one module if it has none.
                        while (danteModules.Count < 1)
                            danteModules.Add(new DanteModule(ParentSystem, this));
                        // When it holds more than one module, the list is returned as it stands
                        // without trimming.
                        while (danteModules.Count > 1)
                            return danteModules;
                    }
                }
                else
                {
                    // A type outside DanteDeviceTypes loses all its modules on read. A null list
                    // stays null.
                    if (danteModules?.Any() ?? false)
                        danteModules.Clear();
                }
                return danteModules;
            }

            set
            {
                if (danteModules != value)
                {
                    // The incoming modules are copied into a new ObservableCollection, so the
                    // caller's sequence is not shared. A null value stores null in the field.
                    danteModules = value != null ? new ObservableCollection<IDanteModule>(value) : null;
                    RaisePropertyChanged(() => DanteModules);
                }
            }
        }
    }
}
