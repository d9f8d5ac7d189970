/*
 * Exposes one output channel of an NA1542 amplifier through the channel interfaces by mapping each
 * operation onto SNMP properties held in the owner's Mib. Level, duck level and EQ calls read or
 * write properties picked by ChannelNumber. The BGM source calls gather nine receiver properties
 * and send them to the owner's IP in one SnmpMib request. Metering starts a poll of the channel's
 * transmitter meter for the first subscriber, shares it among all handlers, and ends it through
 * the semaphore the poll returned. ChannelNumber is the only per-channel state, so changing it
 * redirects every later call.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.NetworkAmplifiers
{
    public class NA1542Channel : IDuckableBgmListenerChannel, IBgmListenerChannel, IAudioOutputChannel, IOutputChannel, IDuckableBgmListenerChannel<CobranetAudioSource>, IBgmListenerChannel<CobranetAudioSource>, IEQChannel, IMonitorableChannel, IMonitorableChannel<CobranetAudioSource>
    {
        private readonly object _lockObject = new object();
        private NA1542.ChannelName _channel;
        /// <summary>
        /// Backing delegate for MeterUpdated; the remove accessor treats null here as "no
        /// subscribers left" and stops the poll.
        /// </summary>
        private EventHandler<MeterUpdatedArgs> _meterUpdated;
        /// <summary>
        /// Semaphore returned by StartPolling; non-null while this channel considers a poll
        /// running, and releasing it is how the poll is ended.
        /// </summary>
        private SemaphoreSlim _meterCancelSource;

        internal NA1542Channel(NA1542 owner, NA1542.ChannelName channel)
        {
            this.Owner = owner;
            this._channel = channel;
        }
        /// <summary>
        /// Associated NA1542
        /// </summary>
        public NA1542 Owner { get; }

        /// <summary>
        /// Most Mib lists are read with ElementAt(ChannelNumber - 1), so channel 1 uses the first
        /// element, and a value of 0 or less makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public int ChannelNumber
        {
            get
            {
                return (int)this._channel;
            }
            set
            {
                _channel = (NA1542.ChannelName)value;
            }
        }

        public Task SetBgmLevelAsync(double level)
        {
            // The mixer cell is [ChannelNumber + 2, ChannelNumber], so channel 1 uses [3, 1] and
            // channel 2 uses [4, 2]; the same cell backs GetBgmLevelAsync and BgmLevel.
            return Owner.Mib.Mixer[this.ChannelNumber+2,this.ChannelNumber].SetAsync((Gain)level);
        }

        public async Task<double> GetBgmLevelAsync()
        {
            return (double)(await this.Owner.Mib.Mixer[this.ChannelNumber + 2, this.ChannelNumber].GetAsync().ConfigureAwait(false));
        }

        public double ChannelLevel { get; set; }

        public async Task SetChannelLevelAsync(double level)
        {
            await this.Owner.Mib.ChannelGains.ElementAt(this.ChannelNumber - 1).SetAsync((Gain)level).ConfigureAwait(false);
            // The cached level is updated only after the device write completes, so a failed
            // SetAsync leaves the old value in ChannelLevel.
            this.ChannelLevel = level;
        }

        public async Task<double> GetChannelLevelAsync()
        {
            // Reading also refreshes the ChannelLevel cache with the device value.
            this.ChannelLevel = (double)await this.Owner.Mib.ChannelGains.ElementAt(this.ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            return this.ChannelLevel;
        }

        public Task SetBgmDuckLevelAsync(double level)
        {
            // Duck levels are sent as FixedPoint8X23, unlike the Gain conversion used for channel
            // and BGM levels.
            return this.Owner.Mib.ChannelBgmDuckLevels.ElementAt(this.ChannelNumber - 1).SetAsync((FixedPoint8X23)level);
        }

        public async Task<double> GetBgmDuckLevelAsync()
        {
            return (double)(await this.Owner.Mib.ChannelBgmDuckLevels.ElementAt(this.ChannelNumber - 1).GetAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Held only in this object; no Mib property reads or writes it.
        /// </summary>
        double IEQChannel.EqGain { get; set; }

        public IEnumerable<IEQCurveBand> EQBands => this.Owner.Mib.EQs.ElementAt(this.ChannelNumber - 1);

        /// <summary>
        /// Bands are saved one after another, each awaited; an exception stops the loop and leaves
        /// later bands unsaved.
        /// </summary>
        public async Task SaveEQAsync()
        {
            foreach (var item in this.EQBands)
            {
                await item.SaveAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Loads each band in order, awaiting each before the next, with the same stop-on-exception
        /// behaviour as SaveEQAsync.
        /// </summary>
        public async Task LoadEQAsync()
        {
            foreach (var item in this.EQBands)
            {
                await item.LoadAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Does nothing, so meter events always report AmpIn whatever point is asked for.
        /// </summary>
        Task IMonitorableChannel.SetMonitorPointAsync(MonitorPoint? point)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// These properties use the Value of the same Mib cells as the async level methods instead
        /// of calling GetAsync or SetAsync.
        /// </summary>
        public double BgmDuckLevel { get => (double)this.Owner.Mib.ChannelBgmDuckLevels.ElementAt(this.ChannelNumber - 1).Value; set => this.Owner.Mib.ChannelBgmDuckLevels.ElementAt(this.ChannelNumber - 1).Value = (FixedPoint8X23)value; }

        public double BgmLevel { get => (double)this.Owner.Mib.Mixer[this.ChannelNumber + 2, this.ChannelNumber].Value; set => this.Owner.Mib.Mixer[this.ChannelNumber + 2, this.ChannelNumber].Value = (Gain)value; }

        public CobranetAudioSource BgmSource { get; set; }

        public async Task SetBgmSourceAsync(CobranetAudioSource source)
        {
            // Each property's Value is staged first and the list is then sent in one
            // SnmpMib.SetAsync call.
            var properties = new List<ISnmpProperty>();
            // A null Bundle is written as 0.
            this.Owner.Mib.RxTable[this.ChannelNumber + 1].RxChannel.Value = (Integer32)(source.Bundle ?? 0);
            properties.Add(this.Owner.Mib.RxTable[this.ChannelNumber + 1].RxChannel);
            for (int i = 0; i < 8; i++)
            {
                // Only the sub-map matching source.Channel gets 34 + ChannelNumber; for channel 1
                // with source.Channel 3, index 2 gets 35 and the other seven get 0.
                this.Owner.Mib.RxSubChannelTable[this.ChannelNumber + 1, i].RxSubMap.Value = (Integer32)(source.Channel == i + 1 ? 34 + this.ChannelNumber : 0);
                properties.Add(this.Owner.Mib.RxSubChannelTable[this.ChannelNumber + 1, i].RxSubMap);
            }

            await SnmpMib.SetAsync(this.Owner.IP, properties, this.Owner).ConfigureAwait(false);
            // BgmSource is updated only after the device accepted the set.
            this.BgmSource = source;
        }

        public async Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            var properties = new List<ISnmpProperty>();
            // Receiver row 1 + ChannelNumber, the same row SetBgmSourceAsync writes, read together
            // with its eight sub-maps in one request.
            properties.Add(this.Owner.Mib.RxTable[1 + this.ChannelNumber].RxChannel);

            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 0].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 1].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 2].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 3].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 4].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 5].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 6].RxSubMap);
            properties.Add(this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, 7].RxSubMap);

            await SnmpMib.GetAsync(this.Owner.IP, properties, this.Owner).ConfigureAwait(false);
            // Channel stays 0 when no sub-map is set.
            var result = new CobranetAudioSource { Bundle = (int)this.Owner.Mib.RxTable[1 + this.ChannelNumber].RxChannel.Value, Channel = 0 };
            for (int i = 0; i < 8; i++)
            {
                // The first non-zero sub-map wins and any non-zero value counts, so row values 0,
                // 0, 35, 0… give Channel 3.
                if ((int)this.Owner.Mib.RxSubChannelTable[1 + this.ChannelNumber, i].RxSubMap.Value != 0)
                {
                    result.Channel = i + 1;
                    break;
                }
            }
            this.BgmSource = result;
            return result;
        }

        #region Metering

        public event EventHandler<MeterUpdatedArgs> MeterUpdated
        {

            add
            {

                // Polling starts only when no poll is running; later subscribers share the same
                // poll, and the lock keeps two concurrent first adds from starting two polls.
                lock (this._lockObject)
                {
                    if (this._meterCancelSource == null)
                    {
                        // Polls this channel's transmitter meter with LevelMeterPoll as callback
                        // and 250 as the interval argument.
                        this._meterCancelSource = this.Owner.Mib.TransmitterMeters.ElementAt(this.ChannelNumber - 1).StartPolling(this.LevelMeterPoll, 250);
                        var cancelSource = this._meterCancelSource;
#pragma warning disable VSTHRD110 // Observe result of async calls
                        // The watcher waits up to five minutes for a release of the polling
                        // semaphore and then releases it (again), so a release it took still
                        // reaches the poll, and metering stops after five minutes even while
                        // handlers are still subscribed.
                        Task.Factory.StartNew(async () => {
                            await cancelSource.WaitAsync(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                            cancelSource.Release();
                            lock (this._lockObject)
                            {
                                // The comparison keeps a watcher from clearing a newer poll
                                // started after this one was stopped.
                                if (this._meterCancelSource == cancelSource)
                                    this._meterCancelSource = null;
                            }
                        });
#pragma warning restore VSTHRD110 // Observe result of async calls
                    }

                    this._meterUpdated += value;
                }
            }

            remove
            {
                // The handler is removed first so the check below sees whether any subscriber
                // remains.
                this._meterUpdated -= value;
                lock (this._lockObject)
                {
                    // Stops the poll only when the last handler is gone and a poll is still
                    // recorded.
                    if (this._meterUpdated == null && this._meterCancelSource != null)
                    {
                        this._meterCancelSource.Release();
                        this._meterCancelSource = null;
                    }
                }
            }
        }

        private void LevelMeterPoll(ISnmpProperty property, Exception exception)
        {
            // Polls that report an exception raise no event.
            if (exception == null)
            {
                // Exceptions from handlers are swallowed so they do not reach the polling code.
                try
                {
                    // The raw value is cast through MeterLevel to double and always reported as
                    // MonitorPoint.AmpIn.
                    this._meterUpdated?.Invoke(this, new MeterUpdatedArgs(MonitorPoint.AmpIn, (double)(MeterLevel)property.Value));
                }
                catch { }
            }
        }

        public async Task<double> GetMonitorLevelAsync(MonitorPoint point)
        {
            // The point argument is ignored; the transmitter meter for this channel is read in
            // every case.
            return (double)(await this.Owner.Mib.TransmitterMeters.ElementAt(this.ChannelNumber - 1).GetAsync().ConfigureAwait(false));
        }

        Task IMonitorableChannel<CobranetAudioSource>.SetMonitorPointAsync(MonitorPoint? point)
        {
            return Task.CompletedTask;
        }

        public async Task SourceMonitorAudioAsync(CobranetAudioSource destination)
        {
            // The bundle is changed only when one is given; a null Bundle keeps the transmitter's
            // current bundle.
            if (destination.Bundle != null)
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetBundleAsync(destination.Bundle.Value).ConfigureAwait(false);
            // Audio is routed when the bundle is unchanged (null) or positive; bundle 0 clears
            // every sub-map.
            var carriesAudio = destination.Bundle == null || destination.Bundle > 0;
            // Sub-maps are rewritten when a channel is given or the bundle is 0, so Bundle null
            // with Channel null changes nothing.
            if (destination.Channel != null || destination.Bundle == 0)
            {
                // Each of the eight sub-maps gets ChannelNumber only if it matches
                // destination.Channel; for channel 1 with Bundle 5 and Channel 2, sub-map 2 gets 1
                // and the rest get 0, set one awaited call at a time.
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(1, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 1 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(2, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 2 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(3, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 3 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(4, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 4 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(5, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 5 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(6, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 6 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(7, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 7 ? ChannelNumber : 0)).ConfigureAwait(false);
                await this.Owner.Transmitters.ElementAt(this.ChannelNumber - 1).SetSubMapAsync(8, (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 8 ? ChannelNumber : 0)).ConfigureAwait(false);
            }
        }

        #endregion
    }
}
