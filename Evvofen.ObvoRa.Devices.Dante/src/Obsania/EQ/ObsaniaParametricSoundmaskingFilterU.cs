/*
 * Treats a sound-masking EQ band as a parametric band of an ObsaniaAmpU. It reuses the base
 * class's getters and setters, but it sends masking EQ messages and takes its bypass state from
 * the owner's masking switch. The enable index handed to the base is fixed to
 * AccParameter.VOL_MASTER, and the override of GetIsBypassedAsync does not read it.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Logging;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    public class ObsaniaParametricSoundmaskingFilterU : ObsaniaParametricFilterU, IOutputChannel
    {
        public ObsaniaParametricSoundmaskingFilterU(
            ObsaniaAmpU owner,
            int index,
            AccParameter frequencyHighIndex,
            AccParameter frequencyLowIndex,
            AccParameter qHighIndex,
            AccParameter qLowIndex,
            AccParameter gainIndex,
            int channelNumber) : base(owner, index, frequencyHighIndex, frequencyLowIndex, qHighIndex, qLowIndex, gainIndex, AccParameter.VOL_MASTER, channelNumber)
        {
        }
        public override async Task<bool> GetIsBypassedAsync()
        {
            // Bypass mirrors the amplifier-wide masking flag: when masking is disabled, this band
            // counts as bypassed.
            IsBypassed = !await Owner.GetMaskingEnabledAsync();
            return IsBypassed.Value;
        }

        /// <summary>
        /// Unlike the base override, this one does not clamp bandwidth, so only SetBandwidthAsync
        /// limits it to 0.1–40. Index is narrowed to a byte for the message.
        /// </summary>
        protected override async Task SetFilterPropertiesAsync(bool isBypassed, double gain, int centerFrequency, double bandwidth)
        {
            if (ChannelNumber == 1)
            {
                var msg = new AL006SetMaskingEqFilterCH1((byte)Index, !isBypassed, gain, centerFrequency, bandwidth);
                // Channel 1 uses the send overload that takes no explicit timeout.
                await msg.SendUDPMessageWithoutReturnIPAsync(Owner);
            }
            else if (ChannelNumber == 2)
            {
                var msg = new AL006SetMaskingEqFilterCH2((byte)Index, !isBypassed, gain, centerFrequency, bandwidth);
                await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
            else
            {
                // Any channel other than 1 or 2 is rejected here, whereas the base class sends
                // nothing for it.
                throw new InvalidOperationException("No Channel Specified");
            }
        }
    }
}
