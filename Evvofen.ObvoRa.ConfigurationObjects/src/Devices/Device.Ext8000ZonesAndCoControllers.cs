/*
 * Adds Ext8000 zone, co-controller and visual screen editing to the partial Device view model,
 * along with read-only capability values that depend on the device Type. Each command is built
 * once on first read and cached in a backing field. The selection setters ask the matching remove
 * command to re-check whether it can run, so its bound control updates. The list setters copy
 * incoming lists into new ObservableCollections. FrameInputs supplies the labels that
 * FirstBGMFrameInput maps to and from the integer FirstBGMInput. CanBeBgmSource, NumberOfAnalogIns
 * and HasAlternateSource are switches on Type, with Titan flags checked first in some of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device, IModelParser<Model.Devices.Device>, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        #region Visual Screen Commands
        public ICommand RemoveVisScreenCommand
        {
            get
            {
                // The command is created on the first read and reused afterwards. Removal is
                // allowed only when a screen is selected and more than one screen exists, so the
                // last remaining screen cannot be removed through this command. A null VisScreens
                // makes the count comparison false, which disables the command.
                return  removeVisScreenCommand ?? (removeVisScreenCommand = new RelayCommand(removeVisScreen_Execute, () => CurrentlySelectedVisScreen != null && VisScreens?.Count > 1));
            }
        }
        #endregion

        /// <summary>
        /// The Ext8000Zone that is currently selected in the view. 
        /// </summary>
        public IExt8000Zone CurrentlySelectedExt8000Zone
        {
            get
            {
                return currentlySelectedExt8000Zone;
            }
            set
            {
                // The equality check skips the notification and the re-query when the same zone is
                // assigned again.
                if (currentlySelectedExt8000Zone != value)
                {
                    currentlySelectedExt8000Zone = value;
                    RaisePropertyChanged(() => CurrentlySelectedExt8000Zone);

                    // The null-conditional call is needed because the remove command exists only
                    // after RemoveExt8000ZoneCommand has been read once. Until then there is
                    // nothing to notify.
                    removeExt8000ZoneCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand AddExt8000ZoneCommand
        {
            get
            {
                // No CanExecute delegate is passed, so adding a zone is always enabled.
                return addExt8000ZoneCommand ?? (addExt8000ZoneCommand = new RelayCommand(addExt8000Zone_Execute));
            }
        }

        public ICommand RemoveExt8000ZoneCommand
        {
            get
            {
                // The removeExt8000Zone_CanExecute check is evaluated again whenever
                // CurrentlySelectedExt8000Zone changes, because that setter raises
                // CanExecuteChanged on this command.
                return removeExt8000ZoneCommand ?? (removeExt8000ZoneCommand = new RelayCommand(removeExt8000Zone_Execute, removeExt8000Zone_CanExecute));
            }
        }

        /// <summary>
        /// List of any Ext8000Zones
        /// </summary>
        [AllValid]
        public IList<IExt8000Zone> Ext8000Zones
        {
            get
            {
                // Only a Evvofen8200 keeps extension zones. For any other Type, reading this
                // property empties the list in place, so switching Type discards the zones the
                // next time they are read.
                if (Type != DeviceTypes.Evvofen8200 && ext8000Zones.Any())
                    ext8000Zones.Clear();

                return ext8000Zones;
            }
            set
            {
                // The comparison is by reference. Assigning the same instance does nothing. Any
                // other list, even one with the same items, is copied and raises a notification.
                if (value != ext8000Zones)
                {
                    // The caller's list is copied into a new ObservableCollection, so later
                    // changes to the caller's list are not seen here. A null value becomes an
                    // empty collection, which keeps the getter's Any and Clear calls from ever
                    // running on null.
                    ext8000Zones = value != null ? new ObservableCollection<IExt8000Zone>(value) : new ObservableCollection<IExt8000Zone>();
                    RaisePropertyChanged(() => Ext8000Zones);
                }
            }
        }

        /// <summary>
        /// List of any coControllers
        /// </summary>
        [AllValid]
        public IList<CoController> CoControllers
        {
            get
            {
                // As with Ext8000Zones, the co-controllers of any type other than Evvofen8200 are
                // cleared the next time this property is read.
                if (Type != DeviceTypes.Evvofen8200 && coControllers.Any())
                    coControllers.Clear();

                return coControllers;

            }
            set
            {
                if (value != coControllers)
                {
                    // This works like the Ext8000Zones setter. The list is copied by reference
                    // comparison, and null becomes an empty collection, so the backing field
                    // always holds a collection.
                    coControllers = value != null ? new ObservableCollection<CoController>(value) : new ObservableCollection<CoController>();
                    RaisePropertyChanged(() => CoControllers);
                }
            }
        }

        /// <summary>
        /// The coController that is currently selected in the view. 
        /// </summary>
        public CoController CurrentlySelectedCoController
        {
            get
            {
                return currentlySelectedCoController;
            }

            set
            {
                if (currentlySelectedCoController != value)
                {
                    currentlySelectedCoController = value;
                    RaisePropertyChanged(() => CurrentlySelectedCoController);

                    // The null-conditional call skips the notification when
                    // RemoveCoControllerCommand has not been read yet and so its command does not
                    // exist.
                    removeCoControllerCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Adds a new coController.
        /// </summary>
        public ICommand AddCoControllerCommand
        {
            get
            {
                // No CanExecute delegate is passed, so adding a co-controller is always enabled.
                return addCoControllerCommand ?? (addCoControllerCommand = new RelayCommand(addCoController_Execute));
            }
        }

        /// <summary>
        /// Remove a coController based upon the selected item and the remove command.
        /// </summary>
        public ICommand RemoveCoControllerCommand
        {
            get
            {
                // removeCoController_CanExecute is evaluated again each time
                // CurrentlySelectedCoController changes.
                return removeCoControllerCommand ?? (removeCoControllerCommand = new RelayCommand(removeCoController_Execute, removeCoController_CanExecute));
            }
        }
        public IEnumerable<Devices.Interfaces.IZone> OverrideZones { get; set; }

        public string FirstBGMFrameInput
        {
            // FirstBGMInput is used as an index into FrameInputs, where entry 0 is "None...". For
            // example, an Evvofen8120 with FirstBGMInput 2 gives "Frame Input 2". An index past
            // the end gives null through ElementAtOrDefault, and so does a device whose
            // FrameInputs is null.
            get { return FirstBGMInput.HasValue ? FrameInputs?.ToList().ElementAtOrDefault(FirstBGMInput.Value) : null; }
            // The label is turned back into its position in FrameInputs. For example, "Frame Input
            // 3" on an Evvofen8120 stores 3. IndexOf gives -1 for a label that is not in the list.
            // A null value, or a null FrameInputs, stores null.
            set { FirstBGMInput = value != null ? FrameInputs?.ToList().IndexOf(value) : (int?)null; }
        }
        public IEnumerable<string> FrameInputs
        {
            get
            {
                // The Titan flags are checked before Type, so a Titan power amp unit or Titan DSP
                // gets the sixteen A/B frame inputs whatever its Type is.
                if (IsTitanPowerAmpUnit || IsTitanDsp)
                {
                    // Every branch fills the shared frameInputs field only while it is null. After
                    // that, the first list built is returned on later reads. Only the default
                    // branch sets the field back to null.
                    if (frameInputs == null)
                        frameInputs = new List<string>
                            {
                                "None...",
                                "Frame Input 1A",
                                "Frame Input 1B",
                                "Frame Input 2A",
                                "Frame Input 2B",
                                "Frame Input 3A",
                                "Frame Input 3B",
                                "Frame Input 4A",
                                "Frame Input 4B",
                                "Frame Input 5A",
                                "Frame Input 5B",
                                "Frame Input 6A",
                                "Frame Input 6B",
                                "Frame Input 7A",
                                "Frame Input 7B",
                                "Frame Input 8A",
                                "Frame Input 8B"
                            };
                }
                else
                {
                    // For each Type listed below, the number of entries after "None..." equals the
                    // count NumberOfAnalogIns gives for that Type. For example, an Evvofen8048 has
                    // 24 DSP entries and 24 analog ins.
                    switch (Type)
                    {
                        case DeviceTypes.EVVOFEN8616Amp:
                        case DeviceTypes.Evvofen8840:
                            if (frameInputs == null)
                                frameInputs = new List<string>
                            {
                                "None...",
                                "Frame Input 1",
                                "Frame Input 2",
                                "Frame Input 3",
                                "Frame Input 4",
                                "Frame Input 5",
                                "Frame Input 6",
                                "Frame Input 7",
                                "Frame Input 8",
                                "Frame Input 9",
                                "Frame Input 10",
                                "Frame Input 11",
                                "Frame Input 12"
                            };
                            break;
                        case DeviceTypes.EVVOFEN8600Amp:
                        case DeviceTypes.Evvofen8120:
                            if (frameInputs == null)
                                frameInputs = new List<string>
                            {
                                "None...",
                                "Frame Input 1",
                                "Frame Input 2",
                                "Frame Input 3",
                                "Frame Input 4"
                            };
                            break;
                        case DeviceTypes.Evvofen8016:
                            if (frameInputs == null)
                                frameInputs = new List<string>
                            {
                                "None...",
                                "DSP 1",
                                "DSP 2",
                                "DSP 3",
                                "DSP 4",
                                "DSP 5",
                                "DSP 6",
                                "DSP 7",
                                "DSP 8"
                            };
                            break;
                        case DeviceTypes.Evvofen8032:
                            if (frameInputs == null)
                                frameInputs = new List<string>
                            {
                                "None...",
                                "DSP 1",
                                "DSP 2",
                                "DSP 3",
                                "DSP 4",
                                "DSP 5",
                                "DSP 6",
                                "DSP 7",
                                "DSP 8",
                                "DSP 9",
                                "DSP 10",
                                "DSP 11",
                                "DSP 12",
                                "DSP 13",
                                "DSP 14",
                                "DSP 15",
                                "DSP 16"
                            };
                            break;
                        case DeviceTypes.Evvofen8048:
                            if (frameInputs == null)
                                frameInputs = new List<string>
                            {
                                "None...",
                                "DSP 1",
                                "DSP 2",
                                "DSP 3",
                                "DSP 4",
                                "DSP 5",
                                "DSP 6",
                                "DSP 7",
                                "DSP 8",
                                "DSP 9",
                                "DSP 10",
                                "DSP 11",
                                "DSP 12",
                                "DSP 13",
                                "DSP 14",
                                "DSP 15",
                                "DSP 16",
                                "DSP 17",
                                "DSP 18",
                                "DSP 19",
                                "DSP 20",
                                "DSP 21",
                                "DSP 22",
                                "DSP 23",
                                "DSP 24"
                            };
                            break;
                        case DeviceTypes.Evvofen8064:
                            if (frameInputs == null)
                                frameInputs = new List<string>
                            {
                                "None...",
                                "DSP 1",
                                "DSP 2",
                                "DSP 3",
                                "DSP 4",
                                "DSP 5",
                                "DSP 6",
                                "DSP 7",
                                "DSP 8",
                                "DSP 9",
                                "DSP 10",
                                "DSP 11",
                                "DSP 12",
                                "DSP 13",
                                "DSP 14",
                                "DSP 15",
                                "DSP 16",
                                "DSP 17",
                                "DSP 18",
                                "DSP 19",
                                "DSP 20",
                                "DSP 21",
                                "DSP 22",
                                "DSP 23",
                                "DSP 24",
                                "DSP 25",
                                "DSP 26",
                                "DSP 27",
                                "DSP 28",
                                "DSP 29",
                                "DSP 30",
                                "DSP 31",
                                "DSP 32"
                            };
                            break;
                        default:
                            // A Type with no frame inputs gives null here. That in turn makes
                            // FirstBGMFrameInput null, and makes its setter store null.
                            frameInputs = null;
                            break;
                    }
                }
                return frameInputs;
            }
        }

        #region Voice Message headers
        public IEnumerable<ITtsVoice> Voices
        {
            get
            {
                // Only a EVVOFEN8000 exposes TTS voices, taken from the parent system. Every
                // other type, and a missing parent or local system, gives null.
                if (Type == DeviceTypes.EVVOFEN8000)
                    return ParentSystem?.LocalSystem?.TtsVoices;
                return null;
            }
        }
        #endregion
    
        #region Ambient Noise Section properties

        /// <summary>
        /// Gets the full set of Noise Sensors (that exist in all of the NoiseSensorGroups).
        /// </summary>
        public IEnumerable<INoiseSensor> NoiseSensorsDescriptionCollection => NoiseSensorGroups.SelectMany(o => o.NoiseSensors).ToList();

        /// <summary>
        /// This is the first zone with BGM enabled, or null if there are no zones or none of that type.
        /// </summary>
        public IZone RepresentativeZone => Zones?.OfType<IAudioZone>().FirstOrDefault(o => o.BGMEnable == true);

        /// <summary>
        /// This is the first audio zone, or null if there is none (zones hold no level type here).
        /// </summary>
        public IAudioZone RepresentativeAudioZone => Zones?.OfType<IAudioZone>().FirstOrDefault();
        public bool CanBeBgmSource
        {
            get
            {
                // As in FrameInputs, either Titan flag makes the device a BGM source before its
                // Type is looked at.
                if (IsTitanPowerAmpUnit || IsTitanDsp)
                    return true;
                // The listed Types can always be BGM sources, whatever their child objects are.
                // Evvofen8616 depends on its Dante modules, and any other Type cannot be a BGM
                // source.
                switch (Type)
                {
                    case DeviceTypes.EVVOFEN8011:
                    case DeviceTypes.Evvofen8040:
                    case DeviceTypes.Evvofen8050:
                    case DeviceTypes.Evvofen8016:
                    case DeviceTypes.Evvofen8032:
                    case DeviceTypes.Evvofen8048:
                    case DeviceTypes.Evvofen8064:
                    case DeviceTypes.Evvofen8832:
                    case DeviceTypes.Evvofen8111Asynch:
                    case DeviceTypes.EVVOFEN8013A:
                    case DeviceTypes.EVVOFEN8030LiveMic:
                    case DeviceTypes.EVVOFEN8616Amp:
                    case DeviceTypes.EVVOFEN8600Amp:
                    case DeviceTypes.TitanSourceSwitch:
                    case DeviceTypes.Evvofen8800:
                    case DeviceTypes.Evvofen8840:
                    case DeviceTypes.Evvofen8120:
                        return true;
                    case DeviceTypes.Evvofen8616:
                        // A Evvofen8616 can feed BGM only when at least one of its Dante modules
                        // has at least one transmitter. With no modules, or only empty ones, it
                        // returns false.
                        return DanteModules?.Any(m => m.DanteTransmitters?.Any() == true) == true;
                    default:
                        return false;
                }
            }
        }

        public int? NumberOfAnalogIns
        {
            get
            {
                // Only IsTitanPowerAmpUnit is checked here. A Titan DSP is resolved by its Type
                // through the switch below.
                if (IsTitanPowerAmpUnit)
                    return 16;
                // These counts match the frame input lists above for the Types that have one. A
                // Type not listed gives null, which means no known analog input count.
                switch (Type)
                {
                    case DeviceTypes.EVVOFEN8616Amp:
                    case DeviceTypes.Evvofen8840:
                        return 12;
                    case DeviceTypes.EVVOFEN8600Amp:
                    case DeviceTypes.Evvofen8120:
                        return 4;
                    case DeviceTypes.Evvofen8016:
                        return 8;
                    case DeviceTypes.Evvofen8032:
                        return 16;
                    case DeviceTypes.Evvofen8048:
                        return 24;
                    case DeviceTypes.Evvofen8064:
                        return 32;
                    case DeviceTypes.TitanSourceSwitch:
                        return 2;
                    case DeviceTypes.Evvofen8111Asynch:
                    case DeviceTypes.EVVOFEN8030LiveMic:
                        return 1;
                    case DeviceTypes.Evvofen8800:
                        return 2;
                    case DeviceTypes.EVVOFEN8011:
                        return 2;
                    case DeviceTypes.Evvofen8040:
                        return 4;
                    case DeviceTypes.EVVOFEN8620:
                    case DeviceTypes.Evvofen8664:
                    case DeviceTypes.Evvofen8864:
                    case DeviceTypes.Evvofen8216:
                        return 16;
                    case DeviceTypes.Evvofen8050:
                        // Each transmitter contributes eight inputs. For example, an Evvofen8050
                        // with three transmitters reports 24.
                        return Transmitters.Count * 8;
                    case DeviceTypes.EVVOFEN8013A:
                        return 2;
                    case DeviceTypes.Evvofen8616:
                        // The count is the total number of Dante transmitters across all modules.
                        // For example, modules with 2 and 3 transmitters give 5. A null
                        // DanteModules gives null.
                        return DanteModules?.SelectMany(m => m.DanteTransmitters).Count();
                    default:
                        return null;
                }
            }
        }
        #endregion
        public bool HasAlternateSource
        {
            get
            {
                // These two Types are checked before IsBGMSource, so they report an alternate
                // source even when they are the BGM source.
                if (Type == DeviceTypes.EVVOFEN8616Amp || Type == DeviceTypes.Evvofen8120)
                    return true;
                // For every other Type, a device marked as BGM source has no alternate source.
                // Only an explicit true matches here, so a null IsBGMSource falls through to the
                // Type list. For example, an EVVOFEN8011 gives false when IsBGMSource is true, and
                // true when it is false or null.
                if (IsBGMSource == true)
                    return false;
                if (Type == DeviceTypes.EVVOFEN8011
                    || Type == DeviceTypes.Evvofen8111Asynch
                    || Type == DeviceTypes.EVVOFEN8030LiveMic
                    || Type == DeviceTypes.Evvofen8616
                    || Type == DeviceTypes.TitanSourceSwitch
                    || Type == DeviceTypes.Evvofen8800
                    || Type == DeviceTypes.EVVOFEN8600Amp
                    || Type == DeviceTypes.Evvofen8120)
                    return true;
                // Any Type not named above never has an alternate source.
                return false;
            }
        }

        [Display(Name = "BackupAmpInstalled", ResourceType = typeof (ApplicationStrings))]
        public bool? BackupAmpInstalled
        {
            get
            {
                // A device without amp slots reports null, meaning the setting does not apply to
                // it.
                if (!HasAmpSlots)
                    return null;
                // On devices with amp slots, an unset value is stored as false on the first read.
                // This write does not raise PropertyChanged.
                return backupAmpInstalled ??= false;
            }
            set
            {
                if (backupAmpInstalled != value)
                {
                    // The value is stored even when HasAmpSlots is false, and it becomes visible
                    // once the device has amp slots.
                    backupAmpInstalled = value;
                    RaisePropertyChanged(() => BackupAmpInstalled);
                    // Each amp slot is told that its BackupEnabled and CanBeBackedUp properties
                    // may have changed, so bindings on those slot properties refresh after the
                    // backup setting changes. A null AmpSlots skips this step.
                    if (AmpSlots != null)
                        foreach (var slot in AmpSlots)
                        {
                            slot.RaisePropertyChanged("BackupEnabled");
                            slot.RaisePropertyChanged("CanBeBackedUp");
                        }
                }
            }
        }
    }
}
