/*
 * Exposes one output channel of an NA1581 amplifier through the level, background-music, EQ and
 * metering interfaces by reading and writing SNMP properties held in the owner's Mib. Every member
 * picks its rows from ChannelNumber: per-channel collections use position ChannelNumber - 1, the
 * receive tables ChannelNumber + 1 and the mixer cell [ChannelNumber + 2, ChannelNumber], so
 * changing ChannelNumber retargets all of them. The async setters write to the device and only
 * then update the cached ChannelLevel or BgmSource, while the getters refresh those caches from
 * what they read. Meter events share one polling run per channel, started by the first subscriber
 * and released through a semaphore when the last one leaves or five minutes pass.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Evvofen.ObvoRa.Devices.NetworkAmplifiers.NA1581;
using Microsoft.VisualStudio.Threading;
using System.Threading;
using System.Linq;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.ObvoRa.Devices.NetworkAmplifiers
{
    /// <summary>
    /// Individual channel for a network amplifier
    /// </summary>
    public class NA1581Channel : IDuckableBgmListenerChannel, 
        IBgmListenerChannel,
        IAudioOutputChannel,
        IOutputChannel,
        IDuckableBgmListenerChannel<CobranetAudioSource>,
        IBgmListenerChannel<CobranetAudioSource>, 
        IEQChannel, 
        IMonitorableChannel, 
        IMonitorableChannel<CobranetAudioSource>
    {
        /// <summary>
        /// Only the owning NA1581 builds channels; owner is kept for all MIB access and channel
        /// supplies the number every row index is derived from.
        /// </summary>
        internal NA1581Channel(NA1581 owner, ChannelName channel) 
        {
            Owner = owner;
            _channel = channel;
        }

        private NA1581 Owner { get; }

        /// <summary>
        /// The channel number
        /// </summary>
        public int ChannelNumber { get { return (int)_channel; } set { _channel = (ChannelName)value; } }

        #region IDuckableBgmListenerChannel
        /// <summary>
        /// Backing value for ChannelNumber; the cast through ChannelName lets any int be stored,
        /// and ElementAt(ChannelNumber - 1) throws ArgumentOutOfRangeException for 0 or a number
        /// past the collection's end.
        /// </summary>
        private ChannelName _channel;

        /// <summary>
        /// Writes the mixer cell [ChannelNumber + 2, ChannelNumber], e.g. [3, 1] for channel 1;
        /// BgmLevel works on the same cell's Value without awaiting.
        /// </summary>
        public Task SetBgmLevelAsync(double level)
            => Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].SetAsync((Gain)level);

        public async Task<double> GetBgmLevelAsync()
            => (double)await Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].GetAsync().ConfigureAwait(false);

        /// <summary>
        /// Cache only, since assigning it sends nothing; SetChannelLevelAsync updates it after a
        /// successful write and GetChannelLevelAsync after each read.
        /// </summary>
        public double ChannelLevel { get; set; }

        public async Task SetChannelLevelAsync(double level)
        {
            // If the write throws, ChannelLevel keeps its previous value because the assignment
            // below is never reached.
            await Owner.Mib.ChannelGains.ElementAt(ChannelNumber - 1).SetAsync((Gain)level).ConfigureAwait(false);
            ChannelLevel = level;
        }

        public async Task<double> GetChannelLevelAsync()
        {
            ChannelLevel = (double)await Owner.Mib.ChannelGains.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            return ChannelLevel;
        }

        /// <summary>
        /// Duck levels are sent as FixedPoint8X23 while the other levels use Gain; BgmDuckLevel
        /// works on the same property's Value synchronously.
        /// </summary>
        public Task SetBgmDuckLevelAsync(double level)
            => Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint8X23)level);

        public async Task<double> GetBgmDuckLevelAsync()
            => (double)await Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        public double BgmDuckLevel
        {
            get => (double)Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.ChannelBgmDuckLevels.ElementAt(ChannelNumber - 1).Value = (FixedPoint8X23)value;
        }

        public double BgmLevel
        {
            get => (double)Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].Value;
            set => Owner.Mib.Mixer[ChannelNumber + 2, ChannelNumber].Value = (Gain)value;
        }
        #endregion

        #region IBgmListenerChannel

        /// <summary>
        /// Last source written by SetBgmSourceAsync or read by GetBgmSourceAsync; setting it
        /// directly sends nothing to the device.
        /// </summary>
        public CobranetAudioSource BgmSource { get; set; }

        /// <summary>
        /// source must not be null, since its Bundle is read first. All nine receive properties are
        /// staged in their Value fields and then sent together in one SnmpMib.SetAsync batch.
        /// </summary>
        public async Task SetBgmSourceAsync(CobranetAudioSource source)
        {         
            var snmpProps = new List<ISnmpProperty>();
            // A null Bundle is sent as 0.
            Owner.Mib.RxTable[ChannelNumber + 1].RxChannel.Value = (Integer32)(source.Bundle ?? 0);
            snmpProps.Add(Owner.Mib.RxTable[ChannelNumber + 1].RxChannel);
            for (int i = 0; i < 8; i++)
            {
                // Only the sub-channel matching source.Channel gets 34 + ChannelNumber and the
                // rest get 0, so channel 2 with Channel 3 writes 36 at index 2. A null Channel or
                // one outside 1 to 8 leaves all eight at 0.
                Owner.Mib.RxSubChannelTable[ChannelNumber + 1, i].RxSubMap.Value = (Integer32)(source.Channel == (i + 1) ? 34 + ChannelNumber : 0);
                snmpProps.Add(Owner.Mib.RxSubChannelTable[ChannelNumber + 1, i].RxSubMap);
            }

            await SnmpMib.SetAsync(Owner.IP, snmpProps, Owner).ConfigureAwait(false);

            // Cached only after the batch set completes, so a failed set leaves the old BgmSource.
            BgmSource = source;
        }

        /// <summary>
        /// Reads the same nine properties as SetBgmSourceAsync in one batch, then rebuilds the
        /// source from their Value fields.
        /// </summary>
        public async Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            var snmpProps = new List<ISnmpProperty>
            {
                    Owner.Mib.RxTable[1 + ChannelNumber].RxChannel,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 0].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 1].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 2].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 3].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 4].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 5].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 6].RxSubMap,
                    Owner.Mib.RxSubChannelTable[1 + ChannelNumber, 7].RxSubMap,
            };
            await SnmpMib.GetAsync(Owner.IP, snmpProps, Owner).ConfigureAwait(false);
            // RxChannel is narrowed through int to ushort for Bundle; Channel stays 0 when no
            // sub-map is set.
            var rv = new CobranetAudioSource()
            {
                Bundle = (ushort)(int)Owner.Mib.RxTable[1 + ChannelNumber].RxChannel.Value,
                Channel = 0
            };

            for (int i = 0; i < 8; i++)
            {
                // The first nonzero sub-map wins, and its value is not compared with 34 +
                // ChannelNumber; maps 0, 0, 36, 0, ... give Channel 3.
                if ((int)Owner.Mib.RxSubChannelTable[1 + ChannelNumber, i].RxSubMap.Value != 0)
                { 
                    rv.Channel = i + 1;
                    break;
                }
            }

            // Refreshes the cache to what the device reported.
            BgmSource = rv;

            return rv;
        }
        #endregion

        #region IEQChannel
        /// <summary>
        /// Explicit implementation with local storage only; no SNMP property is read or written for
        /// it.
        /// </summary>
        double IEQChannel.EqGain { get; set; }

        /// <summary>
        /// Each enumeration fetches this channel's band set from Owner.Mib.EQs at position
        /// ChannelNumber - 1.
        /// </summary>
        public IEnumerable<IEQCurveBand> EQBands => Owner.Mib.EQs.ElementAt(ChannelNumber - 1);

        /// <summary>
        /// Bands are saved one at a time in order; an exception stops the loop, so earlier bands
        /// stay saved and later ones are skipped.
        /// </summary>
        public async Task SaveEQAsync()
        {
            foreach (var band in EQBands)
            {
                await band.SaveAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Mirrors SaveEQAsync with LoadAsync, including stopping at the first band that fails.
        /// </summary>
        public async Task LoadEQAsync()
        {
            foreach (var band in EQBands)
            {
                await band.LoadAsync().ConfigureAwait(false);
            }
        }
        #endregion

        #region IMonitorableChannel

        /// <summary>
        /// Combined delegate of meter subscribers; null means nobody is listening, which remove
        /// uses to end polling.
        /// </summary>
        private System.EventHandler<MeterUpdatedArgs> _meterUpdated;
        /// <summary>
        /// Semaphore returned by StartPolling for the running poll, or null when none runs; changed
        /// only under _lockObject.
        /// </summary>
        private SemaphoreSlim _meterCancelSource;
        /// <summary>
        /// Monitor point selection is accepted and ignored, both here and in the generic interface.
        /// </summary>
        Task IMonitorableChannel.SetMonitorPointAsync(MonitorPoint? point)
            => Task.CompletedTask;

        public event EventHandler<MeterUpdatedArgs> MeterUpdated
        {
            add
            {
                lock (_lockObject)
                {
                    if (_meterCancelSource == null)
                    {
                        // A subscriber starts polling this channel's transmitter meter when none
                        // is running, every 250 and keeps the semaphore that the code uses to end
                        // it. Otherwise it only joins the delegate.
                        var cancelSource = _meterCancelSource = Owner.Mib.TransmitterMeters.ElementAt(ChannelNumber - 1).StartPolling(LevelMeterPoll, 250);
                        // Background watcher: waits until remove releases the semaphore or five
                        // minutes pass, then releases it once itself. It clears the field only if
                        // the field still holds this semaphore, so it never drops a newer poll
                        // started by a later subscriber.
                        _ = Task.Factory.StartNew(async () =>
                        {
                            await cancelSource.WaitAsync(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                            cancelSource.Release();
                            lock (_lockObject)
                            {
                                if (_meterCancelSource == cancelSource)
                                {
                                    _meterCancelSource = null;
                                }
                            }
                        });
                    }

                    _meterUpdated += value;
                }
            }
            remove
            {
                _meterUpdated -= value;

                lock (_lockObject)
                {
                    // Polling is released only when the last handler is gone; clearing the field
                    // lets the next add start a fresh poll, and the watcher then finds a different
                    // value and leaves the field alone.
                    if (_meterUpdated == null && _meterCancelSource != null)
                    {
                        _meterCancelSource.Release();
                        _meterCancelSource = null;
                    }
                }
            }
        }

        private readonly object _lockObject = new object();

        /// <summary>
        /// Polling callback: a failed poll raises no event. Every reading is reported as
        /// MonitorPoint.AmpIn, with the value unboxed to MeterLevel and converted to double;
        /// exceptions from handlers or the conversion are caught so they never reach the poller.
        /// </summary>
        private void LevelMeterPoll(ISnmpProperty property, Exception exception)
        {
            if (exception == null)
            {
                try
                {
                    _meterUpdated?.Invoke(this, new MeterUpdatedArgs(MonitorPoint.AmpIn, (double)(MeterLevel)(object)property.Value));
                }
                catch
                { }
            }
        }

        /// <summary>
        /// point is ignored, so this channel's transmitter meter is read whatever monitor point is
        /// asked for.
        /// </summary>
        public async Task<double> GetMonitorLevelAsync(MonitorPoint point)
            => (double)await Owner.Mib.TransmitterMeters.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        Task IMonitorableChannel<CobranetAudioSource>.SetMonitorPointAsync(MonitorPoint? point)
            => Task.CompletedTask;

        /// <summary>
        /// A non-null Bundle is written to this channel's transmitter first. The sub-maps are
        /// rewritten only when Channel is set or Bundle is 0, so Bundle 5 with a null Channel
        /// changes the bundle alone.
        /// </summary>
        public async Task SourceMonitorAudioAsync(CobranetAudioSource destination)
        {
            if (destination.Bundle != null)
            {
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetBundleAsync(destination.Bundle.Value).ConfigureAwait(false);
            }

            // When Bundle is 0, all eight sub-maps are cleared even if Channel is null.
            var carriesAudio = destination.Bundle == null || destination.Bundle > 0;
            // Eight awaited writes run in order: channel 2 with Bundle 5 and Channel 3 sets
            // sub-map 3 to 2 and the others to 0. A failing write leaves the later sub-maps
            // unchanged.
            if (destination.Channel != null || destination.Bundle == 0)
            {
                // Sub-map n carries this channel only when the bundle is positive or null and n
                // equals the requested channel; every other sub-map is set to 0.
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(1, 
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 1 ? 
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(2,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 2 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(3,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 3 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(4,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 4 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(5,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 5 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(6,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 6 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(7,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 7 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
                await Owner.Transmitters.ElementAt(ChannelNumber - 1).SetSubMapAsync(8,
                    (CobranetAudioTransmittingChannel)(carriesAudio && destination.Channel == 8 ?
                    ChannelNumber : 0)).ConfigureAwait(false);
            }
        }
        #endregion
    }
}
