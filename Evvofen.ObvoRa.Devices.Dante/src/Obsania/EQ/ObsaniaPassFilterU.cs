/*
 * Controls one pass or shelf filter on channel 1 or 2 of an ObsaniaAmpU. Reads decode frequency,
 * slope and enabled flag from the byte block returned by the owner's GetAllDataUAsync. Writes send
 * one UDP message, chosen by ChannelNumber, IsMasking and FilterType, each with a five-second
 * timeout. Unlike ObsaniaPassFilter, the setters neither reload unloaded state nor clear the
 * owner's cache. All setters except SetIsBypassedAsync need IsBypassed loaded first, and each
 * stores the new value locally once its send completes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    /// <summary>
    /// Pass or shelf filter on one output channel of a ObsaniaAmpU; values are read from the owner's
    /// cached parameter block and written with UDP control messages.
    /// </summary>
    public class ObsaniaPassFilterU : IEQPassFilter, IOutputChannel
    {

        #region Constructors (1) 

        /// <summary>
        /// filtertype is stored without the check the FilterType setter applies, so the constructor
        /// accepts any FilterTypes value.
        /// </summary>
        public ObsaniaPassFilterU(ObsaniaAmpU owner, bool isMasking, AccParameter frequencyHighIndex, AccParameter frequencyLowIndex, AccParameter slopeIndex, AccParameter enabledIndex, FilterTypes filtertype = FilterTypes.HighPass)
        {
            Owner = owner;
            IsMasking = isMasking;
            _frequencyHighIndex = frequencyHighIndex;
            _frequencyLowIndex = frequencyLowIndex;
            _slopeIndex = slopeIndex;
            _enabledIndex = enabledIndex;
            _filterType = filtertype;
            // Every filter starts on channel 1. Callers set 2 for the second channel; any other
            // value makes every send throw.
            ChannelNumber = 1;
        }

        #endregion Constructors 

        #region Properties (7) 

        /// <summary>
        /// The default 0 means not yet read. Reads give 6, 12, 18 or 24 for raw bytes 0 to 3.
        /// </summary>
        public int Slope { get; set; }

        /// <summary>
        /// Fixed at construction; it picks the masking message classes over the Dante ones.
        /// </summary>
        private bool IsMasking { get; }

        /// <summary>
        /// Stays null until loaded or set. SaveAsync, SetCenterFrequencyAsync and SetSlopeAsync
        /// throw while it is null.
        /// </summary>
        public bool? IsBypassed { get; set; }
        public double CenterFrequency { get; set; }
        public EQFilterClasses FilterClass { get; set; }

        /// <summary>
        /// The initializer is always overwritten by the constructor's filtertype argument.
        /// </summary>
        private FilterTypes _filterType = FilterTypes.HighPass;
        /// <summary>
        /// Only 1 and 2 are handled by SetFilterPropertiesAsync.
        /// </summary>
        public int ChannelNumber { get; set; }

        public FilterTypes FilterType
        {
            get { return _filterType; }
            set
            {
                // The setter accepts shelf types too, but SetFilterPropertiesAsync sends nothing
                // for a masking shelf filter and a hi-pass message for a non-masking one.
                if (value != FilterTypes.HighPass && value != FilterTypes.LowPass
                    && value != FilterTypes.ShelfHigh && value != FilterTypes.ShelfLow)
                    throw new ArgumentOutOfRangeException(nameof(value), "Only hi-pass lo-pass hi-shelf lo-shelf are valid for obsania amps");
                _filterType = value;
            }
        }

        public ObsaniaAmpU Owner { get; }

        #endregion Properties 

        #region Methods (9)

        // Public Methods (9) 

        public async Task LoadAsync()
        {
            // The block is fetched here first, and then each getter calls GetAllDataUAsync again
            // with the same arguments.
            await Owner.GetAllDataUAsync(true, false).ConfigureAwait(false);
            await GetCenterFrequencyAsync().ConfigureAwait(false);
            await GetSlopeAsync().ConfigureAwait(false);
            await GetIsBypassedAsync().ConfigureAwait(false);
        }

        private readonly AccParameter _enabledIndex;
        private readonly AccParameter _frequencyHighIndex;

        private readonly AccParameter _frequencyLowIndex;

        private readonly AccParameter _slopeIndex;

        /// <summary>
        /// Gets the center frequency for this band.
        /// </summary>
        /// <remarks>
        /// <para>Requests center frequency and returns a <see cref="Task"/> that returns the frequency.</para>
        /// </remarks>

        public async Task<double> GetCenterFrequencyAsync()
        {
            // This is a big-endian 16-bit value: high 0x1F and low 0x40 give 31*256+64 = 8000.
            var payload = await Owner.GetAllDataUAsync(true, false).ConfigureAwait(false);
            CenterFrequency = (((payload[_frequencyHighIndex]) << 8) + payload[_frequencyLowIndex]);
            return CenterFrequency;
        }

        public async Task<bool> GetIsBypassedAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false).ConfigureAwait(false);
            // Any byte other than 1 counts as bypassed, e.g. 0.
            IsBypassed = payload[_enabledIndex] != 1;
            return IsBypassed.Value;
        }

        public async Task<int> GetSlopeAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true, false).ConfigureAwait(false);
            // Raw 0 gives 6 and raw 3 gives 24. Raw 4 would give 30, which is sent back as Six.
            Slope = (payload[_slopeIndex] + 1) * 6;
            return Slope;
        }

        public Task SaveAsync()
        {
            // The method is not async, so this throw reaches the caller directly rather than
            // through the task.
            var temp = !IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            return SetFilterPropertiesAsync(
                 temp.GetValueOrDefault(), (int)CenterFrequency, Slope);
        }

        public async Task SetCenterFrequencyAsync(double centerFrequency)
        {
            // There is no reload here: if nothing was loaded, this throws even though the
            // frequency itself would be valid.
            var temp = !IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            // The int cast truncates, e.g. 250.7 is sent as 250, while CenterFrequency keeps
            // 250.7.
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), (int)centerFrequency, Slope);
            CenterFrequency = centerFrequency;
        }

        public async Task SetIsBypassedAsync(bool isBypassed)
        {
            // This works on an unloaded filter, but then it sends CenterFrequency 0 and Slope 0,
            // and 0 maps to Six.
            await SetFilterPropertiesAsync(!isBypassed, (int)CenterFrequency, Slope);
            IsBypassed = isBypassed;
        }

        public async Task SetSlopeAsync(int slope)
        {
            var temp = !IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            // An unsupported slope such as 9 is sent as Six, yet Slope stores 9.
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), (int)CenterFrequency, slope);
            Slope = slope;
        }

        // Private Methods (1) 

        /// <summary>
        /// Sets the filter parameters
        /// </summary>
        /// <param name="enabled">Whether the eq band is enabled. 0 is bypassed, 1 is enabled</param>
        /// <param name="centerFrequency">Center frequency of eq band</param>
        /// <param name="slope">Slope of filter.</param>
        private async Task SetFilterPropertiesAsync(bool enabled, int centerFrequency, int slope)
        {
            // Channel 1 and channel 2 use separate message classes with their own Slopes enums, so
            // the two branches mirror each other.
            if (ChannelNumber == 1)
            {
                // Any slope other than 6, 12, 18 or 24 becomes Six.
                var newSlope = slope switch
                {
                    6 => AL006SetPassEQMessageCH1.Slopes.Six,
                    12 => AL006SetPassEQMessageCH1.Slopes.Twelve,
                    18 => AL006SetPassEQMessageCH1.Slopes.Eighteen,
                    24 => AL006SetPassEQMessageCH1.Slopes.TwentyFour,
                    _ => AL006SetPassEQMessageCH1.Slopes.Six
                };
                if (IsMasking)
                {
                    if (FilterType == FilterTypes.HighPass)
                    {
                        // Each send waits up to five seconds, via
                        // SendUDPMessageWithoutReturnIPAsync on the owner.
                        await new AL006SetMaskingHiPassMessageCH1(enabled, centerFrequency, newSlope)
                            .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                            .ConfigureAwait(false);
                    }
                    else if (FilterType == FilterTypes.LowPass)
                    {
                        await new AL006SetMaskingLoPassMessageCH1(enabled, centerFrequency, newSlope)
                            .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                            .ConfigureAwait(false);
                    }
                }
                else if (FilterType == FilterTypes.LowPass)
                {
                    // Only a non-masking LowPass reaches this lo-pass message.
                    await new AL006SetDanteLoPassMessageCH1(enabled, centerFrequency, newSlope)
                        .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                        .ConfigureAwait(false);
                }
                else
                {
                    // Every other non-masking filter goes out as a hi-pass message.
                    await new AL006SetDanteHiPassMessageCH1(enabled, centerFrequency, newSlope)
                        .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                        .ConfigureAwait(false);
                }
            }
            else if (ChannelNumber == 2)
            {
                // This uses the same mapping as channel 1, built on the channel-2 enum.
                var newSlope = slope switch
                {
                    6 => AL006SetPassEQMessageCH2.Slopes.Six,
                    12 => AL006SetPassEQMessageCH2.Slopes.Twelve,
                    18 => AL006SetPassEQMessageCH2.Slopes.Eighteen,
                    24 => AL006SetPassEQMessageCH2.Slopes.TwentyFour,
                    _ => AL006SetPassEQMessageCH2.Slopes.Six
                };
                if (IsMasking)
                {
                    if (FilterType == FilterTypes.HighPass)
                    {
                        // This branch covers a masking hi-pass on channel 2.
                        await new AL006SetMaskingHiPassMessageCH2(enabled, centerFrequency, newSlope)
                            .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                            .ConfigureAwait(false);
                    }
                    else if (FilterType == FilterTypes.LowPass)
                    {
                        await new AL006SetMaskingLoPassMessageCH2(enabled, centerFrequency, newSlope)
                            .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                            .ConfigureAwait(false);
                    }
                }
                else if (FilterType == FilterTypes.LowPass)
                {
                    await new AL006SetDanteLoPassMessageCH2(enabled, centerFrequency, newSlope)
                        .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                        .ConfigureAwait(false);
                }
                else
                {
                    // HighPass and both shelf types reach this channel-2 hi-pass message when
                    // IsMasking is false.
                    await new AL006SetDanteHiPassMessageCH2(enabled, centerFrequency, newSlope)
                        .SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5))
                        .ConfigureAwait(false);
                }
            }
            else
            {
                // A ChannelNumber such as 0 or 3 throws here before any message is built or sent.
                throw new InvalidOperationException("No channel specified");
            }
        }

        #endregion Methods 
    }

}
