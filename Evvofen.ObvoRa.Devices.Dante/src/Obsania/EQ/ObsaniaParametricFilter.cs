using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    /// <summary>
    /// Parametric EQ band on a ObsaniaAmp; the setters need IsBypassed loaded first, and each send
    /// clears the owner's cache.
    /// </summary>
    public class ObsaniaParametricFilter : IParametricEQFilter
    {

        #region Constructors (1) 

        public ObsaniaParametricFilter(ObsaniaAmp owner, int index, AccParameter frequencyHighIndex, AccParameter frequencyLowIndex, AccParameter qHighIndex, AccParameter qLowIndex, AccParameter gainIndex, AccParameter enabledIndex)
        {
            Index = index;
            Owner = owner;
            _frequencyHighIndex = frequencyHighIndex;
            _frequencyLowIndex = frequencyLowIndex;
            _qHighIndex = qHighIndex;
            _qLowIndex = qLowIndex;
            _gainIndex = gainIndex;
            _enabledIndex = enabledIndex;
        }

        #endregion Constructors 

        #region Properties (8)

        public int Index { get; }

        public double Gain { get; set; }

        public double Bandwidth { get; set; }

        public virtual bool? IsBypassed { get; set; }
        public double CenterFrequency { get; set; }
        public EQFilterClasses FilterClass { get; set; }
        /// <summary>
        /// Always reports Parametric; assignments are ignored.
        /// </summary>
        public FilterTypes FilterType { get => FilterTypes.Peaking; set { } }

        public ObsaniaAmp Owner { get; }

        #endregion Properties 

        #region Methods (11)

        // Public Methods (11) 

        public async Task LoadAsync()
        {
            await GetBandwidthAsync().ConfigureAwait(false);
            await GetCenterFrequencyAsync().ConfigureAwait(false);
            await GetIsBypassedAsync().ConfigureAwait(false);
            await GetGainAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the bandwidth. Populates <see cref="Bandwidth"/> and returns a <see cref="Task"/> that contains the value.
        /// </summary>
        public virtual async Task<double> GetBandwidthAsync()
        {
            var payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Q is stored as a 16-bit value in hundredths, e.g. 0x00 and 0x8D give 141, which is Q
            // 1.41.
            var q = (double)(((payload[_qHighIndex]) << 8) + payload[_qLowIndex]);
            q /= 100d;
            // Converts Q to octave bandwidth with BW = 2/ln2 * asinh(1/(2Q)); Q 1.41 gives about
            // 1.0 octave. A stored Q of 0 divides by zero and gives infinity.
            return Bandwidth = 2d / Math.Log(2d) * InverseHyperbolicSine(1d / (2d * q));
        }

        /// <summary>
        /// Gets the center frequency for this band.
        /// </summary>
        /// <remarks>
        /// <para>Requests center frequency and returns a <see cref="Task"/> that returns the frequency.</para>
        /// </remarks>

        public virtual async Task<double> GetCenterFrequencyAsync()
        {
            var payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            return CenterFrequency = (((payload[_frequencyHighIndex]) << 8) + payload[_frequencyLowIndex]);
        }

        /// <summary>
        /// Gets whether the band is bypassed. Populates <see cref="IsBypassed"/> and returns a <see cref="Task"/> containing the value.
        /// </summary>
        public virtual async Task<bool> GetIsBypassedAsync()
        {
            var payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Parametric bands count only 0 as bypassed, unlike the pass filters, which count
            // anything but 1.
            IsBypassed = payload[_enabledIndex] == 0;
            return IsBypassed.Value;
        }

        public virtual async Task<double> GetGainAsync()
        {
            var data = await Owner.GetAllDataAsync(true).ConfigureAwait(false);
            // Gain is stored in half-dB steps offset by -20 dB, e.g. 40 gives 0 dB and 0 gives -20
            // dB.
            Gain = (data[_gainIndex]) / 2.0 - 20.0;
            return Gain;
        }

        public virtual async Task SetGainAsync(double gain)
        {
            // Unlike the pass filters this passes the bypass flag through unchanged;
            // SetFilterPropertiesAsync inverts it for the message.
            var temp = IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), gain, (int)CenterFrequency, Bandwidth);
            Gain = gain;
        }

        /// <summary>
        /// Saves any changes to this device.
        /// </summary>
        /// <returns></returns>
        public async Task SaveAsync()
        {
            var temp = IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            await SetFilterPropertiesAsync(
                temp.GetValueOrDefault(), Gain, (int)CenterFrequency, Bandwidth);
        }

        /// <summary>
        /// Sets the bandwidth of this band.
        /// </summary>
        /// <param name="bandwidth">The bandwidth in octaves (0.036066 to 13.288001).</param>
        public virtual async Task SetBandwidthAsync(double bandwidth)
        {
            // Clamped here as well so the Bandwidth property stores the value actually sent.
            bandwidth = Math.Max(bandwidth, 0.036066);
            bandwidth = Math.Min(bandwidth, 13.288001);

            var temp = IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), Gain, (int)CenterFrequency, bandwidth);
            Bandwidth = bandwidth;
        }

        /// <summary>
        /// Sets the center frequency of this band.
        /// </summary>
        /// <param name="centerFrequency">Value of the center frequency.</param>
        public virtual async Task SetCenterFrequencyAsync(double centerFrequency)
        {
            var temp = IsBypassed;
            if (!temp.HasValue) throw new InvalidOperationException();
            await SetFilterPropertiesAsync(temp.GetValueOrDefault(), Gain, (int)centerFrequency, Bandwidth);
            CenterFrequency = centerFrequency;
        }

        /// <summary>
        /// Sets whether the band is bypassed.
        /// </summary>
        public virtual async Task SetIsBypassedAsync(bool isBypassed)
        {
            // Bypass comes from the argument, so no loaded state is needed.
            await SetFilterPropertiesAsync(isBypassed, Gain, (int)CenterFrequency, Bandwidth);
            IsBypassed = isBypassed;
        }

        // Protected Methods (1) 

        /// <summary>
        /// Sets the filter parameters
        /// </summary>
        /// <param name="isBypassed">Whether the eq band is bypassed.</param>
        /// <param name="centerFrequency">Center frequency of eq band</param>
        /// <param name="gain">Gain of the eq band.</param>
        /// <param name="bandwidth">Bandwidth of the eq band in octaves.</param>
        protected virtual async Task SetFilterPropertiesAsync(bool isBypassed, double gain, int centerFrequency, double bandwidth)
        {
            // Keeps bandwidth inside the range the message accepts, whichever caller supplied it.
            bandwidth = Math.Max(bandwidth, 0.036066);
            bandwidth = Math.Min(bandwidth, 13.288001);
            // Build data fields
            var msg = new AL003MSetDanteEQMessage(Index, !isBypassed, gain, centerFrequency, bandwidth);
            await msg.SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
            // Later getters then fetch the device's updated values instead of stale cache.
            Owner.ClearCache();
        }

        #endregion Methods 

        #region Helper functions
        protected readonly AccParameter _enabledIndex;
        protected readonly AccParameter _gainIndex;
        protected readonly AccParameter _frequencyHighIndex;
        protected readonly AccParameter _frequencyLowIndex;
        protected readonly AccParameter _qHighIndex;
        protected readonly AccParameter _qLowIndex;

        /// <summary>
        /// Inverse Hyperbolic Sine function.
        /// </summary>
        /// <param name="x">
        /// x
        /// </param>
        /// <returns>
        /// <see langword="Math.Log(x + Math.Sqrt(x * x + 1));"/>
        /// </returns>
        protected static double InverseHyperbolicSine(double x)
        {
            // asinh(x) = ln(x + sqrt(x^2 + 1)); .NET Framework 4.8 has no Math.Asinh.
            return Math.Log(x + Math.Sqrt((x * x) + 1));
        }
        #endregion
    }
}
