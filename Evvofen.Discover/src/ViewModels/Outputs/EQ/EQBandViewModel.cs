/*
 * Wraps one EQ band of a device curve for editing. The view binds to raw values and to type and
 * class strings, and six ObservableAsPropertyHelper pipelines derive the typed Type, FilterClass,
 * Slope, CenterFrequency, Gain and Bandwidth from them, nulling what the current filter type does
 * not use and clamping the rest. LoadFrom fills the raw values from a device band, ApplyTo writes
 * the derived values back, and MergeFrom copies another band view model. Subscriptions made after
 * loading fill per-type defaults, replace choices that are not offered, deselect the parent's
 * other bands when this one is selected, and turn later property changes into RenderRequested
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Media;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
namespace Evvofen.Discover.ViewModels.Outputs.EQ
{
    using Evvofen.ObvoRa.Devices.Configuration;
    public class EQBandViewModel : ReactiveUI.ReactiveObject
    {
        /// <summary>
        /// Twelve colours cycled through IdColor by Index modulo the array length, so band 13 takes
        /// the same colour as band 1.
        /// </summary>
        public static readonly Color[] IdColors = new[] {
            Color.FromArgb(255, 9, 134, 219),
            Color.FromArgb(255, 134, 6, 0),
            Color.FromArgb(255, 5, 91, 150),
            Color.FromArgb(255, 216, 36, 1),
            Color.FromArgb(255, 11, 173, 181),
            Color.FromArgb(255, 198, 89, 14),
            Color.FromArgb(255, 4, 126, 132),
            Color.FromArgb(255, 239, 158, 15),
            Color.FromArgb(255, 105, 0, 196),
            Color.FromArgb(255, 9, 132, 35),
            Color.FromArgb(255, 193, 3, 226),
            Color.FromArgb(255, 94, 211, 17),
        };
        /// <summary>
        /// Each helper holds a value recomputed from its raw input and Type. The public getters
        /// read these, so a raw value that the current type does not use reads back as null.
        /// </summary>
        private readonly ObservableAsPropertyHelper<double?> _bandwidthHelper;
        private readonly ObservableAsPropertyHelper<EQFilterClasses?> _filterClassHelper;
        private readonly ObservableAsPropertyHelper<FilterTypes> _filterTypesHelper;
        private readonly ObservableAsPropertyHelper<double?> _gainHelper;
        private readonly ObservableAsPropertyHelper<int?> _slopeHelper;
        private readonly ObservableAsPropertyHelper<int?> _centerFrequencyHelper;
        private EQViewModel Parent { get; }
        [Reactive]
        public bool Bypass { get; set; }
        /// <summary>
        /// Reads the derived slope but writes RawSlope, so a value set here reads back only while
        /// the type is a pass type.
        /// </summary>
        public int? Slope
        {
            get => _slopeHelper.Value;
            set => RawSlope = value;
        }
        /// <summary>
        /// Reads the derived frequency but writes RawCenterFrequency, so it reads null while the
        /// type is Disabled.
        /// </summary>
        public int? CenterFrequency
        {
            get => _centerFrequencyHelper.Value;
            set => RawCenterFrequency = value;
        }
        [Reactive]
        public int? RawSlope { get; set; }

        [Reactive]
        public int? RawCenterFrequency { get; set; }
        [Reactive]
        public string FilterClassString { get; set; }
        [Reactive]
        public double? RawBandwidth { get; set; }
        [Reactive]
        public double? RawGain { get; set; }
        [Reactive]
        public bool IsSelected { get; set; }
        [Reactive]
        public string FilterTypesString { get; set; }
        public Color IdColor => IdColors[Index % IdColors.Length];
        public int Index { get; }

        public EQFilterClasses? FilterClass => _filterClassHelper.Value;
        public double? Bandwidth
        {
            get => _bandwidthHelper.Value;
            // Rounds to two decimals before storing, e.g. 1.234 is stored as 1.23; null clears the
            // raw value.
            set => RawBandwidth = value.HasValue ? Math.Round(value.Value, 2) : null as double?;
        }
        public double? Gain
        {
            get => _gainHelper.Value;
            set => RawGain = value.HasValue ? Math.Round(value.Value, 2) : null as double?;
        }
        public FilterTypes Type => _filterTypesHelper.Value;
        public string DisplayString { get; }
        public List<string> AvailableTypes { get; }
        public List<string> AvailableClasses { get; }
        public List<int> AvailableSlopes { get; }
        /// <summary>
        /// Band number index (one-based) of the parent's EQ, shown and edited from the device's
        /// band: the typed values are derived from the raw ones and the type, and only the types,
        /// classes and slopes the band can take are offered (the first commit lacks this
        /// constructor).
        /// </summary>
        public EQBandViewModel(EQViewModel parent, int index, IEQCurveBand band)
        {
            Parent = parent;
            Index = index;
            DisplayString = $"Band {index}";
            // Parametric bands take gain and bandwidth, pass bands a slope; either can be disabled.
            var passTypes = new[] { FilterTypes.HighPass, FilterTypes.LowPass, FilterTypes.BandPass };
            // Disabled is always offered. A parametric band gets every non-pass type, a pass band
            // only the three pass types, and a band implementing neither interface gets every
            // type.
            AvailableTypes = Enum.GetValues(typeof(FilterTypes)).Cast<FilterTypes>()
                .Where(t => t == FilterTypes.Disabled || band switch
                {
                    IParametricEQFilter => !passTypes.Contains(t),
                    IEQPassFilter => passTypes.Contains(t),
                    _ => true
                })
                .Select(FormatFilterType).ToList();
            // Critical and Tschebyscheff are sound-mask choices that the renderer and the EQ bands do not take.
            AvailableClasses = Enum.GetValues(typeof(EQFilterClasses)).Cast<EQFilterClasses>()
                .Where(c => c <= EQFilterClasses.LinkwitzRiley).Select(FormatFilterClass).ToList();
            // The renderer draws filter orders 1 to 8, 6 dB per octave each.
            AvailableSlopes = Enumerable.Range(1, 8).Select(order => order * 6).ToList();

            // Type is derived first because every later helper combines its raw value with Type.
            _filterTypesHelper = this.WhenAnyValue(v => v.FilterTypesString)
                .Select(ParseFilterType)
                .ToProperty(this, v => v.Type);
            _filterClassHelper = this.WhenAnyValue(v => v.FilterClassString, v => v.Type)
                .Select(ParseFilterClass)
                .ToProperty(this, v => v.FilterClass);
            _slopeHelper = this.WhenAnyValue(v => v.RawSlope, v => v.Type)
                .Select(SelectSlope)
                .ToProperty(this, v => v.Slope);
            _centerFrequencyHelper = this.WhenAnyValue(v => v.RawCenterFrequency, v => v.Type)
                .Select(SelectCenterFrequency)
                .ToProperty(this, v => v.CenterFrequency);
            _gainHelper = this.WhenAnyValue(v => v.RawGain, v => v.Type)
                .Select(ClampGain)
                .ToProperty(this, v => v.Gain);
            _bandwidthHelper = this.WhenAnyValue(v => v.RawBandwidth, v => v.Type)
                .Select(CoerceBandwidth)
                .ToProperty(this, v => v.Bandwidth);

            // Loading comes after the helpers exist, because the setters it calls write raw values
            // that the helpers turn into derived ones.
            LoadFrom(band);

            // WhenAnyValue emits the current value on subscribe, so each of these handlers runs
            // once right away on the loaded values: type defaults are filled and strings or slopes
            // outside the offered lists are replaced.
            this.WhenAnyValue(v => v.Type).Subscribe(ApplyTypeDefaults);
            this.WhenAnyValue(v => v.FilterTypesString).Subscribe(ValidateFilterType);
            this.WhenAnyValue(v => v.FilterClassString).Subscribe(ValidateFilterClass);
            this.WhenAnyValue(v => v.RawSlope).Subscribe(ValidateSlope);
            this.WhenAnyValue(v => v.Bypass).Subscribe(DeselectWhenBypassed);
            this.WhenAnyValue(v => v.IsSelected).Subscribe(DeselectOthers);
            // Subscribed last, so the changes made while loading and during the first handler
            // passes raise no RenderRequested.
            Changed.Subscribe(OnBandChanged);
        }

        /// <summary>
        /// Writes only derived values that are present, so a null frequency, class, gain, bandwidth
        /// or slope leaves the band's own value unchanged. Type and bypass are always written. Gain
        /// and bandwidth reach only parametric bands, and slope reaches only pass bands.
        /// </summary>
        public void ApplyTo(IEQCurveBand band)
        {
            if (CenterFrequency.HasValue)
                band.CenterFrequency = CenterFrequency.Value;
            if (FilterClass.HasValue)
                band.FilterClass = FilterClass.Value;
            band.FilterType = Type;
            band.IsBypassed = Bypass;
            switch (band)
            {
                case IParametricEQFilter peq:
                    if (Bandwidth.HasValue)
                        peq.Bandwidth = Bandwidth.Value;
                    if (Gain.HasValue)
                        peq.Gain = Gain.Value;
                    break;
                case IEQPassFilter pass:
                        if (Slope.HasValue)
                            pass.Slope = Slope.Value;
                    break;
            }
        }

        /// <summary>
        /// Raised on each property change after construction, with the parent's ShowPhase flag as
        /// the argument.
        /// </summary>
        public event EventHandler<bool> RenderRequested;

        /// <summary>
        /// Copies the other band's derived values into this band's raw ones. The type string is set
        /// first, so that defaults applied on a type change are then overwritten by the copied
        /// values.
        /// </summary>
        public void MergeFrom(EQBandViewModel band)
        {
            this.FilterTypesString = band.FilterTypesString;
            this.RawGain = band.Gain;
            this.RawSlope = band.Slope;
            this.FilterClassString = band.FilterClassString;
            this.RawBandwidth = band.Bandwidth;
            this.RawCenterFrequency = band.CenterFrequency;
            this.Bypass = band.Bypass;
        }

        /// <summary>
        /// The frequency is truncated to an int (999.9 becomes 999), and a null bypass counts as
        /// not bypassed. Gain and bandwidth pass through the rounding setters. The frequency is
        /// stored raw before the type string is set and reads back only once the type is not
        /// Disabled.
        /// </summary>
        public void LoadFrom(IEQCurveBand loadedBand)
        {
            this.CenterFrequency = (int)loadedBand.CenterFrequency;
            this.FilterClassString = loadedBand.FilterClass.ToString();
            this.FilterTypesString = loadedBand.FilterType.ToString();
            this.Bypass = loadedBand.IsBypassed ?? false;
            switch (loadedBand)
            {
                case IParametricEQFilter peq:
                    this.Bandwidth = peq.Bandwidth;
                    this.Gain = peq.Gain;
                    break;
                case IEQPassFilter pass:
                    this.Slope = pass.Slope;
                    break;
            }
        }

        /// <summary>
        /// Bandwidth is used only by Peaking and Notch; for other types it is null. A negative
        /// value is mirrored, anything above 8 is capped at 8, and anything below 0.00125 is raised
        /// to it: -3 gives 3 and 10 gives 8. A null bandwidth stays null, because lifted
        /// comparisons with null are false.
        /// </summary>
        private double? CoerceBandwidth((double?, FilterTypes) tuple)
        {
            if (tuple.Item2 != FilterTypes.Peaking && tuple.Item2 != FilterTypes.Notch)
                return null;
            if (tuple.Item1 < 0)
                tuple.Item1 = tuple.Item1 * -1;
            if (tuple.Item1 < 0.00125)
            {
                this.Bandwidth = 0.00125;
                return 0.00125;
            }
            if (tuple.Item1 > 8)
                tuple.Item1 = 8;
            return tuple.Item1;
        }

        private void OnBandChanged(IReactivePropertyChangedEventArgs<IReactiveObject> args)
        {
            RenderRequested?.Invoke(this, Parent.ShowPhase);
        }

        /// <summary>
        /// Fills in only the values that are missing, so values already present survive a type
        /// switch. Band, high and low pass default to 1000, 20 and 14000, take the smallest slope
        /// (6) and drop gain and bandwidth. Peaking and Notch default to 8000, gain 0 and bandwidth
        /// 1, and drop the slope. Disabled changes nothing.
        /// </summary>
        private void ApplyTypeDefaults(FilterTypes type)
        {
            switch (type)
            {
                case FilterTypes.BandPass:
                    if (!this.CenterFrequency.HasValue)
                        this.CenterFrequency = 1000;
                    if (!this.RawSlope.HasValue)
                        this.RawSlope = AvailableSlopes.FirstOrDefault();
                    if (this.FilterClassString == null)
                        this.FilterClassString = AvailableClasses.FirstOrDefault();
                    this.RawGain = null;
                    this.RawBandwidth = null;
                    break;
                case FilterTypes.HighPass:
                    if (!this.CenterFrequency.HasValue)
                        this.CenterFrequency = 20;
                    if (!this.RawSlope.HasValue)
                        this.RawSlope = AvailableSlopes.FirstOrDefault();
                    if (this.FilterClassString == null)
                        this.FilterClassString = AvailableClasses.FirstOrDefault();
                    this.RawGain = null;
                    this.RawBandwidth = null;
                    break;
                case FilterTypes.LowPass:
                    if (!this.CenterFrequency.HasValue)
                        this.CenterFrequency = 14000;
                    if (!this.RawSlope.HasValue)
                        this.RawSlope = AvailableSlopes.FirstOrDefault();
                    if (this.FilterClassString == null)
                        this.FilterClassString = AvailableClasses.FirstOrDefault();
                    this.RawGain = null;
                    this.RawBandwidth = null;
                    break;
                case FilterTypes.Peaking:
                case FilterTypes.Notch:
                    if (!this.CenterFrequency.HasValue)
                        this.CenterFrequency = 8000;
                    this.RawSlope = null;
                    // FilterClass still reads null for Peaking and Notch; this string takes effect
                    // only after a switch to a pass type.
                    if (this.FilterClassString == null)
                        this.FilterClassString = AvailableClasses.FirstOrDefault();
                    if (!this.RawGain.HasValue)
                        this.RawGain = 0d;
                    if (!this.RawBandwidth.HasValue)
                        this.RawBandwidth = 1d;
                    break;
            }
        }

        private void DeselectWhenBypassed(bool bypass)
        {
            if (bypass)
                this.IsSelected = false;
        }

        /// <summary>
        /// Selecting this band clears IsSelected on every other band of the parent. Deselecting
        /// does nothing here.
        /// </summary>
        private void DeselectOthers(bool selected)
        {
            if (!selected)
                return;
            foreach (var other in Parent.Bands.Where(b => b != this))
                other.IsSelected = false;
        }

        /// <summary>
        /// A null or unlisted string, e.g. a device type this band does not offer, is replaced by
        /// the first offered type. That change re-runs this check with a listed value.
        /// </summary>
        private void ValidateFilterType(string value)
        {
            if (!AvailableTypes.Contains(value))
                this.FilterTypesString = AvailableTypes.FirstOrDefault();
        }

        private void ValidateFilterClass(string value)
        {
            if (!AvailableClasses.Contains(value))
                this.FilterClassString = AvailableClasses.FirstOrDefault();
        }

        /// <summary>
        /// Null is allowed, because non-pass types clear the slope. Any other value outside 6 to 48
        /// in steps of 6, e.g. 10, becomes 6.
        /// </summary>
        private void ValidateSlope(int? value)
        {
            if (value.HasValue && !AvailableSlopes.Contains(value.Value))
                this.RawSlope = AvailableSlopes.FirstOrDefault();
        }

        private static FilterTypes ParseFilterType(string value)
        {
            // Null or unparsable text maps to FilterTypes.Disabled, which SelectCenterFrequency turns
            // into a null frequency.
            return value != null && Enum.TryParse(value, out FilterTypes type) ? type : FilterTypes.Disabled;
        }

        /// <summary>
        /// A class applies only to the three pass types. For other types, and for a null or
        /// unparsable string, the result is null.
        /// </summary>
        private static EQFilterClasses? ParseFilterClass((string, FilterTypes) tuple)
        {
            if (tuple.Item2 == FilterTypes.HighPass || tuple.Item2 == FilterTypes.LowPass || tuple.Item2 == FilterTypes.BandPass)
            {
                if (tuple.Item1 == null || !Enum.TryParse(tuple.Item1, out EQFilterClasses filterClass))
                    return null;
                return filterClass;
            }
            return null;
        }

        /// <summary>
        /// The slope passes through for the pass types only; every other type reads null.
        /// </summary>
        private static int? SelectSlope((int?, FilterTypes) tuple)
        {
            switch (tuple.Item2)
            {
                case FilterTypes.BandPass:
                case FilterTypes.HighPass:
                case FilterTypes.LowPass:
                    return tuple.Item1;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null gain counts as 0. Peaking clamps to -12..12 and Notch to -12..0, so 15 gives 12
        /// for Peaking and 3 gives 0 for Notch. Other types read null.
        /// </summary>
        private static double? ClampGain((double?, FilterTypes) tuple)
        {
            switch (tuple.Item2)
            {
                case FilterTypes.Peaking:
                    return Math.Max(Math.Min(tuple.Item1.GetValueOrDefault(), 12d), -12d);
                case FilterTypes.Notch:
                    return Math.Max(Math.Min(tuple.Item1.GetValueOrDefault(), 0d), -12d);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The frequency is kept for every type except Disabled.
        /// </summary>
        private static int? SelectCenterFrequency((int?, FilterTypes) tuple)
        {
            return tuple.Item2 != FilterTypes.Disabled ? tuple.Item1 : null;
        }

        /// <summary>
        /// The offered strings are the enum names, which is the form the Parse methods and
        /// LoadFrom's ToString calls use, so loaded values can match the lists.
        /// </summary>
        private static string FormatFilterClass(EQFilterClasses filterClass) => filterClass.ToString();

        private static string FormatFilterType(FilterTypes type) => type.ToString();
    }
}
