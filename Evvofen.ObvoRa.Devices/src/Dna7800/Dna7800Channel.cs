/*
 * Exposes one audio channel of a Dna7800 through the monitoring, BGM ducking, ambient,
 * soundmasking and EQ channel interfaces, turning each call into reads and writes of the owner's
 * SNMP MIB properties at indexes derived from ChannelNumber. The async Get and Set methods await
 * device calls. Most synchronous properties instead read or assign local fields or the Value held
 * in those MIB properties, so a value set on a property reaches the device only through the
 * matching Set or Save call. Meter updates come from a poll that starts with the first
 * MeterUpdated subscriber and stops when the last one leaves. StartAmbientPolling runs a separate
 * poll and stops it itself after five minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Types;
using AmbientMode = Evvofen.ObvoRa.Devices.Configuration.AmbientMode;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Dna7800
{
    /// <summary>
    /// Every MIB lookup is keyed off ChannelNumber. Per-channel collections use index ChannelNumber
    /// - 1 through ElementAt, which throws ArgumentOutOfRangeException when that index is outside
    /// the collection. The noise-tone mixer uses row ChannelNumber + 5 and the receive tables use
    /// row ChannelNumber + 3.
    /// </summary>
    public class Dna7800Channel : IMonitorableChannel<CobranetAudioSource>, IDuckableBgmListenerChannel<CobranetAudioSource>, IAmbientChannel, ISoundmaskingChannel, IEQChannel
    {
       
        
        /// <summary>
        /// Instantiates a <see cref="Dna7800Channel"/> from the given <see cref="Dna7800"/> device instance.
        /// </summary>
        /// <param name="owner">The <see cref="Dna7800"/> instance under which this udio channel exists.</param>
        /// <param name="channel">The track number with which to named this channel.</param>
        internal Dna7800Channel(Dna7800 owner, ChannelName channel)
        {
            // The owner supplies the MIB, the address and the transmitters for every call. The
            // channel name fixes both ChannelNumber and which noise sensors the channel reports.
            Owner = owner;
            _channel = channel;
        }

        /// <summary>
        /// Gets the device instance under which this audio channel exists.
        /// </summary>
        public Dna7800 Owner { get; }

        #region ISoundMaskingChannel

        /// <summary>
        /// Routes audio through the owner's first transmitter, writing an optional bundle before
        /// the eight sub-map slots. First throws InvalidOperationException when the owner has no
        /// transmitters.
        /// </summary>
        public async Task SourceMonitorAudioAsync(CobranetAudioSource destination) {
            if (destination.Bundle != null)
                await Owner.Transmitters.First().SetBundleAsync(destination.Bundle.Value).ConfigureAwait(false);

            // Returns before touching the sub-maps when no channel is given, unless the bundle is
            // exactly 0. A null bundle also compares unequal to 0, so a source with neither bundle
            // nor channel changes nothing. Bundle 0 with no channel goes on to clear all eight
            // slots.
            if (destination.Channel == null && destination.Bundle != 0)
                return;
            
            // Each of the eight sub-map slots gets SRC only when the bundle is positive or not
            // given and the slot number equals the requested channel, and NONE otherwise. For
            // example, bundle 100 and channel 3 turn on slot 3 only, while bundle 0 turns off all
            // eight. The writes run one after another, so a failure part way leaves the earlier
            // slots already changed.
            var carriesAudio = destination.Bundle == null || destination.Bundle > 0;
            await Owner.Transmitters.First().SetSubMapAsync(0x01, (carriesAudio && destination.Channel == 0x01) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x02, (carriesAudio && destination.Channel == 0x02) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x03, (carriesAudio && destination.Channel == 0x03) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x04, (carriesAudio && destination.Channel == 0x04) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x05, (carriesAudio && destination.Channel == 0x05) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x06, (carriesAudio && destination.Channel == 0x06) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x07, (carriesAudio && destination.Channel == 0x07) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
            await Owner.Transmitters.First().SetSubMapAsync(0x08, (carriesAudio && destination.Channel == 0x08) ? CobranetAudioTransmittingChannel.SRC : CobranetAudioTransmittingChannel.NONE).ConfigureAwait(false);
        }

        /// <summary>
        /// Enables or disables soundmasking on this channel.
        /// </summary>
        public Task SetSoundmaskingEnabledAsync(bool enabled) {
            // Soundmasking cannot be switched on this device: the request completes at once and is
            // ignored, and both getters report it as enabled.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets whether soundmasking is enabled on this channel.
        /// </summary>
        public Task<bool> GetSoundmaskingEnabledAsync() {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Enables or disables soundmasking on this channel.
        /// </summary>
        public bool SoundmaskingEnabled {
            // Reports enabled whatever was assigned, and the setter discards the value.
            // SaveSoundmaskingAsync therefore always passes true to the no-op
            // SetSoundmaskingEnabledAsync.
            get => true;
            set { }
        }

        /// <summary>
        /// The soundmasking noise level.
        /// </summary>
        public double NoiseLevel { get; set; }

        /// <summary>
        /// The soundmasking equalization curve bands if one is
        /// present on this channel.
        /// </summary>
        public IEnumerable<IEQCurveBand> SoundmaskBands => Owner.Mib.ChannelPinkNoiseFilters.ElementAt(ChannelNumber - 1);

        /// <summary>
        /// Sets the soundmasking noise level.
        /// </summary>
        /// <param name="level">The value to set, in dB.</param>
        public async Task SetSoundmaskingNoiseLevelAsync(double level) {
            // The noise level lives in the noise-tone mixer at row ChannelNumber + 5 and column
            // ChannelNumber, so ChannelNumber 2 uses cell [7, 2]. The level is converted with an
            // explicit Gain cast before writing.
            await Owner.Mib.NoiseToneMixer[ChannelNumber + 5, ChannelNumber].SetAsync((Gain) level).ConfigureAwait(false);
            // NoiseLevel is cached only after the write completes, so a failed write leaves the
            // previous cached level in place.
            NoiseLevel = level;
        }

        /// <summary>
        /// Gets the soundmasking noise level.
        /// </summary>
        /// <returns>The noise level, in dB.</returns>
        public async Task<double> GetSoundmaskingNoiseLevelAsync() {
            // Reads the same mixer cell that the setter writes and stores it in NoiseLevel. This
            // is how LoadSoundmaskingAsync refreshes the level that SaveSoundmaskingAsync later
            // sends back.
            var gain = await Owner.Mib.NoiseToneMixer[ChannelNumber + 5, ChannelNumber].GetAsync().ConfigureAwait(false);
            NoiseLevel = gain;
            return NoiseLevel;
        }

        /// <summary>
        /// Sets the soundmasking noise type.
        /// </summary>
        public NoiseTypes SoundmaskingNoiseType {
            // The noise type is always reported as pink, and assignments are dropped.
            get => NoiseTypes.Pink;
            set { }
        }

        /// <summary>
        /// Sets the soundmasking noise type.
        /// </summary>
        public Task SetSoundmaskingNoiseTypeAsync(NoiseTypes noiseTypeValue) {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets the soundmasking noise type.
        /// </summary>
        /// <returns>The noise type as a <see cref="NoiseTypes"/> value.</returns>
        public Task<NoiseTypes> GetSoundmaskingNoiseTypeAsync() {
            // Returns the fixed Pink value from the property without contacting the device.
            return Task.FromResult(SoundmaskingNoiseType);
        }

        /// <summary>
        /// Loads soundmasking settings from the device.
        /// </summary>
        public async Task LoadSoundmaskingAsync() {
            // The returned values are discarded. Only the noise-level read has a lasting effect,
            // because it updates NoiseLevel; the enable and type calls complete at once without a
            // device call.
            await GetSoundmaskingEnabledAsync().ConfigureAwait(false);
            await GetSoundmaskingNoiseLevelAsync().ConfigureAwait(false);
            await GetSoundmaskingNoiseTypeAsync().ConfigureAwait(false);
            // Bands load one after another in collection order. A band that throws ends the loop
            // and leaves the later bands unloaded.
            foreach (var band in SoundmaskBands)
                await band.LoadAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Saves soundmasking settings to the device.
        /// </summary>
        public async Task SaveSoundmaskingAsync() {
            // Writes back the cached NoiseLevel, so a NoiseLevel assigned directly reaches the
            // device only here or through SetSoundmaskingNoiseLevelAsync. The enable and type
            // steps do nothing.
            await SetSoundmaskingEnabledAsync(SoundmaskingEnabled).ConfigureAwait(false);
            await SetSoundmaskingNoiseLevelAsync(NoiseLevel).ConfigureAwait(false);
            await SetSoundmaskingNoiseTypeAsync(SoundmaskingNoiseType).ConfigureAwait(false);
            // Each band saves in turn and stops at the first one that throws, as loading does.
            foreach (var band in SoundmaskBands)
                await band.SaveAsync().ConfigureAwait(false);
        }

        #endregion

        #region IMonitorableChannel<CobranetAudioSource>
        /// <summary>
        /// Guards the start and the stop of meter polling, so that concurrent first subscribers
        /// start only one poll.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Semaphore returned by SnmpMib.StartPolling for the meter poll. Releasing it ends that
        /// poll, and null means no poll is running.
        /// </summary>
        private SemaphoreSlim _meterCancelSource;
        /// <summary>
        /// Backing delegate for MeterUpdated. It is null when no handler is attached, and that null
        /// is what starts and stops the poll.
        /// </summary>
        private EventHandler<MeterUpdatedArgs> _meterUpdated;

        /// <summary>
        /// Sets the monitoring point.
        /// </summary>
        /// <param name="point">The <see cref="MonitorPoint"/> to listen to.</param>
        public async Task SetMonitorPointAsync(MonitorPoint? point) {
            // Selects which signal the shared monitor meter reads. AmpIn writes ChannelNumber + 4
            // and SpeakerCurrent writes ChannelNumber, so ChannelNumber 1 writes 5 or 1. A null
            // point or any other MonitorPoint leaves the selector untouched.
            if (point.HasValue)
                switch (point.Value) {
                    case MonitorPoint.AmpIn:
                        await Owner.Mib.MonitorAudioOutputSelect.SetAsync((Integer32) (ChannelNumber + 4)).ConfigureAwait(false);
                        break;
                    case MonitorPoint.SpeakerCurrent:
                        await Owner.Mib.MonitorAudioOutputSelect.SetAsync((Integer32) ChannelNumber).ConfigureAwait(false);
                        break;
                }
        }
        /// <summary>
        /// Gets the monitoring level at the given <see cref="MonitorPoint"/>.
        /// </summary>
        /// <param name="point">The <see cref="MonitorPoint"/> to listen to.</param>
        /// <returns>The metering result.</returns>
        public async Task<double> GetMonitorLevelAsync(MonitorPoint point) {
            // Decisions here use the selector's cached Value without reading it from the device. A
            // cached 0 forces a selection first.
            if (Owner.Mib.MonitorAudioOutputSelect.Value == 0)
                await SetMonitorPointAsync(point).ConfigureAwait(false);

            // Re-selects only when the cached selector does not already point at this channel's
            // signal. For ChannelNumber 3 and AmpIn, a cached 7 skips the write while a cached 3
            // triggers it.
            switch (point) {
                case MonitorPoint.AmpIn when Owner.Mib.MonitorAudioOutputSelect.Value != ChannelNumber + 4:
                case MonitorPoint.SpeakerCurrent when Owner.Mib.MonitorAudioOutputSelect.Value != ChannelNumber:
                    await SetMonitorPointAsync(point).ConfigureAwait(false);
                    break;
            }

            // The meter is a single device-wide reading, so its meaning depends on the last
            // selection written to the shared selector, possibly by another channel.
            return await Owner.Mib.MonitorMeter.GetAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The first handler added starts the meter poll. The null check and the start both happen
        /// under _locker, so two first subscribers cannot start two polls.
        /// </summary>
        public event EventHandler<MeterUpdatedArgs> MeterUpdated {
            add {
                lock (_locker) {
                    if (_meterUpdated == null)
                            _meterCancelSource = SnmpMib.StartPolling(Owner.IP, Owner.Mib.MonitorMeter, LevelMeterPoll, Owner);
                    _meterUpdated += value;
                }
            }
            // The handler is removed before the lock is taken. Then, once no handlers remain, the
            // poll semaphore is released and cleared, so the next subscriber starts a fresh poll.
            remove {
                _meterUpdated -= value;
                lock (_locker) {
                    if (_meterUpdated == null && _meterCancelSource != null) {
                        _meterCancelSource.Release();
                        _meterCancelSource = null;
                    }
                }
            }

        }

        /// <summary>
        /// Poll callback for the meter; a failed poll is dropped without raising the event. The
        /// work moves to the thread pool and is not awaited, so a device read or slow handlers do
        /// not hold up the poller.
        /// </summary>
        private void LevelMeterPoll(ISnmpProperty property, Exception exception) {
            if (exception != null) return;

            Task.Run(async () => {
                // Any exception from the selector read or from a handler is swallowed, so it
                // neither ends polling nor reaches the caller.
                try {
                    // Uses the cached selector when it has one and otherwise fetches it. A
                    // selector of 5 or more is reported as AmpIn and anything lower as
                    // SpeakerCurrent. For ChannelNumber 2, AmpIn writes 6 and SpeakerCurrent
                    // writes 2, which fall on either side of that split.
                    var monitorPoint = (int) (Owner.Mib.MonitorAudioOutputSelect.Value ?? await Owner.Mib.MonitorAudioOutputSelect.GetAsync().ConfigureAwait(false));
                    _meterUpdated?.Invoke(this, monitorPoint >= 5 ? new MeterUpdatedArgs(MonitorPoint.AmpIn, (double)(MeterLevel)property.Value) : new MeterUpdatedArgs(MonitorPoint.SpeakerCurrent, (double)(MeterLevel)property.Value));
                }
                catch { }
            }).Forget();
        }

        #endregion

        #region IEQChannel
        /// <summary>
        /// Channel EQ level. May be -16 to +16 dB.
        /// </summary>
        double IEQChannel.EqGain { get; set; }

        /// <summary>
        /// List of <see cref="IEQCurveBand"/> curves.
        /// </summary>
        public IEnumerable<IEQCurveBand> EQBands => Owner.Mib.ChannelEQFilters.ElementAt(ChannelNumber - 1);

        /// <summary>
        /// Saves channel EQ values to the device.
        /// </summary>
        public async Task SaveEQAsync() {
            // Saves the channel's EQ bands, taken from ChannelEQFilters at index ChannelNumber -
            // 1, one at a time in order.
            foreach (var band in EQBands)
                await band.SaveAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Loads channel EQ values from the device.
        /// </summary>
        public async Task LoadEQAsync() {
            // Loads the same bands in order. EqGain is not part of either the load or the save.
            foreach (var band in EQBands)
                await band.LoadAsync().ConfigureAwait(false);
        }

        #endregion

        #region IDuckableBgmListenerChannel
        /// <summary>
        /// Gets or sets the BGM source.
        /// </summary>
        public CobranetAudioSource BgmSource { get; set; }

        /// <summary>
        /// Sets the BGM source.
        /// </summary>
        /// <param name="source">The <see cref="CobranetAudioSource"/> to listen to.</param>
        public async Task SetBgmSourceAsync(CobranetAudioSource source) {
            // The BGM receiver for this channel is row ChannelNumber + 3 of the receive tables.
            // The bundle goes into RxChannel, and a missing bundle is written as 0.
            Owner.Mib.RxTable[ChannelNumber + 3].RxChannel.Value = (Integer32) (source.Bundle ?? 0);
            var properties = new List<ISnmpProperty> {
                Owner.Mib.RxTable[ChannelNumber + 3].RxChannel
            };

            // Each of the eight sub-map slots gets 36 + ChannelNumber when it matches the
            // requested 1-based channel, and 0 otherwise. For ChannelNumber 2 and channel 3, slot
            // index 2 gets 38 and the rest get 0; a null channel clears all eight.
            for (var i = 0; i < 8; i++) {
                Owner.Mib.RxSubChannelTable[ChannelNumber +3, i].RxSubMap.Value = (Integer32) ((source.Channel == (i + 1)) ? 36 + ChannelNumber : 0);
                properties.Add(Owner.Mib.RxSubChannelTable[ChannelNumber +3, i].RxSubMap);
            }

            // All nine values are staged in the cached properties above and sent together in one
            // SnmpMib.SetAsync request. BgmSource is updated only after that call completes.
            await SnmpMib.SetAsync(Owner.IP, properties, Owner, null, null, "private", true).ConfigureAwait(false);
            BgmSource = source;
        }

        /// <summary>
        /// Gets the BGM source.
        /// </summary>
        /// <returns>The <see cref="CobranetAudioSource"/> which is currently being listened to.</returns>
        public async Task<CobranetAudioSource> GetBgmSourceAsync() {
            // Gathers the same nine properties the setter writes, so that they are read in a
            // single request.
            var datas = new List<ISnmpProperty> {
                Owner.Mib.RxTable[ChannelNumber +3].RxChannel
            };
            for (var i = 0; i < 8; i++) datas.Add(Owner.Mib.RxSubChannelTable[ChannelNumber + 3, i].RxSubMap);
            await SnmpMib.GetAsync(Owner.IP, datas, Owner).ConfigureAwait(false);

            // Bundle comes from RxChannel cast to ushort. Channel starts at 0 and stays 0 when no
            // sub-map slot is set.
            var src = new CobranetAudioSource {
                Bundle = (ushort) Owner.Mib.RxTable[ChannelNumber +3].RxChannel.Value,
                Channel = 0
            };

            // The first slot with any nonzero value wins, whatever that value is, and later slots
            // are not checked. A nonzero slot at index 4 gives Channel 5.
            for (var i = 0; i < 8; i++) {
                if (Owner.Mib.RxSubChannelTable[ChannelNumber +3, i].RxSubMap.Value == 0) continue;
                src.Channel = i + 1;
                break;
            }

            // The decoded source is cached in BgmSource as well as returned.
            BgmSource = src;
            return src;
        }

        /// <summary>
        /// Sets the microphone backing track level.
        /// </summary>
        /// <param name="level">The level, in dB, to set.</param>
        public async Task SetChannelLevelAsync(double level) {
            // Channel level is entry ChannelNumber - 1 of Gains. It is cached in ChannelLevel only
            // after the write completes.
            await Owner.Mib.Gains.ElementAt(ChannelNumber - 1).SetAsync((Gain)level).ConfigureAwait(false);
            ChannelLevel = level;
        }

        /// <summary>
        /// Gets the microphone backing track level.
        /// </summary>
        /// <returns>The level, in dB.</returns>
        public async Task<double> GetChannelLevelAsync() {
            // Reads the same gain entry and refreshes ChannelLevel with it.
            var level = await Owner.Mib.Gains.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            ChannelLevel = level;
            return ChannelLevel;
        }

        /// <summary>Gets or sets the audio track level, in dB.</summary>
        public double ChannelLevel { get; set; }

        /// <summary>
        /// Sets the BGM level.
        /// </summary>
        /// <param name="level">The level to set.</param>
        public Task SetBgmLevelAsync(double level) {
            // Unlike the channel level, the BGM level and the duck level are not cached in fields
            // here. The setters return the device write task directly.
            return Owner.Mib.BgmGains.ElementAt(ChannelNumber - 1).SetAsync((Gain)level);
        }

        /// <summary>
        /// Gets the BGM level.
        /// </summary>
        /// <returns>The level.</returns>
        public async Task<double> GetBgmLevelAsync() {
            return await Owner.Mib.BgmGains.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Sets the BGM duck level.
        /// </summary>
        /// <param name="level">The level to set.</param>
        public Task SetBgmDuckLevelAsync(double level) {
            // The duck level is converted to FixedPoint8X23, while the BGM level uses Gain. The
            // two are separate per-channel entries.
            return Owner.Mib.DuckLevels.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint8X23)level);
        }

        /// <summary>
        /// Gets the BGM duck level.
        /// </summary>
        /// <returns>The level.</returns>
        public async Task<double> GetBgmDuckLevelAsync() {
            return await Owner.Mib.DuckLevels.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Reads or assigns only the cached Value of the BGM gain entry, with no device call.
        /// SetBgmLevelAsync and GetBgmLevelAsync are what reach the device.
        /// </summary>
        public double BgmLevel {
            get => Owner.Mib.BgmGains.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.BgmGains.ElementAt(ChannelNumber - 1).Value = (Gain) value;
        }

        /// <summary>
        /// Same cached-only access for the duck level, through the FixedPoint8X23 conversion.
        /// </summary>
        public double BgmDuckLevel {
            get => Owner.Mib.DuckLevels.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.DuckLevels.ElementAt(ChannelNumber - 1).Value = (FixedPoint8X23) value;
        }

        #endregion

        #region IAmbientChannel

        /// <summary>
        /// Each named channel reports two local sensors with fixed ids: 1 and 2 for Channel1A, 3
        /// and 4 for Channel1B, 5 and 6 for Channel2A, 7 and 8 for Channel2B. A new list is built
        /// on every read, any other channel name yields an empty list, and assignments are
        /// discarded.
        /// </summary>
        public List<IAmbientSensorDescriptor> NoiseSensorDescriptors {
            get {
                switch (_channel) {
                    case ChannelName.Channel1A:
                        return new List<IAmbientSensorDescriptor>()
                        {
                            new LocalAmbientSensor() { SensorId = 1 },
                            new LocalAmbientSensor() { SensorId = 2 }
                        };
                    case ChannelName.Channel1B:
                        return new List<IAmbientSensorDescriptor>()
                        {
                            new LocalAmbientSensor() { SensorId = 3 },
                            new LocalAmbientSensor() { SensorId = 4 }
                        };
                    case ChannelName.Channel2A:
                        return new List<IAmbientSensorDescriptor>()
                        {
                            new LocalAmbientSensor() { SensorId = 5 },
                            new LocalAmbientSensor() { SensorId = 6 }
                        };
                    case ChannelName.Channel2B:
                        return new List<IAmbientSensorDescriptor>()
                        {
                            new LocalAmbientSensor() { SensorId = 7 },
                            new LocalAmbientSensor() { SensorId = 8 }
                        };
                    default:
                        return new List<IAmbientSensorDescriptor>();
                }
            }
            set { }
        }

        /// <summary>
        /// This and the following ambient properties read or assign only the cached Value of the
        /// per-channel MIB entry at ChannelNumber - 1, converting through FixedPoint16X16. The
        /// matching Set and Get async methods further down do the device I/O.
        /// </summary>
        byte IAmbientChannel.SensorThreshold
        {
            get => (byte)Owner.Mib.AmbientRemoteThresholds.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.AmbientRemoteThresholds.ElementAt(ChannelNumber - 1).Value = (FixedPoint16X16)value;
        }

        double IAmbientChannel.ScalingConstant
        {
            get => Owner.Mib.AmbientScalingConstants.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.AmbientScalingConstants.ElementAt(ChannelNumber - 1).Value = (FixedPoint16X16)value;
        }

        ushort IAmbientChannel.AttackSeconds
        {
            get => (ushort)Owner.Mib.AttackTimeConstants.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.AttackTimeConstants.ElementAt(ChannelNumber - 1).Value = (FixedPoint16X16)value;
        }

        ushort IAmbientChannel.ReleaseSeconds
        {
            get => (ushort)Owner.Mib.AmbientReleaseTimeConstants.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.AmbientReleaseTimeConstants.ElementAt(ChannelNumber - 1).Value = (FixedPoint16X16)value;
        }

        byte IAmbientChannel.CalibrationConstant
        {
            get => (byte)Owner.Mib.AmbientFeedbackConstants.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.AmbientFeedbackConstants.ElementAt(ChannelNumber - 1).Value = (FixedPoint16X16)value;
        }

        /// <summary>
        /// SlaveZoneID and ProcessingMode share the AmbientAnalysisModes entry. The getter maps the
        /// four slave modes to zone ids 1 to 4 and every other mode to 0.
        /// </summary>
        uint IAmbientChannel.SlaveZoneID
        {
            get
            {
                var val = (AmbientProcessingMode)(int)Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value;
                switch (val)
                {
                    case AmbientProcessingMode.SlaveCh1: return 1u;
                    case AmbientProcessingMode.SlaveCh2: return 2u;
                    case AmbientProcessingMode.SlaveCh3: return 3u;
                    case AmbientProcessingMode.SlaveCh4: return 4u;
                    default: return 0u;
                }
            }
            // Only ids 1 to 4 change the cached mode. An id of 0 or above 4 leaves it as it was,
            // so this setter cannot take a channel out of slave mode.
            set
            {
                switch (value)
                {
                    case 1: Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value = (Integer32)(int)AmbientProcessingMode.SlaveCh1; break;
                    case 2: Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value = (Integer32)(int)AmbientProcessingMode.SlaveCh2; break;
                    case 3: Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value = (Integer32)(int)AmbientProcessingMode.SlaveCh3; break;
                    case 4: Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value = (Integer32)(int)AmbientProcessingMode.SlaveCh4; break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Auto and Calibration both read as Automatic, and Fixed reads as Fixed. Every other mode,
        /// including the slave modes, reads as Slaved.
        /// </summary>
        AmbientMode IAmbientChannel.ProcessingMode
        {
            get
            {
                var val = (AmbientProcessingMode)(int)Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value;
                switch (val)
                {
                    case AmbientProcessingMode.Auto:
                        return AmbientMode.Automatic;
                    case AmbientProcessingMode.Fixed:
                        return AmbientMode.Fixed;
                    case AmbientProcessingMode.Calibration:
                        return AmbientMode.Automatic;
                    default:
                        return AmbientMode.Slaved;
                }
            }
            // Only Automatic and Fixed are written. Slaved leaves the cached mode unchanged; a
            // slave mode is set through SlaveZoneID instead.
            set
            {
                switch (value)
                {
                    case AmbientMode.Automatic: Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value = (Integer32)(int)AmbientProcessingMode.Auto; break;
                    case AmbientMode.Fixed: Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value = (Integer32)(int)AmbientProcessingMode.Fixed; break;
                    default: break;
                }
            }
        }

        double IAmbientChannel.LimitGainRange
        {
            get => Owner.Mib.AmbientMaxGains.ElementAt(ChannelNumber - 1).Value;
            set => Owner.Mib.AmbientMaxGains.ElementAt(ChannelNumber - 1).Value = (FixedPoint16X16)value;
        }

        /// <summary>
        /// Local calibration flag that the property reads and writes directly. Only the async
        /// methods below match it to the device mode.
        /// </summary>
        bool _calibrateEnabled = false;
        bool IAmbientChannel.CalibrateEnabled
        {
            get => _calibrateEnabled;
            set => _calibrateEnabled = value;
        }

        /// <summary>
        /// Reads the analysis mode from the device, treats raw value 2 as calibration on, and
        /// caches that result in _calibrateEnabled.
        /// </summary>
        async Task<bool> IAmbientChannel.GetCalibrateEnabledAsync()
        {
            var mode = await Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            _calibrateEnabled = mode == 2;
            return _calibrateEnabled;
        }

        /// <summary>
        /// Enabling writes mode 2 directly. Disabling first reads the device and switches to
        /// Automatic only if the mode is still 2, so a channel already in Fixed or a slave mode
        /// keeps that mode.
        /// </summary>
        async Task IAmbientChannel.SetCalibrateEnabledAsync(bool enable)
        {
            _calibrateEnabled = enable;

            if (_calibrateEnabled)
                await Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).SetAsync((Integer32)2).ConfigureAwait(false);
            else
            {
                var mode = await Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
                if (mode == 2)
                    await ((IAmbientChannel)this).SetProcessingModeAsync(AmbientMode.Automatic).ConfigureAwait(false);
            }            
        }

        // Confusingly, the Biamp device has two signals that  could map to "sensor level".
        // One works kind of like the DSM2's IAmbientSensorHistory instance property, "current sensor history" (updates only once every five seconds according to product specification), 
        // and one will update at a higher rate.That one is "AmbientCalculations.combinedAmbientRemoteReadings". That one is valid for Fixed and AutomaticSlave modes.
        async Task<double> IAmbientChannel.GetCombinedRemoteLevelAsync()
              => await Owner.Mib.CombinedAmbientRemoteReadings.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        /// <summary>
        /// Program level and overall level are single device reads of the per-channel ProgramLevels
        /// and FinalMeterLevels entries, with nothing cached here.
        /// </summary>
        async Task<double> IAmbientChannel.GetProgramLevelAsync()
            => await Owner.Mib.ProgramLevels.ElementAt(ChannelNumber- 1).GetAsync().ConfigureAwait(false);

        async Task<double> IAmbientChannel.GetOverallLevelAsync()
            => await Owner.Mib.FinalMeterLevels.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        /// <summary>
        /// Begins polling an Ambient DSP for ambient data at the maximum update rate (every 250ms)
        /// Note that the host must release the returned semaphore when they want to end the polling process.
        /// </summary>
        /// <param name="callback">The callback to invoke on each successful SNMP response.</param>
        /// <returns>A SemaphoreSlim(0, 1) which can be released to cancel polling for this Dsp.</returns>
        public SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback)
        {
            // Polls six per-channel values together: filtered gain, combined remote reading, final
            // meter level, program level, feedback constant and analysis mode.
            var properties = new List<ISnmpProperty>() {
                Owner.Mib.AmbientFilteredGains.ElementAt(ChannelNumber - 1),
                Owner.Mib.CombinedAmbientRemoteReadings.ElementAt(ChannelNumber- 1),
                Owner.Mib.FinalMeterLevels.ElementAt(ChannelNumber -1),
                Owner.Mib.ProgramLevels.ElementAt(ChannelNumber- 1),
                Owner.Mib.AmbientFeedbackConstants.ElementAt(ChannelNumber - 1),
                Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1)
            };

            // On a successful poll the result is built from the Values held in those MIB
            // properties. The sensor level is cast straight to int, while the other levels go
            // through Math.Round: 12.6 becomes 13, and 12.5 becomes 12 under the default
            // round-to-even rule. A null property list counts as failure, and its exception is
            // logged instead of reaching the callback.
            Action<IEnumerable<ISnmpProperty>, Exception> callbackP = (p, e) =>
            {
                if (p != null)
                {
                    // The address is passed as a string, or as null when the owner has no IP.
                    var ambientResult = new AmbientResult(Owner.IP?.ToString(), ChannelNumber)
                    {
                        SensorLevel = (int)(Owner.Mib.CombinedAmbientRemoteReadings.ElementAt(ChannelNumber - 1).Value),
                        ProgramLevel = (int)Math.Round((double)Owner.Mib.ProgramLevels.ElementAt(ChannelNumber - 1).Value),
                        AmbientLevel = (int)Math.Round((double)Owner.Mib.AmbientFilteredGains.ElementAt(ChannelNumber - 1).Value),
                        ChannelLevel = (int)Math.Round((double)Owner.Mib.FinalMeterLevels.ElementAt(ChannelNumber - 1).Value),
                        FeedbackConstant = (int)Math.Round((double)Owner.Mib.AmbientFeedbackConstants.ElementAt(ChannelNumber - 1).Value),
                        AmbientProcessingMode = (AmbientProcessingMode)(int)Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value
                    };
                    callback.Invoke(ambientResult);
                }
                else
                {
                    Logger.Exception(e);
                }
            };

            // The semaphore from StartPolling is both the cancel handle returned to the caller and
            // the one the timer below releases.
            var cts = SnmpMib.StartPolling(Owner.IP, properties, callbackP, Owner);

            // A fire-and-forget timer releases the semaphore after five minutes, so polling ends
            // then even if the caller never releases it.
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                cts.Release();
            }).Forget();

            return cts;
        }
        /// <summary>
        /// Reads this channel's calculated ambient gain straight from the device.
        /// </summary>
        async Task<double> IAmbientChannel.GetCurrentGainAsync()
              => (double)await Owner.Mib.AmbientCalculatedGains.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        #region Ambient parameter accessors

        /// <summary>
        /// Sensor descriptors are fixed by the channel name. Setting them does nothing, and reading
        /// returns the list built by NoiseSensorDescriptors.
        /// </summary>
        Task IAmbientChannel.SetNoiseSensorDeviceDescriptorAsync(List<IAmbientSensorDescriptor> sensors)
            => Task.CompletedTask;
        Task<List<IAmbientSensorDescriptor>> IAmbientChannel.GetNoiseSensorDeviceDescriptorAsync()
            => Task.FromResult(NoiseSensorDescriptors);

        /// <summary>
        /// Maps the mode into the cached analysis-mode Value through the ProcessingMode setter,
        /// then writes that cached Value to the device. Because Slaved changes nothing, asking for
        /// Slaved writes back whatever mode was cached.
        /// </summary>
        Task IAmbientChannel.SetProcessingModeAsync(AmbientMode mode)
        {
            ((IAmbientChannel)this).ProcessingMode = mode;
            return Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).SetAsync(Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value);
        }
        /// <summary>
        /// Refreshes the analysis mode from the device, then answers through the ProcessingMode
        /// getter. That getter maps the property's Value, not the awaited result.
        /// </summary>
        async Task<AmbientMode> IAmbientChannel.GetProcessingModeAsync()
        {
            await Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            return ((IAmbientChannel)this).ProcessingMode;
        }

        /// <summary>
        /// Follows the pattern of SetProcessingModeAsync. An id outside 1 to 4 leaves the cached
        /// mode alone, and that unchanged mode is written back.
        /// </summary>
        Task IAmbientChannel.SetSlaveZoneIDAsync(uint slaveZoneId)
        {
            ((IAmbientChannel)this).SlaveZoneID = slaveZoneId;
            return Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).SetAsync(Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).Value);
        }
        /// <summary>
        /// Refreshes the mode and maps it through the SlaveZoneID getter, so any mode that is not a
        /// slave mode yields 0.
        /// </summary>
        async Task<uint> IAmbientChannel.GetSlaveZoneIDAsync()
        {
            await Owner.Mib.AmbientAnalysisModes.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
            return ((IAmbientChannel)this).SlaveZoneID;
        }

        /// <summary>
        /// Each remaining accessor writes or reads one per-channel ambient entry directly. Values
        /// are converted to FixedPoint16X16 when written and cast back to double, byte or ushort
        /// when read.
        /// </summary>
        Task IAmbientChannel.SetScalingConstantAsync(double scalingConstant)
            => Owner.Mib.AmbientScalingConstants.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint16X16)scalingConstant);
        async Task<double> IAmbientChannel.GetScalingConstantAsync()
            => await Owner.Mib.AmbientScalingConstants.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        Task IAmbientChannel.SetCalibrationConstantAsync(byte calibrationConstant)
            => Owner.Mib.AmbientFeedbackConstants.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint16X16)calibrationConstant);
        async Task<byte> IAmbientChannel.GetCalibrationConstantAsync()
            => (byte)await Owner.Mib.AmbientFeedbackConstants.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        Task IAmbientChannel.SetAttackSecondsAsync(ushort attackSeconds)
            => Owner.Mib.AttackTimeConstants.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint16X16)attackSeconds);
        async Task<ushort> IAmbientChannel.GetAttackSecondsAsync()
            => (ushort)await Owner.Mib.AttackTimeConstants.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        Task IAmbientChannel.SetReleaseSecondsAsync(ushort releaseSeconds)
            => Owner.Mib.AmbientReleaseTimeConstants.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint16X16)releaseSeconds);
        async Task<ushort> IAmbientChannel.GetReleaseSecondsAsync()
            => (ushort)await Owner.Mib.AmbientReleaseTimeConstants.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        Task IAmbientChannel.SetSensorThresholdAsync(byte sensorThreshold)
            => Owner.Mib.AmbientRemoteThresholds.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint16X16)sensorThreshold);
        async Task<byte> IAmbientChannel.GetSensorThresholdAsync()
            => (byte)await Owner.Mib.AmbientRemoteThresholds.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        Task IAmbientChannel.SetLimitGainRangeAsync(double limitGainRange)
            => Owner.Mib.AmbientMaxGains.ElementAt(ChannelNumber - 1).SetAsync((FixedPoint16X16)limitGainRange);
        async Task<double> IAmbientChannel.GetLimitGainRangeAsync()
            => await Owner.Mib.AmbientMaxGains.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
        
        #endregion
        #endregion

        /// <summary>
        /// Gets or sets the indexical identifier of this track.
        /// </summary>
        public int ChannelNumber {
            // ChannelNumber is the numeric value of the ChannelName enum. Setting it changes every
            // MIB index this channel uses and the noise sensors it reports.
            get => (int)_channel;
            set => _channel = (ChannelName)value;
        }

        /// <summary>
        /// Backing field shared by ChannelNumber and NoiseSensorDescriptors.
        /// </summary>
        private ChannelName _channel;

        /// <summary>
        /// Writes the upper bound of the first test for this channel, converted to Threshold. The
        /// other three setters follow the same pattern for the bottom bound and for the second
        /// test.
        /// </summary>
        public Task SetUpperTest1ThresholdAsync(double threshold)
            => Owner.Mib.UpperTest1Thresholds.ElementAt(ChannelNumber - 1).Threshold.SetAsync((Threshold)threshold);

        public Task SetBottomTest1ThresholdAsync(double threshold)
            => Owner.Mib.BottomTest1Thresholds.ElementAt(ChannelNumber - 1).Threshold.SetAsync((Threshold)threshold);

        public Task SetUpperTest2ThresholdAsync(double threshold)
            => Owner.Mib.UpperTest2Thresholds.ElementAt(ChannelNumber - 1).Threshold.SetAsync((Threshold)threshold);

        public Task SetBottomTest2ThresholdAsync(double threshold)
            => Owner.Mib.BottomTest2Thresholds.ElementAt(ChannelNumber - 1).Threshold.SetAsync((Threshold)threshold);

        /// <summary>
        /// Reads the thresholds back from the same per-channel entries the setters write.
        /// </summary>
        public async Task<double> GetUpperTest1ThresholdAsync()
            => await Owner.Mib.UpperTest1Thresholds.ElementAt(ChannelNumber - 1).Threshold.GetAsync().ConfigureAwait(false);

        public async Task<double> GetBottomTest1ThresholdAsync()
            => await Owner.Mib.BottomTest1Thresholds.ElementAt(ChannelNumber - 1).Threshold.GetAsync().ConfigureAwait(false);

        public async Task<double> GetUpperTest2ThresholdAsync()
            => await Owner.Mib.UpperTest2Thresholds.ElementAt(ChannelNumber - 1).Threshold.GetAsync().ConfigureAwait(false);

        public async Task<double> GetBottomTest2ThresholdAsync()
            => await Owner.Mib.BottomTest2Thresholds.ElementAt(ChannelNumber - 1).Threshold.GetAsync().ConfigureAwait(false);

        /// <summary>
        /// Audible and inaudible test results are plain per-channel device reads, with no caching.
        /// </summary>
        public async Task<double> GetAudibleTestResultsAsync()
            => await Owner.Mib.AudibleTestResults.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);

        public async Task<double> GetInaudibleTestResultsAsync()
            => await Owner.Mib.InaudibleTestResults.ElementAt(ChannelNumber - 1).GetAsync().ConfigureAwait(false);
    }
}
