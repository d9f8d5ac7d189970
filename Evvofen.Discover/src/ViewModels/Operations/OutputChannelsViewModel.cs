/*
 * Gathers the audio output channels of the given devices into one flat list and exposes four flags
 * that report whether any channel currently has a secondary level, BGM level, duck level or delay
 * value. Each flag is recomputed whenever the matching property changes on any channel. After
 * construction, a refresh of every channel is scheduled on the main thread scheduler. GoLive and
 * StopLive forward to each channel in list order.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class OutputChannelsViewModel : ReactiveObject
    {
        readonly ObservableAsPropertyHelper<bool> _hasBgmLevelHelper;
        readonly ObservableAsPropertyHelper<bool> _hasDelayHelper;
        readonly ObservableAsPropertyHelper<bool> _hasDuckHelper;
        readonly ObservableAsPropertyHelper<bool> _hasSecondaryLevelHelper;

        public OutputChannelsViewModel(IEnumerable<DeviceViewModel> devices = null)
        {
            // A null device sequence, or devices whose RealDevice has no audio outputs, contribute
            // nothing, which leaves an empty channel list.
            var list = new List<AudioChannelViewModel>();
            if (devices != null)
            {
                foreach (var device in devices)
                {
                    if (device.RealDevice is IHasAudioOutputs<IAudioOutputChannel> hasOutputs)
                    {
                        list.AddRange(hasOutputs.Channels.Select(channel => new AudioChannelViewModel(device, channel)));
                    }
                }
            }

            AudioChannels = list;

            // WhenAnyValue emits each channel's current value on subscription, so the flag is
            // computed once at start and again on every later change. Each emission rescans all
            // channels, so the flag stays true while at least one has a value. For example, if one
            // channel's SlaveLevel goes from null to 5, the flag becomes true, and it turns false
            // again only once every channel is null. With no channels nothing is emitted, so the
            // flag keeps its default of false.
            _hasSecondaryLevelHelper = AudioChannels.Select(c => c.WhenAnyValue(x => x.SlaveLevel))
                                                    .Merge()
                                                    .Select(_ => AudioChannels.Any(c => c.SlaveLevel.HasValue))
                                                    .ToProperty(this, x => x.HasSecondaryLevel);

            _hasBgmLevelHelper = AudioChannels.Select(c => c.WhenAnyValue(x => x.BgmLevel))
                                              .Merge()
                                              .Select(_ => AudioChannels.Any(c => c.BgmLevel.HasValue))
                                              .ToProperty(this, x => x.HasBgmLevel);

            _hasDuckHelper = AudioChannels.Select(c => c.WhenAnyValue(x => x.DuckLevel))
                                          .Merge()
                                          .Select(_ => AudioChannels.Any(c => c.DuckLevel.HasValue))
                                          .ToProperty(this, x => x.HasDuckLevel);

            _hasDelayHelper = AudioChannels.Select(c => c.WhenAnyValue(x => x.Delay))
                                           .Merge()
                                           .Select(_ => AudioChannels.Any(c => c.Delay.HasValue))
                                           .ToProperty(this, x => x.HasDelay);

            // Each refresh is awaited before the next starts, so channels refresh one at a time,
            // and the constructor returns without waiting for any of them.
            Scheduler.Schedule(RxApp.MainThreadScheduler, async () =>
            {
                foreach (var channel in AudioChannels)
                    await channel.RefreshAllCommand.Execute();
            });
        }

        public IList<AudioChannelViewModel> AudioChannels { get; }

        public bool HasSecondaryLevel { get => _hasSecondaryLevelHelper.Value; }
        public bool HasBgmLevel { get => _hasBgmLevelHelper.Value; }
        public bool HasDelay { get => _hasDelayHelper.Value; }
        public bool HasDuckLevel { get => _hasDuckHelper.Value; }

        public void GoLive()
        {
            foreach (var channel in AudioChannels)
                channel.GoLive();
        }

        public void StopLive()
        {
            foreach (var channel in AudioChannels)
                channel.StopLive();
        }
    }
}
