/*
 * Controls an amplifier's second output channel, which is tied to a primary channel object and
 * reaches the device through that channel's owner. Getters read single bytes or byte pairs from
 * the owner's parameter snapshot and store the decoded value in a property. Setters send conmon
 * messages using the owner's service path, vendor and communication locker. Level and mute writes
 * share one message that also carries the primary channel's level and mute, so those setters read
 * all four values again when any of them looks unknown. Every member that reaches the device
 * throws InvalidOperationException while the owner's DanteName is null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    public class ObsaniaAmpSecondaryChannel : IMutable, IDisableable, IInvertibleOutputChannel
    {
        public ObsaniaAmpSecondaryChannel(ObsaniaAmpPrimaryChannel primary, int channelNumber)
        {
            this.PrimaryChannel = primary;
            this.ChannelNumber = channelNumber;
        }

        /// <summary>
        /// Resolved through the primary channel on each access, so both channels always share one
        /// owner.
        /// </summary>
        public ObsaniaAmp Owner => this.PrimaryChannel.Owner;
        public ObsaniaAmpPrimaryChannel PrimaryChannel { get; }
        public bool IsDisabled { get; set; }
        /// <summary>
        /// Reading the disabled state requires the Dante name, even though the value comes only
        /// from the owner's snapshot.
        /// </summary>
        public async Task<bool> GetIsDisabledAsync()
        {
            if(this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            var allData = await this.Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Any nonzero CH2_APPLY_CH1 byte (channel 2 following channel 1) counts as disabled.
            this.IsDisabled = allData[AccParameter.CH2_APPLY_CH1] != 0;
            return this.IsDisabled;
        }

        public async Task SetIsDisabledAsync(bool isDisabled)
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            // The device message refers to enabling the secondary channel, so the flag is
            // inverted: disabling sends SlaveEnabled = false.
            var messageBuilder = new AL003MSetSlaveEnabledMessage()
            {
                SlaveEnabled = !isDisabled
            };
            await messageBuilder.SendConmonMessageAsync(
                danteServicePath: this.Owner.DanteServicePath,
                this.Owner.DanteName,
                vendorName: this.Owner.Vendor,
                conmonLocker: this.Owner.CommunicationLocker);
            this.IsDisabled = isDisabled;
            this.Owner.ClearCache();
        }

        public int ChannelNumber { get; set; }
        public double ChannelLevel { get; set; }

        public async Task<double> GetChannelLevelAsync()
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            var allData = await this.Owner.GetAllDataAsync(true).ConfigureAwait(false);
            var levelBytes = new byte[]
            {
                allData[AccParameter.VOL_CH2],
                allData[AccParameter.VOL_CH2_H],
            };
            // Unlike the input channel, this decodes the byte pair as unsigned. Raw 300 gives 300
            // / 10.0 - 50 = -20 dB, and raw 500 gives 0 dB.
            var level = BitConverter.ToUInt16(levelBytes, 0);
            this.ChannelLevel = ((level / 10.0) - 50);
            return this.ChannelLevel;
        }
        public async Task SetChannelLevelAsync(double level)
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            // The message needs the levels and mutes of both channels, so all four are read from
            // the device if any of them is unknown. A real level of 0 dB on either channel also
            // counts as unknown and forces the read.
            if (this.ChannelLevel == 0 || this.MuteState == null || this.PrimaryChannel.ChannelLevel == 0 || PrimaryChannel.MuteState == null)
            {
                await this.GetChannelLevelAsync();
                await this.GetMuteStateAsync();
                await this.PrimaryChannel.GetChannelLevelAsync();
                await this.PrimaryChannel.GetMuteStateAsync();
            }
            // Both levels are cast to int, which truncates toward zero, so -12.5 becomes -12.
            int primaryLevel = (int)this.PrimaryChannel.ChannelLevel;
            // Throws if the primary mute is still unknown after the read.
            bool primaryMuteState = this.PrimaryChannel.MuteState ?? throw new InvalidOperationException();
            int secondaryLevel = (int)level;
            if (this.MuteState == null)
            {
                throw new InvalidOperationException();
            }
            bool secondaryMuteState = this.MuteState.Value;
            await this.SetSecondaryPropertiesAsync(primaryLevel, primaryMuteState, secondaryLevel, secondaryMuteState);
            this.ChannelLevel = level;
            this.Owner.ClearCache();
        }

        public bool IsInverted { get; private set; }
        public async Task SetIsInvertedAsync(bool invert)
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            // Only INVERT_CH2 is written: 0x01 inverts the polarity and 0x00 restores normal
            // polarity.
            var propsToSet = new Dictionary<AccParameter, byte>
            {
                { AccParameter.INVERT_CH2, (byte)(invert ? 0x01 : 0x00) },
            };
            var message = new AL003MSetUserParameterMessage(propsToSet);
            await message.SendConmonMessageAsync(
                danteServicePath: this.Owner.DanteServicePath,
                this.Owner.DanteName,
                vendorName: this.Owner.Vendor,
                conmonLocker: this.Owner.CommunicationLocker);
            // IsInverted changes only after the send completes, so a send that throws leaves the
            // old value in place.
            this.IsInverted = invert;
        }
        public async Task<bool> GetIsInvertedAsync()
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            var allData = await this.Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Any nonzero INVERT_CH2 byte reads as inverted.
            return this.IsInverted = allData[AccParameter.INVERT_CH2] != 0x00;
        }

        public bool? MuteState { get; set; }

        public async Task<bool> GetMuteStateAsync()
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            var allData = await this.Owner.GetAllDataAsync(true).ConfigureAwait(false);

            // Any nonzero MUTE_CH2 byte reads as muted, whereas the input channel requires exactly
            // 0x01.
            this.MuteState = allData[AccParameter.MUTE_CH2] != 0x00;

            return this.MuteState.Value;
        }
        public async Task SetMuteStateAsync(bool muteState)
        {
            if (this.Owner.DanteName == null)
            {
                throw new InvalidOperationException("Must set dante name");
            }
            if (this.ChannelLevel == 0 || this.MuteState == null || this.PrimaryChannel.ChannelLevel == 0 || this.PrimaryChannel.MuteState == null)
            {
                await this.GetChannelLevelAsync();
                await this.GetMuteStateAsync();
                await this.PrimaryChannel.GetChannelLevelAsync();
                await this.PrimaryChannel.GetMuteStateAsync();
            }
            int primaryLevel = (int)this.PrimaryChannel.ChannelLevel;
            bool primaryMuteState = this.PrimaryChannel.MuteState ?? throw new InvalidOperationException();
            // The secondary level sent is the stored ChannelLevel, so a mute change resends the
            // current level unchanged.
            await this.SetSecondaryPropertiesAsync(primaryLevel, primaryMuteState, (int)this.ChannelLevel, muteState);
            this.MuteState = muteState;
            this.Owner.ClearCache();
        }

        public async Task SetSecondaryPropertiesAsync(int level, bool muteState, int secondaryLevel, bool secondaryMuteState)
        {
            // Argument order matters: the first level and mute belong to the primary channel, and
            // the last two belong to this channel.
            var msg = new AL003MSetChannelLevelMessage(level, muteState, secondaryLevel, secondaryMuteState);
            await msg.SendConmonMessageAsync(
                this.Owner.DanteServicePath,
                this.Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                this.Owner.Vendor,
                this.Owner.CommunicationLocker);
        }

        public override string ToString()
        {
            return "Secondary Speaker";
        }
    }
}
