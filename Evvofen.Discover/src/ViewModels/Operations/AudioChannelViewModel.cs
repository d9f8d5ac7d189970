/*
 * Presents one audio output channel to the UI as nullable reactive properties: overall level,
 * background-music level, duck level and delay, each with a get and a set command. Optional
 * features are reached through the cast properties, and a null cast disables that feature's
 * commands and makes its getter return null. Each getter reads from the device and writes the
 * result back into its property, so bound views update. GoLive pushes property edits to the device
 * after a half-second throttle, and StopLive ends that; the two are meant to be called as a pair.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData.Binding;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Threading.Tasks;

// ReSharper disable ConvertClosureToMethodGroup

namespace Evvofen.Discover.ViewModels.Operations
{
    public class AudioChannelViewModel : DeviceObjectViewModel<IAudioOutputChannel>
    {
        /// <summary>
        /// Holds the subscriptions GoLive creates so StopLive can dispose them; calling GoLive
        /// again before StopLive adds a second set alongside the first.
        /// </summary>
        private readonly List<IDisposable> _liveSubscriptionList = new List<IDisposable>();

        public DeviceViewModel Device { get; }

        // Cast types
        private IBgmListenerChannel BgmChannel => CastDeviceObject<IBgmListenerChannel>();
        /// <summary>
        /// These are recomputed on every access; a null result is how the rest of the class detects
        /// that the channel lacks the feature.
        /// </summary>
        private IDuckableBgmListenerChannel DuckableChannel => CastDeviceObject<IDuckableBgmListenerChannel>();
        private IDelayableChannel DelayChannel => CastDeviceObject<IDelayableChannel>();

        // Bulk Range
        public CombinedReactiveCommand<Unit, Unit> SetAllCommand { get; }
        public ReactiveCommand<Unit, Unit> RefreshAllCommand { get; }


        // Main Level
        public ReactiveCommand<Unit, double?> GetOverallLevelCommand { get; }
        public ReactiveCommand<Unit, Unit> SetOverallLevelCommand { get; }
        

        // Bgm Level
        public ReactiveCommand<Unit, double?> GetBgmLevelCommand { get; }
        public ReactiveCommand<Unit, Unit> SetBgmLevelCommand { get; }
        

        // Delay
        public ReactiveCommand<Unit, int?> GetDelayCommand { get; }
        public ReactiveCommand<Unit, Unit> SetDelayCommand { get; }
        

        // Duck Level
        public ReactiveCommand<Unit, double?> GetDuckLevelCommand { get; }
        public ReactiveCommand<Unit, Unit> SetDuckLevelCommand { get; }
        
        /// <summary>
        /// Falls back to 0 when there is no device object.
        /// </summary>
        public int OutputNumber => DeviceObject?.ChannelNumber ?? 0;

        [Reactive]
        public double? DuckLevel { get; set; }
        
        [Reactive]
        public int? Delay { get; set; }

        [Reactive]
        public double? OverallLevel { get; set; }

        [Reactive]
        public double? BgmLevel { get; set; }

        [Reactive]
        public double? SlaveLevel { get; set; }

        [Reactive]
        public bool? SlaveLevelEnable { get; set; }


        public AudioChannelViewModel(DeviceViewModel device, IAudioOutputChannel deviceObject) : base(deviceObject)
        {
            Device = device;

            // Ducking Level
            this.SetDuckLevelCommand =
                ReactiveCommand.CreateFromTask(
                    SetDuckLevelAsync,
                    this.WhenAnyValue(d => d.DuckLevel)
                        .Select(l => l is { } && DuckableChannel is { }));
            // Observable.Return captures the capability once at construction, so this command's
            // enabled state never changes afterwards.
            this.GetDuckLevelCommand =
                ReactiveCommand.CreateFromTask(
                    GetDuckLevelAsync, Observable.Return(DuckableChannel is { }));
            
            // Delay
            this.SetDelayCommand =
                ReactiveCommand.CreateFromTask(
                    SetDelayAsync,
                    this.WhenAnyValue(v => v.Delay)
                        .Select(d => d is { } && (DelayChannel is { })));
            this.GetDelayCommand =
                ReactiveCommand.CreateFromTask(
                    GetDelayAsync,
                    Observable.Return(DelayChannel is { }));
            
            // Bgm Level
            this.SetBgmLevelCommand =
                ReactiveCommand.CreateFromTask(
                    SetBgmLevelAsync,
                    this.WhenAnyValue(v => v.BgmLevel)
                        .Select(v => v is { } && BgmChannel is { }));
            this.GetBgmLevelCommand =
                ReactiveCommand.CreateFromTask(
                    GetBgmLevelAsync,
                    Observable.Return(BgmChannel is { }));
            
            // Main Level
            this.SetOverallLevelCommand =
                ReactiveCommand.CreateFromTask(
                    SetOverallLevelAsync,
                    this.WhenAnyValue(v => v.OverallLevel)
                        .Select(l => l is { }));
            // Overall level is supported by every output channel here, so there is no can-execute
            // condition.
            this.GetOverallLevelCommand =
                ReactiveCommand.CreateFromTask(GetOverallLevelAsync);
            
            // Bulk Range
            this.RefreshAllCommand = ReactiveCommand.CreateFromTask(() => Task.WhenAll(
                GetBgmLevelAsync(), GetDelayAsync(), GetDuckLevelAsync(), GetOverallLevelAsync()));
            // A combined command can execute only when all four children can; for example, on a
            // channel without delay support SetDelayCommand stays disabled, so SetAll is disabled
            // too.
            this.SetAllCommand = ReactiveCommand.CreateCombined(new []
            {
                SetBgmLevelCommand, SetDelayCommand, SetDuckLevelCommand, SetOverallLevelCommand
            });
        }

        public async Task SetDuckLevelAsync()
        {
            // Does nothing, without error, when the channel cannot duck or no level has been
            // entered.
            if(DuckableChannel is { } && DuckLevel.HasValue)
                await DuckableChannel.SetBgmDuckLevelAsync(DuckLevel.Value);
        }
        
        public async Task<double?> GetDuckLevelAsync()
        {
            if (DuckableChannel is { } device)
            {
                var level = await device.GetBgmDuckLevelAsync();
                // The assignment raises a property change, so while live this value is pushed back
                // to the device after the throttle.
                return DuckLevel = level;
            }

            // Null signals an unsupported feature rather than a read failure; device errors
            // propagate as exceptions.
            return null;
        }

        public async Task SetDelayAsync()
        {
            if(DelayChannel is { } && Delay.HasValue)
                await DelayChannel.SetDelayAsync(Delay.Value);
        }
        
        public async Task<int?> GetDelayAsync()
        {
            if (DelayChannel is { } device)
            {
                var level = await device.GetDelayMsAsync();
                return Delay = level;
            }

            return null;
        }

        public async Task SetBgmLevelAsync()
        {
            if(BgmChannel is { } && BgmLevel.HasValue)
                await BgmChannel.SetBgmLevelAsync(BgmLevel.Value);
        }
        
        public async Task<double?> GetBgmLevelAsync()
        {
            if (BgmChannel is { } device)
            {
                var level = await device.GetBgmLevelAsync();
                return BgmLevel = level;
            }

            return null;
        }

        public async Task SetOverallLevelAsync()
        {
            if(OverallLevel.HasValue)
                await DeviceObject.SetChannelLevelAsync(OverallLevel.Value);
        }
        
        public async Task<double?> GetOverallLevelAsync()
        {
            // Unlike the optional settings, this reads straight from DeviceObject with no
            // capability check.
            return OverallLevel = await DeviceObject.GetChannelLevelAsync();
        }

        /// <summary>
        /// The overall-level subscription is always added; the other three are added only for
        /// features the channel supports.
        /// </summary>
        public void GoLive()
        {
            // Setup the update gates
            _liveSubscriptionList.Add(this.WhenAnyValue(x => x.OverallLevel)
                .Throttle(TimeSpan.FromSeconds(0.5))
                .Subscribe(async l =>
                {
                    // WhenAnyValue emits the current value on subscribe, so going live sends the
                    // existing value once after the throttle; null values are skipped.
                    if(!l.HasValue) return;

                    // Try and set the value
                    try
                    {
                        // After the write the property is reloaded from the device object's
                        // ChannelLevel; if that differs from what was sent, the change re-enters
                        // the throttle and is sent once more, otherwise no change is raised and
                        // the cycle stops.
                        await DeviceObject.SetChannelLevelAsync(l.Value);
                        OverallLevel = DeviceObject.ChannelLevel;
                    }
                    catch
                    {
                        // The subscriber lambda is async void, so exceptions must be caught here;
                        // they are reported instead of ending the subscription.
                        Messages.SendError("Error setting overall level", Device);
                    }
                }));
            
            // The pattern variable captures the cast once, and that same instance is used for the
            // life of the subscription.
            if (BgmChannel is { } bgm)
            {
                _liveSubscriptionList.Add(
                    this.WhenAnyValue(x => x.BgmLevel)
                        .Throttle(TimeSpan.FromSeconds(0.5))
                        .Subscribe(async l =>
                        {
                            if (!l.HasValue) return;

                            // Try and set the value
                            try
                            {
                                await bgm.SetBgmLevelAsync(l.Value);
                                // Reloading from BgmLevel follows the same settle-to-device-value
                                // pattern as the overall level.
                                BgmLevel = bgm.BgmLevel;
                            }
                            catch
                            {
                                Messages.SendError("Error setting bgm level", Device);
                            }
                        }));
            }

            if (DuckableChannel is { } duckableBgm)
            {
                // Ducking Level
                _liveSubscriptionList.Add(
                    this.WhenAnyValue(x => x.DuckLevel)
                        .Throttle(TimeSpan.FromSeconds(0.5))
                        .Subscribe(async l =>
                        {
                            if(!l.HasValue) return;

                            // Try and set the value
                            try
                            {
                                await duckableBgm.SetBgmDuckLevelAsync(l.Value);
                                DuckLevel = duckableBgm.BgmDuckLevel;
                            }
                            catch
                            {
                                Messages.SendError("Error setting duck level", Device);
                            }
                        }));
            }

            // The delay works in integer milliseconds, read back from DelayMs after each write.
            if (DelayChannel is { } delay)
            {
                // Delay
                _liveSubscriptionList.Add(
                    this.WhenAnyValue(x => x.Delay)
                        .Throttle(TimeSpan.FromSeconds(0.5))
                        .Subscribe(async l =>
                        {
                            if(!l.HasValue) return;

                            // Try and set the value
                            try
                            {
                                await delay.SetDelayAsync(l.Value);
                                Delay = delay.DelayMs;
                            }
                            catch
                            {
                                Messages.SendError("Error setting delay", Device);
                            }
                        }));
            }
        }

        /// <summary>
        /// Clearing the list lets GoLive start fresh; calling this with no live subscriptions does
        /// nothing.
        /// </summary>
        public void StopLive()
        {
            foreach (var subscription in _liveSubscriptionList)
                subscription.Dispose();
            _liveSubscriptionList.Clear();
        }
    }
}
