/*
 * Exposes one output channel of an OutboxX2 device by turning level, duck, EQ, background-source,
 * meter and monitor-routing calls into reads and writes of SNMP properties held in the owner's
 * Mib. Each of these properties is located from ChannelNumber, through ElementAt(ChannelNumber -
 * 1), the Mixer cell [ChannelNumber + 2, ChannelNumber] or table row ChannelNumber + 1. Several
 * getters store what they fetch in a local property. Background-source calls send their nine
 * properties in a single SnmpMib request to Owner.IP. Meter subscriptions share one lock-guarded
 * semaphore that starts a single poll of the transmitter meter and is released when the last
 * handler leaves or after five minutes.
 */
namespace Evvofen.ObvoRa.Devices.OutboxX2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Configuration;
    using Configuration.Cobranet;
    using Configuration.Channels.Outputs;
    using Configuration.Channels.Outputs.Generic;
    using Configuration.SNMP;
    using Configuration.SNMP.Types;
    using Microsoft.VisualStudio.Threading;

    /// <summary>
    ///     Outbox X2 channel.
    /// </summary>
    public class OutboxChannel : IDuckableBgmListenerChannel, IDuckableBgmListenerChannel<CobranetAudioSource>,
        IEQChannel, IMonitorableChannel, IMonitorableChannel<CobranetAudioSource>
    {
        #region Fields

        /// <summary>
        /// Its integer value is ChannelNumber, from which every table index in this class is
        /// derived.
        /// </summary>
        private readonly OutboxX2.ChannelName _channel;

        /// <summary>
        /// Guards _meterCancelSource and the subscribe/unsubscribe checks, including those made by
        /// the timeout task.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Semaphore returned by SnmpMib.StartPolling; it is non-null while a meter poll is
        /// running, and it is released and set back to null so that the next subscriber starts a
        /// new poll.
        /// </summary>
        private SemaphoreSlim _meterCancelSource;

        /// <summary>
        /// Backing delegate for MeterUpdated, invoked from LevelMeterPoll.
        /// </summary>
        private EventHandler<MeterUpdatedArgs> _meterUpdated;

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="OutboxChannel" /> class.
        /// </summary>
        internal OutboxChannel(OutboxX2 owner, OutboxX2.ChannelName channel)
        {
            Owner = owner;
            _channel = channel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Supplies the Mib, IP and Transmitters that every member of this class works on.
        /// </summary>
        private OutboxX2 Owner { get; }

        /// <inheritdoc />
        public int ChannelNumber => (int)_channel;

        #endregion

        /// <inheritdoc />
        public Task SetBgmLevelAsync(double level)
        {
            // Mixer row ChannelNumber + 2, column ChannelNumber; for example, channel 1 uses cell
            // [3, 1], the same cell that BgmLevel reads.
            return Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].SetAsync((Gain)level);
        }

        /// <inheritdoc />
        public async Task<double> GetBgmLevelAsync()
        {
            Gain gain = await Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].GetAsync().ConfigureAwait(false);
            // Assigning through the BgmLevel setter writes the fetched gain back into the cell's
            // local Value before it is returned.
            return BgmLevel = (double)gain;
        }

        /// <inheritdoc />
        public double ChannelLevel { get; set; }

        /// <inheritdoc />
        public async Task SetChannelLevelAsync(double level)
        {
            // ChannelGains is indexed from zero, hence ChannelNumber - 1. ChannelLevel is updated
            // only after the awaited set completes, so a set that throws leaves the cached level
            // unchanged.
            await Owner.Mib.ChannelGains.ElementAt(ChannelNumber - 1).SetAsync((Gain)level)
                .ConfigureAwait(false);
            ChannelLevel = level;
        }

        /// <inheritdoc />
        public async Task<double> GetChannelLevelAsync()
        {
            Gain gain = await Owner.Mib.ChannelGains.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            ChannelLevel = (double)gain;
            return ChannelLevel;
        }

        /// <inheritdoc />
        public Task SetBgmDuckLevelAsync(double level)
        {
            // The duck level converts to FixedPoint8X23 rather than Gain, and unlike the channel
            // level no local copy is kept.
            return Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint8X23)level);
        }

        /// <inheritdoc />
        public async Task<double> GetBgmDuckLevelAsync()
        {
            FixedPoint8X23 gain = await Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).GetAsync()
                .ConfigureAwait(false);
            return (double)gain;
        }

        /// <inheritdoc />
        public double BgmDuckLevel
        {
            // Makes no network call: it only converts the property's stored Value, in either
            // direction.
            get => (double)Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).Value = (FixedPoint8X23)value;
        }

        /// <inheritdoc />
        public double BgmLevel
        {
            // Like BgmDuckLevel, it only converts the stored Value of the same Mixer cell that the
            // async BGM methods use.
            get => (double)Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].Value;
            set => Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].Value = (Gain)value;
        }

        /// <inheritdoc />
        public CobranetAudioSource BgmSource { get; set; }

        /// <inheritdoc />
        public async Task SetBgmSourceAsync(CobranetAudioSource source)
        {
            // Values are staged on the local properties first and then sent together in one
            // SnmpMib.SetAsync call.
            var properties = new List<ISnmpProperty>();

            // A null Bundle is written as 0.
            Owner.Mib.RxTable[ChannelNumber + 1].RxChannel.Value = (Integer32)(source.Bundle ?? 0);
            properties.Add(Owner.Mib.RxTable[ChannelNumber + 1].RxChannel);

            // Only the sub-channel whose 1-based position equals source.Channel gets 34 +
            // ChannelNumber; the other seven get 0. For example, channel 2 with source.Channel 3
            // writes 36 at index 2. A null or out-of-range Channel writes 0 to all eight.
            for (int i = 0; i < 8; i++)
            {
                Owner.Mib.RxSubChannelTable[ChannelNumber + 1, i].RxSubMap.Value =
                    (Integer32)((source.Channel == i + 1) ? 34 + ChannelNumber : 0);
                properties.Add(Owner.Mib.RxSubChannelTable[ChannelNumber + 1, i].RxSubMap);
            }

            // BgmSource is cached only after the device write completes.
            await SnmpMib.SetAsync(Owner.IP, properties, Owner).ConfigureAwait(false);
            BgmSource = source;
        }

        /// <inheritdoc />
        public async Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            // Reads the same row and eight sub-maps that SetBgmSourceAsync writes (1 +
            // ChannelNumber is the same row), all in one request.
            var properties = new List<ISnmpProperty>
            {
                Owner.Mib.RxTable[1 + ChannelNumber].RxChannel,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 0].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 1].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 2].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 3].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 4].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 5].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 6].RxSubMap,
                Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 7].RxSubMap
            };

            // The Values read below are the ones this request fills in.
            await SnmpMib.GetAsync(Owner.IP, properties, Owner).ConfigureAwait(false);
            // Channel starts at 0 to mean that no sub-channel is mapped.
            var source = new CobranetAudioSource
            {
                Bundle = (ushort)(int)Owner.Mib.RxTable[1 + ChannelNumber].RxChannel.Value,
                Channel = 0
            };

            // The first nonzero sub-map wins, and any nonzero value counts; for example, maps 0,
            // 0, 35, ... give Channel 3.
            for (int i = 0; i < 8; i++)
            {
                if ((int)Owner.Mib.RxSubChannelTable[1 + ChannelNumber, i].RxSubMap.Value != 0)
                {
                    source.Channel = i + 1;
                    break;
                }
            }

            BgmSource = source;
            return BgmSource;
        }

        /// <inheritdoc />
        double IEQChannel.EqGain { get; set; }

        /// <inheritdoc />
        public IEnumerable<IEQCurveBand> EQBands => Owner.Mib.EQs.ElementAt(ChannelNumber - 1);

        /// <inheritdoc />
        public async Task SaveEQAsync()
        {
            // Bands are saved one after another; an exception stops the remaining bands.
            foreach (IEQCurveBand eqCurveBand in EQBands) await eqCurveBand.SaveAsync().ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task LoadEQAsync()
        {
            // Loads bands one after another, in the same order and with the same stop-on-exception
            // behaviour as SaveEQAsync.
            foreach (IEQCurveBand eqCurveBand in EQBands) await eqCurveBand.LoadAsync().ConfigureAwait(false);
        }

        /// <inheritdoc />
        Task IMonitorableChannel.SetMonitorPointAsync(MonitorPoint? point)
        {
            // Does nothing; GetMonitorLevelAsync ignores the monitor point anyway.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public async Task<double> GetMonitorLevelAsync(MonitorPoint point)
        {
            // Whatever point is passed, this reads the transmitter meter at ChannelNumber - 1.
            MeterLevel level = await Owner.Mib.TransmitterMeters.ElementAt(ChannelNumber - 1).GetAsync()
                .ConfigureAwait(false);
            return (double)level;
        }

        /// <inheritdoc />
        public event EventHandler<MeterUpdatedArgs> MeterUpdated
        {
            add
            {
                // Holding the lock stops two concurrent subscribers from each starting a poll.
                lock (_lockObject)
                {
                    // A subscriber starts polling of this channel's transmitter meter when none
                    // is running. Otherwise it only joins the delegate list.
                    if (_meterCancelSource == null)
                    {
                        // Polls this channel's transmitter meter, calls LevelMeterPoll with each
                        // result, and passes Owner and 250 through.
                        _meterCancelSource = SnmpMib.StartPolling(Owner.IP,
                            Owner.Mib.TransmitterMeters.ElementAt(ChannelNumber - 1), LevelMeterPoll, Owner, 250);

                        // Captured locally so the timeout task works on this poll's semaphore even
                        // if the field later holds a newer one.
                        SemaphoreSlim cancelSource = _meterCancelSource;
                        // Runs without being awaited, using Forget, to watch for the semaphore
                        // being released or for five minutes to pass.
                        Task.Factory.StartNew(async () =>
                        {
                            // Returns true if a release arrived within five minutes and this wait
                            // took it, false on timeout.
                            bool signalled = await cancelSource.WaitAsync(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                            lock (_lockObject)
                            {
                                // A release taken by this wait is handed back. On timeout, if this
                                // poll is still the current one, the task releases the semaphore
                                // as remove does and clears the field.
                                if (signalled || _meterCancelSource == cancelSource)
                                    cancelSource.Release();
                                if (_meterCancelSource == cancelSource)
                                    _meterCancelSource = null;
                            }
                        }).Forget();
                    }

                    // The handler is added after the poll check, inside the same lock.
                    _meterUpdated += value;
                }
            }
            remove
            {
                _meterUpdated -= value;
                lock (_lockObject)
                {
                    // Only once the last handler has gone is the semaphore released and the field
                    // cleared.
                    if (_meterUpdated == null && _meterCancelSource != null)
                    {
                        _meterCancelSource.Release();
                        _meterCancelSource = null;
                    }
                }
            }
        }

        /// <summary>
        /// Poll callback. Results that carry an exception are dropped; successful readings are
        /// always reported as MonitorPoint.AmpIn, and exceptions thrown by handlers are swallowed.
        /// </summary>
        private void LevelMeterPoll(ISnmpProperty property, Exception exception)
        {
            if (exception == null)
            {
                try
                {
                    _meterUpdated?.Invoke(this, new MeterUpdatedArgs(MonitorPoint.AmpIn, (double)(MeterLevel)property.Value));
                }
                catch
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Does nothing, like the non-generic overload.
        /// </summary>
        Task IMonitorableChannel<CobranetAudioSource>.SetMonitorPointAsync(MonitorPoint? point)
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public async Task SourceMonitorAudioAsync(CobranetAudioSource destination)
        {
            // The bundle is changed only when one is given; the first transmitter is the one used.
            if (destination.Bundle != null)
                await Owner.Transmitters.First().SetBundleAsync(destination.Bundle.Value).ConfigureAwait(false);

            // Becomes false when Bundle is 0, which makes every slot below Silence.
            var carriesAudio = destination.Bundle == null || destination.Bundle > 0;
            // Each of the eight blocks sets one sub-map slot, and they all run only when Channel
            // is given or Bundle is 0. The slot equal to Channel gets this channel and every other
            // slot gets Silence; for example, Bundle 5 with Channel 2 sends this channel on slot 2
            // only. A null Bundle and a null Channel together write nothing.
            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(1,
                    carriesAudio && destination.Channel == 1
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(2,
                    carriesAudio && destination.Channel == 2
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(3,
                    carriesAudio && destination.Channel == 3
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(4,
                    carriesAudio && destination.Channel == 4
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(5,
                    carriesAudio && destination.Channel == 5
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(6,
                    carriesAudio && destination.Channel == 6
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(7,
                    carriesAudio && destination.Channel == 7
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);

            // The last slot follows the same rule as slots 1 to 7.
            if (destination.Channel != null || destination.Bundle == 0)
                await Owner.Transmitters.First().SetSubMapAsync(8,
                    carriesAudio && destination.Channel == 8
                        ? (CobranetAudioTransmittingChannel)ChannelNumber
                        : CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);
        }
    }
}
