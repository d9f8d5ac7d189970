/*
 * Builds and normalises a device's CobraNet receiver list each time Receivers is read, then
 * returns it; NextReceiverID reads through the same getter. The getter changes the shared
 * receivers field in place. Depending on the device type, the parent system's CobraNet flag, the
 * owner device and the BGM device's transmitter 1, each read can add, trim, retype or re-bundle
 * entries. Some types return the owner device's list instead of their own. The DVIR case uses the
 * rxFilledOut flag so its default list is built only once. The setter stores a copy of the given
 * list and raises a change notification, which the getter never does.
 */
#region Using Directives

using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion Using Directives

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices {

    public partial class Device : IIPv4Device, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IMonitorTestOwner, IActionOwner,
        IZoneOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ILogicInputOwner, ISipExtensionOwner, IAudioSourceDevice, ILevelOwner {

        #region Properties

        #region Properties not serialized

        public IList<ICobranetReceiver> Receivers {
            get {
                // Outside a CobraNet system, including when there is no parent system, every
                // device except DaeAp gets an emptied list. DaeAp goes on so that it can still
                // reach its owner's list.
                if (!(this.ParentSystem?.IsCobranet ?? false) && Type != DeviceTypes.DaeAp) {
                    this.receivers.Clear();
                    return this.receivers;
                }

                // Types not in CobranetDeviceTypes also get an emptied list. A null Type is tested
                // as its default value.
                if (!CobranetDeviceTypes.Contains(Type.GetValueOrDefault())) {
                    this.receivers.Clear();
                    return receivers;
                }

                switch (Type) {
                    case DeviceTypes.WavDanteIn: {
                        // Ensures at least 32 receivers with IDs 1 to 32; entries past 32 are left
                        // as they are. i / 8 picks a block of eight. Block 0 (receivers 1-8)
                        // becomes single-channel Multicast and block 2 (receivers 17-24)
                        // single-channel Disabled. Blocks 1 and 3 keep their type and channels,
                        // which are Unicast with 0 channels when newly added. For example, i = 17
                        // gives 17 / 8 = 2 and 2 % 2 = 0, so the receiver is Disabled.
                        for (var i = 0; i < 32; i++) {
                            if (this.receivers.Count <= i) { this.receivers.Add(item: new CobranetReceiver(this) { Type = CobranetReceiverTypes.Unicast, NumberOfChannels = 0 }); }
                            this.receivers[i].ID = i + 1;
                            if (i / 8 % 2 == 0) {
                                this.receivers[i].Type = ((i / 8 == 0) ? CobranetReceiverTypes.Multicast : CobranetReceiverTypes.Disabled);
                                this.receivers[i].NumberOfChannels = 1;
                            }

                            this.receivers[i].Bundle = 0;
                        }
                    }
                    break;

                    case DeviceTypes.MODULE_CB_RX: {
                        // Pads the list to eight receivers and renumbers them 1 to 8. Existing
                        // entries keep their type, bundle and channel count; any past the eighth
                        // are then removed from the end.
                        for (var i = 1; i <= 8; i++) {
                            if (this.receivers.Count < i) { this.receivers.Add(item: new CobranetReceiver(this) { Type = (this.ParentSystem?.IsCobranet ?? false) ? CobranetReceiverTypes.Multicast : CobranetReceiverTypes.Disabled, Bundle = 0, NumberOfChannels = 1 }); }
                            this.receivers[i - 1].ID = i;
                        }

                        while (this.receivers.Count > 8) { this.receivers.Remove(this.receivers.Last()); }
                    }
                    break;

                    case DeviceTypes.DVIR: {
                        // The default list is built only while rxFilledOut is false, so later
                        // reads keep changes made to these receivers. Each of the eight starts
                        // Disabled with one channel and becomes Multicast when the owner device is
                        // a Mev or DVIR2.
                        if (!this.rxFilledOut) {
                            this.receivers.Clear();
                            for (var i = 0; i < 8; i++) {
                                var newReceiver = new CobranetReceiver(this) { ID = i + 1, Type = CobranetReceiverTypes.Disabled, Bundle = 0, NumberOfChannels = 1 };
                                this.receivers?.Add(item: newReceiver);
                                if (OwnerDevice != null) {
#pragma warning disable CS0612 // Type or member is obsolete
                                    if (OwnerDevice.Type == DeviceTypes.Mev || OwnerDevice.Type == DeviceTypes.DVIR2) {
#pragma warning restore CS0612 // Type or member is obsolete
                                        newReceiver.Type = CobranetReceiverTypes.Multicast;
                                    }
                                }
                            }

                            this.rxFilledOut = true;
                        }

                        var firstReceiverType = 1;
                        var breakoutReceiversWithParent = false;
                        // Applies only to a DVIR with no owner device, when the system has more
                        // than one DVIR2. firstReceiverType is the 1-based place of this device
                        // among the local system's DVIRs sorted by ID.
                        if (OwnerDeviceID == -1) { //Routes also need to be updated if the owner device ID has changed. (e.g. the second DVIR2 on a system)
                            if (ParentSystem?.LocalSystem.DeviceList.Count(d => d.Type == DeviceTypes.DVIR2) > 1) {
                                breakoutReceiversWithParent = true;
                                // IndexOf gives -1 when this device is not among the local DVIRs.
                                // The place is then 0, which falls to the default case below and
                                // leaves the types alone.
                                firstReceiverType = ParentSystem.LocalSystem.DeviceList
                                                                .Where(d => d.Type == DeviceTypes.DVIR)
                                                                .OrderBy(d => d.ID)
                                                                .ToList()
                                                                .IndexOf(this) + 1;
                            }
                        }

                        // The first DVIR turns any receiver that is not Multicast, Disabled or
                        // Breakout, such as a Unicast one, into Multicast. The second turns every
                        // non-Breakout receiver into Unicast, Disabled ones included. Third and
                        // later DVIRs keep their types.
                        if (breakoutReceiversWithParent) {
                            foreach (var receiver in receivers) {
                                switch (firstReceiverType) {
                                    case 1:
                                        if (receiver.Type != CobranetReceiverTypes.Multicast && receiver.Type != CobranetReceiverTypes.Disabled && receiver.Type != CobranetReceiverTypes.Breakout) {
                                            receiver.Type = CobranetReceiverTypes.Multicast;
                                        }
                                        break;
                                    case 2:
                                        if (receiver.Type != CobranetReceiverTypes.Breakout) {
                                            receiver.Type = CobranetReceiverTypes.Unicast;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        return this.receivers;
                    }
                    case DeviceTypes.DaeAp: {
                        // Shares the parent's receiver list itself, not a copy. Changes made here
                        // are changes to the parent. If there is no owner device or no parent
                        // matches, the device's own list is returned unchanged.
                        var findParent = this.ParentSystem?.DeviceList.OfType<ICobranetReceiverOwner>();
                        var parentDevice = findParent?.FirstOrDefault(owner => owner.ID == OwnerDevice?.ID);
                        if (parentDevice != null) return parentDevice.Receivers;
                    }
                    break;

                    // Uses the same owner lookup as DaeAp: a match returns the owner's own list,
                    // so edits reach the owner. Without a match, this device's list is returned
                    // unchanged.
                    case DeviceTypes.Titan1800: {
                        var findParent = this.ParentSystem?.DeviceList.OfType<ICobranetReceiverOwner>();
                        var parentDevice = findParent?.FirstOrDefault(owner => owner.ID == OwnerDevice?.ID);
                        if (parentDevice != null) return parentDevice.Receivers;
                    }
                    break;

                    case DeviceTypes.DeaDSP: {
                        // Trims to four receivers before padding; only newly added entries take
                        // their ID from their position.
                        while (this.receivers.Count > 4) {
                            this.receivers.RemoveAt(this.receivers.Count - 1);
                        }

                        for (var i = 1; i <= 4; i++) {
                            if (this.receivers.Count < i) { this.receivers.Add(item: new CobranetReceiver(this) { ID = i, Type = CobranetReceiverTypes.Disabled }); }
                            // The zone search does not depend on i, so all four receivers end up
                            // with the same type and bundle. If any audio zone has a
                            // BGMChannelIndex above 0, they become Unicast with the BGM device's
                            // transmitter 1 bundle; otherwise they are Disabled with bundle 0. A
                            // BGMDevice that is missing or not a Device also gives Disabled.
                            if (this.BGMDevice is Device macDevice) {
                                if (macDevice.Type == DeviceTypes.Mac4500) {
                                    // A Mac4500 is replaced by the local system's device with the
                                    // same ID, when one is found, so that its transmitters are
                                    // read from there.
                                    var parentSystemMac = this.ParentSystem?.LocalSystem?.DeviceList?.FirstOrDefault(device => device.ID == macDevice.ID);
                                    macDevice = parentSystemMac as Device ?? macDevice;
                                }

                                var findMatchingAudioZone = from zone in Zones.OfType<IAudioZone>().ToList()
                                                            where zone.BGMChannelIndex != null
                                                            where zone.BGMChannelIndex > 0
                                                            select zone;
                                var bgmZone = findMatchingAudioZone.FirstOrDefault();

                                if (bgmZone?.BGMChannelIndex > 0) {
                                    this.receivers[i - 1].Type = CobranetReceiverTypes.Unicast;
                                    this.receivers[i - 1].Bundle = macDevice.Transmitters?.FirstOrDefault(t => t.ID == 1)?.Bundle ?? 0;
                                }
                                else {
                                    this.receivers[i - 1].Type = CobranetReceiverTypes.Disabled;
                                    this.receivers[i - 1].Bundle = 0;
                                }
                            }
                            else {
                                this.receivers[i - 1].Type = CobranetReceiverTypes.Disabled;
                                this.receivers[i - 1].Bundle = 0;
                            }
                            this.receivers[i - 1].NumberOfChannels = 1;
                        }
                    }
                    break;

                    default:
                        if (this.IsTitanPowerAmpUnit || this.IsTitanDsp || Type == DeviceTypes.Titan8120) {
                            // Titan amps and DSPs get 16 receivers and a Titan8120 gets 8. The
                            // list is padded with Disabled zero-channel entries numbered from the
                            // current count, and trimmed from the end.
                            var count = 16;
                            if (Type == DeviceTypes.Titan8120)
                                count = 8;
                            while (this.receivers.Count < count) {
                                CobranetReceiver receiver = new CobranetReceiver(this) { Type = CobranetReceiverTypes.Disabled, Bundle = 0, NumberOfChannels = 0, ID = this.receivers.Count + 1 };
                                this.receivers.Add(receiver);
                            }

                            while (this.receivers.Count > count) {
                                this.receivers.RemoveAt(this.receivers.Count - 1);
                            }

                            var macDevice = this.BGMDevice as ICobranetTransmitterOwner;
                            if (macDevice != null) {
                                // After this swap, macDevice is null if the local system has no
                                // match. The last receiver is still made Unicast, but the loop
                                // below then leaves its channels and bundle as they were.
                                if (macDevice.Type == DeviceTypes.Mac4500) { macDevice = (this.ParentSystem?.LocalSystem?.DeviceList?.OfType<ICobranetTransmitterOwner>()?.FirstOrDefault(device => device.ID == macDevice.ID)); }
                                this.receivers.Last().Type = CobranetReceiverTypes.Unicast;
                            }

                            // Each Unicast receiver takes the BGM device's channel count and
                            // transmitter 1 bundle, and its channels count as allocated. Every
                            // other receiver loses its bundle.
                            var allocatedChannels = 0;
                            foreach (var cobranetReceiver in this.receivers) {
                                if (cobranetReceiver.Type == CobranetReceiverTypes.Unicast) {
                                    if (macDevice != null) {
                                        cobranetReceiver.NumberOfChannels = this.BGMDevice.NumChannels ?? 0;
                                        var byID = macDevice.Transmitters.FirstOrDefault(t => t.ID == 1);
                                        cobranetReceiver.Bundle = byID != null ? byID.Bundle : 0;
                                    }
                                    allocatedChannels += cobranetReceiver.NumberOfChannels;
                                }
                                else {
                                    cobranetReceiver.Bundle = 0;
                                }
                            }

                            // totalRx sums the channels of every receiver that is not Disabled;
                            // Disabled receivers are set to zero channels.
                            var totalRx = 0;

                            foreach (var r in this.receivers) {
                                if (r.Type != CobranetReceiverTypes.Disabled) { totalRx += r.NumberOfChannels; }
                                else r.NumberOfChannels = 0;
                            }

                            // Fills receivers from the front until totalRx reaches count. Example:
                            // a Titan DSP (count 16) with fresh Disabled receivers and a 4-channel
                            // BGM device makes receiver 16 Unicast with 4 channels, so
                            // allocatedChannels and totalRx are both 4. The loop then runs for i 0
                            // to 11, turning receivers 1 to 12 into single-channel Multicast and
                            // bringing totalRx to 16.
                            for (var i = 0; i < count - allocatedChannels; i++) {
                                if (this.receivers[i].Type == CobranetReceiverTypes.Disabled && totalRx < count) {
                                    this.receivers[i].Type = CobranetReceiverTypes.Multicast;
                                    this.receivers[i].NumberOfChannels = 1;
                                    totalRx++;
                                    this.receivers[i].Bundle = 0;
                                }
                                else if (this.receivers[i].Type == CobranetReceiverTypes.Unicast && totalRx < count) {
                                    // A Unicast receiver in range is only raised to at least one
                                    // channel; this is not added to totalRx.
                                    this.receivers[i].NumberOfChannels = Math.Max(this.receivers[i].NumberOfChannels, 1);
                                }
                            }
                        }
                        else {
                            if (this.Type == DeviceTypes.DNA0800 || this.Type == DeviceTypes.DNAG300 || this.Type == DeviceTypes.DNAG400 || this.Type == DeviceTypes.DNAG600 || IsDnaAmp) {
                                // DNA devices get two receivers per audio zone, or eight when
                                // IsDnaAmp. The list is padded with one-channel entries but not
                                // trimmed. The first half becomes Multicast and the second half
                                // Unicast.
                                var darkIvZones = this.Zones.OfType<IAudioZone>().ToList();

                                int zoneCount = darkIvZones.Count;

                                if (IsDnaAmp)
                                    zoneCount = 4;

                                var intendedReceiverCount = zoneCount * 2;
                                while (this.receivers.Count < intendedReceiverCount) {
                                    this.receivers.Add(new CobranetReceiver(this) { ID = this.receivers.Count + 1, NumberOfChannels = 1 });
                                }
                                for (var i = 0; i < intendedReceiverCount; i++) {
                                    this.receivers[i].Type = (i < (intendedReceiverCount / 2)) ? CobranetReceiverTypes.Multicast : CobranetReceiverTypes.Unicast;
                                }
                                if (this.BGMDevice is ICobranetTransmitterOwner macDevice) {
                                    if (macDevice.Type == DeviceTypes.Mac4500) { macDevice = this.ParentSystem?.LocalSystem?.DeviceList?.OfType<ICobranetTransmitterOwner>().FirstOrDefault(device => device.ID == macDevice.ID); }
                                    var ct = macDevice?.Transmitters.FirstOrDefault(t => t.ID == 1);
                                    var byDefaultRxCount = intendedReceiverCount / 2;
                                    // Each Unicast receiver maps to the zone at the same offset
                                    // into the second half. It takes transmitter 1's bundle only
                                    // if that zone's BGMChannelIndex is above 0. Offsets past the
                                    // zone list take the bundle regardless; for example, receivers
                                    // 7 and 8 of an IsDnaAmp device with two zones. With no
                                    // transmitter 1 the bundle is 0.
                                    for (var i = byDefaultRxCount; i < intendedReceiverCount; i++) {
                                        if (i - byDefaultRxCount < darkIvZones.Count) {
                                            this.receivers[i].Bundle = darkIvZones[i - byDefaultRxCount].BGMChannelIndex > 0 ? ct?.Bundle ?? 0 : 0;
                                        }
                                        else {
                                            this.receivers[i].Bundle = ct != null ? ct.Bundle : 0;
                                        }
                                    }
                                }
                            }
                            else {
                                // Any other device with a BGM device ID gets one two-channel
                                // Unicast receiver, but only when its list is empty. A non-empty
                                // list is left as it is.
                                if (BGMDeviceID != null) {
                                    if (this.receivers.Count == 0) {
                                        this.receivers.Add(new CobranetReceiver(this) { ID = 1, NumberOfChannels = 2, Type = CobranetReceiverTypes.Unicast });
                                    }
                                }
                            }
                        }
                        break;
                }

                return this.receivers;
            }
            set {
                // Assigning the list object already held raises no notification.
                if (!ReferenceEquals(value, this.receivers)) {
                    // Stores a new List holding the given receivers, so later changes to the
                    // caller's list do not reach this device. A null value is stored as null.
                    this.receivers = value != null ? new List<ICobranetReceiver>(value) : null;
                    this.RaisePropertyChanged(() => Receivers);
                }
            }
        }

        #endregion Properties not serialized

        #endregion Properties

        #region Methods

        public int NextReceiverID() {
            // Reads through the Receivers getter, so the list is normalised first. The appended 0
            // makes an empty list give 1, and IDs 1, 2 and 5 give 6.
            return this.Receivers.Select(r => r.ID).Concat(new int[] { 0 }).Max() + 1;
        }

        #endregion Methods
    }

}
