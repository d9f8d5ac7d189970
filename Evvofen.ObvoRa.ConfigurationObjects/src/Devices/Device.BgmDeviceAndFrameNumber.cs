/*
 * Holds part of a device view model that works out which audio device feeds its background music,
 * its frame number, its system number and its user group. Several getters have side effects: when
 * a backing field is null on first read, they fill it with a default or a newly allocated value.
 * The setters raise change notifications for the properties that depend on each value. They also
 * reset dependent state, such as zone BGM channel indexes or transmitter bundles. BGMDevice and
 * UserGroup look up objects by ID and cache a hit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.Model;
using GalaSoft.MvvmLight.Messaging;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice
	{
        public virtual int? BGMDeviceID
        {
            get
            {
                // The result depends on the device type. For the listed types a null ID is stored
                // as 0. DTMF and AC10 start with no ID and take the first usable source device on
                // first read. Any other type reports null, whatever is stored.
                switch (Type)
                {
                    case DeviceTypes.Acc:
                    case DeviceTypes.RemCon:
                    case DeviceTypes.PhoneJackRemCon:
                    case DeviceTypes.RCP2:
                    case DeviceTypes.SCP2:
                    case DeviceTypes.GC8116_AHB2:
                    case DeviceTypes.GC8116_EXB:
                    case DeviceTypes.Sx2:
                    case DeviceTypes.Atlas:
                    case DeviceTypes.Titan_Amp:
                    case DeviceTypes.Titan_DSP:
                    case DeviceTypes.Titan_Wallview:
                    case DeviceTypes.VisPC:
                        if (!bgmDeviceID.HasValue)
                            return bgmDeviceID = 0;

                        return bgmDeviceID;
                    case DeviceTypes.DTMF:
                    case DeviceTypes.AC10:
                        if (!bgmDeviceID.HasValue)
                        {
                            // The first Msg, Cobranet or AudioNexus device in the local system is
                            // assigned through the setter, so the usual notifications fire. If
                            // there is no such device the ID stays null, and the search runs again
                            // on every read.
                            var useableDevice = ((IDeviceOwner)ParentSystem?.LocalSystem)?.DeviceList.OfType<IAudioSourceDevice>().FirstOrDefault(d => d.Type == DeviceTypes.Msg || d.Type == DeviceTypes.Cobranet || d.Type == DeviceTypes.AudioNexus);
                            if (useableDevice != null)
                                BGMDeviceID = useableDevice.ID;
                        }

                        return bgmDeviceID;
                    default:
                        return null;
                }
            }
            set
            {
                if (bgmDeviceID != value)
                {
                    // In a Dante system, a Dante-type device that picks its own ID is refused. The
                    // ID is cleared to null and notifications are raised so bound views drop the
                    // choice, then an error is shown. A null Type is tested as the enum's default
                    // value.
                    if (ParentSystem?.IsDante == true && DanteDeviceTypes.Contains(Type ?? default(DeviceTypes)) && value == ID)
                    {
                        bgmDeviceID = null;
                        RaisePropertyChanged(() => BGMDeviceID);
                        RaisePropertyChanged(() => Zones);
                        RaisePropertyChanged(() => BGMDevice);
                        Messages.SendError("Dante Devices cannot listen to their own audio streams");
                    }
                    else
                    {
                        bgmDeviceID = value;

                        // A zone channel index only means something while a source is set, so
                        // clearing the source resets every audio zone's index above 0 back to 0.
                        if (!value.HasValue)
                            foreach (var z in Zones.OfType<IAudioZone>().Where(z => z.BGMChannelIndex > 0))
                                z.BGMChannelIndex = 0;

                        RaisePropertyChanged(() => BGMDeviceID);
                        RaisePropertyChanged(() => Zones);
                        RaisePropertyChanged(() => BGMDevice);
                        RaisePropertyChanged(() => Receivers);
                    }
                }
            }
        }

        public int? FrameNumber
        {
            get
            {
                // Titan amps, Titan DSPs and both GC8116 types draw from the amp frame sequence.
                // Titan bridge devices draw from the bridge sequence, and every other device has
                // no frame number.
                if (IsTitanPowerAmpUnit || IsTitanDsp || Type == DeviceTypes.GC8116_AHB2 || Type == DeviceTypes.GC8116_EXB)
                {
                    if (!frameNumber.HasValue)
                    {
                        // The field is set to 0 before the allocator is called. If the allocator
                        // reads this device's FrameNumber, it then gets 0 instead of starting a
                        // second allocation.
                        frameNumber = 0;
                        frameNumber = ParentSystem.NextTitanAmpFrameNumber(this.ID);
                    }

                    return frameNumber;
                }

                if (IsTitanBridgeDevice)
                {
                    if (!frameNumber.HasValue)
                    {
                        frameNumber = 0;
                        frameNumber = ParentSystem.NextTitanBridgeFrameNumber(this.ID);
                    }

                    return frameNumber;
                }

                return null;
            }
            set
            {
                // Only a real renumbering counts as a change, so going from 3 to 5 resets the
                // transmitters but going from null to 5 does not. The reset sets each bundle to 0
                // and marks the transmitters as not filled out.
                var changed = frameNumber != value && frameNumber != null;
                frameNumber = value;
                RaisePropertyChanged(() => DisplayString);
                RaisePropertyChanged(() => FrameNumber);
                RaisePropertyChanged(() => DeviceHandle);
                RaisePropertyChanged(() => ExtraInfo);

                if (changed && transmitters != null)
                {
                    txFilledOut = false;
                    foreach (var tx in transmitters)
                        tx.Bundle = 0;

                    RaisePropertyChanged(() => Transmitters);
                }
            }
        }

        public int SystemNumber
        {
            get
            {
                // When a local system exists, its number overwrites the stored field on every
                // read. A value written through the setter therefore only lasts while there is no
                // local system.
                if (ParentSystem?.LocalSystem != null)
                    systemNumber = ParentSystem.LocalSystem.SystemNumber;

                return systemNumber;
            }
            set
            {
                systemNumber = value;
                RaisePropertyChanged(() => SystemNumber);
                RaisePropertyChanged(() => DeviceHandle);
            }
        }

        public IAudioSourceDevice BGMDevice
        {
            get
            {
                if (!BGMDeviceID.HasValue)
                    return null;

                // A value is cached only when the lookup finds a device, so a missing ID is
                // searched again on each read.
                if (HasCachedValue<IAudioSourceDevice>(() => BGMDevice))
                    return GetCachedValue<IAudioSourceDevice>(() => BGMDevice);

                var value = ParentSystem?.DeviceList?.OfType<IAudioSourceDevice>().FirstOrDefault(d => d.ID == BGMDeviceID);

                if (value != null)
                    SetCachedValue<IAudioSourceDevice>(() => BGMDevice, value);

                return value;
            }
            set
            {
                // The ID is assigned through BGMDeviceID, so the Dante check and the zone reset
                // still apply.
                BGMDeviceID = value == null ? default(int?) : value.ID;

                if ((value as IDevice)?.Type == DeviceTypes.DTMF)
                {
                    // Once a DTMF source is chosen, the device with that ID in the local system is
                    // marked as not filled out.
                    var txDevice = ((IDeviceOwner)ParentSystem.LocalSystem)?.DeviceList.FirstOrDefault(d => d.ID == BGMDeviceID);
                    if (txDevice is Device)
                        ((Device)txDevice).txFilledOut = false;
                }
            }
        }

        public IUserGroup UserGroup
        {
            get
            {
                if (!UserGroupID.HasValue)
                    return null;

                // Uses the same cache pattern as BGMDevice: only a found group is cached, and a
                // null ID returns null at once.
                if (HasCachedValue<IUserGroup>(() => UserGroup))
                    return GetCachedValue<IUserGroup>(() => UserGroup);

                var value = ParentSystem?.GroupList?.FirstOrDefault(g => g.ID == UserGroupID);

                if (value != null)
                    SetCachedValue<IUserGroup>(() => UserGroup, value);

                return value;
            }
            set
            {
                // Only the ID is stored, and a null group clears it; the getter then resolves the
                // object again.
                UserGroupID = value?.ID;
            }
        }
    }
}
