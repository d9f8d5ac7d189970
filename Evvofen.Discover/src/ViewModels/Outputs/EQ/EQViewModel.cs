using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dna7800;
using Evvofen.ObvoRa.Devices.Dante.Dna2404D;
using Evvofen.ObvoRa.Devices.Dante.Zop1544;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Zop1544C;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Evvofen.Discover.ViewModels.Outputs.EQ
{
    /// <summary>
    /// View model for an EQ view
    /// </summary>
    public class EQViewModel : ReactiveObject
    {
        /// <summary>
        /// Shared by every EQ view, so a curve copied on one channel can be pasted into another;
        /// stays null until the first copy.
        /// </summary>
        static EQViewModel s_copyEq;
        /// <summary>
        /// Signals every EQ view that the shared copy has been set.
        /// </summary>
        static readonly Subject<bool> s_copied = new Subject<bool>();
        #region Constructors
        /// <summary>
        /// Creates a new EQViewModel
        /// </summary>
        /// <param name="device"></param>
        /// <param name="channels"></param>
        public EQViewModel(IHasAudioOutputs<IAudioOutputChannel> device, IEnumerable<IEQChannel> channels)
        {
            Channels = channels.ToList();
            Device = device;
            // Channels must hold at least one element; an empty list throws here. The first
            // channel defines the band layout and starting gain for all.
            RepresentativeChannel = Channels.First();
            var eqBands = RepresentativeChannel.EQBands.ToList();
            // Band numbers are one-based, so the first band is numbered 1.
            Bands = eqBands.Select(b => new EQBandViewModel(this, eqBands.IndexOf(b) + 1, b)).ToList();
            Gain = RepresentativeChannel.EqGain;
            ApplyCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                IsLoading = true;
                try
                {
                    // Apply settings to all other channels once they've loaded
                    foreach (var c in Channels)
                    {
                        c.EqGain = Gain;
                        var bands = c.EQBands.ToList();
                        // A channel whose band count differs keeps its own bands, but still gets
                        // the gain and is saved.
                        if (bands.Count == Bands.Count)
                        {
                            for (int i = 0; i < bands.Count; i++)
                                Bands[i].ApplyTo(bands[i]);
                        }
                        // Channels are saved one at a time; if a save throws, the loop stops,
                        // later channels are left unsaved and IsLoading is still reset.
                        await c.SaveEQAsync();
                    }
                }
                finally
                {
                    IsLoading = false;
                }
            });
            // Any property change on this view asks for a redraw, passing whether the phase curve
            // is shown.
            Changed.Subscribe(cp => RenderRequested?.Invoke(this, ShowPhase));
            SetFlatCommand = ReactiveCommand.Create(() =>
            {
                foreach (var band in Bands)
                {
                    // Clear all fields first to avoid clearing values not meant to be cleared
                    band.FilterTypesString = "Disabled";
                    // Setting the type to disabled before zeroing the gain, and again afterwards,
                    // keeps the gain reset from being undone by a type change.
                    band.RawGain = 0;
                    band.FilterTypesString = FilterTypes.Disabled.ToString();
                    // Shelving bands are pushed to the ends of the range (low at 0, high at 20000)
                    // so they leave the curve flat; other types keep their frequency.
                    band.CenterFrequency = band.Type switch
                    {
                        FilterTypes.ShelfLow => 0,
                        FilterTypes.ShelfHigh => 20_000,
                        _ => band.CenterFrequency
                    };
                }
            });
            // Models in this list have no EQ gain or bypass; the match is on the exact runtime
            // type, so a subclass of one of them counts as having gain.
            var disabledEQ = new[]
            {
                typeof(ObvoRa.Devices.Dna7800.Dna7800),
                typeof(ObvoRa.Devices.Dante.Dna2404D.Dna2404D),
                typeof(ObvoRa.Devices.Dante.Zop1544.Zop1544),
                typeof(ObvoRa.Devices.Zop1544C.Zop1544C)
            };
            HasGain = !disabledEQ.Contains(Device.GetType());
            // Bypass follows the same model list as gain.
            CanBypass = HasGain;
            CopyCommand = ReactiveCommand.Create(() =>
            {
                s_copyEq = Clone();
                HaveCopied = true;
                s_copied.OnNext(true);
            });
            // Paste copies field by field into the existing band view models instead of replacing
            // them, so bindings and subscriptions on this instance stay attached. Enabled once
            // this view has copied or any view has set the shared static copy.
            PasteCommand = ReactiveCommand.Create(() =>
             {
                 // So, instead of assigning EQ via equals
                 // Step through each setting individually and update it
                 // Maintain listeners to the properties, just assigning them is a great way of detroying the UI
                 if (s_copyEq != null) MergeFrom(s_copyEq);
             }, this.WhenAnyValue(v => v.HaveCopied).Merge(s_copied).Select<bool, bool>(copied => copied || s_copyEq != null));
            LoadCommand = ReactiveCommand.Create(async () =>
            {
                IsLoading = true;
                try
                {
                    await RepresentativeChannel.LoadEQAsync();
                    var loadedBands = RepresentativeChannel.EQBands.ToList();
                    // Band view models are built once in the constructor, so a reload with a
                    // different band count cannot be mapped by index and is reported as an error.
                    if (loadedBands.Count != Bands.Count) throw new InvalidOperationException("Bands count doesn't match");
                    for (int i = 0; i < loadedBands.Count; i++)
                        Bands[i].LoadFrom(loadedBands[i]);
                }
                catch (Exception ex)
                {
                    // Load failures, including the count mismatch, go to the message service
                    // instead of faulting the command.
                    Messages.SendError("Error loading EQ settings: " + ex.Message);
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }
        #endregion Constructors

        public ReactiveCommand<Unit, Task> LoadCommand { get; }
        internal IHasAudioOutputs<IAudioOutputChannel> Device { get; }
        #region Properties

        #region Chassis
        #region Curve
        #region IsLoading
        /// <inheritdoc cref="IsLoading"/>
        [Reactive]
        public bool IsLoading { get; set; }
        #endregion IsLoading
        #region HaveCopied
        /// <inheritdoc cref="HaveCopied"/>
        [Reactive]
        public bool HaveCopied { get; set; }
        #endregion HaveCopied

        /// <summary>
        /// Gets the bands
        /// </summary>
        public IList<EQBandViewModel> Bands { get; }
        /// <summary>
        /// Gets the channels this EQ belongs to
        /// Will always be at least one element (this EQ), could be multiple to allow for multiple channels 
        /// </summary>
        public IList<IEQChannel> Channels { get; }
        #region Gain
        /// <inheritdoc cref="Gain"/>
        [Reactive]
        public double Gain { get; set; }
        #endregion Gain
        /// <summary>
        /// Gets a channel that will be used to infer more general and common information about this EQ view
        /// </summary>
        public IEQChannel RepresentativeChannel { get; }
        #endregion Curve
        #region Options
        #region ShowPhase
        /// <inheritdoc cref="ShowPhase"/>
        [Reactive]
        public bool ShowPhase { get; set; }
        #endregion ShowPhase
        #region Bypass
        /// <inheritdoc cref="Bypass"/>
        [Reactive]
        public bool Bypass { get; set; }
        #endregion Bypass
        public bool HasGain { get; }
        public bool CanBypass { get; }
        #endregion Options
        #endregion Chassis
        #endregion Properties
        #region Commands

        #region Copy
        /// <summary>
        /// Gets the copy command
        /// </summary>
        public ReactiveCommand<Unit, Unit> CopyCommand { get; }
        #endregion Copy

        #region Paste
        /// <summary>
        /// Gets the paste command
        /// </summary>
        public ReactiveCommand<Unit, Unit> PasteCommand { get; }
        #endregion Paste
        #region SetFlat
        /// <summary>
        /// Gets the set flat curve command
        /// </summary>
        public ReactiveCommand<Unit, Unit> SetFlatCommand { get; }
        #endregion SetFlat
        #region ApplyCurve
        /// <summary>
        /// Gets the apply curve command
        /// </summary>
        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }
        #endregion ApplyCurve
        #endregion Commands
        private void MergeFrom(EQViewModel copyEq)
        {
            
            if (copyEq != null)
            {
                Gain = copyEq.Gain;
                Bypass = copyEq.Bypass;
                // Extra bands on either side are ignored; only indices present in both are merged.
                for (int i = 0; i<Bands.Count; i++) 
                    if (copyEq.Bands.Count>i)
                        Bands[i].MergeFrom(copyEq.Bands[i]);
            }
        }

        EQViewModel Clone()
        {
            // The clone is built on the same device and channels, so it reads the bands of the
            // first channel as they are now; only gain, bypass and band values are taken from this
            // view.
            var ret = new EQViewModel(Device, Channels)
            {
                Gain = Gain,
                Bypass = Bypass
            };
            for (int i = 0; i < Bands.Count; i++)
                if (ret.Bands.Count > i)
                        ret.Bands[i].MergeFrom(Bands[i]);
            return ret;
        }
        public event EventHandler<bool> RenderRequested;

    }

}
