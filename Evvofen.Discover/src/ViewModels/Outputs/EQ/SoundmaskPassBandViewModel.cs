/*
 * Holds the editable state of one soundmasking pass band (high or low pass) and keeps it within
 * what the parent's device allows. Raw properties and the type and class strings hold the user's
 * input. Observable helpers derive Type, FilterClass, Slope and CenterFrequency from them, hiding
 * values the current type doesn't use. The constructor first builds the helpers, then copies the
 * device band in, then builds per-device option lists, and last subscribes the checks that fill
 * defaults and pull strings or slopes back into those lists. ApplyTo writes the derived values
 * back to a band, MergeFrom copies from another view model, and LoadFrom reloads from a band.
 */
namespace Evvofen.Discover.ViewModels.Outputs.EQ
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;

    using Evvofen.ObvoRa.Devices.Configuration;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    public class SoundmaskPassBandViewModel : ReactiveObject
    {
        [Reactive]
        public bool Bypass { get; set; }

        [Reactive]
        public int? RawSlope { get; set; }

        [Reactive]
        public int? RawCenterFrequency { get; set; }

        [Reactive]
        public string FilterClassString { get; set; }

        [Reactive]
        public string FilterTypesString { get; set; }

        /// <summary>
        /// Reads the type-masked value but writes the raw one, so a value set while the type hides
        /// it is kept and reappears when the type changes back.
        /// </summary>
        public int? Slope
        {
            get => this._slopeHelper.Value;
            set => RawSlope = value;
        }

        public int? CenterFrequency
        {
            get => this._centerFrequencyHelper.Value;
            set => RawCenterFrequency = value;
        }

        public int Index { get; }

        public EQFilterClasses? FilterClass => this._filterClassHelper.Value;

        public FilterTypes Type => this._filterTypesHelper.Value;

        /// <summary>
        /// Set once in the constructor, so later edits to the class don't change it.
        /// </summary>
        public string DisplayString { get; }

        public List<string> AvailableTypes { get; }

        public List<string> AvailableClasses { get; }

        public List<int> AvailableSlopes { get; }

        private readonly ObservableAsPropertyHelper<EQFilterClasses?> _filterClassHelper;

        private readonly ObservableAsPropertyHelper<FilterTypes> _filterTypesHelper;

        private readonly ObservableAsPropertyHelper<int?> _slopeHelper;

        private readonly ObservableAsPropertyHelper<int?> _centerFrequencyHelper;

        public SoundmaskPassBandViewModel(
            SoundMaskViewModel parent,
            int index,
            ObvoRa.Devices.Configuration.IEQPassFilter band)
        {
            Index = index;
            // An unparseable or null type string becomes FilterTypes.Disabled, so the type never stays
            // unset.
            this._filterTypesHelper = this.WhenAnyValue(f => f.FilterTypesString)
                .Select(s => Enum.TryParse(s, out FilterTypes value) ? value : FilterTypes.Disabled)
                .ToProperty(this, v => v.Type);
            // The class counts only for the pass (cut) types; for any other type it reads
            // null even if the string holds a valid class.
            this._filterClassHelper = this.WhenAnyValue(f => f.FilterClassString, f => f.Type)
                .Select(tuple => tuple.Item2 switch { FilterTypes.HighPass or FilterTypes.LowPass =>
                    Enum.TryParse(tuple.Item1, out EQFilterClasses c) ? c : (EQFilterClasses?)null,
                    _ => null })
                .ToProperty(this, v => v.FilterClass);
            // Slope exists only for the high and low pass types; other types read null, and
            // ApplyTo then leaves the band's slope alone.
            this._slopeHelper = this.WhenAnyValue(v => v.RawSlope, v => v.Type)
                .Select(tuple => tuple.Item2 switch { FilterTypes.HighPass or FilterTypes.LowPass => tuple.Item1,
                    _ => (int?)null })
                .ToProperty(this, v => v.Slope);
            // Type Disabled hides the center frequency, and ApplyTo then leaves the band's frequency
            // unchanged.
            this._centerFrequencyHelper = this.WhenAnyValue(v => v.RawCenterFrequency, v => v.Type)
                .Select(tuple => tuple.Item2 switch { FilterTypes.Disabled => (int?)null, _ => tuple.Item1 })
                .ToProperty(this, v => v.CenterFrequency);
            // Loaded after the helpers exist, so these assignments flow through them; the check
            // subscriptions come later and see these values on their first emission.
            this.RawCenterFrequency = (int)band.CenterFrequency;
            this.RawSlope = band.Slope;
            this.FilterClassString = band.FilterClass.ToString();
            this.FilterTypesString = band.FilterType.ToString();
            // A null bypass flag from the band loads as false.
            this.Bypass = band.IsBypassed ?? default;

            this.DisplayString = $"{this.FilterClass} {this.Index}";

            // Slopes offered per device model, e.g. [6, 12] on Dna7800 and only [12] on T112;
            // other devices get an empty list.
            this.AvailableSlopes = (parent.Device switch
            {
                ObvoRa.Devices.Dna7800.Dna7800 or ObvoRa.Devices.Dante.Dna2404D.Dna2404D => new[] { 6, 12 },
                ObvoRa.Devices.Dante.Obsania.ObsaniaAmp => new[] { 6, 12 },
                ObvoRa.Devices.Dante.T112.T112 or ObvoRa.Devices.TitanOne.T112C => new[] { 12 },
                _ => Array.Empty<int>()
            }).ToList();
            this.AvailableClasses = (parent.Device switch
            {
                ObvoRa.Devices.Dna7800.Dna7800 or ObvoRa.Devices.Dante.Dna2404D.Dna2404D or
                    ObvoRa.Devices.Dante.Obsania.ObsaniaAmp => new[] { EQFilterClasses.Butterworth },
                ObvoRa.Devices.Dante.T112.T112 or ObvoRa.Devices.TitanOne.T112C => new[]
                {
                    EQFilterClasses.Butterworth, EQFilterClasses.Critical, EQFilterClasses.Tschebyscheff,
                },
                _ => Array.Empty<EQFilterClasses>(),
            }).Select(c => c.ToString()).ToList();

            // Only some device and index pairs offer any type; elsewhere the list is empty, and
            // the check below then resets the type string to null, which parses as Disabled.
            this.AvailableTypes = ((parent.Device, index) switch
                {
                    (ObvoRa.Devices.Dna7800.Dna7800, 8) => new[] { FilterTypes.Disabled, FilterTypes.HighPass },
                    (ObvoRa.Devices.Dna7800.Dna7800, 9) => new[] { FilterTypes.Disabled, FilterTypes.LowPass },
                    (ObvoRa.Devices.Dante.Obsania.ObsaniaAmp, 1) => new[] { FilterTypes.HighPass, },
                    (ObvoRa.Devices.Dante.Obsania.ObsaniaAmp, 20) => new[] { FilterTypes.LowPass, },
                    (ObvoRa.Devices.Dante.Obsania.ObsaniaAmp, _) => new[] { default(FilterTypes), },
                    _ => Array.Empty<FilterTypes>()
                })
                .Select(s => s.ToString()).ToList();

            // Switching to a pass type fills only empty values: a Dna7800 band moved to HighPass
            // with no frequency or slope gets 20, slope 6 and class Butterworth; with empty option
            // lists the slope becomes 0 and the class null.
            this.WhenAnyValue(v => v.Type).Subscribe(t =>
            {
                switch (t)
                {
                    // Low cut is Evvofen.ObvoRa.Devices's high pass; high cut and high peaking are its low pass.
                    case FilterTypes.HighPass:
                        CenterFrequency ??= 20;
                        RawSlope ??= this.AvailableSlopes.FirstOrDefault();
                        FilterClassString ??= this.AvailableClasses.FirstOrDefault();
                        break;
                    case FilterTypes.LowPass:
                        CenterFrequency ??= 14000;
                        RawSlope ??= this.AvailableSlopes.FirstOrDefault();
                        FilterClassString ??= this.AvailableClasses.FirstOrDefault();
                        break;
                }
            });
            // Any type string outside AvailableTypes, including the one loaded from the band, is
            // replaced by the first offered type, or by null when none is offered.
            this.WhenAnyValue(v => v.FilterTypesString).Subscribe(s =>
            {
                if (!AvailableTypes.Contains(s)) FilterTypesString = this.AvailableTypes.FirstOrDefault();
            });
            this.WhenAnyValue(v => v.FilterClassString).Subscribe(s =>
            {
                if (!AvailableClasses.Contains(s)) FilterClassString = this.AvailableClasses.FirstOrDefault();
            });
            // Checks the masked slope, so a raw slope kept for a hidden type is not reset; a shown
            // slope outside the list falls back to the first one, or 0 when the list is empty.
            this.WhenAnyValue(v => v.Slope).Subscribe(s =>
            {
                if (s is not null && !this.AvailableSlopes.Contains((int)s))
                    RawSlope = this.AvailableSlopes.FirstOrDefault();
            });
        }

        /// <summary>
        /// Null derived values are skipped so the band keeps its own frequency, class and slope;
        /// type and bypass are always written.
        /// </summary>
        public void ApplyTo(ObvoRa.Devices.Configuration.IEQPassFilter band)
        {
            if (CenterFrequency.HasValue) band.CenterFrequency = CenterFrequency.Value;
            if (FilterClass.HasValue) band.FilterClass = (EQFilterClasses)FilterClass;
            band.FilterType = Type;
            band.IsBypassed = Bypass;
            if (Slope.HasValue) band.Slope = (int)Slope;
        }

        /// <summary>
        /// Copies the other band's masked Slope and CenterFrequency, so values hidden by its type
        /// arrive here as null.
        /// </summary>
        public void MergeFrom(SoundmaskPassBandViewModel band)
        {
            FilterTypesString = band.FilterTypesString;
            RawSlope = band.Slope;
            FilterClassString = band.FilterClassString;
            RawCenterFrequency = band.CenterFrequency;
            Bypass = band.Bypass;
        }

        /// <summary>
        /// Goes through the Slope and CenterFrequency setters, which write the raw values, so the
        /// class and slope checks still apply as each string or value changes.
        /// </summary>
        public void LoadFrom(ObvoRa.Devices.Configuration.IEQPassFilter loadedBand)
        {
            CenterFrequency = (int)loadedBand.CenterFrequency;
            FilterClassString = loadedBand.FilterClass.ToString();
            FilterTypesString = loadedBand.FilterType.ToString();
            Bypass = loadedBand.IsBypassed ?? default;
            Slope = loadedBand.Slope;
        }
    }
}
