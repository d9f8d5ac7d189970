/*
 * Controls one hi-pass or lo-pass filter of an ObsaniaAmp. Reads decode frequency, slope and
 * enabled flag from the byte block returned by the owner's GetAllDataAsync. Writes resend the
 * whole filter state as one of four conmon messages, chosen by IsMasking and FilterType. Before
 * sending, each setter runs LoadAsync if slope, bypass or frequency still look unloaded, then
 * updates the local property. The owner's cache is cleared after every send.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    /// <summary>
    /// Hi-pass or lo-pass filter on a ObsaniaAmp, sent as conmon messages; changing it clears the
    /// owner's cached data.
    /// </summary>
    public class ObsaniaPassFilter : IEQPassFilter
    {

        #region Constructors (1) 

        /// <summary>
        /// The four AccParameter values are positions in the owner's data block. isMasking picks
        /// the masking message family over the Dante one, and it cannot change later.
        /// </summary>
        public ObsaniaPassFilter(ObsaniaAmp owner, bool isMasking, AccParameter frequencyHighIndex, AccParameter frequencyLowIndex, AccParameter slopeIndex, AccParameter enabledIndex)
        {
            Owner = owner;
            IsMasking = isMasking;
            _frequencyHighIndex = frequencyHighIndex;
            _frequencyLowIndex = frequencyLowIndex;
            _slopeIndex = slopeIndex;
            _enabledIndex = enabledIndex;
        }

        #endregion Constructors 

        #region Properties (7) 

        /// <summary>
        /// Holds 6, 12, 18 or 24 once read from the device. The default 0 marks it as unloaded,
        /// which makes the setters call LoadAsync.
        /// </summary>
        public int Slope { get; set; }

        private bool IsMasking { get; }

        /// <summary>
        /// Stays null until loaded or set. SaveAsync throws while it is null.
        /// </summary>
        public bool? IsBypassed { get; set; }
        public double CenterFrequency { get; set; }
        public EQFilterClasses FilterClass { get; set; }

        /// <summary>
        /// Defaults to HighPass, so a filter whose type is never set sends hi-pass messages.
        /// </summary>
        private FilterTypes _filterType = FilterTypes.HighPass;

        public FilterTypes FilterType
        {
            get { return _filterType; }
            set
            {
                // Rejecting every other type means one of the two masking branches in
                // SetFilterPropertiesAsync always matches.
                if (value != FilterTypes.HighPass && value != FilterTypes.LowPass)
                    throw new ArgumentOutOfRangeException(nameof(value), "Only hi-pass and lo-pass are valid for obsania amps");
                _filterType = value;
            }
        }

        public ObsaniaAmp Owner { get; }

        #endregion Properties 

        #region Methods (9)

        // Public Methods (9) 

        public async Task LoadAsync()
        {
            // Each getter fetches the owner's data block on its own, so this makes three
            // GetAllDataAsync calls.
            await GetCenterFrequencyAsync().ConfigureAwait(false);
            await GetSlopeAsync().ConfigureAwait(false);
            await GetIsBypassedAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A byte equal to 1 at this position means the filter is enabled.
        /// </summary>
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
            var payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // The two bytes form a big-endian 16-bit value: high 0x03 and low 0xE8 give 3*256+232
            // = 1000.
            CenterFrequency = (((payload[_frequencyHighIndex]) << 8) + payload[_frequencyLowIndex]);
            return CenterFrequency;
        }

        public async Task<bool> GetIsBypassedAsync()
        {
            var payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Any byte other than 1 counts as bypassed, including 0 and 2.
            IsBypassed = payload[_enabledIndex] != 1;
            return IsBypassed.Value;
        }

        public async Task<int> GetSlopeAsync()
        {
            var payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Raw 0, 1, 2 and 3 give 6, 12, 18 and 24. Raw 4 would give 30, which
            // SetFilterPropertiesAsync sends as Six.
            Slope = (payload[_slopeIndex] + 1) * 6;
            return Slope;
        }

        public Task SaveAsync()
        {
            // temp is the enabled flag, the negation of IsBypassed; a null stays null.
            var temp = !IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            // The method is not async, so the InvalidOperationException above is thrown directly
            // to the caller, not through the returned task.
            return SetFilterPropertiesAsync(
                 temp.GetValueOrDefault(), (int)CenterFrequency, Slope);
        }

        public async Task SetCenterFrequencyAsync(double centerFrequency)
        {
            // A real frequency or slope of 0 also counts as unloaded, so such a filter reloads on
            // every call.
            if (Slope == 0 || IsBypassed == null || CenterFrequency == 0)
            {
                await LoadAsync();
            }          

            var temp = !IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            // The int cast truncates: 1000.9 is sent as 1000, while CenterFrequency keeps 1000.9.
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), (int)centerFrequency, Slope);
            CenterFrequency = centerFrequency;
        }

        public async Task SetIsBypassedAsync(bool isBypassed)
        {
            if (Slope == 0 || IsBypassed == null || CenterFrequency == 0)
            {
                await LoadAsync();
            }

            // The new flag is negated here because the send expects "enabled", not "bypassed".
            await SetFilterPropertiesAsync(!isBypassed, (int)CenterFrequency, Slope);
            IsBypassed = isBypassed;
            Owner.ClearCache();
        }

        public async Task SetSlopeAsync(int slope)
        {
            if (Slope == 0 || IsBypassed == null || CenterFrequency == 0)
            {
                await LoadAsync();
            }

            var temp = !IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            // An unsupported slope such as 10 is sent as Six, but Slope still stores 10.
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), (int)CenterFrequency, slope);
            Slope = slope;
            Owner.ClearCache();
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
            // Only 6, 12, 18 and 24 have their own value. Anything else, including an unloaded 0,
            // falls back to Six.
            var newSlope = slope switch
            {
                6 => AL003MSetPassEQMessage.Slopes.Six,
                12 => AL003MSetPassEQMessage.Slopes.Twelve,
                18 => AL003MSetPassEQMessage.Slopes.Eighteen,
                24 => AL003MSetPassEQMessage.Slopes.TwentyFour,
                _ => AL003MSetPassEQMessage.Slopes.Six
            };
            // Masking filters use the masking messages. Non-masking filters use the Dante hi-pass
            // or lo-pass messages.
            if (IsMasking)
            {
                if (FilterType == FilterTypes.HighPass)
                {
                    await new AL003MSetMaskingHiPassMessage(enabled, centerFrequency, newSlope)
                        .SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
                }
                else if (FilterType == FilterTypes.LowPass)
                {
                    await new AL003MSetMaskingLoPassMessage(enabled, centerFrequency, newSlope)
                        .SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
                }
            }
            else if (FilterType == FilterTypes.LowPass)
            {
                await new AL003MSetDanteLoPassMessage(enabled, centerFrequency, newSlope)
                    .SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
            }
            else
            {
                // Every other non-masking filter sends the hi-pass message.
                await new AL003MSetDanteHiPassMessage(enabled, centerFrequency, newSlope)
                    .SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
            }
            // This runs after whichever message was sent, and is skipped if a send throws.
            Owner.ClearCache();
        }

        #endregion Methods 
    }

}
