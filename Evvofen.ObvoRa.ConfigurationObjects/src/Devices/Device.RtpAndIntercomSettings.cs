/*
 * Exposes per-device RTP, intercom, audio and network settings that only apply to certain device
 * Types. Most getters return null for Types the setting does not apply to. For a matching Type, a
 * getter stores a default in its backing field on first read, so that default becomes saved state.
 * Setters write the field for any Type and raise change notifications. Each ID property is paired
 * with an object property resolved from ParentSystem's collections, and both names are raised so
 * either binding refreshes.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Input;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using System.Runtime.CompilerServices;
using Evvofen.GUI.Interfaces;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices {
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device, IAudioZoneOwner,
                                  IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner,
                                  ILogicInputOwner, IAudioSourceDevice, ILevelOwner {
        #region SRTP Parameters

        /// <summary>
        /// Only intercom stations get a value, and the first read stores 30 in pollRate. Other
        /// Types read null without touching the field. Because the setter does not check Type, a
        /// value set on another Type is kept but stays hidden unless Type becomes IntercomStation.
        /// </summary>
        public int? PollRate { 
            get {
                if (Type == DeviceTypes.IntercomStation)
                    return pollRate ?? (pollRate = 30);
                return null;
            }
            set { 
                pollRate = value;
                RaisePropertyChanged(() => PollRate);
            }
        }

        /// <summary>
        /// This has no backing field or setter: it is true for Dsp550 and null for every other
        /// Type.
        /// </summary>
        private bool? PushTakes {
            get {
                if (Type == DeviceTypes.Dsp550)
                    return true;
                return null;
            }
        }

        /// <summary>
        /// For Dsp550, the first read stores false, so an untouched device reports TTS as off
        /// rather than unset.
        /// </summary>
        public bool? TTSEnabled {
            get {
                if (Type == DeviceTypes.Dsp550)
                    return ttsEnabled ?? (ttsEnabled = false);
                return null;
            }
            set {
                ttsEnabled = value;
                RaisePropertyChanged(() => TTSEnabled);
            }
        }

        /// <summary>
        /// This is derived on each read with no setter, so nothing here raises a change
        /// notification when the local system's IP changes.
        /// </summary>
        public string ControllerIP {
            get {
                if (Type == DeviceTypes.Dsp550 && ParentSystem?.LocalSystem != null)
                    return ParentSystem.LocalSystem.IP;
                return null;
            }
        }

        public string SoundCardIP {
            get {
                if (Type != DeviceTypes.Dsp550)
                    return null;
                // The network flag picks the sound card Type: Cobranet looks for SoundCard and
                // Dante looks for DanteSoundCard. Cobranet is tested first, so it wins if both
                // flags are true. The result is null when neither flag is set, when DeviceList is
                // null, or when no device matches.
                return ParentSystem?.IsCobranet == true ? DeviceList?.FirstOrDefault(device => device.Type == DeviceTypes.SoundCard)?.IP :
                    ParentSystem?.IsDante == true ? DeviceList?.FirstOrDefault(device => device.Type == DeviceTypes.DanteSoundCard)?.IP : null;
            }
        }

        /// <summary>
        /// Like the ports and RTP values below, this applies only to PhoneNumberAPrimary and seeds
        /// its default into the field on first read.
        /// </summary>
        public int? LocalReceivePort {
            get {
                if (Type == DeviceTypes.PhoneNumberAPrimary)
                    return localReceivePort ?? (localReceivePort = 3030);
                return null;
            }
            set {
                localReceivePort = value;
                RaisePropertyChanged(() => LocalReceivePort);
            }
        }

        public int? RemoteReceivePort {
            get {
                if (Type == DeviceTypes.PhoneNumberAPrimary)
                    return remoteReceivePort ?? (remoteReceivePort = 12301);
                return null;
            }
            set {
                remoteReceivePort = value;
                RaisePropertyChanged(() => RemoteReceivePort);
            }
        }

        /// <summary>
        /// The first read stores 20. No unit is applied here; the stored number is passed on as is.
        /// </summary>
        public int? TimeSlice {
            get {
                if (Type == DeviceTypes.PhoneNumberAPrimary)
                    return timeSlice ?? (timeSlice = 20);
                return null;
            }
            set {
                timeSlice = value;
                RaisePropertyChanged(() => TimeSlice);
            }
        }

        public bool? RTPMode {
            get {
                if (Type == DeviceTypes.PhoneNumberAPrimary)
                    return rtpMode ?? (rtpMode = false);
                return null;
            }
            set {
                rtpMode = value;
                RaisePropertyChanged(() => RTPMode);
            }
        }

        /// <summary>
        /// The default Slin matters for SampleRate below, which reads this property to choose its
        /// own default.
        /// </summary>
        public RtpCodec? Codec {
            get {
                if (Type == DeviceTypes.PhoneNumberAPrimary)
                    return codec ?? (codec = RtpCodec.Slin);
                return null;
            }
            set {
                codec = value;
                RaisePropertyChanged(() => Codec);
            }
        }

        public int? SampleRate {
            get {
                if (Type == DeviceTypes.PhoneNumberAPrimary) {
                    // Null and 0 both count as unset, so setting 0 makes the next read recompute
                    // the default. The default follows Codec at the moment of that read. For a new
                    // device, Codec seeds Slin, so this stores 24000; any other codec gives 8000.
                    // Once stored, later Codec changes do not alter it.
                    if (sampleRate == null || sampleRate == 0)
                        sampleRate = Codec == RtpCodec.Slin ? 24000 : 8000;
                    return sampleRate;
                }
                // Only SoundCard gets the 44100 default. DanteSoundCard falls through to null.
                if (Type == DeviceTypes.SoundCard) {
                    if (sampleRate == null || sampleRate == 0)
                        sampleRate = 44100;
                    return sampleRate;
                }
                return null;
            }
            set {
                sampleRate = value;
                RaisePropertyChanged(() => SampleRate);
            }
        }

        /// <summary>
        /// Only SoundCard has a bit depth. As with SampleRate, 0 is treated as unset and replaced
        /// with 16.
        /// </summary>
        public int? BitDepth {
            get {
                if (Type == DeviceTypes.SoundCard) {
                    if (bitDepth == null || bitDepth == 0)
                        bitDepth = 16;
                    return bitDepth;
                }
                return null;
            }
            set {
                bitDepth = value;
                RaisePropertyChanged(() => BitDepth);
            }
        }
        
        /// <summary>
        /// The chime used to announce this device, if it is an intercom type. Corresponds to IntercomChimeID.
        /// </summary>
        public IVacsTake IntercomChime {
            get {
                // This returns the first chime whose ID matches IntercomChimeID. It is null when
                // ParentSystem or Chimes is null or when nothing matches.
                return ParentSystem?.Chimes?.FirstOrDefault(chime => chime.ID == IntercomChimeID);
            }
            set {
                // The setter goes through IntercomChimeID rather than the field, so both
                // notifications fire and the Type gate applies when the value is read back.
                if (value != null)
                    IntercomChimeID = value.ID;
                else
                    IntercomChimeID = null;
            }
        }
        
        /// <summary>
        /// The ID of the IntercomChime.
        /// </summary>
        public int? IntercomChimeID {
            get {
                // Only the two intercom Types expose the ID, and unlike the settings above, no
                // default is seeded.
                if (Type == DeviceTypes.IntercomStation || Type == DeviceTypes.IntercomMasterStation)
                    return intercomChimeID;
                return null;
            }
            set {
                intercomChimeID = value;
                RaisePropertyChanged(() => IntercomChimeID);
                // IntercomChime is computed from this ID, so it is raised as well to refresh views
                // bound to the object.
                RaisePropertyChanged(() => IntercomChime);
            }
        }
        
        public IVacsTake IntercomTone {
            get {
                // This uses the same lookup as IntercomChime, keyed on IntercomToneID.
                return ParentSystem?.Chimes?.FirstOrDefault(chime => chime.ID == IntercomToneID);
            }
            set {
                if (value != null)
                    IntercomToneID = value.ID;
                else
                    IntercomToneID = null;
            }
        }
        
        public int? IntercomToneID {
            get {
                if (Type == DeviceTypes.IntercomStation || Type == DeviceTypes.IntercomMasterStation)
                    return intercomToneID;
                return null;
            }
            set { 
                intercomToneID = value;
                RaisePropertyChanged(() => IntercomToneID);
                RaisePropertyChanged(() => IntercomTone);
            }
        }
        
        public IVacsTake IntercomRequestAcknowledgementTone { 
            get {
                // Read into a local first, so the type-gated getter runs once instead of once per
                // chime. Like the lookups above, it is null when ParentSystem or its Chimes is
                // missing.
                var toneId = IntercomRequestAcknowledgementToneID;
                return ParentSystem?.Chimes?.FirstOrDefault(chime => chime.ID == toneId);
            }
            set {
                // The setter writes the backing field directly instead of going through the ID
                // property. That is why it raises both notifications itself.
                if (value != null)
                    intercomRequestAcknowledgementToneID = value.ID;
                else
                    intercomRequestAcknowledgementToneID = null;
                RaisePropertyChanged(() => IntercomRequestAcknowledgementToneID);
                RaisePropertyChanged(() => IntercomRequestAcknowledgementTone);
            }
        }
        
        public IAnnouncementClass IntercomAnnouncementClass {
            get {
                // Same pattern as the tone above. It is null if ParentSystem or its
                // AnnouncementClasses is null.
                var classId = IntercomAnnouncementClassID;
                return ParentSystem?.AnnouncementClasses?.FirstOrDefault(a => a.ID == classId);
            }
            set {
                // As with the acknowledgement tone, a null value clears the stored ID, and both
                // names are raised.
                if (value != null)
                    intercomAnnouncementClassID = value.ID;
                else
                    intercomAnnouncementClassID = null;
                RaisePropertyChanged(() => IntercomAnnouncementClassID);
                RaisePropertyChanged(() => IntercomAnnouncementClass);
            }
        }
        

        #endregion

        #region Properties

        private bool HasAmpSlots {
            get {
                // Plain Dsp550 is not in this list; only its Dante variant is.
                return Type == DeviceTypes.Dsp550Dante || Type == DeviceTypes.Ecs335 || Type == DeviceTypes.Dsp530 || Type == DeviceTypes.SoundCard || Type == DeviceTypes.DanteSoundCard;
            }
        }


        /// <summary>
        /// These three SIP selections raise a notification on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public ISIPExtension CurrentlySelectedDirectActionSIPExtension {
            get {
                return currentlySelectedDirectActionSIPExtension;
            }
            set {
                currentlySelectedDirectActionSIPExtension = value;
                RaisePropertyChanged(() => CurrentlySelectedDirectActionSIPExtension);
            }
        }

        public ISIPExtension CurrentlySelectedPromptingSIPExtension {
            get {
                return currentlySelectedPromptingSIPExtension;
            }
            set {
                currentlySelectedPromptingSIPExtension = value;
                RaisePropertyChanged(() => CurrentlySelectedPromptingSIPExtension);
            }
        }

        public ISIPExtension CurrentlySelectedLocalSIPExtension {
            get {
                return currentlySelectedLocalSIPExtension;
            }
            set {
                currentlySelectedLocalSIPExtension = value;
                RaisePropertyChanged(() => CurrentlySelectedLocalSIPExtension);
            }
        }

        public IDevice CurrentlySelectedDevice {
            get {
                return currentlySelectedDevice;
            }
            set {
                // The equality check skips the notification when the same device is assigned
                // again.
                if (currentlySelectedDevice != value) {
                    currentlySelectedDevice = value;
                    RaisePropertyChanged(() => CurrentlySelectedDevice);
                }
            }
        }

        public IVisScreen CurrentlySelectedVisScreen {
            get {
                return currentlySelectedVisScreen;
            }
            set {
                if (currentlySelectedVisScreen != value) {
                    currentlySelectedVisScreen = value;
                    RaisePropertyChanged(() => CurrentlySelectedVisScreen);
                    // A null-conditional call skips this if the remove command has not been
                    // created yet. Otherwise it tells the command's consumers to re-query whether
                    // it can run for the new selection.
                    removeVisScreenCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsDynamicIP {
            // Only the four AMX panel Types report the stored flag; every other Type reads false.
            // The setter still stores the value and notifies for any Type.
            get {
                if (Type == DeviceTypes.AmxWirelessPanel)
                    return isDynamicIP;
                if (Type == DeviceTypes.AmxHdMpcM)
                    return isDynamicIP;
                if (Type == DeviceTypes.AmxTps6 || Type == DeviceTypes.AmxTpdp4)
                    return isDynamicIP;
                return false;
            }
            set {
                isDynamicIP = value;
                RaisePropertyChanged(() => IsDynamicIP);
            }
        }


        #endregion

        #region Commands
        public ICommand AddVisScreenCommand {
            // The command is created on first access and then reused. It is built without a
            // can-execute predicate, so it is always enabled and runs addVisScreen_Execute.
            get => addVisScreenCommand ?? (addVisScreenCommand = new GalaSoft.MvvmLight.Command.RelayCommand(addVisScreen_Execute));
        }
        #endregion
    }
}
