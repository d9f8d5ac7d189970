/*
 * Wraps one device EQ band: it keeps local values for center frequency, filter type, filter class,
 * slope, gain and bandwidth, and converts them to and from the band's device properties. Each
 * async setter assigns its local value and then calls SaveAsync, which encodes all fields and
 * downloads them in one call. Each async getter first calls LoadAsync, which reads six properties
 * and decodes them back into the local fields. Because a save always sends every field, call
 * LoadAsync before the first setter, or the other fields go out with whatever values they hold at
 * that moment.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    /// <summary>
    /// Represents a band on the EQ curve for the current device.
    /// </summary>
    public sealed class TitanEQBand : IEQPassFilter, IEQCurveBand, IBypassable, IParametricEQFilter
    {
        /// <summary>
        /// Property objects of the band; SaveAsync writes into their PropValue and LoadAsync reads
        /// them back, so both directions share these same instances.
        /// </summary>
        private readonly ParametricEQBand _band;

        /// <summary>
        /// Initializes a new instance of the <see cref="TitanEQBand"/> class.
        /// </summary>
        /// <param name="band">The underlying <see cref="ParametricEQBand"/> for the band.</param>
        public TitanEQBand(ParametricEQBand band)
        {
            _band = band;
        }

        /// <summary>
        /// Gets or sets the center frequency of the band.
        /// </summary>
        public double CenterFrequency { get; set; }

        /// <summary>
        /// Gets or sets the filter class of the band.
        /// </summary>
        public EQFilterClasses FilterClass { get; set; }

        /// <summary>
        /// Slope is kept in steps of 6 per filter order; SaveAsync converts it to an order and
        /// LoadAsync converts back.
        /// </summary>
        int IEQPassFilter.Slope { get; set; }

        double IParametricEQFilter.Gain { get; set; }

        double IParametricEQFilter.Bandwidth { get; set; }

        /// <summary>
        /// Gets or sets the EQ filter type of the band.
        /// </summary>
        public FilterTypes FilterType { get; set; }

        /// <summary>
        /// Bypass has no field of its own and is derived from FilterType. Setting true switches the
        /// type to Disabled. Setting false or null leaves the type unchanged, so leaving bypass
        /// needs a FilterType assignment. The getter never yields null.
        /// </summary>
        bool? IBypassable.IsBypassed
        {
            get => FilterType == FilterTypes.Disabled;
            set
            {
                if (value == true)
                {
                    FilterType = FilterTypes.Disabled;
                }
            }
        }

        /// <summary>
        /// Sets the center frequency of the band.
        /// </summary>
        /// <param name="centerFrequency">
        /// The desired center frequency.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object that represents the current operation.
        /// </returns>
        public Task SetCenterFrequencyAsync(double centerFrequency)
        {
            CenterFrequency = centerFrequency;
            return SaveAsync();
        }

        /// <summary>
        /// Gets the current center frequency of the band.
        /// </summary>
        /// <returns>
        /// A <see cref="Task{TResult}"/> object that represents the current operation.
        /// </returns>
        public async Task<double> GetCenterFrequencyAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return CenterFrequency;
        }

        /// <summary>
        /// Save changes to the band.
        /// </summary>
        /// <returns>
        /// A <see cref="Task"/> object that represents the current operation.
        /// </returns>
        public Task SaveAsync()
        {
            // Collects every property to send, in the order they are added.
            var list = new List<II24Property>();
            // A FilterType that matches no branch leaves FilterType and FilterOrder at their
            // previous property values, and both are still sent below.
            if (FilterType == FilterTypes.Disabled)
            {
                _band.FilterType.PropValue = (UBYTE)0;
                _band.FilterOrder.PropValue = (UBYTE)2;
            }
            else if (FilterType == FilterTypes.AllPass)
            {
                _band.FilterType.PropValue = (UBYTE)10;
                // Order is the slope divided by 6 and rounded up: slope 24 gives order 4, and
                // slope 20 gives ceil(3.33) = 4, so after a reload slope 20 reads back as 24.
                _band.FilterOrder.PropValue = (UBYTE)(byte)Math.Ceiling(((IEQPassFilter)this).Slope / 6d);
            }
            else if (FilterType == FilterTypes.HighPass)
            {
                _band.FilterType.PropValue = (UBYTE)102;
                _band.FilterOrder.PropValue = (UBYTE)(byte)Math.Ceiling(((IEQPassFilter)this).Slope / 6d);
            }
            else if (FilterType == FilterTypes.LowPass)
            {
                _band.FilterType.PropValue = (UBYTE)101;
                _band.FilterOrder.PropValue = (UBYTE)(byte)Math.Ceiling(((IEQPassFilter)this).Slope / 6d);
            }
            else if (FilterType == FilterTypes.Notch)
            {
                // Notch and peaking (and disabled) use a fixed order of 2, and their Slope is not
                // sent.
                _band.FilterType.PropValue = (UBYTE)2;
                _band.FilterOrder.PropValue = (UBYTE)2;
            }
            else if (FilterType == FilterTypes.Peaking)
            {
                _band.FilterType.PropValue = (UBYTE)1;
                _band.FilterOrder.PropValue = (UBYTE)2;
            }

            list.Add(_band.FilterType);
            list.Add(_band.FilterOrder);

            // Bandwidth is multiplied by 0.301 before conversion, for example 2.0 becomes 0.602.
            // LoadAsync divides by the same factor.
            _band.Bandwidth.PropValue = (evvofenBANDWIDTH2)(((IParametricEQFilter)this).Bandwidth * 0.301);
            _band.EQGain.PropValue = (evvofenDB1)((IParametricEQFilter)this).Gain;
            _band.CenterFrequency.PropValue = (evvofenDECADE2)CenterFrequency;

            list.Add(_band.Bandwidth);
            list.Add(_band.CenterFrequency);
            list.Add(_band.EQGain);

            // Only these three classes are encoded; any other FilterClass keeps the previous
            // property value, which is still sent.
            switch (FilterClass)
            {
                case EQFilterClasses.Bessel:
                    _band.FilterClass.PropValue = (UBYTE)2;
                    break;
                case EQFilterClasses.Butterworth:
                    _band.FilterClass.PropValue = (UBYTE)1;
                    break;
                case EQFilterClasses.LinkwitzRiley:
                    _band.FilterClass.PropValue = (UBYTE)3;
                    break;
            }

            list.Add(_band.FilterClass);
            // Sends all seven properties in one call and returns its task, so completion means the
            // whole band was downloaded together.
            return _band.DownloadPropertiesMethod.ExecuteAsync(list);
        }

        /// <summary>
        /// Loads the configuration from the <see cref="TitanDevice"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="Task"/> object that represents the current operation.
        /// </returns>
        public async Task LoadAsync()
        {
            // Reads six properties in one call, so every field decoded below comes from the same
            // read.
            var properties = new List<II24Property>
            {
                _band.Bandwidth,
                _band.CenterFrequency,
                _band.EQGain,
                _band.FilterClass,
                _band.FilterType,
                _band.FilterOrder
            };
            await _band.GetPropertiesMethod.ExecuteAsync(properties).ConfigureAwait(false);

            // A code not listed here leaves FilterType unchanged. Slope is updated only for the
            // pass types, so after loading a notch or peaking band Slope keeps its earlier value.
            // For example, order 3 gives slope 18.
            switch (_band.FilterType.PropValue.Value)
            {
                case 10:
                    FilterType = FilterTypes.AllPass;
                    ((IEQPassFilter)this).Slope = _band.FilterOrder.PropValue.Value * 6;
                    break;
                case 0:
                    FilterType = FilterTypes.Disabled;
                    break;
                case 102:
                    FilterType = FilterTypes.HighPass;
                    ((IEQPassFilter)this).Slope = _band.FilterOrder.PropValue.Value * 6;
                    break;
                case 101:
                    FilterType = FilterTypes.LowPass;
                    ((IEQPassFilter)this).Slope = _band.FilterOrder.PropValue.Value * 6;
                    break;
                case 2:
                    FilterType = FilterTypes.Notch;
                    break;
                case 1:
                    FilterType = FilterTypes.Peaking;
                    break;
            }

            // Bandwidth undoes the 0.301 scaling from SaveAsync, for example 0.602 back to 2.0.
            CenterFrequency = _band.CenterFrequency.PropValue.Value;
            ((IParametricEQFilter)this).Bandwidth = _band.Bandwidth.PropValue.Value / 0.301;
            ((IParametricEQFilter)this).Gain = _band.EQGain.PropValue.Value;
            // A class code other than 1, 2 or 3 leaves FilterClass unchanged.
            switch (_band.FilterClass.PropValue.Value)
            {
                case 2:
                    FilterClass = EQFilterClasses.Bessel;
                    break;
                case 1:
                    FilterClass = EQFilterClasses.Butterworth;
                    break;
                case 3:
                    FilterClass = EQFilterClasses.LinkwitzRiley;
                    break;
            }
        }

        /// <summary>
        /// Stores the slope locally, then saves the whole band, including the current frequency,
        /// gain, bandwidth and types.
        /// </summary>
        Task IEQPassFilter.SetSlopeAsync(int slope)
        {
            ((IEQPassFilter)this).Slope = slope;
            return SaveAsync();
        }

        /// <summary>
        /// Reloads the whole band before reading the slope; for notch and peaking types this
        /// returns the previous slope.
        /// </summary>
        async Task<int> IEQPassFilter.GetSlopeAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return ((IEQPassFilter)this).Slope;
        }

        /// <summary>
        /// Stores the gain locally, then saves every field of the band.
        /// </summary>
        Task IParametricEQFilter.SetGainAsync(double gain)
        {
            ((IParametricEQFilter)this).Gain = gain;
            return SaveAsync();
        }

        async Task<double> IParametricEQFilter.GetGainAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return ((IParametricEQFilter)this).Gain;
        }

        /// <summary>
        /// Stores the bandwidth locally, then saves every field, with the 0.301 scaling applied in
        /// SaveAsync.
        /// </summary>
        Task IParametricEQFilter.SetBandwidthAsync(double bandwidth)
        {
            ((IParametricEQFilter)this).Bandwidth = bandwidth;
            return SaveAsync();
        }

        async Task<double> IParametricEQFilter.GetBandwidthAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return ((IParametricEQFilter)this).Bandwidth;
        }

        /// <summary>
        /// Reloads first, so the result reflects the device's filter type code; GetValueOrDefault
        /// only matters if the getter returned null, which it never does.
        /// </summary>
        async Task<bool> IBypassable.GetIsBypassedAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return ((IBypassable)this).IsBypassed.GetValueOrDefault();
        }

        /// <summary>
        /// Passing false does not change FilterType, yet the current state is still saved to the
        /// device.
        /// </summary>
        Task IBypassable.SetIsBypassedAsync(bool isBypassed)
        {
            ((IBypassable)this).IsBypassed = isBypassed;
            return SaveAsync();
        }
    }
}
