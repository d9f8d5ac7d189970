/*
 * A partial VACS view model exposes the lists that a configuration is edited through: input
 * devices, announcement classes, zone groups, events, actions, email lists and alert image
 * categories. Several getters repair their backing collection on every read, so callers see fixed
 * entries such as the telephone announcement class (ID 255), the special zone groups and the
 * clear-alert category (ID 0). Inputs is rebuilt from DeviceList and cached, and InvalidateInputs
 * clears that cache. The setters copy each incoming list into a new observable collection and then
 * raise a property change notification.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Interfaces;
    using Devices;
    using Devices.Interfaces;
    using ToneSchedules.Interfaces;
    using Model;
    using Model.Serialization;
    using Types;
    using GUI.Tools;
    using GUI.Interfaces;

    public partial class VACS : EvvofenViewModelBase, IVacs, IToneTemplateOwner, IActionOwner, IModelParser <Vacs> {
        /// <summary>
        /// LocalSystem is cast directly to IDeviceOwner, so a LocalSystem that does not implement
        /// it throws InvalidCastException; the null-conditionals only cover a null system or device
        /// list.
        /// </summary>
        public IEnumerable<Devices.Interfaces.IDevice> LocalSoundcards
        {
            get {
            // CobraNet is tested before Dante, so when both flags are set only the internal
            // CobraNet soundcards are returned, ordered by type; USB Dante soundcards are ordered
            // by ID. With neither flag the result is null.
            return (!IsCobranet) ?
                (!IsDante) ? 
                    null : ((IDeviceOwner)LocalSystem)?.DeviceList?.Where(d => d.Type == DeviceTypes.USB_1).OrderBy(d => d.ID)
                : ((IDeviceOwner)LocalSystem)?.DeviceList?.Where(d => d.Type == DeviceTypes.PCI_1).OrderBy(d => d.Type);
            }
        }

        /// <summary>
        /// Call this after DeviceList or any audio feed changes, so the cached value the Inputs
        /// getter returns is replaced and the list can be rebuilt.
        /// </summary>
        public void InvalidateInputs() {
            SetCachedValue<IEnumerable<Devices.Interfaces.IDevice>>(() => Inputs, null);
        }

        /// <summary>
        /// _inputs lives across reads, so existing entries keep their identity; each rebuild
        /// collects the mic numbers seen in this pass and drops entries whose number is not among
        /// them. For example, a device with mic 3 plus feeds 5 (enabled) and 6 (disabled) gives the
        /// numbers 3, 5 and 65534, so a stale entry for 6 or 7 is removed.
        /// </summary>
        public IEnumerable<Devices.Interfaces.IDevice> Inputs {
            get {
                // A cached read returns the same _inputs instance without rescanning DeviceList.
                if (HasCachedValue<IEnumerable<Devices.Interfaces.IDevice>>(() => Inputs)) return GetCachedValue<IEnumerable<Devices.Interfaces.IDevice>>(() => Inputs);
                var validNums = new List<int>();
                foreach (var device in DeviceList) {
                    var micNum = device.MicNumber;
                    // Analog outputs and BGM sources are not added by their own mic number, but
                    // their audio feeds are still scanned below.
                    if (micNum.HasValue 
                        && device.Type != Types.DeviceTypes.ANALOGOUT
                        && device.Type != Types.DeviceTypes.BGM_SOURCE) {
                        // The cast cannot fail here because HasValue was checked.
                        validNums.Add((int)micNum);
                        if (!_inputs.Contains(device)) _inputs.Add(device);
                    }
                    var audioSource = device as IAudioSourceDevice;
                    if (audioSource?.AudioFeeds != null) {
                        // Disabled feeds add no number to validNums, so any entry created for them
                        // earlier is removed at the end.
                        foreach (var feed in audioSource.AudioFeeds.Where(af => af.MicNumber.HasValue && af.IsEnabled)) {
                            // Special handling for BGM sources
                            // Microphone audio feeds of BGM sources are handled separately, and should be ignored here.
                            if (device.Type == Types.DeviceTypes.BGM_SOURCE && audioSource.IsBGMSource.GetValueOrDefault(false) && feed.DeviceIndex == 1) continue;   
                            
                            micNum = feed.MicNumber;
                            if (micNum == null) continue;
                            validNums.Add(micNum.Value);
                            // Entries are matched by mic number, so two feeds that share a number
                            // update one entry, and the last feed sets its description.
                            var input = _inputs.FirstOrDefault(d => d.MicNumber == micNum);
                            if (input == null) {
                                input = new Device(this) {
                                    MicNumber = micNum, IsBGMSource = false
                                };
                                _inputs.Add(input);
                            }
                            // When a feed has the same number as its own device, the lookup finds
                            // the device itself, which keeps its own description and type.
                            if (input == device) continue;
                            // For a source shown as "Rack A" with a blank feed description on mic
                            // 5, the result is "Rack A (Mic 5)".
                            input.Description = string.Format("{0} ({1})", audioSource.DisplayString, string.IsNullOrWhiteSpace(feed.Description)
                                    ? $"Mic {micNum}"
                                    : feed.Description);
                            input.Type = device.Type;
                        }
                    }
                }
                // 65534 is 0xfffe, the local mic number, so the local entry is never pruned below.
                validNums.Add(65534);
                if (_inputs.All(m => m.MicNumber != 0xfffe)) {
                    // The local entry is inserted at index 0, so it heads the list when it is
                    // created.
                    _inputs.Insert(0, new Device(this) {
                        Type = Types.DeviceTypes.LOCAL_AUDIO,
                        MicNumber = 0xfffe,
                        Description = "Mic Local Input"
                    }); // Local Mic required by HMI Support
                }
                // ToList takes a snapshot because removing items while the Where query enumerates
                // _inputs would throw. Entries with no mic number are checked as -1.
                foreach (var input in _inputs.Where(m => !validNums.Contains(m.MicNumber.GetValueOrDefault(-1))).ToList()) {
                    _inputs.Remove(input);
                }
                // The cache holds the _inputs reference itself, not a copy.
                SetCachedValue<IEnumerable<Devices.Interfaces.IDevice>>(() => Inputs, _inputs);
                return _inputs;
            }
        }

        public IEnumerable<Devices.Interfaces.IDevice> MonitorMics {
            // A deferred query, evaluated again on each enumeration.
            get { return DeviceList.Where(m => m.Type == Types.DeviceTypes.MONITOR_MIC); }
        }

        public IAnnouncementClass TelephoneAnnouncementClass {
            get { return AnnouncementClasses?.FirstOrDefault(m => m.ID == 255); }
        }

        public IList<IAnnouncementClass> AnnouncementClasses {
            get {
                // Each read ensures ID 255 exists, with priority 5 only when it is created. The
                // description and PreemptKill are reset on every read, so edits to them do not
                // persist.
                var telephoneAc = _announcementClasses.FirstOrDefault(m => m.ID == 255);
                if (telephoneAc == null) {
                    telephoneAc = new AnnouncementClass(this) {
                        ID = 255,
                        Priority = 5
                    };
                    _announcementClasses.Add(telephoneAc);
                }
                telephoneAc.Description = "Telephone Interface AC";
                telephoneAc.PreemptKill = true;
                return _announcementClasses;
            }
            set {
                if (_announcementClasses == value) return;
                // Only a reference-equal list is skipped; any other list is copied, so later
                // changes to the caller's list do not appear here.
                _announcementClasses = (value != null) ? new ObservableCollection<IAnnouncementClass>(value) : null;
                RaisePropertyChanged(() => AnnouncementClasses);
            }
        }

        public IAnnouncementClass CurrentlySelectedAnnouncementClass {
            get { return _currentlySelectedAnnouncementClass; }
            set {
                if (_currentlySelectedAnnouncementClass == value) return;
                _currentlySelectedAnnouncementClass = value;
                RaisePropertyChanged(() => CurrentlySelectedAnnouncementClass);
            }
        }

        public IList<IZoneGroup> ZoneGroups {
            get {
                // A null list stays null. Otherwise any missing special ID is appended on each
                // read.
                if (_zoneGroups != null) {
                    foreach (var id in ZoneGroup.SpecialIDs) {
                        var group = _zoneGroups.FirstOrDefault(g => g.ID == id);
                        if (group == null) {
                            group = new ZoneGroup(this, id);
                            _zoneGroups.Add(group);
                        }
                    }
                }
                return _zoneGroups;
            }
            set {
                if (_zoneGroups == value) return;
                _zoneGroups = (value != null) ? new ObservableCollection<IZoneGroup>(value) : null;
                RaisePropertyChanged(() => ZoneGroups);
            }
        }

        public IZoneGroup CurrentlySelectedZoneGroup {
            get { return _currentlySelectedZoneGroup; }
            set {
                // Unlike the other setters, this raises a notification even when the value is
                // unchanged.
                _currentlySelectedZoneGroup = value;
                RaisePropertyChanged(() => CurrentlySelectedZoneGroup);
            }
        }

        public IList<IEvent> Events {
            get { return _events; }
            set {
                if (_events == value) return;
                _events = (value != null) ? new ObservableCollection<IEvent>(value) : null;
                RaisePropertyChanged(() => Events);
            }
        }

        public IList<IGlobalAction> GlobalActions {
            get { return _globalActions; }
            set {
                if (_globalActions == value) return;
                _globalActions = (value != null) ? new ObservableCollection<IGlobalAction>(value) : null;
                RaisePropertyChanged(() => GlobalActions);
            }
        }

        public IList<IScheduledAction> ScheduledActions {
            get { return _scheduledActions; }
            set {
                if (_scheduledActions == value) return;
                _scheduledActions = (value != null) ? new ObservableCollection<IScheduledAction>(value) : null;
                RaisePropertyChanged(() => ScheduledActions);
            }
        }

        public IList<IEmailList> EmailLists {
            // A null value from the setter is replaced on the next read, so this getter does not
            // return null.
            get { return _emailLists ?? (_emailLists = new ObservableCollection<IEmailList>()); }
            set {
                if (_emailLists == value) return;
                _emailLists = (value != null) ? new ObservableCollection<IEmailList>(value) : null;
                RaisePropertyChanged(() => EmailLists);
            }
        }

        /// <summary>
        /// Built once per instance, with one entry for each defined ActionTypes value.
        /// </summary>
        public IList<ActionTypes> ActionTypeList { get; } = Enum.GetValues(typeof(ActionTypes)).Cast<ActionTypes>().ToList();

        /// <summary>
        /// Gets a list of all <see cref="IAlertImageCategory"/>s.
        /// </summary>
        public IEnumerable<IAlertImageCategory> AllAlertImageCategories {
            get {
                // The ID 0 clear-alert entry is added once and is kept out of the removal below.
                if (_allAlertImageCategories.All(aic => aic.ID != 0)) {
                    var aic = new AlertImageCategory(this) {
                        ID = 0, Name = "**Clear Alert**"
                    };
                    _allAlertImageCategories.Add(aic);
                }

                // New categories are appended, so the existing entries keep their positions.
                foreach (var alertImageCategory in AlertImageCategories.Where(aic => !_allAlertImageCategories.Contains(aic)))
                    _allAlertImageCategories.Add(alertImageCategory);

                // The removal list is materialised first so that _allAlertImageCategories is not
                // changed while it is being enumerated.
                var remove = _allAlertImageCategories.Where(aic => aic.ID != 0 && !AlertImageCategories.Contains(aic)).ToList();

                foreach (var alertImageCategory in remove)
                    _allAlertImageCategories.Remove(alertImageCategory);

                return _allAlertImageCategories;
            }
        }
    }
}
