/*
 * Derives the channel count, a 16-bit device handle and a display description for a device from
 * its type, its numbering fields and its owner, and exposes them as bindable view-model
 * properties. The NumChannels and Description getters decide per device type whether to return a
 * fixed value, a normalized stored value or text built from the owner. The NumChannels getter can
 * overwrite the backing field without raising notifications. The NumChannels setter notifies
 * dependent properties and audio feeds, clears txFilledOut and calls
 * ParentSystem.InvalidateInputs, so ParentSystem must be set before the count changes.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{

    public partial class Device : EvvofenViewModelBase
        , IMonitorTestOwner
        , IZoneOwner
        , IDevice
        , IAudioZoneOwner
        , IAmpSlotOwner
        , ICobranetTransmitterOwner
        , IVisScreenOwner
        , IDanteModuleOwner
        , ICobranetReceiverOwner
        , ISipExtensionOwner
        , IActionOwner
        , ILogicInputOwner
        , IAudioSourceDevice
        , ILevelOwner
    {
        /// <summary>
        /// Gets the number of channels.
        /// </summary>
        /// <value>The number of channels.</value>
        public int? NumChannels
        {
            get
            {
                // Digital mic stations are tested before any type check, so they report one
                // channel whatever the backing field holds.
                if (IsDigitalMicStation)
                {
                    return 1;
                }

                // For these kinds the stored count is used after normalizing: null becomes 0, and
                // a BGM source is raised to at least 1. The normalized value is written back to
                // the field silently, with no change notification.
                if (IsTitanPowerAmpUnit || IsTitanDsp || Type == DeviceTypes.MuxPhoneInterf || Type == DeviceTypes.MuxPhoneInterfaceV2)
                {
                    if (numChannels == null)
                    {
                        numChannels = 0;
                    }
                    // Example: the field is null and IsBGMSource is true, so the field is first
                    // set to 0 and then to 1, and 1 is returned.
                    if (numChannels < 1 && IsBGMSource == true)
                    {
                        numChannels = 1; 
                    }
                    return numChannels;
                }
            
                // The remaining types either return a fixed count or return the stored count after
                // defaulting or clamping it. Types not listed here fall through to null.
                switch (Type)
                {
                    case DeviceTypes.ExpansionBankController:
                        return 2;
                    case DeviceTypes.Redrive4W:
                        return 4;
                    case DeviceTypes.CobranetSwitch:
                        return 2;
                    case DeviceTypes.VirtualPostAmp:
                        // Clamps VirtualPostAmp to the range 0..2. A null field stays null because
                        // lifted comparisons with null are false.
                        if (numChannels > 2)
                        {
                            numChannels = 2;
                        }
                        if (numChannels < 0)
                        {
                            numChannels = 0;
                        }
                        return numChannels;
                    case DeviceTypes.AuxBgm:
                    case DeviceTypes.VirtualNormalBgm:
                        return 1;
                    case DeviceTypes.Vfm:
                        return 1;
                    case DeviceTypes.PowerAmp:
                    case DeviceTypes.VirtualPowerAmp:
                        // Power amps that have no stored count default to 8 channels, and that
                        // default is stored in the field.
                        if (numChannels == null)
                        {
                            numChannels = 8;
                        }
                        return numChannels;
                    case DeviceTypes.Pci:
                        if (numChannels == null)
                        {
                            numChannels = 0;
                        }
                        return numChannels;
                    case DeviceTypes.Usb:
                        if (numChannels == null)
                        {
                            numChannels = 0;
                        }
                        return numChannels;
                    case DeviceTypes.Isdn:
                    case DeviceTypes.Isdn2Flx:
                        if (numChannels == null)
                        {
                            // ISDN counts default to 1 and are capped at 4. Values below 1 are
                            // returned as stored.
                            numChannels = 1;
                        }
                        if (numChannels > 4)
                        {
                            numChannels = 4;
                        }
                        return numChannels;
                    case DeviceTypes.Conference:
                        if (numChannels == null)
                        {
                            numChannels = 0;
                        }
                        return numChannels;
                }
                // Null means the channel count does not apply to this device type.
                return null;
            }
            set
            {
                // Compares against the raw field rather than the getter's normalized result, so
                // writing the value the getter returned can still count as a change.
                if (numChannels != value)
                {
                    numChannels = value;
                    RaisePropertyChanged(() => NumChannels);
                    RaisePropertyChanged(() => AudioFeeds);
                    RaisePropertyChanged(() => ExtraInfo);
                    // AudioFeeds is read again after the notifications, and each feed is told that
                    // MicNumber and IsExternalBgm may now differ.
                    var list = AudioFeeds;
                    if (list != null)
                    {
                        foreach (var feed in list)
                        {
                            feed.RaisePropertyChanged("MicNumber");
                            feed.RaisePropertyChanged("IsExternalBgm");
                        }
                    }

                    // The flag is cleared before the Transmitters notification, so handlers of
                    // that notification see it as false.
                    txFilledOut = false;

                    RaisePropertyChanged(() => Transmitters);

                    ParentSystem.InvalidateInputs();
                }
            }
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location
        {
            get
            {
                // Null is replaced with an empty string the first time it is read. Assigning null
                // is accepted, but reads never return it.
                return location ?? (location = string.Empty);
            }
            set
            {
                location = value;
                RaisePropertyChanged(() => Location);
            }
        }

        public ushort? DeviceHandle
        {
            get
            {
                // Under the BhHandle scheme a handle is built from a base per device kind (0x2000
                // mic station, 0x4000 Titan amp/DSP, 0x6000 bridge) plus the system number shifted
                // left 9 plus the frame number shifted left 3 or the mic number. Without a
                // ParentSystem the else branch below is used.
                if (ParentSystem != null && VACS.NumberingScheme == ObvoRaNumberingScheme.BhHandle)
                {
                    if (IsTitanPowerAmpUnit || IsTitanDsp)
                    {
                        if (FrameNumber.HasValue)
                        {
                            // Systems above 16 reuse the same bit range as systems 1..16 and are
                            // told apart by the 0x100 bit. Example: SystemNumber 18, FrameNumber 3
                            // gives 0x4000 + (1 << 9) + 0x100 + (2 << 3) = 0x4310.
                            if (SystemNumber > 16)
                                return (ushort)(0x4000 + ((SystemNumber - 17) << 9) + 0x100 + (((FrameNumber ?? 1) - 1) << 3));
                            else
                            {
                                // Example: SystemNumber 2, FrameNumber 3 gives 0x4000 + 0x200 +
                                // 0x10 = 0x4210.
                                return (ushort)(0x4000 + ((SystemNumber - 1) << 9) + (((FrameNumber ?? 1) - 1) << 3));

                            }
                        }
                    }
                    else if (IsTitanBridgeDevice)
                    {
                        if (FrameNumber.HasValue)
                        {
                            if (SystemNumber > 16)
                                return (ushort)(0x6000 + ((SystemNumber - 17) << 9) + 0x100 + (((FrameNumber ?? 1) - 1) << 3));
                            else
                            {
                                return (ushort)(0x6000 + ((SystemNumber - 1) << 9) + (((FrameNumber ?? 1) - 1) << 3));

                            }
                        }
                    }
                    else if(IsDigitalMicStation)
                    {
                        if (MicNumber.HasValue)
                        {
                            if (SystemNumber > 16)
                                return (ushort)(0x2000 + ((SystemNumber - 17) << 9) + 0x100 + (MicNumber ?? 0));
                            else
                            {
                                return (ushort)(0x2000 + ((SystemNumber - 1) << 9) + (MicNumber ?? 0));

                            }
                        }
                    }
                    // Null is returned for other device kinds, or when the frame or mic number
                    // these kinds need is missing.
                    return null;
                }
                else
                {
                    // Outside the BhHandle scheme the same bases and shifts are used, but there is
                    // no split at system 16. Example: SystemNumber 1, MicNumber 5 gives 0x2005.
                    if (IsDigitalMicStation)
                    {
                        return MicNumber.HasValue ? (ushort?)(0x2000 + ((SystemNumber - 1) << 9) + MicNumber.Value) : null;
                    }
                    else if (IsTitanPowerAmpUnit || IsTitanDsp)
                    {
                        return FrameNumber.HasValue
                            ? (ushort?)(0x4000 + ((SystemNumber - 1) << 9) + (((FrameNumber ?? 1) - 1) << 3))
                            : null;
                    }
                    else if (IsTitanBridgeDevice)
                    {
                        return FrameNumber.HasValue
                            ? (ushort?)(0x6000 + ((SystemNumber - 1) << 9) + (((FrameNumber ?? 1) - 1) << 3))
                            : null;

                    }
                    return null;
                }
                
            }
        }

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                deviceName = value;
                // Listeners bound to DisplayString are notified along with DeviceName.
                RaisePropertyChanged(() => this.DisplayString);
                RaisePropertyChanged(() => this.DeviceName);
            }
        }

        public string Description
        {
            get
            {
                // For the types below the description is composed from the owning device or
                // system, and the stored description is ignored. A case that breaks out of the
                // switch falls back to the stored text.
                switch (Type)
                {
                    case DeviceTypes.Pci:
                        {
                            //  We need to special case the PCI because there are two. It's
                            //  kind of silly to store that on the Device when really it's only
                            //  necessary for display purposes, so we'll handle it here.
                            string s = string.Empty;
                            // Both values start at 1, so when no owner can be resolved the count
                            // stays 1 and the result is " (PCI)" with an empty prefix.
                            int count = 1, i = 1;
                            // The owner is resolved from OwnerDevice first. An OwnerDeviceID of -1
                            // means the parent system's local system.
                            if (OwnerDevice != null)
                            {
                                s = OwnerDevice.DisplayString;
                                count = OwnerDevice.DeviceList.Count(e => e.Type == DeviceTypes.Pci);
                                // The device's position is its 1-based rank by ID among the
                                // owner's PCI devices. Example: PCI IDs 3 and 7, this one has ID
                                // 7, so i = 2 and the text is "(Remote PCI)".
                                if (count > 1)
                                    i = (from d in OwnerDevice.DeviceList
                                         where d.Type == DeviceTypes.Pci
                                         orderby d.ID
                                         select d).ToList().IndexOf(this) + 1;
                            }
                            else if (OwnerDeviceID == -1)
                            {
                                s = ParentSystem.LocalSystem.DisplayString;
                                count = ParentSystem.LocalSystem.DeviceList.Count(e => e.Type == DeviceTypes.Pci);
                                if (count > 1)
                                    i = (from d in ParentSystem.LocalSystem.DeviceList
                                         where d.Type == DeviceTypes.Pci
                                         orderby d.ID
                                         select d).ToList().IndexOf(this) + 1;
                            }
                            // When there are more than two devices, or the device is missing from
                            // the owner's list (IndexOf gives -1, so i = 0), no case matches and
                            // the stored description is used.
                            if (count > 1)
                            {
                                switch (i)
                                {
                                    case 1:
                                        return s + " (Local PCI)";
                                    case 2:
                                        return s + " (Remote PCI)";
                                }
                            }
                            else
                            {
                                return s + " (PCI)";
                            }
                            break;
                        }
                    case DeviceTypes.Usb:
                        {
                            //  We need to special case the USB because there are two. It's
                            //  kind of silly to store that on the Device when really it's only
                            //  necessary for display purposes, so we'll handle it here.
                            string s = string.Empty;
                            int count = 1, i = 1;
                            // USB resolves its owner the same way as PCI and also accepts
                            // OwnerDeviceID -2, meaning the local system's lifeline system when
                            // one exists.
                            if (OwnerDevice != null)
                            {
                                s = OwnerDevice.DisplayString;
                                count = OwnerDevice.DeviceList.Count(e => e.Type == DeviceTypes.Usb);
                                if (count > 1)
                                    i = (from d in OwnerDevice.DeviceList
                                         where d.Type == DeviceTypes.Usb
                                         orderby d.ID
                                         select d).ToList().IndexOf(this) + 1;
                            }
                            else if (OwnerDeviceID == -1)
                            {
                                s = ParentSystem.LocalSystem.DisplayString;
                                count = ParentSystem.LocalSystem.DeviceList.Count(e => e.Type == DeviceTypes.Usb);
                                if (count > 1)
                                    i = (from d in ParentSystem.LocalSystem.DeviceList
                                         where d.Type == DeviceTypes.Usb
                                         orderby d.ID
                                         select d).ToList().IndexOf(this) + 1;
                            }
                            else if (OwnerDeviceID == -2 && ParentSystem.LocalSystem.LifelineSystem != null)
                            {
                                s = ParentSystem.LocalSystem.LifelineSystem.DisplayString;
                                count = ParentSystem.LocalSystem.LifelineSystem.DeviceList.Count(e => e.Type == DeviceTypes.Usb);
                                if (count > 1)
                                    i = (from d in ParentSystem.LocalSystem.LifelineSystem.DeviceList
                                         where d.Type == DeviceTypes.Usb
                                         orderby d.ID
                                         select d).ToList().IndexOf(this) + 1;
                            }
                            // Same ranking rule as PCI: first by ID is "Local", second is
                            // "Remote", anything else falls back to the stored description.
                            if (count > 1)
                            {
                                switch (i)
                                {
                                    case 1:
                                        return s + " (Local USB)";
                                    case 2:
                                        return s + " (Remote USB)";
                                }
                            }
                            else
                            {
                                return s + " (USB)";
                            }
                            break;
                        }
                    case DeviceTypes.SlaveInputRack:
                        // Without an owner device or an ID of -1 this breaks and returns the
                        // stored description.
                        if(OwnerDevice!=null)return OwnerDevice.DisplayString + " (LIR)";
                        if(OwnerDeviceID==-1)return ParentSystem.LocalSystem.DisplayString + " (LIR)";
                        break;
                    case DeviceTypes.TelephoneInterface:
                        if (OwnerDevice != null) return OwnerDevice.DisplayString + " (Telephone Interface)";
                        if (OwnerDeviceID == -1) return ParentSystem.LocalSystem.DisplayString + " (Telephone Interface)";
                        break;
                    case DeviceTypes.Conference:
                        if (OwnerDevice != null)
                            return OwnerDevice.DisplayString + " (Internal Audio Device)";
                        else if (OwnerDeviceID == -1)
                        {
                            // Unlike the other cases, Conference checks that ParentSystem and
                            // LocalSystem exist before using them, and otherwise uses the stored
                            // description.
                            if (ParentSystem != null && ParentSystem.LocalSystem != null)
                                return ParentSystem.LocalSystem.DisplayString + " (Internal Audio Device)";
                        }
                        break;
                }

                // The stored fallback is lazily replaced with an empty string, so the getter never
                // returns null.
                return description ?? (description = string.Empty);
            }
            set
            {
                // Notifications are raised only when the stored text actually changes. Computed
                // descriptions for the special types above stay unchanged whatever is stored.
                if (description != value)
                {
                    description = value;
                    RaisePropertyChanged(() => this.Description);
                    RaisePropertyChanged(() => this.DisplayString);
                    // The single zone is notified only when Zones is an ICollection with exactly
                    // one item. Null, zero or several zones skip this step.
                    if ((Zones as ICollection<IZone>)?.Count == 1)
                    {
                        Zones[0].RaisePropertyChanged("Description");
                        Zones[0].RaisePropertyChanged("DisplayString");
                    }
                }
            }
        }
    }
}
