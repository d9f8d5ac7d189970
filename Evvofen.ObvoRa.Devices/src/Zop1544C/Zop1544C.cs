/*
 * Controls a four-output audio unit over SNMP through its Mib. It exposes twelve input channels
 * (logic 1–4, supervised logic 5–8, auxiliary 1–4) and four output channels as nested classes;
 * each keeps the owning device and indexes MIB tables with its one-based number minus one. Most
 * Get methods read the unit and refresh a cached property, and most Set methods update that cache
 * only after the write completes. A single Cobranet subunit created in the constructor handles
 * network audio routing, persistence and DHCP. Network setters compare new values with the unit's
 * current ones and raise OnRebootRequired on a change, while logic input events arrive through the
 * shared service talker that the constructor subscribes to and Dispose unhooks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.Garrinor.Messages.Objects;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports;
using Evvofen.Garrinor.Messages.Objects.Reporter;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Dna7800;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.Zop1544C
{
    public partial class Zop1544C : SnmpDevice<Zop1544CMib> , IHasAudioOutputs<Zop1544C.IZop1544COutputChannel>,
    IHasOutputs<Zop1544C.IZop1544COutputChannel>,
    IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>, IInputDevice<IAuxInputChannel>,
    IDisposable, ILocatable, IFactoryResettable, ICobranetDevice, ISnmpDevice, IDhcpEnabled, IRequiresMakePermanent,
    IContainsSubunits<ICobranetDevice>, IContainsSubunits, IRequiresInitialization
    {
        /// <summary>
        /// Address in use before the first SetIPAsync since a reset. It stays set until a reset or a direct IP
        /// assignment, so SNMP traffic keeps reaching the unit until it restarts on the new
        /// address.
        /// </summary>
        private IPAddress _cachedIpUntilReset;

        /// <summary>
        /// Plain logic input whose InputNumber also serves the supervised subclass (1 to 8). It
        /// indexes LogicInputStatuses at InputNumber − 1, so input 1 reads element 0.
        /// </summary>
        private class Zop1544CLogicInputChannel : ILogicInputChannel
        {
            /// <summary>
            /// Back-reference used for every MIB access and for the device-wide event; protected so
            /// the supervised subclass can reach the control section as well.
            /// </summary>
            protected readonly Zop1544C Owner;

            public Zop1544CLogicInputChannel(Zop1544C owner, int inputNumber)
            {
                Owner = owner;
                InputNumber = inputNumber;
            }

            public int InputNumber { get; }

            /// <summary>
            /// Forwards to the device-level event instead of keeping its own list. A handler
            /// attached through any one input therefore receives button reports for every input and
            /// must check the input number carried in the event arguments.
            /// </summary>
            public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
            {
                add { Owner.LogicInputStateChanged += value; }
                remove { Owner.LogicInputStateChanged -= value; }
            }

            /// <summary>
            /// Cached pressed state. The device's report handler writes it when a button-activity
            /// report names this input, and the supervised override also sets it on each successful
            /// read.
            /// </summary>
            public bool State { get; set; }

            /// <summary>
            /// A raw status of 2 counts as active and every other value as inactive. This version
            /// returns the result without updating State.
            /// </summary>
            public virtual async Task<bool> GetLogicInputStateAsync()
            {
                return await Owner.Mib.StatusSection.LogicInputStatuses[InputNumber - 1].GetAsync().ConfigureAwait(false) == 2;
            }
        }

        /// <summary>
        /// Inputs 5 to 8. Supervision flags live in a four-entry table indexed InputNumber − 5, so
        /// input 5 uses entry 0 and input 8 uses entry 3.
        /// </summary>
        private sealed class Zop1544CSupervisedLogicInputChannel : Zop1544CLogicInputChannel, ISupervisedLogicInputChannel
        {
            public Zop1544CSupervisedLogicInputChannel(Zop1544C owner, int inputNumber) : base(owner, inputNumber)
            { }

            public bool IsSupervised { get; set; }

            /// <summary>
            /// Only a raw value of 1 means supervised; the result is cached in IsSupervised as part
            /// of the return expression.
            /// </summary>
            public async Task<bool> GetIsSupervisedAsync()
            {
                return IsSupervised =
                    await Owner.Mib.ControlSection.SupervisedInputs[InputNumber - 5].GetAsync().ConfigureAwait(false) ==
                    1;
            }

            /// <summary>
            /// Status codes: 1 throws as shorted, 2 throws as open, 3 is active, and any other
            /// value is inactive. State is updated only when no exception is thrown, so a shorted
            /// or open input keeps its previous cached state.
            /// </summary>
            public override async Task<bool> GetLogicInputStateAsync()
            {
                var val = await Owner.Mib.StatusSection.LogicInputStatuses[InputNumber - 1].GetAsync().ConfigureAwait(false);
                if (val == 1)
                    throw new Exception(string.Format("Logic Input {0} Shorted", InputNumber));
                if (val == 2)
                    throw new Exception(string.Format("Logic Input {0} Open", InputNumber));
                return State = val == 3;
            }

            /// <summary>
            /// Writes 1 or 0 and caches the flag afterwards; if the write throws, IsSupervised
            /// keeps its old value.
            /// </summary>
            public async Task SetIsSupervisedAsync(bool isSupervised)
            {
                await Owner.Mib.ControlSection.SupervisedInputs[InputNumber - 5].SetAsync(isSupervised ? 1 : 0).ConfigureAwait(false);
                IsSupervised = isSupervised;
            }
        }

        /// <summary>
        /// Auxiliary audio inputs 1 to 4 whose gain lives in InputConditioningSection at
        /// InputNumber − 1. Their numbers overlap logic inputs 1 to 4, so lookups must go through
        /// the typed indexers, which filter by channel type first.
        /// </summary>
        private sealed class Zop1544CAuxInputChannel : IAuxInputChannel
        {
            public Zop1544CAuxInputChannel(Zop1544C owner, int inputNumber)
            {
                Owner = owner;
                InputNumber = inputNumber;
            }

            private Zop1544C Owner { get; }

            public int InputNumber { get; }

            public double AuxLevel { get; private set; }

            /// <summary>
            /// The level is truncated toward zero before the write (−6.7 becomes −6), but AuxLevel
            /// keeps the unrounded request. The cache can therefore differ from the unit until the
            /// next GetAuxLevelAsync.
            /// </summary>
            public async Task SetAuxLevelAsync(double level)
            {
                await Owner.Mib.DspSection.InputConditioningSection[InputNumber - 1].Gain.SetAsync((int)level).ConfigureAwait(false);
                AuxLevel = level;
            }

            /// <summary>
            /// Reads the integer gain and replaces the cached level with it.
            /// </summary>
            public async Task<double> GetAuxLevelAsync()
            {
                int level = await Owner.Mib.DspSection.InputConditioningSection[InputNumber - 1].Gain.GetAsync().ConfigureAwait(false);
                return AuxLevel = level;
            }
        }

        /// <summary>
        /// One of the four outputs (ChannelNumber 1 to 4). Every per-channel MIB table is indexed
        /// ChannelNumber − 1, and network BGM uses the Cobranet receiver at the same index. The
        /// monitor selector, BGM duck level and shared BgmLevel are single values for the whole
        /// unit.
        /// </summary>
        private sealed class Zop1544COutputChannel : IBgmListenerChannel<IInputChannel>, IBgmListenerChannel, IAudioOutputChannel, IOutputChannel,
            IBgmListenerChannel<IAuxInputChannel>, IBgmListenerChannel<CobranetAudioSource>, IZop1544COutputChannel, IAmbientChannel,
            IDuckableBgmListenerChannel, IEQChannel, IMonitorableChannel, IMonitorableChannel<CobranetAudioSource>, IPagingChannel,
            IEmergencyChannel, IDelayableChannel
        {
            /// <summary>
            /// Holds the source from the last successful SetBgmSourceAsync. The IInputChannel
            /// getter below returns what the unit reports and does not update this property.
            /// </summary>
            public IInputChannel BgmSource { get; set; }

            public async Task<IInputChannel> GetBgmSourceAsync()
            {
                int source = await Owner.Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[ChannelNumber - 1].GetAsync();
                // Mix values 5 to 8 map to input numbers 1 to 4 (5 gives input 1). Any other value
                // yields null.
                return source >= 5 && source < 9 ? ((IInputDevice<IInputChannel>)Owner)?[source - 4] : null;
            }

            public async Task SetBgmSourceAsync(IInputChannel source)
            {
                // Only input numbers 0 to 4 are accepted. A null source passes this check because
                // both null-conditional comparisons are false.
                if (source?.InputNumber < 0 || source?.InputNumber > 4) throw new ArgumentOutOfRangeException(nameof(source));
                // A null source or input 0 writes mix 0, which the getter reads back as null.
                // Otherwise the input number is offset by four: input 2 writes mix 6, inside the
                // 5-to-8 range the getter decodes.
                if (source == null || source.InputNumber == 0)
                    await Owner.Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[ChannelNumber - 1].SetAsync(0);
                else
                    await Owner.Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[ChannelNumber - 1].SetAsync(source.InputNumber + 4);
                BgmSource = source;
            }

            /// <summary>
            /// The auxiliary-typed view shares the same backing BgmSource. Reading it yields null
            /// when the stored source is not an auxiliary input.
            /// </summary>
            IAuxInputChannel IBgmListenerChannel<IAuxInputChannel>.BgmSource { get => this.BgmSource as IAuxInputChannel; set => this.BgmSource = value; }
            /// <summary>
            /// Delegates to the IInputChannel overload, so the same 0-to-4 range check and +4 mix
            /// offset apply.
            /// </summary>
            public Task SetBgmSourceAsync(IAuxInputChannel source) { return (this as IBgmListenerChannel<IInputChannel>).SetBgmSourceAsync(source); }
            /// <summary>
            /// Decodes through the untyped getter and keeps the result only if it is an auxiliary
            /// input; any other match yields null.
            /// </summary>
            async Task<IAuxInputChannel> IBgmListenerChannel<IAuxInputChannel>.GetBgmSourceAsync() { return await this.GetBgmSourceAsync() as IAuxInputChannel; }

            /// <summary>
            /// Cached network source, kept separately from the analog BgmSource.
            /// </summary>
            CobranetAudioSource IBgmListenerChannel<CobranetAudioSource>.BgmSource { get; set; }

            /// <summary>
            /// Routes network audio. The BGM mix is set to the channel's own number (channel 3
            /// writes 3), which the getter below treats as the sign of a network source, and the
            /// receiver at the same index is then tuned.
            /// </summary>
            public async Task SetBgmSourceAsync(CobranetAudioSource source)
            {
                // Receivers are copied into an array on every call. The receiver at ChannelNumber
                // − 1 serves this channel.
                var rx = Owner.Cobranet.Receivers.ToArray()[ChannelNumber - 1];
                await Owner.Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[ChannelNumber - 1].SetAsync(ChannelNumber);
                // A subscription needs both bundle and channel. If either is missing, the
                // receiver's bundle is set to 0 while the mix still points at this channel's
                // network slot.
                if (source.Bundle.HasValue && source.Channel.HasValue)
                {
                    await rx.SetBundleAsync(source.Bundle.Value);
                    // The receiving sub-channel value is 32 plus the channel number. For output 2
                    // the chosen network channel is mapped to value 34, which the getter converts
                    // back by subtracting 32.
                    var subCh = (CobranetAudioReceivingChannel)(32 + ChannelNumber);
                    await rx.SetSubMapAsync(source.Channel.Value, subCh);
                }
                else
                {
                    await rx.SetBundleAsync(0);
                }
                (this as IBgmListenerChannel<CobranetAudioSource>).BgmSource = source;
            }

            /// <summary>
            /// A network source is reported only when the mix equals the channel number. Otherwise
            /// the cache is reset to the default source and that default is returned.
            /// </summary>
            async Task<CobranetAudioSource> IBgmListenerChannel<CobranetAudioSource>.GetBgmSourceAsync()
            {
                if (await Owner.Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[ChannelNumber - 1].GetAsync() ==
                    ChannelNumber)
                {
                    var rx = Owner.Cobranet.Receivers.ToArray()[ChannelNumber - 1];
                    int bundle = await rx.GetBundleAsync();
                    // Reads sub-map entry 1 and subtracts 32: a stored value of 34 yields Channel
                    // 2.
                    var subCh = await rx.GetSubMapAsync(1);
                    return ((IBgmListenerChannel<CobranetAudioSource>)this).BgmSource = new CobranetAudioSource
                    { Bundle = bundle, Channel = (int)subCh - 32 };
                }
                return ((IBgmListenerChannel<CobranetAudioSource>)this).BgmSource = default(CobranetAudioSource);
            }

            /// <summary>
            /// Built lazily by EQBands: nine parametric bands followed by high-pass and low-pass,
            /// eleven in all.
            /// </summary>
            private readonly List<IEQCurveBand> _eqBands = new List<IEQCurveBand>();
            /// <summary>
            /// Lets only one SaveEQAsync run at a time on this channel, so two saves cannot
            /// interleave their mute and restore steps.
            /// </summary>
            private readonly AsyncSemaphore _eqLocker = new AsyncSemaphore(1);

            internal Zop1544COutputChannel(Zop1544C owner, int channelNumber)
            {
                Owner = owner;
                ChannelNumber = channelNumber;
            }

            private Zop1544C Owner { get; }

            public int ChannelNumber { get; }

            /// <summary>
            /// Cached base gain. SaveEQAsync reads the live value instead of relying on this cache.
            /// </summary>
            public double ChannelLevel { get; set; }

            /// <summary>
            /// The unit stores base gain as an integer. This read also refreshes ChannelLevel.
            /// </summary>
            public async Task<double> GetChannelLevelAsync()
            {
                int level = await Owner.Mib.DspSection.DspChannels[
                    ChannelNumber - 1].BaseGain.GetAsync().ConfigureAwait(false);

                return ChannelLevel = level;
            }

            /// <summary>
            /// Truncates toward zero for the unit but caches the requested double.
            /// SetChannelLevelAsync(−3.5) writes −3 and leaves ChannelLevel at −3.5.
            /// </summary>
            public async Task SetChannelLevelAsync(double level)
            {
                await
                    Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].BaseGain.SetAsync((int)level).ConfigureAwait(false);
                ChannelLevel = level;
            }

            /// <summary>
            /// Ambient-processing caches, each refreshed by its Get method and set by its Set
            /// method after a successful write. ProcessingMode and SlaveZoneID together decide what
            /// SetProcessingModeAsync and SetCalibrateEnabledAsync write.
            /// </summary>
            public bool CalibrateEnabled { get; set; }
            public AmbientMode ProcessingMode { get; set; }
            public List<IAmbientSensorDescriptor> NoiseSensorDescriptors { get; set; }
            public uint SlaveZoneID { get; set; }
            public double ScalingConstant { get; set; }
            public byte CalibrationConstant { get; set; }
            public ushort AttackSeconds { get; set; }
            public ushort ReleaseSeconds { get; set; }
            public byte SensorThreshold { get; set; }
            public double LimitGainRange { get; set; }

            /// <summary>
            /// Reads the attack time and caches it narrowed to ushort.
            /// </summary>
            public async Task<ushort> GetAttackSecondsAsync()
            {
                int attackSeconds = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AttackTime.GetAsync().ConfigureAwait(false);
                return AttackSeconds = (ushort)attackSeconds;
            }

            /// <summary>
            /// Calibration is on only when the analysis mode decodes to Calibration. Auto, fixed
            /// and slave modes all read as false.
            /// </summary>
            public async Task<bool> GetCalibrateEnabledAsync()
            {
                var analysis = (AmbientProcessingMode)(int)await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.GetAsync().ConfigureAwait(false);
                return CalibrateEnabled = analysis == AmbientProcessingMode.Calibration;
            }

            public async Task<byte> GetCalibrationConstantAsync()
            {
                int calibrationConstant = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CalibrationConstant.GetAsync().ConfigureAwait(false);
                return CalibrationConstant = (byte)calibrationConstant;
            }

            /// <summary>
            /// Returns the combined remote sensor reading without caching it.
            /// </summary>
            public async Task<double> GetCombinedRemoteLevelAsync()
            {
                int level = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CombinedRemoteReading.GetAsync().ConfigureAwait(false);
                return level;
            }

            /// <summary>
            /// Returns the filtered, applied ambient gain as read live; nothing is cached.
            /// </summary>
            public async Task<double> GetCurrentGainAsync()
            {
                double val = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].FilteredGain.GetAsync().ConfigureAwait(false);
                return val;
            }

            /// <summary>
            /// Maximum ambient gain, cached in LimitGainRange.
            /// </summary>
            public async Task<double> GetLimitGainRangeAsync()
            {
                double limitGain = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].MaxGain.GetAsync().ConfigureAwait(false);
                return LimitGainRange = limitGain;
            }

            /// <summary>
            /// Never contacts the unit. The first call seeds one LocalAmbientSensor whose SensorId
            /// equals the channel number (output 3 gets sensor 3). The same list instance is
            /// returned every time, so any changes a caller makes to it stay in the cache.
            /// </summary>
            public Task<List<IAmbientSensorDescriptor>> GetNoiseSensorDeviceDescriptorAsync()
            {
                if (NoiseSensorDescriptors == null)
                    NoiseSensorDescriptors = new List<IAmbientSensorDescriptor>();
                if (!NoiseSensorDescriptors.Any())
                    NoiseSensorDescriptors.Add(new LocalAmbientSensor { SensorId = (byte)ChannelNumber });
                return Task.FromResult(NoiseSensorDescriptors);
            }

            /// <summary>
            /// Same base-gain reading as GetChannelLevelAsync, returned without touching
            /// ChannelLevel.
            /// </summary>
            public async Task<double> GetOverallLevelAsync()
            {
                int val = await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].BaseGain.GetAsync().ConfigureAwait(false);
                return val;
            }

            /// <summary>
            /// Polls seven ambient and meter properties every 250 ms and passes at most one
            /// AmbientResult per 250 ms window to callback. It also points the unit-wide monitor
            /// selector at this channel. The background task below releases the returned semaphore
            /// after five minutes, so polling ends even if the caller never releases it.
            /// </summary>
            public SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback)
            {
                var amb = Owner.Mib.AmbientSection.Channels[ChannelNumber - 1];
                var dsp = Owner.Mib.DspSection.DspChannels[ChannelNumber - 1];

                var propertiesToMonitor = new List<ISnmpProperty>()
                {
                    amb.FilteredGain,
                    amb.CombinedRemoteReading,
                    dsp.BaseGain,
                    dsp.ProgramMeter,
                    amb.CalibrationConstant,
                    amb.AmbientAnalysisMode,
                    dsp.OutputMeter
                };

                // Non-null while a debounce window is open. Every OnResult call shares it through
                // the closure.
                SemaphoreSlim meterDebouncer = null;

                // Poll callback. The first result opens a 250 ms window, and later results are
                // ignored until that window closes, so a burst collapses into one report.
                void OnResult(IEnumerable<ISnmpProperty> _, Exception exception)
                {
                    if (meterDebouncer != null)
                        return;
                    // Nothing releases this semaphore, so the WaitAsync below always returns after
                    // its 250 ms timeout. It serves as a timed marker, not as a lock.
                    meterDebouncer = new SemaphoreSlim(0);
                    async Task DebounceAndForwardEvents()
                    {
                        await meterDebouncer.WaitAsync(250).ConfigureAwait(false);
                        // Clearing the field reopens the window for the next poll result.
                        meterDebouncer = null;

                        // Only the exception passed with the result that opened the window is
                        // checked; when it is set, no report is sent for that window. The report
                        // reads each property's current Value, so it reflects the latest poll at
                        // window close rather than the first one.
                        if (exception == null)
                        {
                            // A null device IP gives a null address string. Meter values are
                            // rounded to whole numbers, and ProgramMeter and OutputMeter are cast
                            // to int before rounding.
                            var res = new AmbientResult(Owner.IP?.ToString(), ChannelNumber)
                            {
                                SensorLevel = (int)amb.CombinedRemoteReading.Value,
                                ProgramLevel = (int)Math.Round((double)(int)dsp.ProgramMeter.Value),
                                AmbientLevel = (int)Math.Round((double)amb.FilteredGain.Value),
                                ChannelLevel = (int)Math.Round((double)(int)dsp.OutputMeter.Value),
                                FeedbackConstant = (int)Math.Round((double)amb.CalibrationConstant.Value),
                                AmbientProcessingMode = (Dna7800.AmbientProcessingMode)(int)amb.AmbientAnalysisMode.Value
                            };
                            callback.Invoke(res);
                        }
                    }

                    // Runs detached so the poller is not held for 250 ms. Forget discards the
                    // task, so exceptions inside it are not observed here.
                    Task.Factory.StartNew(DebounceAndForwardEvents).Forget();
                }

                // Start polling and save the semaphore that can be used to cancel polling
                var cts = SnmpMib.StartPolling(Owner.IP,
                    propertiesToMonitor, OnResult, Owner, 250);

                // Selects this channel's number on the monitor selector, which is the AnalogIn
                // point in SetMonitorPointAsync's numbering. Then, after five minutes, it releases
                // the semaphore to end polling.
                Task.Run(async () =>
                {
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync(ChannelNumber).ConfigureAwait(false);
                    await Task.Delay(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                    cts.Release();
                }).Forget();
                return cts;
            }

            /// <summary>
            /// Auto and Calibration both map to Automatic, and Fixed maps to Fixed. Every other
            /// decoded value, including each slave mode, maps to Slaved. Unlike
            /// GetSlaveZoneIDAsync, this does not update ProcessingMode.
            /// </summary>
            public async Task<AmbientMode> GetProcessingModeAsync()
            {
                var val = (AmbientProcessingMode)(int)await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.GetAsync()
                        .ConfigureAwait(false);
                switch (val)
                {
                    case AmbientProcessingMode.Auto:
                    case AmbientProcessingMode.Calibration:
                        return AmbientMode.Automatic;
                    case AmbientProcessingMode.Fixed:
                        return AmbientMode.Fixed;
                    default:
                        return AmbientMode.Slaved;
                }
            }

            public async Task<double> GetProgramLevelAsync()
            {
                int val = await
                        Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProgramMeter.GetAsync()
                                .ConfigureAwait(false);
                return val;
            }

            public async Task<ushort> GetReleaseSecondsAsync()
            {
                int releaseSeconds = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ReleaseTime.GetAsync().ConfigureAwait(false);
                return ReleaseSeconds = (ushort)releaseSeconds;
            }

            /// <summary>
            /// Read as a double, but SetScalingConstantAsync writes it truncated to int.
            /// </summary>
            public async Task<double> GetScalingConstantAsync()
            {
                double scalingConstant = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ScalingConstant.GetAsync().ConfigureAwait(false);
                return ScalingConstant = scalingConstant;
            }

            public async Task<byte> GetSensorThresholdAsync()
            {
                int sensorThreshold = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].RemoteThreshold.GetAsync().ConfigureAwait(false);
                return SensorThreshold = (byte)sensorThreshold;
            }

            /// <summary>
            /// Decodes the analysis mode into both caches. Auto or Calibration give zone 0 and
            /// Automatic, Fixed gives zone 0 and Fixed, and SlaveCh1 to SlaveCh4 give zones 1 to 4
            /// and Slaved. An unlisted mode returns 0 and leaves both caches as they were.
            /// </summary>
            public async Task<uint> GetSlaveZoneIDAsync()
            {
                var analysisMode = (AmbientProcessingMode)(int)await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                    .GetAsync().ConfigureAwait(false);

                switch (analysisMode)
                {
                    case AmbientProcessingMode.Auto:
                    case AmbientProcessingMode.Calibration:
                        SlaveZoneID = 0;
                        ProcessingMode = AmbientMode.Automatic;
                        return SlaveZoneID;
                    case AmbientProcessingMode.Fixed:
                        SlaveZoneID = 0;
                        ProcessingMode = AmbientMode.Fixed;
                        return SlaveZoneID;
                    case AmbientProcessingMode.SlaveCh1:
                        SlaveZoneID = 1;
                        ProcessingMode = AmbientMode.Slaved;
                        return SlaveZoneID;
                    case AmbientProcessingMode.SlaveCh2:
                        SlaveZoneID = 2;
                        ProcessingMode = AmbientMode.Slaved;
                        return SlaveZoneID;
                    case AmbientProcessingMode.SlaveCh3:
                        SlaveZoneID = 3;
                        ProcessingMode = AmbientMode.Slaved;
                        return SlaveZoneID;
                    case AmbientProcessingMode.SlaveCh4:
                        SlaveZoneID = 4;
                        ProcessingMode = AmbientMode.Slaved;
                        return SlaveZoneID;
                    default:
                        return 0;
                }
            }

            public async Task SetAttackSecondsAsync(ushort attackSeconds)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AttackTime.SetAsync(attackSeconds).ConfigureAwait(false);
                AttackSeconds = attackSeconds;
            }

            /// <summary>
            /// Enabling writes analysis mode 2 directly. Disabling re-applies the cached
            /// ProcessingMode through SetProcessingModeAsync, so what gets restored depends on the
            /// cached ProcessingMode and SlaveZoneID; GetSlaveZoneIDAsync refreshes both together.
            /// </summary>
            public async Task SetCalibrateEnabledAsync(bool enable)
            {
                if (enable)
                {
                    await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(2).ConfigureAwait(false);
                }
                else
                {
                    await SetProcessingModeAsync(ProcessingMode).ConfigureAwait(false);
                }
                CalibrateEnabled = enable;
            }

            public async Task SetCalibrationConstantAsync(byte calibrationConstant)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CalibrationConstant.SetAsync(calibrationConstant).ConfigureAwait(false);
                CalibrationConstant = calibrationConstant;
            }

            public async Task SetLimitGainRangeAsync(double limitGainRange)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].MaxGain.SetAsync(limitGainRange).ConfigureAwait(false);
                LimitGainRange = limitGainRange;
            }

            public Task SetNoiseSensorDeviceDescriptorAsync(List<IAmbientSensorDescriptor> sensors)
            {
                // This is not available on ZOPs at the moment.
                return Task.CompletedTask;
            }

            /// <summary>
            /// Writes the analysis-mode code: Fixed is 0 and Automatic is 1. Any other mode is
            /// treated as slaved and uses the cached SlaveZoneID: zones 1 to 4 write 8 to 11 (zone
            /// 3 writes 10), and zone 0 writes the automatic code 1 while still caching the
            /// requested mode. A SlaveZoneID above 4 writes nothing and leaves ProcessingMode
            /// unchanged.
            /// </summary>
            public async Task SetProcessingModeAsync(AmbientMode mode)
            {
                switch (mode)
                {
                    case AmbientMode.Fixed:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(0).ConfigureAwait(false);
                        ProcessingMode = mode;
                        break;
                    case AmbientMode.Automatic:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(1).ConfigureAwait(false);
                        ProcessingMode = mode;
                        break;
                    default:
                        switch (SlaveZoneID)
                        {
                            // Slave 1
                            case 1:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(8).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            // Slave 2
                            case 2:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(9).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            // Slave 3
                            case 3:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(10).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            // Slave 4
                            case 4: await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(11).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            // No Slave Zone Selected
                            case 0:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(1).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                        }

                        break;
                }
            }

            public async Task SetReleaseSecondsAsync(ushort releaseSeconds)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ReleaseTime.SetAsync(releaseSeconds).ConfigureAwait(false);
                ReleaseSeconds = releaseSeconds;
            }

            public async Task SetScalingConstantAsync(double scalingConstant)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ScalingConstant.SetAsync((int)scalingConstant).ConfigureAwait(false);
                ScalingConstant = scalingConstant;
            }

            public async Task SetSensorThresholdAsync(byte sensorThreshold)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].RemoteThreshold.SetAsync(sensorThreshold).ConfigureAwait(false);
                SensorThreshold = sensorThreshold;
            }

            /// <summary>
            /// Zone 0 switches to automatic processing and caches zone 0. Zones 1 to 4 write slave
            /// codes 8 to 11 and set ProcessingMode to Slaved. Any larger zone is ignored, with no
            /// write and no error.
            /// </summary>
            public async Task SetSlaveZoneIDAsync(uint slaveZoneId)
            {
                switch (slaveZoneId)
                {
                    case 0:
                        await SetProcessingModeAsync(AmbientMode.Automatic).ConfigureAwait(false);
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 1:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(8).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 2:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(9).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 3:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(10).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 4:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.SetAsync(11).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                }
            }

            /// <summary>
            /// Proxies the device-wide BgmLevel, so all four channels share one cached value:
            /// reading channel 2's level also changes what channel 1 reports here.
            /// </summary>
            public double BgmLevel { get => Owner.BgmLevel; set => Owner.BgmLevel = value; }

            /// <summary>
            /// Reads the per-channel BGM level from the unit but stores it in the shared device
            /// cache.
            /// </summary>
            public async Task<double> GetBgmLevelAsync()
            {
                int level = await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].BgmLevel.GetAsync().ConfigureAwait(false);
                return BgmLevel = level;
            }

            /// <summary>
            /// Writes the truncated level and caches that same truncated value in the shared
            /// BgmLevel.
            /// </summary>
            public async Task SetBgmLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].BgmLevel.SetAsync((int)level).ConfigureAwait(false);
                BgmLevel = (int)level;
            }

            public double BgmDuckLevel { get; set; }

            /// <summary>
            /// The duck level is one general setting for the whole unit, not a per-channel value.
            /// The truncated level is written to BgmDuck and also stored in the shared BgmLevel
            /// cache.
            /// </summary>
            public async Task SetBgmDuckLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.GeneralSection.BgmDuck.SetAsync((int)level).ConfigureAwait(false);
                BgmLevel = (int)level;
            }

            /// <summary>
            /// Reads the unit-wide duck level and caches it in BgmDuckLevel.
            /// </summary>
            public async Task<double> GetBgmDuckLevelAsync()
            {
                int level = await Owner.Mib.PagingSection.GeneralSection.BgmDuck.GetAsync().ConfigureAwait(false);
                return BgmDuckLevel = level;
            }

            /// <summary>
            /// Built on first access from this channel's processing section and reused afterwards.
            /// SaveEQAsync and LoadEQAsync both go through this same list in order.
            /// </summary>
            public IEnumerable<IEQCurveBand> EQBands
            {
                get
                {
                    if (_eqBands.Count == 0)
                    {
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter1));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter2));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter3));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter4));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter5));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter6));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter7));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter8));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter9));
                        _eqBands.Add(new SnmpPassEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.HighPassFilter, FilterTypes.HighPass));
                        _eqBands.Add(new SnmpPassEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.LowPassFilter, FilterTypes.LowPass));
                    }
                    return _eqBands;
                }
            }

            /// <summary>
            /// Serialised per channel by _eqLocker. The live level is read before the mute so that
            /// exactly that value is restored. A 500 ms pause separates the −100 write from the
            /// first band write.
            /// </summary>
            public async Task SaveEQAsync()
            {
                using (await _eqLocker.EnterAsync().ConfigureAwait(false))
                {
                    var chLvl = await GetChannelLevelAsync().ConfigureAwait(false);
                    // It is imperative that we mute the channel during the EQ change to avoid audible artifacts
                    await SetChannelLevelAsync(-100).ConfigureAwait(false);
                    try
                    {
                        await Task.Delay(500);
                        // If a band fails to save, the level is still restored before the
                        // exception propagates.
                        foreach (var band in EQBands)
                            await band.SaveAsync().ConfigureAwait(false);
                    }
                    finally
                    {
                        await SetChannelLevelAsync(chLvl).ConfigureAwait(false);
                    }
                }
            }

            /// <summary>
            /// Reads each band from the unit in list order. If one band fails, the exception stops
            /// the loop and later bands stay unloaded.
            /// </summary>
            public async Task LoadEQAsync()
            {
                foreach (var band in EQBands)
                    await band.LoadAsync().ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit implementation that holds a value in memory only; nothing here sends it to
            /// the unit.
            /// </summary>
            double IEQChannel.EqGain { get; set; }

            /// <summary>
            /// The unit-wide monitor selector holds ChannelNumber for AnalogIn, +4 for ChannelOut
            /// and +8 for NetworkIn. Comparing values modulo 4 tests whether the selection belongs
            /// to this channel: for channel 2, selectors 2, 6 and 10 all match. On a match the
            /// monitor meter is returned, otherwise 0. The point argument is not used.
            /// </summary>
            public async Task<double> GetMonitorLevelAsync(MonitorPoint point)
            {
                var val = await Owner.Mib.DspSection.MonitorSection.MonitorSelector.GetAsync().ConfigureAwait(false);
                if (val % 4 != ChannelNumber % 4)
                    return 0;

                return (int)await Owner.Mib.DspSection.MonitorSection.MonitorMeter.GetAsync().ConfigureAwait(false);
            }

            /// <summary>
            /// Null writes 0. Otherwise the selector is the channel number plus an offset for the
            /// point: channel 3 gives 3 for AnalogIn, 7 for ChannelOut and 11 for NetworkIn. Any
            /// other point throws before anything is written. The selector is a single value for
            /// the unit, so selecting on one channel replaces another channel's selection.
            /// </summary>
            public async Task SetMonitorPointAsync(MonitorPoint? point)
            {
                if (point == null)
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync(0).ConfigureAwait(false);
                else
                {
                    var mon = ChannelNumber;
                    switch (point)
                    {
                        case MonitorPoint.ChannelOut:
                            mon += 4;
                            break;
                        case MonitorPoint.NetworkIn:
                            mon += 8;
                            break;
                        case MonitorPoint.AnalogIn:
                            break;
                        default:
                            throw new InvalidOperationException("Invalid Monitor Point");
                    }
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync(mon).ConfigureAwait(false);
                }
            }

            public double PagingLevel { get; set; }

            /// <summary>
            /// Writes the truncated level but caches the requested double.
            /// </summary>
            public async Task SetPagingLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].PageLevel.SetAsync((int)level).ConfigureAwait(false);
                PagingLevel = level;
            }

            public async Task<double> GetPagingLevelAsync()
            {
                int level = await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].PageLevel.GetAsync().ConfigureAwait(false);
                return PagingLevel = level;
            }

            public double EmergencyLevel { get; set; }

            /// <summary>
            /// The emergency level is stored in the channel's AlarmLevel entry.
            /// </summary>
            public async Task<double> GetEmergencyLevelAsync()
            {
                int level = await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].AlarmLevel.GetAsync().ConfigureAwait(false);
                return EmergencyLevel = level;
            }

            /// <summary>
            /// Writes the truncated level and caches that truncated value.
            /// </summary>
            public async Task SetEmergencyLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].AlarmLevel.SetAsync((int)level).ConfigureAwait(false);
                EmergencyLevel = (int)level;
            }

            public int DelayMs { get; set; }

            /// <summary>
            /// The unit stores delay as 48 units per millisecond, so 10 ms writes 480. A request of
            /// 0 writes 1 instead of 0, and the getter maps any raw value of 1 or less back to 0
            /// ms, so 0 reads back as 0.
            /// </summary>
            public async Task SetDelayAsync(int delayMs)
            {
                int calculated_delay = delayMs == 0 ? 1 : delayMs * 48;
                await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].Delay.SetAsync(calculated_delay).ConfigureAwait(false);
                DelayMs = delayMs;
            }

            /// <summary>
            /// Integer division drops partial milliseconds: a raw 500 reads back as 10 ms.
            /// </summary>
            public async Task<int> GetDelayMsAsync()
            {
                int delay = await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].Delay.GetAsync().ConfigureAwait(false);
                return DelayMs = delay <= 1 ? 0 : delay / 48;
            }

            /// <summary>
            /// Sends this channel's output to the network. The monitor point is set to ChannelOut,
            /// the fourth transmitter (index 3) carries it on sub-channel 4, and network output 4
            /// is switched to selector value 9. A missing channel defaults to 1 and a missing
            /// bundle to 0. Because the monitor selector is unit-wide, this replaces any other
            /// channel's monitor selection.
            /// </summary>
            public async Task SourceMonitorAudioAsync(CobranetAudioSource destination)
            {
                await SetMonitorPointAsync(MonitorPoint.ChannelOut);

                var tx = Owner.Cobranet.Transmitters.ElementAt(3);
                await tx.SetSubMapAsync(destination.Channel ?? 1, CobranetAudioTransmittingChannel.SubChannel4).ConfigureAwait(false);
                await tx.SetBundleAsync(destination.Bundle ?? 0).ConfigureAwait(false);

                await Owner.Mib.DspSection.NetOutputSelectSection.Output4.SetAsync(9).ConfigureAwait(false);
            }
        }

        // for each output channel, whether or not it is supported by the underlying hardware
        public IEnumerable<IZop1544COutputChannel> Channels { get; }

        //  Any inputs that are supported by the device including space for inputs that might not be present
        public IEnumerable<IInputChannel> Inputs { get; }

        /// <summary>
        /// Builds the twelve inputs and four outputs once. Input number 1 appears as both a logic
        /// and an auxiliary input, so typed lookups filter by type. The Cobranet subunit must stay
        /// at SubUnits[0] because the Cobranet property reads that slot. The talker subscription
        /// holds a reference to this instance until Dispose removes it.
        /// </summary>
        public Zop1544C()
        {
            Inputs = new List<IInputChannel>
            {
                new Zop1544CLogicInputChannel(this, 1),
                new Zop1544CLogicInputChannel(this, 2),
                new Zop1544CLogicInputChannel(this, 3),
                new Zop1544CLogicInputChannel(this, 4),
                new Zop1544CSupervisedLogicInputChannel(this, 5),
                new Zop1544CSupervisedLogicInputChannel(this, 6),
                new Zop1544CSupervisedLogicInputChannel(this, 7),
                new Zop1544CSupervisedLogicInputChannel(this, 8),
                new Zop1544CAuxInputChannel(this, 1),
                new Zop1544CAuxInputChannel(this, 2),
                new Zop1544CAuxInputChannel(this, 3),
                new Zop1544CAuxInputChannel(this, 4)
            };
            Channels = new[]
            {
                new Zop1544COutputChannel(this, 1),
                new Zop1544COutputChannel(this, 2),
                new Zop1544COutputChannel(this, 3),
                new Zop1544COutputChannel(this, 4)
            };

            SubUnits = new List<ISubunit>(new[] { new GenericCobranetDevice(4, 4) });
            GarriNorServiceTalker.Instance.MessageReceived += ServiceTalker_MessageReceived;
        }
        /// <summary>
        /// Fixed identifier that VerifyDeviceTypeAsync compares with the unit's status response.
        /// </summary>
        public SystemTypes SystemTypeID
        {
            get { return SystemTypes.ZOP1544C; }
        }
        public double BgmLevel { get; set; } // Saved as the gain to apply to the BGM when ducking
        public Task SetPersistEnableAsync(bool isEnabled)
        {
            return Cobranet.SetPersistEnableAsync(isEnabled);
        }
        /// <summary>
        /// Sensor readings form a table of eight indexed 0 to 7. Any other index throws before a
        /// request is sent.
        /// </summary>
        public async Task<double> GetRemoteLevelAsync(int sensorIndex)
        {
            if (sensorIndex < 0 || sensorIndex >= 8)
                throw new ArgumentOutOfRangeException(nameof(sensorIndex));
            return await Mib.AmbientSection.GeneralSection.SensorReadings[sensorIndex].GetAsync();
        }
        public Task SetPersistAcknowledgeAsync()
        {
            return Cobranet.SetPersistAcknowledgeAsync();
        }
        /// <summary>
        /// Reads and writes the MIB property's cached Value with no network round trip.
        /// GetGroupNumberAsync and SetGroupNumberAsync talk to the unit and then update the value
        /// through this property.
        /// </summary>
        public byte GroupNumber
        {
            get
            {
                return (byte)(int)Mib.ControlSection.GeneralSection.GroupNumber.Value;
            }
            set
            {
                Mib.ControlSection.GeneralSection.GroupNumber.Value = value;
            }
        }
        /// <summary>
        /// Cached like GroupNumber. The getter narrows the value through byte, so only values up to
        /// 255 come back unchanged, while the setter passes the full ushort.
        /// </summary>
        public ushort FrameNumber
        {
            get
            {
                return (byte)(int)Mib.ControlSection.GeneralSection.FrameNumber.Value;
            }
            set
            {
                Mib.ControlSection.GeneralSection.FrameNumber.Value = value;
            }
        }
        /// <summary>
        /// Runs the managed dispose path, which removes the talker subscription, and suppresses the
        /// finalizer, whose Dispose(false) path would leave it in place.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Writes the factory-default flag, then performs a warm reset (ResetFrame 1), which also
        /// clears the cached pre-change address.
        /// </summary>
        public async Task ResetToFactoryDefaultsAsync()
        {
            await Mib.ControlSection.GeneralSection.MakeFactoryDefault.SetAsync(1).ConfigureAwait(false);
            await ResetAsync();
        }

        /// <summary>
        /// The subunit added in the constructor. The as-cast yields null if that slot holds any
        /// other subunit type.
        /// </summary>
        public GenericCobranetDevice Cobranet
        {
            get
            {
                return this.SubUnits[0] as GenericCobranetDevice;
            }
        }

        public CobranetModule CobranetModule
        {
            get
            {
                return this.Cobranet.CobranetModule;
            }
        }

        CobranetMib ICobranetDevice.Mib
        {
            get
            {
                return this.Cobranet.Mib;
            }
        }

        /// <summary>
        /// These Cobranet members forward to the subunit, so they share its state with the output
        /// channels' network routing.
        /// </summary>
        public IEnumerable<ICobranetReceiver> Receivers
        {
            get
            {
                return Cobranet.Receivers;
            }
        }

        public IEnumerable<ICobranetTransmitter> Transmitters
        {
            get
            {
                return Cobranet.Transmitters;
            }
        }

        #region ILogicInputChannel
        /// <summary>
        /// Typed views filter Inputs by type, which keeps the overlapping numbers apart: aux input
        /// 1 and logic input 1 are found separately. Each indexer returns null for a number that is
        /// not present.
        /// </summary>
        IAuxInputChannel IInputDevice<IAuxInputChannel>.this[int inputNumber]
            => Inputs.OfType<IAuxInputChannel>().FirstOrDefault(a => a.InputNumber == inputNumber);

        IEnumerable<IAuxInputChannel> IInputDevice<IAuxInputChannel>.Inputs => Inputs.OfType<IAuxInputChannel>();

        /// <summary>
        /// Supervised inputs also implement ILogicInputChannel, so this view covers numbers 1 to 8.
        /// </summary>
        ILogicInputChannel IInputDevice<ILogicInputChannel>.this[int inputNumber]
            => Inputs.OfType<ILogicInputChannel>().FirstOrDefault(a => a.InputNumber == inputNumber);

        IEnumerable<ILogicInputChannel> IInputDevice<ILogicInputChannel>.Inputs => Inputs.OfType<ILogicInputChannel>();
        #endregion

        #region ISupervisedLogicInputChannel
        /// <summary>
        /// Covers only inputs 5 to 8.
        /// </summary>
        ISupervisedLogicInputChannel IInputDevice<ISupervisedLogicInputChannel>.this[int inputNumber]
            => Inputs.OfType<ISupervisedLogicInputChannel>().FirstOrDefault(a => a.InputNumber == inputNumber);

        IEnumerable<ISupervisedLogicInputChannel> IInputDevice<ISupervisedLogicInputChannel>.Inputs => Inputs.OfType<ISupervisedLogicInputChannel>();
        #endregion

        public bool LocateEnabled { get; private set; }

        /// <summary>
        /// Any nonzero identify value counts as locating.
        /// </summary>
        public async Task<bool> GetLocateEnabledAsync()
        {
            var val = await Mib.ControlSection.GeneralSection.IdentifySelf.GetAsync().ConfigureAwait(false);
            return (LocateEnabled = val != 0);
        }

        /// <summary>
        /// Writes the identify flag and caches it. When locate is enabled with a timeout, a
        /// detached timer turns it off again, and any errors in that timer are logged rather than
        /// thrown. A later call does not cancel an earlier timer, which still switches locate off
        /// when it expires.
        /// </summary>
        public async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = null)
        {
            await Mib.ControlSection.GeneralSection.IdentifySelf.SetAsync(enabled ? 1 : 0).ConfigureAwait(false);
            LocateEnabled = enabled;
            if (timeout != null && enabled)
                Task.Run(async () =>
                {
                    try
                    {
                        await Task.Delay(timeout.Value).ConfigureAwait(false);
                        await SetLocateEnabledAsync(false);
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                    }
                }).Forget();
        }

        /// <summary>
        /// One-based lookup over Channels that returns null outside 1 to 4.
        /// </summary>
        public IZop1544COutputChannel this[int channelNumber]
            => Channels.FirstOrDefault(c => c.ChannelNumber == channelNumber);

        /// <summary>
        /// Reads return the pre-change address saved by SetIPAsync when one exists. Setting IP goes
        /// through the base setter and then drops that saved address, so traffic switches to the
        /// new value at once.
        /// </summary>
        public override IPAddress IP
        {
            get => _cachedIpUntilReset ?? _ip;
            set
            {
                base.IP = value;
                _cachedIpUntilReset = null;
            }
        }

        /// <summary>
        /// The status request is synchronous, so it runs on the thread pool. A missing response or
        /// a different system type gives false.
        /// </summary>
        public override Task<bool> VerifyDeviceTypeAsync()
        {
            return Task.Run(() =>
            {
                RequestNetworkStatusResponse response = new RequestNetworkStatus().Send(IP.ToString(), this);
                return response != null && response.SystemType == SystemTypeID;
            });
        }
        /// <summary>
        /// Reads the current subnet and caches it in SubnetMask.
        /// </summary>
        public override async Task<IPAddress> GetSubnetMaskAsync()
        {
            IP val = await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.GetAsync().ConfigureAwait(false);
            return SubnetMask = val;
        }
        /// <summary>
        /// A reboot is flagged when the unit's current subnet differs from the new one or reads as
        /// null. A present value that does not parse flags nothing. Both the static and current
        /// entries are written before the event is raised.
        /// </summary>
        public override async Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            var requireReset = false;

            var cur = await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.GetAsync().ConfigureAwait(false);
            IPAddress adr = null;
            if (cur != null)
            {
                try
                {
                    IPAddress.TryParse(cur.ToString(), out adr);
                }
                catch
                {
                    adr = null;
                }

                if (adr != null && !adr.Equals(subnetMask))
                    requireReset = true;
            }
            else
                requireReset = true;
            await Mib.ControlSection.NetworkSection.MainInterface.StaticSubnet.SetAsync(subnetMask).ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.SetAsync(subnetMask).ConfigureAwait(false);
            SubnetMask = subnetMask;

            if (requireReset)
                OnRebootRequired("SubnetMask changed");
        }
        /// <summary>
        /// Passes a null gateway, which leaves the gateway untouched.
        /// </summary>
        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return SetIPAsync(ip, subnetMask, null);
        }
        /// <summary>
        /// Applies subnet, gateway and IP in that order, skipping any that is null, and writes each
        /// to both the static and current entries. Once a comparison flags a reboot, later
        /// current-value reads are skipped because the outcome cannot change. A single
        /// OnRebootRequired is raised at the end.
        /// </summary>
        public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            IPAddress adr;

            var requireReset = false;

            if (subnetMask != null)
            {
                var cur = await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.GetAsync().ConfigureAwait(false);

                adr = null;
                if (cur != null)
                {
                    try
                    {
                        IPAddress.TryParse(cur.ToString(), out adr);
                    }
                    catch
                    {
                        adr = null;
                    }

                    if (adr != null && !adr.Equals(subnetMask))
                        requireReset = true;
                }
                else
                    requireReset = true;
                await Mib.ControlSection.NetworkSection.MainInterface.StaticSubnet.SetAsync(subnetMask).ConfigureAwait(false);
                await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.SetAsync(subnetMask).ConfigureAwait(false);
                SubnetMask = subnetMask;
            }
            if (gateway != null)
            {
                if (!requireReset)
                {
                    var cur = await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.GetAsync().ConfigureAwait(false);
                    adr = null;
                    if (cur != null)
                    {
                        try
                        {
                            IPAddress.TryParse(cur.ToString(), out adr);
                        }
                        catch
                        {
                            adr = null;
                        }
                        if (adr != null && !adr.Equals(gateway))
                            requireReset = true;
                    }
                    else
                        requireReset = true;
                }
                await Mib.ControlSection.NetworkSection.MainInterface.StaticGateway.SetAsync(gateway).ConfigureAwait(false);
                await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.SetAsync(gateway).ConfigureAwait(false);
                Gateway = gateway;
            }
            if (ip != null)
            {
                if (!requireReset)
                {
                    var cur = await Mib.ControlSection.NetworkSection.MainInterface.CurrentIP.GetAsync().ConfigureAwait(false);
                    adr = null;
                    if (cur != null)
                    {
                        try
                        {
                            IPAddress.TryParse(cur.ToString(), out adr);
                        }
                        catch
                        {
                            adr = null;
                        }

                        if (adr != null && !adr.Equals(ip))
                            requireReset = true;
                    }
                    else
                        requireReset = true;
                }

                await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync(ip).ConfigureAwait(false);
                await Mib.ControlSection.NetworkSection.MainInterface.CurrentIP.SetAsync(ip).ConfigureAwait(false);
                // Commits the settings without a restart. The completion poll inside can take
                // about five seconds and can throw TaskCanceledException if the unit has not
                // finished by then.
                await MakePermanentAsync(false).ConfigureAwait(false);

                // Only the first change since a reset records the old address. After A becomes B
                // and then B becomes C, IP still returns A until ResetAsync, ResetHardAsync or a
                // direct IP assignment.
                _cachedIpUntilReset = _cachedIpUntilReset ?? _ip;
                _ip = ip;
            }

            if (requireReset)
                OnRebootRequired("Network changed");
        }
        public override async Task SetGatewayAsync(IPAddress gateway)
        {
            IPAddress adr;

            var requireReset = false;

            var response = await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.GetAsync().ConfigureAwait(false);
            var cur = response;
            if (cur != null)
            {
                adr = null;
                try
                {
                    IPAddress.TryParse(cur.ToString(), out adr);
                }
                catch
                {
                    adr = null;
                }

                if (adr != null && !adr.Equals(gateway))
                    requireReset = true;
            }
            else
                requireReset = true;

            await Mib.ControlSection.NetworkSection.MainInterface.StaticGateway.SetAsync(gateway ?? IPAddress.Any).ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.SetAsync(gateway ?? IPAddress.Any).ConfigureAwait(false);
            if (requireReset)
                OnRebootRequired("Gateway changed");
            Gateway = gateway;
        }
        /// <summary>
        /// Caches whatever the unit reports, including null.
        /// </summary>
        public override async Task<IPAddress> GetGatewayAsync()
        {
            var response = await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.GetAsync().ConfigureAwait(false);
            Gateway = response;
            return Gateway;
        }
        /// <summary>
        /// Warm reset (ResetFrame 1). The saved pre-change address is dropped only after the write
        /// succeeds, so the reset command itself still goes to the old address.
        /// </summary>
        public override async Task ResetAsync()
        {
            await Mib.ControlSection.GeneralSection.ResetFrame.SetAsync(1).ConfigureAwait(false);
            _cachedIpUntilReset = null;
        }
        /// <summary>
        /// If no status response arrives, the previously cached Version is returned unchanged.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync()
        {
            return Task.Run(() =>
            {
                RequestNetworkStatusResponse response = new RequestNetworkStatus().Send(IP.ToString(), this);
                if (response != null)
                    Version = DeviceVersion.Parse(response.SoftwareVersion?.ToString());
                return Version;
            });
        }
        /// <summary>
        /// The OID getters take a zero-based channel (0 to 3), unlike ChannelNumber, and throw
        /// ArgumentException outside that range. GetPageRelayOid(0) returns the first output's
        /// relay OID.
        /// </summary>
        public string GetPageRelayOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetPageRelayOID: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.PagingSection.Channels[channel].PageRelays.OID;
        }
        public string GetPageRouteSelectorOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetPageSelectOID: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.DspSection.InputSelectSection.OutputsSection.PageMixes[channel].OID;
        }
        public string GetBaseGainOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetBaseGainOID: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.DspSection.DspChannels[channel].BaseGain.OID;
        }
        public string GetBgmRelayOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetPageRelayOID: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.PagingSection.Channels[channel].BgmRelays.OID;
        }
        public string GetBgmLevelOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetBgmLevelOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.PagingSection.Channels[channel].BgmLevel.OID;
        }
        public string GetAlarmRelayOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetAlarmRelayOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.PagingSection.Channels[channel].AlarmRelays.OID;
        }
        public string GetAlarmLevelOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetAlarmLevelOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.PagingSection.Channels[channel].AlarmLevel.OID;
        }
        public string GetPageLevelOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetPageLevelOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.PagingSection.Channels[channel].PageLevel.OID;
        }
        public string GetBgmRouteSelectorOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetBgmRouteSelectorOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            return Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[channel].OID;
        }
        /// <summary>
        /// Maps indexes 0 to 3 onto the four analog output selectors. With four channels, the range
        /// check already excludes any index that would reach the null default.
        /// </summary>
        public string GetAnalogSelectOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetDanteSelectOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            switch (channel)
            {
                case 0:
                    return Mib.DspSection.AnalogOupOutputSelectSection.Output1.OID;
                case 1:
                    return Mib.DspSection.AnalogOupOutputSelectSection.Output2.OID;
                case 2:
                    return Mib.DspSection.AnalogOupOutputSelectSection.Output3.OID;
                case 3:
                    return Mib.DspSection.AnalogOupOutputSelectSection.Output4.OID;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Maps indexes 0 to 3 onto the four network output selectors in the same way.
        /// </summary>
        public string GetNetOutputSelectOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException("GetDanteSelectOid: Channel must be greater than 0 and less than the number of available channels.");
            }
            switch (channel)
            {
                case 0:
                    return Mib.DspSection.NetOutputSelectSection.Output1.OID;
                case 1:
                    return Mib.DspSection.NetOutputSelectSection.Output2.OID;
                case 2:
                    return Mib.DspSection.NetOutputSelectSection.Output3.OID;
                case 3:
                    return Mib.DspSection.NetOutputSelectSection.Output4.OID;
                default:
                    return null;
            }
        }
        public string GetGeneralBgmDuckOid()
        {
            return Mib.PagingSection.GeneralSection.BgmDuck.OID;
        }
        /// <summary>
        /// Writes the same identify flag as SetLocateEnabledAsync but leaves LocateEnabled and any
        /// pending locate timer alone.
        /// </summary>
        public Task IdentifyAsync(bool flashLeds)
        {
            return Mib.ControlSection.GeneralSection.IdentifySelf.SetAsync(Convert.ToInt32(flashLeds));
        }
        /// <summary>
        /// Casts the raw system fault value straight to Faults.
        /// </summary>
        public async Task<Faults> GetFaultsAsync()
        {
            return (Faults)(int)await Mib.StatusSection.OverallSection.SystemFaults.GetAsync().ConfigureAwait(false);
        }
        public Task ClearFaultsAsync()
        {
            return Mib.ControlSection.GeneralSection.ClearFaults.SetAsync(1);
        }
        public async Task ResetWarmAsync()
        {
            await ResetAsync().ConfigureAwait(false);
        }
        /// <summary>
        /// Hard reset writes ResetFrame 2 and, like the warm reset, drops the saved address only
        /// after the write.
        /// </summary>
        public async Task ResetHardAsync()
        {
            await Mib.ControlSection.GeneralSection.ResetFrame.SetAsync(2).ConfigureAwait(false);
            _cachedIpUntilReset = null;
        }
        /// <summary>
        /// Errors from the Cobranet subunit's persistence are swallowed, so the unit's own
        /// MakePermanent command is still attempted.
        /// </summary>
        public async Task MakePermanentAsync()
        {
            try
            {
                await Cobranet.MakePermanentAsync().ConfigureAwait(false);
            }
            catch
            { }
            await Mib.ControlSection.GeneralSection.MakePermanent.SetAsync(1).ConfigureAwait(false);
        }
        /// <summary>
        /// After a 500 ms pause, writes MakePermanent 1 and then polls every 500 ms until it reads
        /// 0, within a 5 s budget. If the budget runs out during a wait, the cancelled delay throws
        /// TaskCanceledException out of this method. With restartAfter, a warm reset follows with 2
        /// s on each side. The method returns true whenever it finishes without throwing.
        /// </summary>
        public async Task<bool> MakePermanentAsync(bool restartAfter)
        {
            await Task.Delay(TimeSpan.FromMilliseconds(500)).ConfigureAwait(false);
            await Mib.ControlSection.GeneralSection.MakePermanent.SetAsync(1).ConfigureAwait(false);

            var cts = new CancellationTokenSource(5000);
            while (!cts.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(500), cts.Token).ConfigureAwait(false);
                var val = await Mib.ControlSection.GeneralSection.MakePermanent.GetAsync().ConfigureAwait(false);

                if (val == 0)
                    cts.Cancel();
            }

            if (restartAfter)
            {
                await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                await ResetWarmAsync().ConfigureAwait(false);

                await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
            }
            return true;
        }
        /// <summary>
        /// Narrows the reading to byte and stores it in the MIB property's cached Value through
        /// GroupNumber.
        /// </summary>
        public async Task<byte> GetGroupNumberAsync()
        {
            int val = await Mib.ControlSection.GeneralSection.GroupNumber.GetAsync().ConfigureAwait(false);
            byte result;
            GroupNumber = result = (byte)val;

            return result;
        }
        public async Task SetGroupNumberAsync(byte groupNumber)
        {
            await Mib.ControlSection.GeneralSection.GroupNumber.SetAsync(groupNumber).ConfigureAwait(false);
            GroupNumber = groupNumber;
        }
        /// <summary>
        /// Narrows the reading to byte before widening it to ushort, so the result never exceeds
        /// 255.
        /// </summary>
        public async Task<ushort> GetFrameNumberAsync()
        {
            int val = await Mib.ControlSection.GeneralSection.FrameNumber.GetAsync().ConfigureAwait(false);
            byte val1 = (byte)val;
            ushort result = val1;

            
            FrameNumber = val1;
            return result;
        }
        public async Task SetFrameNumberAsync(ushort frameNumber)
        {
            await Mib.ControlSection.GeneralSection.FrameNumber.SetAsync(frameNumber).ConfigureAwait(false);
            FrameNumber = frameNumber;
        }
        /// <summary>
        /// Pairs the two lists by position. selectorNumbers are one-based page-mix indexes (1
        /// writes entry 0), and selectorValues are the values to write. Writes run one at a time,
        /// so a failure leaves earlier entries written. A values list shorter than the numbers list
        /// throws when the loop reaches the missing entry.
        /// </summary>
        public async Task SetRouteSelectorAsync(List<int> selectorNumbers, List<int> selectorValues)
        {
            for (var i = 0; i < selectorNumbers.Count; ++i)
            {
                await Mib.DspSection.InputSelectSection.OutputsSection.PageMixes[selectorNumbers[i] - 1].SetAsync(selectorValues[i]).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Each added handler also sends a button-activity subscription to the unit at the current
        /// IP, and that send is not awaited. Removing a handler leaves the subscription on the unit
        /// in place.
        /// </summary>
        public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
        {
            add
            {
                _logicInputStateChanged += value;
                // Register this device with the zop for logic input state changed events
                new SubscribeToReports
                {
                    ReportsToSubscribeTo = Reports.ButtonActivity
                }.SendAsync(IP.ToString());
            }
            remove
            {
                _logicInputStateChanged -= value;
            }
        }

        private EventHandler<LogicInputStateChangedEventArgs> _logicInputStateChanged;

        /// <summary>
        /// Accepts only report messages whose sender matches this unit's current IP string. Fields
        /// hold length, report type, action and input number: [4, ButtonActivity, 80, 3] marks
        /// input 3 pressed, and any action other than 80 counts as released. A length field below 4
        /// is logged and dropped.
        /// </summary>
        private void ServiceTalker_MessageReceived(string ip, Evvofen.Garrinor.ResponseMessage message)
        {
            if (ip != IP.ToString() || message.ObjectID != (ushort)GarrinorObjectIDs.ReportReceiver || message.MessageID != (ushort)Evvofen.Garrinor.Messages.Objects.ReportReceiver.MessageID.Report)
                return;

            var length = message.Fields[0];
            if (message.Fields[1] != (byte)ReportType.ButtonActivity)
                return;
            if (length < 4)
            {
                Trace.TraceWarning("Button activity report from " + ip + " was too short");
                return;
            }

            var pressed = message.Fields[2] == 80;
            byte num = message.Fields[3];
            // Matches logic and supervised inputs (1 to 8). The event is raised on a thread-pool
            // task even when no input matches the number.
            var input = Inputs.OfType<ILogicInputChannel>().FirstOrDefault(i => i.InputNumber == num);
            if (input != null)
                input.State = pressed;
            // Forwards these events to anybody listening
            Task.Factory.StartNew(() => _logicInputStateChanged?.Invoke(this,
                new LogicInputStateChangedEventArgs(num, pressed))).Forget();
        }
        /// <summary>
        /// Only the managed path removes the talker subscription; the finalizer path just marks the
        /// instance disposed. Any later call returns immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Unhook EVVOFEN-Net service talker message subscription
                var talker = GarriNorServiceTalker.Instance;
                talker.MessageReceived -= ServiceTalker_MessageReceived;
            }

            _disposed = true;
        }

        ~Zop1544C()
        {
            Dispose(false);
        }

        private bool _disposed;

        #region IDhcpEnabled

        public bool DhcpEnabled { get; set; }

        public async Task<bool> GetDhcpEnabledAsync()
        {
            if (object.Equals((await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.GetAsync().ConfigureAwait(false))?.Value ?? IPAddress.Any, IPAddress.Any))
                return DhcpEnabled = true;
            try
            {
                if (await Cobranet.GetDhcpEnabledAsync().ConfigureAwait(false))
                    return DhcpEnabled = true;
            }
            catch
            { }
            return DhcpEnabled = false;
        }

        /// <summary>
        /// The Cobranet subunit is updated first, with errors ignored. Enabling clears the static
        /// IP to 0.0.0.0. Disabling writes the address from IP, which after SetIPAsync is the
        /// pre-change address until a reset.
        /// </summary>
        public async Task SetDhcpEnabledAsync(bool dhcpEnabled)
        {
            try
            {
                await Cobranet.SetDhcpEnabledAsync(dhcpEnabled).ConfigureAwait(false);
            }
            catch
            { }
            if (dhcpEnabled)
                await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync(IPAddress.Any).ConfigureAwait(false);
            else
                await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync(IP).ConfigureAwait(false);

            DhcpEnabled = dhcpEnabled;
        }

        #endregion IDhcpEnabled

        /// <summary>
        /// Exposes only the subunits that are Cobranet devices.
        /// </summary>
        IEnumerable<ICobranetDevice> IContainsSubunits<ICobranetDevice>.SubUnits
        {
            get
            {
                return SubUnits.OfType<ICobranetDevice>();
            }
        }

        public IList<ISubunit> SubUnits { get; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Reads the first audio MAC into the Cobranet subunit. Any failure, including a read
        /// error, returns false instead of throwing.
        /// </summary>
        public async Task<bool> InitializeAsync()
        {
            try
            {
                Cobranet.Mac = (string)await Mib.ControlSection.NetworkSection.AudioMacs[0].GetAsync();
                return IsInitialized = true;
            }
            catch
            {
                return IsInitialized = false;
            }
        }
    }
}
