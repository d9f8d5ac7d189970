/*
 * View model for one parametric EQ band of a sound-masking output. User-editable raw values are
 * kept separately from the values that are actually used. ReactiveUI helpers derive those from the
 * raw values and the band type, so they are recomputed whenever either changes: the type string is
 * parsed into a FilterTypes value, then bandwidth, gain and center frequency are clamped or nulled
 * to suit that type. The allowed types depend on the device and the band index. ApplyTo writes the
 * derived values to a filter, and MergeFrom and LoadFrom copy values in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Evvofen.ObvoRa.Devices.Configuration;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Outputs.EQ
{
    public class SoundmaskParametricBandViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<double?> _bandwidthHelper;
        private readonly ObservableAsPropertyHelper<string> _prettyCenterFrequencyHelper;
        private readonly ObservableAsPropertyHelper<FilterTypes> _filterTypesHelper;
        private readonly ObservableAsPropertyHelper<double?> _gainHelper;
        private readonly ObservableAsPropertyHelper<int?> _centerFrequencyHelper;

        public SoundmaskParametricBandViewModel(SoundMaskViewModel parent, int index, IParametricEQFilter band)
        {
            Index = index;

            // A null or unparseable string falls back to Notch, so "Foo" yields Notch.
            _filterTypesHelper = this.WhenAnyValue(f => f.FilterTypesString)
                .Select(s =>  Enum.TryParse(s, out FilterTypes val) ? val : FilterTypes.Notch)
                .ToProperty(this, v => v.Type);

            _bandwidthHelper = this.WhenAnyValue(v => v.RawBandwidth, v => v.Type)
                .Select(tuple =>
                {
                    switch (tuple.Item2)
                    {
                        case FilterTypes.LowPass:
                        case FilterTypes.HighPass:
                            // A null raw value compares false here and passes through as null. A
                            // value such as 0.0005 is raised to the 0.00125 floor and also pushed
                            // back through the Bandwidth setter.
                            if (tuple.Item1 < 0.00125)
                            {
                                Bandwidth = 0.00125;
                                return 0.00125;
                            }
                            if (tuple.Item1 < 0) tuple.Item1 *= -1;
                            // Caps the bandwidth at 8, so 12 gives 8. Every type other than
                            // LowPass and HighPass gets a null bandwidth.
                            if (tuple.Item1 > 8) tuple.Item1 = 8;
                            return tuple.Item1;
                        default:
                            return null;
                    }
                }).ToProperty(this, x => x.Bandwidth);

            _gainHelper = this.WhenAnyValue(v => v.RawGain, v => v.Type).Select(tuple =>
            {
                switch (tuple.Item2)
                {
                    case FilterTypes.LowPass:
                        // A null gain counts as 0. LowPass clamps to -12 through 12, so 15 gives
                        // 12.
                        return Math.Max(Math.Min(tuple.Item1.GetValueOrDefault(), 12), -12);
                    case FilterTypes.HighPass:
                        // HighPass only allows cuts, so a gain of 5 gives 0 and -20 gives -12.
                        return Math.Max(Math.Min(tuple.Item1.GetValueOrDefault(), 0), -12);
                    default:
                        return default(double?);
                }

            }).ToProperty(this, v => v.Gain);

            // Notch bands carry no center frequency.
            _centerFrequencyHelper = this.WhenAnyValue(v => v.RawCenterFrequency, v => v.Type)
                .Select(tuple => tuple.Item2 == FilterTypes.Notch ? null : tuple.Item1)
                .ToProperty(this, v => v.CenterFrequency);

            _prettyCenterFrequencyHelper = this.WhenAnyValue(v => v.CenterFrequency).Select(f =>
            {
                // For example, 8000 gives "8k", 1250 gives "1.25k", 500 gives "500" and null gives
                // an empty string.
                return f.HasValue
                    ? f >= 1000
                        ? $"{(f.Value / 1000.0):#.##}k"
                        : f.ToString()
                    : string.Empty;

            }).ToProperty(this, v => v.PrettyCenterFrequency);
            
            RawCenterFrequency = (int)band.CenterFrequency;
            FilterTypesString = band.FilterType.ToString();
            Bypass = band.IsBypassed.GetValueOrDefault();
            RawBandwidth = band.Bandwidth;
            RawGain = band.Gain;

            // Built once from the initial type string, so it does not follow later type changes.
            DisplayString = $"{FilterTypesString} {Index}";

            IEnumerable<FilterTypes> types;
            // A Dna7800 allows LowPass only at index 1 and Notch or LowPass at indexes 2 to 7. An
            // ObsaniaAmp allows ShelfHigh at index 20 and LowPass elsewhere. Any other device, or
            // a Dna7800 index above 7, gets an empty list.
            switch (parent.Device)
            {
                case ObvoRa.Devices.Dna7800.Dna7800 when Index == 1:
                    types = new[] { FilterTypes.LowPass };
                    break;
                case ObvoRa.Devices.Dna7800.Dna7800 when Index <= 7:
                    types = new[] { FilterTypes.Notch, FilterTypes.LowPass };
                    break;
                case ObvoRa.Devices.Dante.Obsania.ObsaniaAmp when Index == 20:
                    types = new[] { FilterTypes.ShelfHigh };
                    break;
                case ObvoRa.Devices.Dante.Obsania.ObsaniaAmp:
                    types = new[] { FilterTypes.LowPass };
                    break;
                default:
                    types = new FilterTypes[0];
                    break;
            }
            AvailableTypes = types.Select(s => s.ToString()).ToList();

            // Switching to LowPass or HighPass fills only values that are still null: 8000 Hz,
            // gain 0 and bandwidth 1.
            this.WhenAnyValue(v => v.Type).Subscribe(t =>
            {
                switch (t)
                {
                    case FilterTypes.LowPass:
                    case FilterTypes.HighPass:
                    {
                        CenterFrequency ??= 8000;
                        RawGain ??= 0;
                        RawBandwidth ??= 1;
                        break;
                    }
                }
            });

            // WhenAnyValue also fires with the current value, so the initial type is corrected
            // too. With an empty list the string becomes null, which parses to Notch.
            this.WhenAnyValue(v => v.FilterTypesString).Subscribe(s =>
            {
                if (!AvailableTypes.Contains(s))
                    FilterTypesString = AvailableTypes.FirstOrDefault();
            });
        }

        #region Raw
        [Reactive]
        public bool Bypass { get; set; }

        [Reactive]
        public int? RawCenterFrequency { get; set; }

        [Reactive]
        public double? RawBandwidth { get; set; }

        [Reactive]
        public double? RawGain { get; set; }

        [Reactive]
        public string FilterTypesString { get; set; }
        #endregion

        #region Pretty
        /// <summary>
        /// The setter writes the raw value but the getter returns the derived one, so setting 500
        /// on a Notch band reads back as null.
        /// </summary>
        public int? CenterFrequency
        {
            get => _centerFrequencyHelper.Value;
            set => RawCenterFrequency = value;
        }

        public string PrettyCenterFrequency => _prettyCenterFrequencyHelper.Value;

        public int Index { get; }

        public double? Bandwidth
        {
            get => _bandwidthHelper.Value;
            // Rounds to two decimals before the helper clamps the value, so 1.234 is stored as
            // 1.23.
            set => RawBandwidth = value.HasValue ? Math.Round(value.Value, 2) : null;
        }

        public double? Gain
        {
            get => _gainHelper.Value;
            set => RawGain = value.HasValue ? Math.Round(value.Value, 2) : null;
        }

        public FilterTypes Type => _filterTypesHelper.Value;

        public string DisplayString { get; }

        public List<string> AvailableTypes { get; }
        #endregion

        /// <summary>
        /// A null derived value leaves the filter's existing setting unchanged, while the type and
        /// bypass are always written.
        /// </summary>
        public void ApplyTo(IParametricEQFilter band)
        {
            if (CenterFrequency != null) band.CenterFrequency = CenterFrequency.Value;
            band.FilterType = Type;
            band.IsBypassed = Bypass;
            if (Bandwidth != null) band.Bandwidth = Bandwidth.Value;
            if (Gain != null) band.Gain = Gain.Value;
        }

        /// <summary>
        /// Copies the other band's derived, already clamped values into this band's raw values.
        /// </summary>
        public void MergeFrom(SoundmaskParametricBandViewModel band)
        {
            FilterTypesString = band.FilterTypesString;
            RawGain = band.Gain;
            RawBandwidth = band.Bandwidth;
            RawCenterFrequency = band.CenterFrequency;
            Bypass = band.Bypass;
        }

        /// <summary>
        /// Unlike the constructor, this assigns through the rounding setters, so the loaded
        /// bandwidth and gain are cut to two decimals.
        /// </summary>
        public void LoadFrom(IParametricEQFilter loadedBand)
        {
            CenterFrequency = (int)loadedBand.CenterFrequency;
            FilterTypesString = loadedBand.FilterType.ToString();
            Bypass = loadedBand.IsBypassed.GetValueOrDefault();
            Bandwidth = loadedBand.Bandwidth;
            Gain = loadedBand.Gain;
        }
    }
}
