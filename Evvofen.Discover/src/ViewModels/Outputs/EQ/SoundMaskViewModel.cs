/*
 * Edits the soundmasking settings of a group of output channels as one unit: noise level, an
 * on/off state and the parametric, high-pass and low-pass band filters. Initial values and band
 * layout come from the first channel, and one band view model is built per filter in each
 * category. Apply writes the edited values to every channel and saves each in turn, while Load
 * refreshes the editor from the first channel only. Copy and paste go through a static snapshot
 * shared by all instances, and a static subject tells every instance when a snapshot exists so
 * paste can be enabled.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Generic;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Evvofen.Discover.ViewModels.Outputs.EQ
{

    public class SoundMaskViewModel : ReactiveObject
    {
        /// <summary>
        /// Snapshot shared by every instance; null until the first copy, then replaced by each
        /// later copy.
        /// </summary>
        private static SoundMaskViewModel s_copyEq;

        /// <summary>
        /// Signals every panel whenever the shared copy is set.
        /// </summary>
        private static readonly Subject<Unit> s_copyChanged = new Subject<Unit>();

        /// <summary>
        /// Channels must hold at least one item, since First() throws on an empty sequence.
        /// </summary>
        public SoundMaskViewModel(IHasAudioOutputs<ISoundmaskingChannel> device, IEnumerable<ISoundmaskingChannel> channels)
        {
            Channels = channels.ToList();
            Device = device;
            RepresentativeChannel = Channels.First();

            // The full band list gives each band view model its 1-based position among all of the
            // first channel's bands; for bands [HighPass, Parametric, Parametric, LowPass] the
            // parametric ones get 2 and 3 and the low-pass one gets 4.
            var eqBands = RepresentativeChannel.SoundmaskBands.ToList();

            // Initialize cached band lists
            var highPassFilters = RepresentativeChannel.SoundmaskBands.OfType<IEQPassFilter>().Where(p => p.FilterType == FilterTypes.HighPass).ToList();
            var lowPassFilters = RepresentativeChannel.SoundmaskBands.OfType<IEQPassFilter>().Where(p => p.FilterType == FilterTypes.LowPass).ToList();
            var parametricFilters = RepresentativeChannel.SoundmaskBands.OfType<IParametricEQFilter>().ToList();

            ParametricBands = parametricFilters.Select(b => new SoundmaskParametricBandViewModel(this, eqBands.IndexOf(b) + 1, b)).ToList();
            HighPassBands = highPassFilters.Select(b => new SoundmaskPassBandViewModel(this, eqBands.IndexOf(b) + 1, b)).ToList();
            HasHighPassBands = HighPassBands.Any();
            LowPassBands = lowPassFilters.Select(b => new SoundmaskPassBandViewModel(this, eqBands.IndexOf(b) + 1, b)).ToList();
            HasLowPassBands = LowPassBands.Any();

            NoiseLevel = RepresentativeChannel.NoiseLevel;
            Mute = !RepresentativeChannel.SoundmaskingEnabled;

            // Channels are written and saved one after another. A category is skipped for a
            // channel whose count of that filter type differs from this editor's, but noise level
            // and on/off state are still written and saved. An exception from one save stops the
            // remaining channels, and the finally block still clears IsLoading.
            ApplyCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                IsLoading = true;
                try
                {
                    foreach (var c in Channels)
                    {
                        c.NoiseLevel = NoiseLevel;
                        c.SoundmaskingEnabled = !Mute;
                        var pBands = c.SoundmaskBands.OfType<IParametricEQFilter>().ToList();
                        var hBands = c.SoundmaskBands.OfType<IEQPassFilter>().Where(t => t.FilterType == FilterTypes.HighPass).ToList();
                        var lBands = c.SoundmaskBands.OfType<IEQPassFilter>().Where(t => t.FilterType == FilterTypes.LowPass).ToList();
                        // Bands are matched by position within their category, so the n-th
                        // parametric view model always writes to the channel's n-th parametric
                        // filter.
                        if (pBands.Count == ParametricBands.Count) for (int p = 0; p < pBands.Count; p++) ParametricBands[p].ApplyTo(pBands[p]);
                        if (hBands.Count == HighPassBands.Count) for (int p = 0; p < hBands.Count; p++) HighPassBands[p].ApplyTo(hBands[p]);
                        if (lBands.Count == LowPassBands.Count) for (int p = 0; p < lBands.Count; p++) LowPassBands[p].ApplyTo(lBands[p]);
                        await c.SaveSoundmaskingAsync();
                    }
                }
                finally
                {
                    IsLoading = false;
                }
            });

            SetFlatCommand = ReactiveCommand.Create(() =>
            {
                // Each parametric band ends with gain 0 and type Peaking, whatever type it had
                // before.
                foreach (var b in ParametricBands)
                {
                    b.FilterTypesString = "Disabled";
                    b.RawGain = 0;
                    b.FilterTypesString = FilterTypes.Peaking.ToString();
                }
                // Moves the high-pass corners to 0 and the low-pass corners to 20000, which this
                // command treats as flat.
                foreach (var b in HighPassBands) b.CenterFrequency = 0;
                foreach (var b in LowPassBands) b.CenterFrequency = 20000;
            });

            CopyCommand = ReactiveCommand.Create(() =>
            {
                // The clone is built for the same device and channels and then takes this editor's
                // current band values and noise level.
                s_copyEq = Clone();
                HaveCopied = true;
                s_copyChanged.OnNext(Unit.Default);
            });

            // Paste is enabled once this instance has copied or any instance has. StartWith emits
            // one initial value so CombineLatest yields a result before any copy happens, and each
            // later emission re-checks the shared snapshot.
            PasteCommand = ReactiveCommand.Create(() => { if (s_copyEq != null) MergeFrom(s_copyEq); }, this.WhenAnyValue(v => v.HaveCopied).CombineLatest(s_copyChanged.StartWith(Unit.Default), (copied, _) => copied || s_copyEq != null));

            // Only the first channel is reloaded. Categories are loaded in order, so a count
            // mismatch in a later category leaves the noise level, on/off state and earlier
            // categories already updated before the error is reported through Messages.SendError.
            LoadCommand = ReactiveCommand.Create(async () =>
            {
                IsLoading = true;
                try
                {
                    await RepresentativeChannel.LoadSoundmaskingAsync();
                    NoiseLevel = RepresentativeChannel.NoiseLevel;
                    Mute = !RepresentativeChannel.SoundmaskingEnabled;
                    var loadedPBands = RepresentativeChannel.SoundmaskBands.OfType<IParametricEQFilter>().ToList();
                    if (loadedPBands.Count != ParametricBands.Count) throw new InvalidOperationException("Parametric band count doesn't match");
                    for (int b = 0; b < loadedPBands.Count; b++) ParametricBands[b].LoadFrom(loadedPBands[b]);
                    var loadedHBands = RepresentativeChannel.SoundmaskBands.OfType<IEQPassFilter>().Where(b => b.FilterType == FilterTypes.HighPass).ToList();
                    if (loadedHBands.Count != HighPassBands.Count) throw new InvalidOperationException("Hi-pass band count doesn't match");
                    for (int b = 0; b < loadedHBands.Count; b++) HighPassBands[b].LoadFrom(loadedHBands[b]);
                    var loadedLBands = RepresentativeChannel.SoundmaskBands.OfType<IEQPassFilter>().Where(b => b.FilterType == FilterTypes.LowPass).ToList();
                    if (loadedLBands.Count != LowPassBands.Count) throw new InvalidOperationException("Lo-pass band count doesn't match");
                    for (int b = 0; b < loadedLBands.Count; b++) LowPassBands[b].LoadFrom(loadedLBands[b]);
                }
                catch (Exception ex)
                {
                    Messages.SendError("Error loading Soundmasking settings: " + ex.Message);
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        [Reactive] public bool BypassLowPassBands { get; set; }
        [Reactive] public bool BypassHighPassBands { get; set; }
        [Reactive] public bool BypassParametricBands { get; set; }
        /// <summary>
        /// Set to true only by this instance's copy and never cleared.
        /// </summary>
        [Reactive] public bool HaveCopied { get; set; }
        public ReactiveCommand<Unit, Task> LoadCommand { get; set; }
        /// <summary>
        /// True while Apply or Load runs; each of them resets it in its finally block.
        /// </summary>
        [Reactive] public bool IsLoading { get; set; }


        public List<SoundmaskPassBandViewModel> HighPassBands { get; }
        public List<SoundmaskParametricBandViewModel> ParametricBands { get; }
        public List<SoundmaskPassBandViewModel> LowPassBands { get; }
        public bool HasHighPassBands { get; }
        public bool HasLowPassBands { get; }


        public ReactiveCommand<Unit, Unit> CopyCommand { get; }
        public ReactiveCommand<Unit, Unit> PasteCommand { get; }
        public ReactiveCommand<Unit, Unit> SetFlatCommand { get; }
        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }
        [Reactive] public double NoiseLevel { get; set; }
        public ISoundmaskingChannel RepresentativeChannel { get; }
        public List<ISoundmaskingChannel> Channels { get; }
        public IHasAudioOutputs<ISoundmaskingChannel> Device { get; }
        [Reactive] public bool Mute { get; set; }

        /// <summary>
        /// Copies the noise level and band values by position, up to the shorter list in each
        /// category; Mute keeps its current value.
        /// </summary>
        private void MergeFrom(SoundMaskViewModel copyEq)
        {
            if (copyEq != null)
            {
                NoiseLevel = copyEq.NoiseLevel;
                for (int b = 0; b < ParametricBands.Count; b++) if (copyEq.ParametricBands.Count > b) ParametricBands[b].MergeFrom(copyEq.ParametricBands[b]);
                for (int b = 0; b < HighPassBands.Count; b++) if (copyEq.HighPassBands.Count > b) HighPassBands[b].MergeFrom(copyEq.HighPassBands[b]);
                for (int b = 0; b < LowPassBands.Count; b++) if (copyEq.LowPassBands.Count > b) LowPassBands[b].MergeFrom(copyEq.LowPassBands[b]);
            }
        }

        /// <summary>
        /// The constructor fills the clone from the first channel's stored state, so its Mute
        /// reflects the channel rather than this editor.
        /// </summary>
        private SoundMaskViewModel Clone()
        {
            var copyEq = new SoundMaskViewModel(Device, Channels) { NoiseLevel = NoiseLevel };
            for (int b = 0; b < ParametricBands.Count; b++) if (copyEq.ParametricBands.Count > b) copyEq.ParametricBands[b].MergeFrom(ParametricBands[b]);
            for (int b = 0; b < HighPassBands.Count; b++) if (copyEq.HighPassBands.Count > b) copyEq.HighPassBands[b].MergeFrom(HighPassBands[b]);
            for (int b = 0; b < LowPassBands.Count; b++) if (copyEq.LowPassBands.Count > b) copyEq.LowPassBands[b].MergeFrom(LowPassBands[b]);
            return copyEq;
        }

    }
}
