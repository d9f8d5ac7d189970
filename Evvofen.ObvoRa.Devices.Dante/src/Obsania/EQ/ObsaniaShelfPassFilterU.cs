/*
 * Represents the channel 1 shelving filter of an ObsaniaAmpU: it reads the filter state from the
 * amplifier's data block and writes it with shelving messages. LoadAsync fills the cached
 * frequency, gain, slope and bypass state one after another, and each read fetches the data block
 * again. Each setter sends the full filter state from those caches with one value replaced, then
 * updates the cache after the send. Because IsBypassed starts as null, SaveAsync and every setter
 * except SetIsBypassedAsync throw InvalidOperationException until bypass has been read or set.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Logging;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    public class ObsaniaShelfPassFilterU : IEQPassFilter, IOutputChannel
    {
        private readonly AccParameter _enabledIndex;
        private readonly AccParameter _slopeIndex;
        private readonly AccParameter _gainLowIndex;
        private FilterTypes _filterType;

        private readonly AccParameter _frequencyHighIndex;
        private readonly AccParameter _frequencyLowIndex;

        public ObsaniaShelfPassFilterU(ObsaniaAmpU owner, bool isMasking, AccParameter shelfFrequencyHighIndex, AccParameter shelfFrequencyLowIndex, AccParameter shelfGainLowIndex, AccParameter slopeIndex, AccParameter enabledIndex, FilterTypes filtertype)
        {
            Owner = owner;
            IsMasking = isMasking;
            _frequencyHighIndex = shelfFrequencyHighIndex;
            _frequencyLowIndex = shelfFrequencyLowIndex;
            _gainLowIndex = shelfGainLowIndex;
            _enabledIndex = enabledIndex;
            // The constructor writes the field directly, so the range check in the FilterType
            // setter does not apply to this argument.
            _filterType = filtertype;
            _slopeIndex = slopeIndex;
            // Fixed at 1. SetFilterPropertiesAsync throws for any other value, so setting
            // ChannelNumber to anything else makes every send fail.
            ChannelNumber = 1;
        }

        private bool IsMasking { get; }

        public ObsaniaAmpU Owner { get; }

        public int Slope { get; set; }

        /// <summary>
        /// The decoded slope, in tenths, that is used for sends. The int Slope property is separate
        /// and is not backed by the device.
        /// </summary>
        public double ShelfSlope { get; set; }

        public bool? IsBypassed { get; set; }

        public double Gain { get; set; }

        public double CenterFrequency { get; set; }

        public EQFilterClasses FilterClass { get; set; }

        public int ChannelNumber { get; set; }

        public FilterTypes FilterType
        {
            get => _filterType;
            set
            {
                // Only these four types are accepted. HighPass and LowPass pass the check, but
                // SetFilterPropertiesAsync sends nothing for them.
                if (value != FilterTypes.HighPass && value != FilterTypes.LowPass && value != FilterTypes.ShelfLow && value != FilterTypes.ShelfHigh)
                    throw new ArgumentOutOfRangeException(nameof(value), "Invalid Filter type");
                _filterType = value;
            }
        }

        /// <summary>
        /// Bypass is read last, but it must be read before any setter runs, since setters need it
        /// to be non-null and send the other cached values.
        /// </summary>
        public async Task LoadAsync()
        {
            await GetCenterFrequencyAsync().ConfigureAwait(false);
            await GetGainAsync().ConfigureAwait(false);
            await GetShelfSlopeAsync().ConfigureAwait(false);
            await GetIsBypassedAsync().ConfigureAwait(false);
        }

        public async Task<double> GetCenterFrequencyAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            // Only the low 7 bits of the high byte count: the bytes 0x83, 0xE8 give 0x03E8, which
            // is 1000.
            int frequencyHigh = payload[_frequencyHighIndex] & 0x7F;

            CenterFrequency = (frequencyHigh << 8) + payload[_frequencyLowIndex];
            return CenterFrequency;
        }

        public async Task SetCenterFrequencyAsync(double ShelfFrequency)
        {
            // The lifted negation leaves a null IsBypassed as null, which triggers the throw;
            // otherwise the result becomes the enabled flag.
            await SetFilterPropertiesAsync(!IsBypassed ?? throw new InvalidOperationException(), FilterType, ShelfFrequency, Gain, ShelfSlope);
            CenterFrequency = ShelfFrequency;
        }
        public async Task SetGainAsync(double ShelfGain)
        {
            await SetFilterPropertiesAsync(!IsBypassed ?? throw new InvalidOperationException(), FilterType, CenterFrequency, ShelfGain, ShelfSlope);
            Gain = ShelfGain;
        }
        public async Task<double> GetGainAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            Gain = payload[_gainLowIndex];
            // Gain is stored in tenths offset by 120: byte 120 gives 0, byte 0 gives -12 and byte
            // 240 gives 12.
            Gain = (Gain - 120) / 10.0;
            return Gain;
        }

        public Task<int> GetSlopeAsync()
        {
            // The exception comes back as a faulted task, so it surfaces when the task is awaited
            // rather than at the call.
            return Task.FromException<int>(new NotSupportedException());
        }

        public Task SetSlopeAsync(int slope)
        {
            return Task.FromException(new NotSupportedException());
        }

        public async Task<double> GetShelfSlopeAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            // The byte holds tenths: 12 gives 1.2.
            double doubleOutput = payload[_slopeIndex] / 10.0;
            return ShelfSlope = doubleOutput;
        }

        public async Task SetShelfSlopeAsync(double slope)
        {
            await SetFilterPropertiesAsync(!IsBypassed ?? throw new InvalidOperationException(), FilterType, CenterFrequency, Gain, slope);
            ShelfSlope = slope;
        }

        public Task SaveAsync()
        {
            // Pushes all the cached values in one send without changing any of them.
            return SetFilterPropertiesAsync(!IsBypassed ?? throw new InvalidOperationException(), FilterType, CenterFrequency, Gain, ShelfSlope);
        }

        public async Task<bool> GetIsBypassedAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false, 2).ConfigureAwait(false);
            var disableByte = payload[_enabledIndex];
            // A zero byte means the filter is bypassed, as in the parametric bands.
            IsBypassed = disableByte == 0;
            return IsBypassed.Value;
        }

        public async Task SetIsBypassedAsync(bool isBypassed)
        {
            // Inverted into the enabled flag that the shelving messages expect.
            await SetFilterPropertiesAsync(!isBypassed, FilterType, CenterFrequency, Gain, ShelfSlope);
            IsBypassed = isBypassed;
        }

        private async Task SetFilterPropertiesAsync(bool enabled, FilterTypes shelfType, double centerFrequency, double Gain, double slope)
        {
            if (ChannelNumber == 1)
            {
                // ShelfHigh and ShelfLow each have their own message; both checks run, but at most
                // one of them matches.
                if (shelfType == FilterTypes.ShelfHigh)
                    await new AL006SetDanteShelvingHiPassMessageCH1(enabled, centerFrequency, Gain, slope).SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);

                if (shelfType == FilterTypes.ShelfLow)
                    await new AL006SetDanteShelvingLoPassMessageCH1(enabled, centerFrequency, Gain, slope).SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
            else
            {
                throw new InvalidOperationException("No channel specified");
            }            
        }
    }
}
