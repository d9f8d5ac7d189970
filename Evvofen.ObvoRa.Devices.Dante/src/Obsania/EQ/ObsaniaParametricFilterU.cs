/*
 * Maps one parametric EQ band on channel 1 or 2 of an ObsaniaAmpU onto the amplifier's data block
 * and its EQ messages. Each getter fetches the owner's whole data block, decodes the band's bytes
 * at the indexes given to the constructor, and caches the result. Each setter resends the whole
 * band (bypass, gain, frequency and bandwidth), taking the cached values for the fields it does
 * not change, and updates its cache only after the send. The bypass state must be read or set
 * first, because until then every setter except SetIsBypassedAsync throws
 * InvalidOperationException.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    public class ObsaniaParametricFilterU : ObsaniaParametricFilter
    {
        public ObsaniaParametricFilterU(
            ObsaniaAmpU owner,
            int index,
            AccParameter frequencyHighIndex,
            AccParameter frequencyLowIndex,
            AccParameter qHighIndex,
            AccParameter qLowIndex,
            AccParameter gainIndex,
            AccParameter enabledIndex,
            int channelNumber)
            : base(owner, index, frequencyHighIndex, frequencyLowIndex, qHighIndex, qLowIndex, gainIndex, enabledIndex)
        {
            ChannelNumber = channelNumber;
            // Kept with its concrete ObsaniaAmpU type so that the getters can call
            // GetAllDataUAsync and the messages can be sent to it.
            Owner = owner;
        }

        public int ChannelNumber { get; private set; }
        public ObsaniaAmpU Owner { get; }
        public override async Task SetGainAsync(double gain)
        {
            // The cached IsBypassed is null until GetIsBypassedAsync or SetIsBypassedAsync has
            // run, and a null makes this throw. If the send fails, Gain keeps its old value.
            await SetFilterPropertiesAsync(IsBypassed! ?? throw new InvalidOperationException(), gain, (int)CenterFrequency, Bandwidth);
            Gain = gain;
        }

        public override async Task<double> GetGainAsync()
        {
            var data = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);

            var bytes = data[_gainIndex];

            // The raw byte counts half-steps offset by 20: byte 40 gives 0, byte 0 gives -20 and
            // byte 80 gives 20.
            Gain = bytes / 2.0 - 20.0;
            return Gain;
        }

        public override async Task SetCenterFrequencyAsync(double centerFrequency)
        {
            // The cast truncates the frequency that is sent, so 1000.7 goes out as 1000, while the
            // cache keeps 1000.7.
            await SetFilterPropertiesAsync(IsBypassed! ?? throw new InvalidOperationException(), Gain, (int)centerFrequency, Bandwidth);
            CenterFrequency = centerFrequency;
        }

        public override async Task<double> GetCenterFrequencyAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            // Big-endian 16-bit value: a high byte of 0x03 and a low byte of 0xE8 give 1000.
            return CenterFrequency = (payload[_frequencyHighIndex] << 8) + payload[_frequencyLowIndex];
        }

        public override async Task SetBandwidthAsync(double bandwidth)
        {
            // The value is clamped before it is cached, so Bandwidth holds what was sent: 50 is
            // stored as 40 and 0 as 0.1.
            bandwidth = Math.Max(bandwidth, 0.1);
            bandwidth = Math.Min(bandwidth, 40);
            await SetFilterPropertiesAsync(IsBypassed! ?? throw new InvalidOperationException(), Gain, (int)CenterFrequency, bandwidth);
            Bandwidth = bandwidth;
        }

        public override async Task<double> GetBandwidthAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            double q = (payload[_qHighIndex] << 8) + payload[_qLowIndex];
            // Q is stored in hundredths: the bytes 0x01, 0x2C give 300, which becomes 3.0.
            q /= 100.0;
            return Bandwidth = q;
        }

        public override async Task SetIsBypassedAsync(bool isBypassed)
        {
            await SetFilterPropertiesAsync(isBypassed, Gain, (int)CenterFrequency, Bandwidth);
            IsBypassed = isBypassed;
        }

        public override async Task<bool> GetIsBypassedAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            // A zero enable byte means the band is bypassed, and any other value means it is
            // active.
            IsBypassed = payload[_enabledIndex] == 0;
            return IsBypassed.Value;
        }

        protected override async Task SetFilterPropertiesAsync(bool isBypassed, double gain, int centerFrequency, double bandwidth)
        {
            // The clamp is repeated here because this method also receives values that came from
            // the cache rather than from SetBandwidthAsync.
            bandwidth = Math.Max(bandwidth, 0.1);
            bandwidth = Math.Min(bandwidth, 40);
            // Only channels 1 and 2 have messages; any other ChannelNumber sends nothing and
            // returns normally.
            if (ChannelNumber == 1)
            {
                // The message takes an enable flag, so the bypass value is inverted.
                var msg = new AL006SetDanteEQMessageCH1(Index, !isBypassed, gain, centerFrequency, bandwidth);
                await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
            else if (ChannelNumber == 2)
            {
                var msg = new AL006SetDanteEQMessageCH2(Index, !isBypassed, gain, centerFrequency, bandwidth);
                await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
        }
    }
}
