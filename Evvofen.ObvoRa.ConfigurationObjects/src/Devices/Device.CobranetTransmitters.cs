/*
 * Builds and keeps in shape the list of CobraNet transmitters that a device exposes, with the
 * count, type, channel count and bundle number of each transmitter depending on the device type.
 * On a read, devices outside the networked set get an empty list, and the txFilledOut flag makes
 * the layout run only on a read where it is still false. Bundle numbers come either from
 * ParentSystem.NextBundleNumber or from fixed formulas of the form 1000 * SystemNumber plus an
 * offset. Some cases read other devices through ParentSystem: amplifier slots, soundcards and
 * voice channels. The setter replaces the backing list and raises change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Xml.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using ImageTools;
using ImageTools.IO.Png;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        #region properties
        /// <summary>
        /// Each read reconciles the backing transmitters list in place and returns it, except for
        /// the 250 and 500 amplifier cases, which can return another device's list.
        /// </summary>
        public IList<ICobranetTransmitter> Transmitters
        {
            get
            {
                // A device keeps transmitters only when the system uses CobraNet or it is a Titan
                // power amp, and its type is also in CobranetDeviceTypes. For any other device the
                // list is emptied on every read, before the cache flag is checked.
                if (!(ParentSystem?.IsCobranet == true || Type == DeviceTypes.TITAN_POWER_AMP) || !CobranetDeviceTypes.Contains(Type.GetValueOrDefault()))
                {
                    transmitters.Clear();
                    return transmitters;
                }

                // After the first full layout, later reads return the list unchanged until
                // txFilledOut is cleared again. The flag is set before the switch, so the layout
                // below runs only once per clear, even when a case returns early.
                if (txFilledOut) return transmitters;
                txFilledOut = true;
                switch (Type)
                {
                    // RAS keeps exactly one 8-channel BGM transmitter. Unlike BSG below, a bundle
                    // of 0 on an existing entry is not replaced.
                    case DeviceTypes.RAS:
                        if (transmitters.Count == 0)
                        {
                            var tx = new CobranetTransmitter(this)
                                         {NumberOfChannels = 8, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0, Type = CobranetTransmitterTypes.BgmOrDigitalMic};
                            transmitters.Add(tx);
                        }

                        // Surplus entries are dropped from the end, so the first transmitter and
                        // its bundle survive.
                        while (transmitters.Count > 1)
                            transmitters.RemoveAt(transmitters.Count - 1);

                        return transmitters;

                    // BSG keeps exactly one single-channel BGM transmitter, and it requests a new
                    // bundle whenever the surviving entry has bundle 0.
                    case DeviceTypes.BSG:
                        if (transmitters.Count == 0)
                        {
                            var tx = new CobranetTransmitter(this)
                                         {NumberOfChannels = 1, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0, Type = CobranetTransmitterTypes.BgmOrDigitalMic};
                            transmitters.Add(tx);
                        }

                        while (transmitters.Count > 1)
                            transmitters.RemoveAt(transmitters.Count - 1);

                        if (transmitters.First().Bundle == 0)
                            transmitters.First().Bundle = ParentSystem?.NextBundleNumber(this) ?? 0;

                        return transmitters;

                    case DeviceTypes.VMC220:
                    case DeviceTypes.VMC220AMP:
                    case DeviceTypes.TITAN_MIXER:
                        // The mixer-style devices get 2 transmitters (VMC220) or 4 (VMC220AMP and
                        // TITAN_MIXER).
                        int numTransmitters = 0;
                        switch (Type)
                        {
                            case DeviceTypes.VMC220: numTransmitters = 2; break;
                            case DeviceTypes.VMC220AMP: numTransmitters = 4; break;
                            case DeviceTypes.TITAN_MIXER: numTransmitters = 4; break;
                        }
                        if (transmitters.Count == 0)
                        {
                            // The first transmitter starts with NumberOfChannels equal to the
                            // transmitter count. The branches below then overwrite that value.
                            var tx = new CobranetTransmitter(this) {NumberOfChannels = numTransmitters, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0};
                            transmitters.Add(tx);
                        }
                        // Grows the list one entry at a time: an entry is added only when Count
                        // equals i, so a list holding 1 entry ends with numTransmitters entries.
                        // Entries beyond numTransmitters are not removed.
                        for (int i = 1; i < numTransmitters; i++)
                        {
                            if (transmitters.Count == i)
                            {
                                var tx = new CobranetTransmitter(this) {NumberOfChannels = 0, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0};
                                transmitters.Add(tx);
                            }
                        }
                        // IDs are 1-based in list order.
                        for (int i = 0; i < numTransmitters; i++) transmitters[i].ID = i + 1;
                        // In BGM mode only the first transmitter carries audio. The others are set
                        // to 0 channels with bundle 0.
                        if (isBGMSource == true)
                        {
                            transmitters[0].Type = CobranetTransmitterTypes.BgmOrDigitalMic;
                            transmitters[0].NumberOfChannels = 2;    //BGM system that has two outputs provides stereo outputs, but processes left and right as mono internally
                            // The BGM bundle is assigned only once and is kept on later layouts.
                            if (transmitters[0].Bundle == 0) transmitters[0].Bundle = ParentSystem?.NextBundleNumber(this) ?? 0;
                            for (int i = 1; i < numTransmitters; i++)
                            {
                                transmitters[i].Type = CobranetTransmitterTypes.FeedType;
                                transmitters[i].NumberOfChannels = 0;
                                transmitters[i].Bundle = 0;
                            }
                        }
                        else if (Type == DeviceTypes.TITAN_MIXER)
                        {
                            transmitters[0].Type = CobranetTransmitterTypes.FeedType;
                            transmitters[0].NumberOfChannels = 1;
                            var feeds = AudioFeeds;
                            var mixInput = feeds[0];
                            var spMixInput = feeds[1];
                            if (mixInput.MicNumber != null)
                                transmitters[0].Bundle = 1000 * SystemNumber + (int)mixInput.MicNumber;
                            transmitters[1].Type = CobranetTransmitterTypes.FeedType;
                            transmitters[1].NumberOfChannels = 1;
                            if (spMixInput.MicNumber != null)
                                transmitters[1].Bundle = 1000 * SystemNumber + (int)spMixInput.MicNumber;
                        }
                        else
                        {
                            transmitters[0].Type = CobranetTransmitterTypes.FeedType;
                            transmitters[0].NumberOfChannels = 1;
                            var feeds = AudioFeeds;
                            var Tx0 = feeds[0];
                            var Tx1 = feeds[1];
                            if (Tx0.MicNumber != null)
                                transmitters[0].Bundle = 1000 * SystemNumber + (int)Tx0.MicNumber;
                            transmitters[1].Type = CobranetTransmitterTypes.FeedType;
                            transmitters[1].NumberOfChannels = 1;
                            if (Tx1.MicNumber != null)
                                transmitters[1].Bundle = 1000 * SystemNumber + (int)Tx1.MicNumber;
                        }
                        return transmitters;

                    // The remote panel always has exactly 4 transmitters with IDs 1 to 4. Each one
                    // is set from the AudioFeeds entry whose DeviceIndex equals its ID.
                    case DeviceTypes.TITAN_REMOTE_PANEL:
                        while (transmitters.Count > 4)
                            transmitters.RemoveAt(transmitters.Count - 1);
                        for (int i = 1; i <= 4; i++)
                        {
                            if (transmitters.Count < i)
                                transmitters.Add(new CobranetTransmitter(this) {ID = i, Type = CobranetTransmitterTypes.Disabled});
                            var inputFeed = AudioFeeds?.FirstOrDefault(x => x.DeviceIndex == i);
                            // Slot 1 takes priority for BGM, then a feed with a mic number, and
                            // otherwise the slot is disabled. The BGM branch requests a new bundle
                            // on every layout, even when one is already set.
                            if (IsBGMSource == true && i == 1)
                            {
                                transmitters[i - 1].Type = CobranetTransmitterTypes.BgmOrDigitalMic;
                                transmitters[i - 1].Bundle = ParentSystem?.NextBundleNumber(this) ?? 0;
                                transmitters[i - 1].NumberOfChannels = NumChannels ?? 1;
                            }
                            else if (inputFeed?.MicNumber != null)
                            {
                                transmitters[i - 1].Type = CobranetTransmitterTypes.FeedType;
                                // Same formula as the mixer feeds: system 2 with mic 7 gives 2007.
                                transmitters[i - 1].Bundle = 1000 * SystemNumber + (inputFeed.MicNumber ?? 0);
                                transmitters[i - 1].NumberOfChannels = 1;
                            }
                            else
                            {
                                // Disabled slots are cleared to bundle 0 and 0 channels, so stale
                                // values do not linger after a feed is removed.
                                transmitters[i - 1].Type = CobranetTransmitterTypes.Disabled;
                                transmitters[i - 1].Bundle = 0;
                                transmitters[i - 1].NumberOfChannels = 0;
                            }
                        }

                        return transmitters;

                    // A 250-series amp finds the AMP_100_SERIES device whose ID matches the slot
                    // number of its first amp slot, and returns that device's transmitter list. If
                    // there is no match, it returns its own list without changing it.
                    case DeviceTypes.AMP_250_SERIES:
                        var pa1 =
                            ParentSystem?.DeviceList
                                .OfType<ICobranetTransmitterOwner>()
                                .FirstOrDefault(x => x.Type == DeviceTypes.AMP_100_SERIES && x.ID == AmpSlots.FirstOrDefault()?.SlotNumber);
                        if (pa1 != null)
                            return pa1.Transmitters;
                        return transmitters;
                    // The 500-series amp uses the same lookup as the 250 series.
                    case DeviceTypes.AMP_500_SERIES:
                        var pa2 =
                            ParentSystem?.DeviceList
                                .OfType<ICobranetTransmitterOwner>()
                                .FirstOrDefault(x => x.Type == DeviceTypes.AMP_100_SERIES && x.ID == AmpSlots.FirstOrDefault()?.SlotNumber);
                        if (pa2 != null)
                            return pa2.Transmitters;
                        return transmitters;

                    // The bundle offsets for the DSP depend on how many transmitters the local
                    // soundcards expose and on how many Titan DSPs the system holds. Summing the
                    // counts reads each soundcard's Transmitters property.
                    case DeviceTypes.TITAN_DSP:
                        var soundcardDevicesTitan =
                            ParentSystem?.LocalSoundcards
                                .OfType<ICobranetTransmitterOwner>()
                                .Sum(x => x.Transmitters.Count) ?? 0;
                        int numDsp = ParentSystem?.DeviceList.Count(x => x.Type == DeviceTypes.TITAN_DSP) ?? 0;

                        // The DSP exposes 32 transmitters with IDs 1 to 32. Only indices 0 and 16
                        // carry 8 channels; every other entry is set to 0 channels.
                        for (int i = 0; i < 32; i++)
                        {
                            if (transmitters.Count <= i)
                            {
                                transmitters.Add(new CobranetTransmitter(this));
                                transmitters[i].Bundle = 0;
                                transmitters[i].Type = CobranetTransmitterTypes.Disabled;
                            }
                            transmitters[i].NumberOfChannels = (i % 16 == 0) ? 8 : 0;
                            switch (i)
                            {
                                case 0:
                                    transmitters[i].Type = CobranetTransmitterTypes.FeedType;
                                    // Index 0 is recomputed on every layout: system 2, 3 soundcard
                                    // transmitters and 1 DSP give 2000 + 981 + 3 + 2 = 2986.
                                    transmitters[i].Bundle = 1000 * SystemNumber + 981 + soundcardDevicesTitan + (2 * numDsp);
                                    break;
                                case 16:
                                    // Index 16 is the Dante transmitter. Its bundle is 1 higher
                                    // than index 0 under the same inputs, and it is kept once it
                                    // is non-zero.
                                    transmitters[i].Type = CobranetTransmitterTypes.Dante;
                                    if (transmitters[i].Bundle == 0)
                                        transmitters[i].Bundle = 1000 * SystemNumber + 982 + soundcardDevicesTitan + (2 * numDsp);
                                    break;
                            }
                            transmitters[i].ID = i + 1;
                        }
                        return transmitters;

                    case DeviceTypes.TITAN_POWER_AMP:
                        var soundcardDevicesTitanPowerAmp =
                            ParentSystem?.LocalSoundcards
                                .OfType<ICobranetTransmitterOwner>()
                                .Sum(x => x.Transmitters.Count) ?? 0;
                        int numPowerAmps = ParentSystem?.DeviceList.Count(x => x.Type == DeviceTypes.TITAN_POWER_AMP) ?? 0;

                        // The power amp has exactly 8 transmitters with IDs 1 to 8. New entries
                        // start disabled with 0 channels, and surplus entries are removed from the
                        // end.
                        for (int i = 1; i <= 8; i++)
                        {
                            if (transmitters.Count < i)
                                transmitters.Add(new CobranetTransmitter(this) {Type = CobranetTransmitterTypes.Disabled, NumberOfChannels = 0});
                            transmitters[i - 1].ID = i;
                        }
                        while (transmitters.Count > 8)
                            transmitters.Remove(transmitters.Last());

                        // The first transmitter's type follows the network type. If the system is
                        // neither CobraNet nor Dante, its existing type is kept.
                        if (ParentSystem?.IsCobranet == true) transmitters[0].Type = CobranetTransmitterTypes.FeedType;
                        else if (ParentSystem?.IsDante == true) transmitters[0].Type = CobranetTransmitterTypes.Dante;
                        transmitters[0].NumberOfChannels = 8;

                        // Uses the same 981-based formula as the DSP, but counts Titan power amps
                        // instead of DSPs. An existing non-zero bundle is kept.
                        if (transmitters[0].Bundle == 0)
                            transmitters[0].Bundle = 1000 * SystemNumber + 981 + soundcardDevicesTitanPowerAmp + (2 * numPowerAmps);

                        return transmitters;

                    case DeviceTypes.VOICE_CHANNEL:
                        // A voice channel owned by a 500-series amp has 4 transmitters. Only the
                        // first carries 8 channels, with its bundle taken from the owner's
                        // SystemNumber and MicNumber.
                        if (OwnerDevice != null && OwnerDevice.Type == DeviceTypes.AMP_500_SERIES)
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                if (transmitters.Count < i)
                                    transmitters.Add(new CobranetTransmitter(this));
                                var t = transmitters[i - 1];
                                t.ID = i;
                                if (i == 1)
                                {
                                    t.Bundle = 1000 * OwnerDevice.SystemNumber + (OwnerDevice.MicNumber ?? 0);
                                    t.Type = CobranetTransmitterTypes.FeedType;
                                    t.NumberOfChannels = 8;
                                }
                                else
                                {
                                    t.Bundle = 0;
                                    t.Type = CobranetTransmitterTypes.Disabled;
                                    t.NumberOfChannels = 0;
                                }
                            }
                            return transmitters;
                        }
                        // Other voice channels reuse existing entries and create only missing
                        // ones. The type and channel count of a new entry depend on the soundcard
                        // type; soundcard types not named below keep the initializer's
                        // Multicast/FeedType and 2 channels.
                        for (int i = 1; i <= 4; i++)
                        {
                            ICobranetTransmitter t;
                            if (transmitters.Count >= i)
                                t = transmitters[i - 1];
                            else
                            {
                                t = new CobranetTransmitter(this)
                                        {Type = i == 1 ? CobranetTransmitterTypes.Multicast : CobranetTransmitterTypes.FeedType, NumberOfChannels = 2};
                                if (ParentSystem != null)
                                {
                                    // The condition is true for the default soundcard or for any
                                    // owned channel. In that case the first transmitter is
                                    // multicast and the rest are feeds, each with 2 channels.
                                    if (ParentSystem.SoundcardType == SoundcardTypes.Default || OwnerDeviceID != -1)
                                        if (i == 1)
                                        {
                                            t.Type = CobranetTransmitterTypes.Multicast;
                                            t.NumberOfChannels = 2;
                                        }
                                        else
                                        {
                                            t.Type = CobranetTransmitterTypes.FeedType;
                                            t.NumberOfChannels = 2;
                                        }
                                    else if (ParentSystem.SoundcardType == SoundcardTypes.Adat)
                                        if (i == 1)
                                        {
                                            t.Type = CobranetTransmitterTypes.Multicast;
                                            t.NumberOfChannels = 8;
                                        }
                                        else if (i == 4)
                                        {
                                            t.Type = CobranetTransmitterTypes.FeedType;
                                            t.NumberOfChannels = 2;
                                        }
                                        else
                                        {
                                            t.Type = CobranetTransmitterTypes.FeedType;
                                            t.NumberOfChannels = 3;
                                        }
                                }
                                transmitters.Add(t);
                            }
                            t.ID = i;
                            var index = 0;
                            // For an owned channel, index is the 1-based position, among voice
                            // channels sharing this OwnerDeviceID ordered by ID, of the channel
                            // whose ID equals OwnerDeviceID. If none matches, index stays 0.
                            if (OwnerDeviceID != -1 && ParentSystem != null)
                            {
                                var vcs = new List<IDevice>(
                                    ParentSystem.DeviceList.Where(c => c.Type == DeviceTypes.VOICE_CHANNEL && c.OwnerDeviceID == OwnerDeviceID).OrderBy(c => c.ID));
                                for (int idx = 0; idx < vcs.Count; idx++)
                                {
                                    if (vcs[idx].ID != OwnerDeviceID) continue;
                                    index = idx + 1;
                                    break;
                                }
                            }

                            // Unowned channels skip the index lookup above, so index is 0 here.
                            // System 1 gives bundles 1981 to 1984 for IDs 1 to 4, and an existing
                            // non-zero bundle is kept.
                            if (OwnerDeviceID == -1)
                            {
                                if (t.Bundle == 0)
                                    t.Bundle = 1000 * SystemNumber + 980 + (index * 4) + t.ID;
                            }
                            else if (OwnerDevice?.Type == DeviceTypes.AMP_250_SERIES)
                            {
                                t.Type = CobranetTransmitterTypes.FeedType;
                                if (t.Bundle == 0)
                                {
                                    // For an owner that is a 250-series amp, the first free bundle
                                    // from 1000 * SystemNumber + 965 up to + 979 is taken; system
                                    // 1 scans 1965 to 1979. If all are taken, or ParentSystem is
                                    // null, the bundle stays 0.
                                    for (int bnum = (1000 * SystemNumber) + 965; bnum < (1000 * SystemNumber) + 980; bnum++)
                                    {
                                        if (ParentSystem?.BundleExists(bnum, SystemNumber) == false)
                                        {
                                            t.Bundle = bnum;
                                            break;
                                        }
                                    }
                                }
                            }
                            // This runs inside the per-transmitter loop, so it can see a list that
                            // is only partly built. It is skipped for owned channels.
                            if (OwnerDeviceID == -1 && ParentSystem != null)
                            {
                                var localSrc = ParentSystem.LocalSystem.DeviceList.OfType<IAudioSourceDevice>().Where(c => c.Type != DeviceTypes.TITAN_POWER_AMP);
                                var hasLocalSrc = localSrc.Any(x => x.Type == DeviceTypes.BGM);
                                // If the local system has a BGM device (power amps excluded) and
                                // no transmitter is BGM yet, the last disabled transmitter becomes
                                // a 2-channel BGM source. If there is no disabled entry, nothing
                                // changes.
                                if (hasLocalSrc && transmitters.All(c => c.Type != CobranetTransmitterTypes.BgmOrDigitalMic))
                                {
                                    var bgmSrc = transmitters.LastOrDefault(c => c.Type == CobranetTransmitterTypes.Disabled);
                                    if (bgmSrc != null)
                                    {
                                        bgmSrc.Type = CobranetTransmitterTypes.BgmOrDigitalMic;
                                        bgmSrc.NumberOfChannels = 2;
                                    }
                                }
                                else if (!hasLocalSrc)
                                {
                                    foreach (var tx in transmitters.Where(c => c.Type != CobranetTransmitterTypes.Disabled))
                                    {
                                        tx.Type = CobranetTransmitterTypes.FeedType;
                                    }
                                }
                            }
                        }
                        return transmitters;

                    // Phone channels and Nautilus devices keep exactly one single-channel feed,
                    // and a bundle of 0 is replaced from NextBundleNumber.
                    case DeviceTypes.PHONE_CHANNEL:
                    case DeviceTypes.NAUTILUS_RECEIVER:
                    case DeviceTypes.NAUTILUS_TRANSMITTER:
                        if (transmitters.Count == 0)
                        {
                            var tx = new CobranetTransmitter(this)
                                         {NumberOfChannels = 1, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0, Type = CobranetTransmitterTypes.FeedType};
                            transmitters.Add(tx);
                        }

                        while (transmitters.Count > 1)
                            transmitters.RemoveAt(transmitters.Count - 1);

                        if (transmitters.First().Bundle == 0)
                            transmitters.First().Bundle = ParentSystem?.NextBundleNumber(this) ?? 0;

                        return transmitters;

                    // Digital audio only gets a feed transmitter added when the list is empty. An
                    // existing list is returned untouched.
                    case DeviceTypes.TITAN_DIGITAL_AUDIO:
                        if (transmitters.Count == 0)
                            transmitters.Add(new CobranetTransmitter(this) {Type = CobranetTransmitterTypes.FeedType, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0});
                        return transmitters;

                    // The virtual soundcard holds at least two single-channel transmitters, and
                    // all of them are renumbered from 1. Entries beyond the second are not changed
                    // otherwise.
                    case DeviceTypes.VIRTUAL_SOUNDCARD:
                        while (transmitters.Count < 2)
                        {
                            var tx = new CobranetTransmitter(this)
                                         {NumberOfChannels = 1, Bundle = ParentSystem?.NextBundleNumber(this) ?? 0};
                            transmitters.Add(tx);
                        }

                        for (int i = 0; i < transmitters.Count; i++)
                            transmitters[i].ID = i + 1;

                        transmitters[0].Type = CobranetTransmitterTypes.FeedType;
                        transmitters[0].NumberOfChannels = 1;
                        // The first transmitter always feeds this device's own mic: system 4 with
                        // mic 20 gives bundle 4020.
                        if (MicNumber != null)
                            transmitters[0].Bundle = 1000 * SystemNumber + (int)MicNumber;

                        // The second transmitter is a BGM source that keeps its bundle once
                        // assigned. Otherwise it is a feed from the first AudioFeeds entry, which
                        // must then exist.
                        if (isBGMSource == true)
                        {
                            transmitters[1].Type = CobranetTransmitterTypes.BgmOrDigitalMic;
                            transmitters[1].NumberOfChannels = 1;
                            if (transmitters[1].Bundle == 0)
                                transmitters[1].Bundle = ParentSystem?.NextBundleNumber(this) ?? 0;
                        }
                        else
                        {
                            var feed = AudioFeeds[0];
                            transmitters[1].Type = CobranetTransmitterTypes.FeedType;
                            transmitters[1].NumberOfChannels = 1;
                            if (feed.MicNumber != null)
                                transmitters[1].Bundle = 1000 * SystemNumber + (int)feed.MicNumber;
                        }

                        return transmitters;
                }

                // Device types not handled by the switch reach this point. A digital mic station
                // keeps exactly one single-channel feed whose bundle follows its own mic number.
                if (IsDigitalMicStation)
                {
                    if (transmitters.Count > 0)
                    {
                        // Removes every entry after the first, keeping the first transmitter and
                        // its bundle.
                        for (int i = transmitters.Count - 1; i >= 1; i--)
                            transmitters.RemoveAt(i);
                    }
                    else
                    {
                        var t0 = new CobranetTransmitter(this);
                        transmitters.Add(t0);
                    }
                    if (transmitters.Count > 0)
                    {
                        var t0 = transmitters[0];
                        t0.ID = 1;
                        t0.Type = CobranetTransmitterTypes.FeedType;
                        t0.NumberOfChannels = 1;
                        if (MicNumber != null)
                            t0.Bundle = 1000 * SystemNumber + (int)MicNumber;
                    }
                }
                else if (IsTitanPowerAmpUnit || IsTitanDsp || Type == DeviceTypes.TITAN_PA_100)
                {
                    // Titan power amp units and DSP units get 2 transmitters, and TITAN_PA_100
                    // gets 4. Missing entries are added as single-channel feeds with the next ID.
                    if (transmitters.Count == 0)
                    {
                        var tx0 = new CobranetTransmitter(this) {Type = CobranetTransmitterTypes.FeedType, NumberOfChannels = 1, ID = 1};
                        transmitters.Add(tx0);
                    }
                    var numCabranetTxs = 2;
                    if (Type == DeviceTypes.TITAN_PA_100) numCabranetTxs = 4;
                    while (transmitters.Count < numCabranetTxs)
                    {
                        var tx1 = new CobranetTransmitter(this) {Type = CobranetTransmitterTypes.FeedType, NumberOfChannels = 1, ID = transmitters.Count + 1};
                        transmitters.Add(tx1);
                    }

                    int? slotNum = FrameNumber;
                    // Only the second transmitter gets a slot-based bundle, and only while its
                    // bundle is 0 and FrameNumber is set.
                    for (int i = 1; i < transmitters.Count; i++)
                    {
                        if (i == 1)
                        {
                            if (transmitters[i].Bundle == 0)
                                if (VACS.NumberingScheme == ObvoRaNumberingScheme.Normal)
                                {
                                    // Normal numbering: 1000 * SystemNumber + 900 + slot + 32 *
                                    // (ID - 1), so system 1, slot 5, ID 2 gives 1937.
                                    if (slotNum != null)
                                        transmitters[i].Bundle = 1000 * SystemNumber + 900 + (int)slotNum + 32 * (transmitters[i].ID - 1);
                                }
                                else if (slotNum != null)
                                {
                                    // The other numbering scheme steps by 16000 per ID instead of
                                    // 32, so the same inputs give 17905.
                                    transmitters[i].Bundle = 1000 * SystemNumber + 900 + (int)slotNum + 16000 * (transmitters[i].ID - 1);
                                }
                        }
                    }
                    // Trims after the bundle step, so only the first numCabranetTxs entries are
                    // kept.
                    while (transmitters.Count > numCabranetTxs)
                        transmitters.Remove(transmitters.Last());
                    // In BGM mode transmitter 0 is the BGM source with NumChannels channels (0 if
                    // unset) and a bundle assigned once. The loop below turns every BGM entry but
                    // the first into a feed, working back from the last.
                    if (IsBGMSource == true)
                    {
                        transmitters[0].Type = CobranetTransmitterTypes.BgmOrDigitalMic;
                        transmitters[1].Type = CobranetTransmitterTypes.FeedType;
                        transmitters[0].NumberOfChannels = NumChannels ?? 0;
                        if (transmitters[0].Bundle == 0)
                            transmitters[0].Bundle = ParentSystem?.NextBundleNumber(this) ?? 0;

                        while (transmitters.Count(c => c.Type == CobranetTransmitterTypes.BgmOrDigitalMic) > 1)
                            transmitters.Last(c => c.Type == CobranetTransmitterTypes.BgmOrDigitalMic).Type = CobranetTransmitterTypes.FeedType;  //multiple BGM channels not supported
                    }
                    else
                    {
                        // Without BGM, transmitter 0 is a feed and its bundle is cleared to 0 on
                        // every layout.
                        transmitters[0].Type = CobranetTransmitterTypes.FeedType;
                        transmitters[0].Bundle = 0;
                        transmitters[1].Type = CobranetTransmitterTypes.FeedType;
                    }
                }

                return transmitters;
            }

            set
            {
                // Assigning the current list instance is ignored, so no change notification is
                // raised.
                if (value == transmitters) return;
                // The backing list becomes a new List holding the given items, so later changes to
                // the caller's list object do not affect it; null becomes an empty list.
                transmitters = value != null ? new List<ICobranetTransmitter>(value) : new List<ICobranetTransmitter>();
                RaisePropertyChanged(() => Transmitters);
            }
        }
        #endregion
    }
}
