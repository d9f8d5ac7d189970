/*
 * Drives a four-channel output device over SNMP: per-channel gain, ambient, paging, EQ, delay and
 * monitor settings, plus device network setup, fault status, identify, commit and reset, and
 * speaker line tests. Each Dna2404DChannel holds its owner and a 1-based number. It reads and
 * writes the owner's shared Mib at index number minus one and caches the last value it read or
 * wrote. Address changes go through SetIPAsync, which commits with MakePermanentAsync and keeps IP
 * on the old address until a reset. Line tests run through MonitorTestAsync under one lock per
 * device, and each result goes both to TestResultReceived and into the returned list.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Dante.Abstract;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Devices.Dna7800;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Microsoft.VisualStudio.Threading;


namespace Evvofen.ObvoRa.Devices.Dante.Dna2404D
{
    public class Dna2404D : DanteOutputSnmpDevice<Dna2404DMib, Dna2404D.IDna2404Channel>, IRequiresMakePermanent
    {
        /// <summary>
        /// Matches text such as "DNA2404D Group 12 Frame 3" anywhere in a message, capturing one to
        /// three digits each for group and frame; the spaces before "Frame" are optional.
        /// </summary>
        private static readonly Regex MsgRegex = new Regex(@"DNA2404D Group (?'group'\d{1,3}) *Frame (?'frame'\d{1,3})");
        /// <summary>
        /// Holds the address that was in use before the last SetIPAsync; while it is set, IP
        /// returns it instead of _ip, so SNMP traffic keeps going to the old address. The IP
        /// setter, ResetWarmAsync and ResetAsync clear it.
        /// </summary>
        private IPAddress _cachedIpUntilReset;

        /// <summary>
        /// One output channel bound to its owning device. ChannelNumber is 1-based and every MIB
        /// lookup uses ChannelNumber - 1, so channel 1 reads index 0. Most getters refresh the
        /// matching cached property from the device. Most setters write to the device first and
        /// update the cache only after the write completes, so a write that throws leaves the cache
        /// unchanged.
        /// </summary>
        private sealed class Dna2404DChannel : IDna2404Channel
        {
            internal Dna2404DChannel(Dna2404D owner, int channelNumber, string name)
            {
                Owner = owner;
                DanteChannelName = name;
                ChannelNumber = channelNumber;
            }

            /// <summary>
            /// Source of the shared Mib and IP; all four channels of one device read and write
            /// through the same Mib instance.
            /// </summary>
            private Dna2404D Owner { get; }

            public string DanteChannelName { get; }

            /// <summary>
            /// Reads the DSP base gain and stores it in ChannelLevel; GetOverallLevelAsync reads
            /// the same property without touching the cache.
            /// </summary>
            public async Task<double> GetChannelLevelAsync()
            {
                ChannelLevel = await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].BaseGain.GetAsync().ConfigureAwait(false);
                return ChannelLevel;
            }

            public double ChannelLevel { get; set; }

            public async Task SetChannelLevelAsync(double level)
            {
                // The level goes to the device as Integer32, while ChannelLevel keeps the exact
                // double passed in.
                await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].BaseGain.SetAsync((Integer32)level)
                    .ConfigureAwait(false);
                ChannelLevel = level;
            }

            public int ChannelNumber { get; }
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

            public async Task<ushort> GetAttackSecondsAsync()
            {
                AttackSeconds = (ushort) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .AttackTime.GetAsync().ConfigureAwait(false);
                return AttackSeconds;
            }

            /// <summary>
            /// True only when the analysis mode is Calibration; Auto, Fixed and the slave modes all
            /// report false.
            /// </summary>
            public async Task<bool> GetCalibrateEnabledAsync()
            {
                var mode = (AmbientProcessingMode) (int) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .AmbientAnalysisMode.GetAsync().ConfigureAwait(false);
                CalibrateEnabled = mode == AmbientProcessingMode.Calibration;
                return CalibrateEnabled;
            }


            public async Task<byte> GetCalibrationConstantAsync()
            {
                CalibrationConstant = (byte) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .CalibrationConstant.GetAsync().ConfigureAwait(false);
                return CalibrationConstant;
            }

            public async Task<double> GetCombinedRemoteLevelAsync()
            {
                return await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CombinedRemoteReading
                    .GetAsync().ConfigureAwait(false);
            }

            /// <summary>
            /// Reads the live filtered gain without caching it; the polling callback reads the same
            /// property as AmbientLevel.
            /// </summary>
            public async Task<double> GetCurrentGainAsync()
            {
                return await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].FilteredGain
                    .GetAsync().ConfigureAwait(false);
            }

            /// <summary>
            /// The device's MaxGain entry backs LimitGainRange, and the read value is cached there.
            /// </summary>
            public async Task<double> GetLimitGainRangeAsync()
            {
                LimitGainRange = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].MaxGain
                    .GetAsync().ConfigureAwait(false);
                return LimitGainRange;
            }

            /// <summary>
            /// Makes no device read. It builds one local sensor whose id is the channel number, so
            /// channel 3 yields SensorId 3, and it replaces NoiseSensorDescriptors with this new
            /// list on every call.
            /// </summary>
            public Task<List<IAmbientSensorDescriptor>> GetNoiseSensorDeviceDescriptorAsync()
            {
                return Task.FromResult(NoiseSensorDescriptors = new List<IAmbientSensorDescriptor>
                    {new LocalAmbientSensor {SensorId = (byte) ChannelNumber}});
            }

            /// <summary>
            /// Returns at once; neither the device nor NoiseSensorDescriptors changes.
            /// </summary>
            public Task SetNoiseSensorDeviceDescriptorAsync(List<IAmbientSensorDescriptor> sensors)
            {
                return Task.CompletedTask;
            }

            public async Task<double> GetOverallLevelAsync()
            {
                return await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].BaseGain.GetAsync()
                    .ConfigureAwait(false);
            }

            /// <summary>
            /// Polls six properties of this channel: filtered gain, combined remote reading, output
            /// and program meters, calibration constant and analysis mode.
            /// </summary>
            public SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback)
            {
                var oids = new List<ISnmpProperty>
                {
                    Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].FilteredGain,
                    Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CombinedRemoteReading,
                    Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].OutputMeter,
                    Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProgramMeter,
                    Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CalibrationConstant,
                    Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                };
                // On a successful poll p is non-null, and the result is built from the shared
                // properties' Value fields rather than from p itself. Meter, gain and constant
                // values are rounded to whole numbers with Math.Round's default banker's rounding,
                // so 2.5 becomes 2 and 3.5 becomes 4. On a failed poll the exception is logged and
                // the callback is not called.
                Action<IEnumerable<ISnmpProperty>, Exception> pollAction = (p, e) =>
                {
                    if (p != null)
                    {
                        var currentGain = Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                            .FilteredGain.Value;
                        // When Owner.IP is null, AmbientResult receives a null address string.
                        var ambientResult = new AmbientResult(Owner.IP?.ToString(), ChannelNumber)
                        {
                            SensorLevel = Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                                .CombinedRemoteReading.Value,
                            ProgramLevel =
                                (int) Math.Round((double) Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                    .ProgramMeter.Value),
                            AmbientLevel = (int) Math.Round((double) currentGain),
                            ChannelLevel =
                                (int) Math.Round((double) Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                    .OutputMeter.Value),
                            FeedbackConstant = (int) Math.Round((double) Owner.Mib.AmbientSection
                                .Channels[ChannelNumber - 1]
                                .CalibrationConstant.Value),
                            AmbientProcessingMode =
                                (Devices.Dna7800.AmbientProcessingMode) (int) Owner.Mib.AmbientSection
                                    .Channels[ChannelNumber - 1].AmbientAnalysisMode.Value
                        };
                        callback(ambientResult);
                    }
                    else
                    {
                        Logger.Exception(e);
                    }
                };
                // The SemaphoreSlim from StartPolling is returned to the caller and is also
                // released by a fire-and-forget task after five minutes; 250 and Owner are passed
                // straight through to StartPolling.
                var cts = SnmpMib.StartPolling(Owner.IP, oids, pollAction, Owner, 250);
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromMinutes(5))
                        .ConfigureAwait(false);
                    cts.Release();
                }).Forget();
                return cts;
            }

            /// <summary>
            /// Maps device modes onto the coarser AmbientMode: Calibration and Auto both become
            /// Automatic, Fixed stays Fixed, and every other value, including the four slave modes,
            /// becomes Slaved. Unlike GetSlaveZoneIDAsync, this method caches nothing.
            /// </summary>
            public async Task<AmbientMode> GetProcessingModeAsync()
            {
                var mode = (AmbientProcessingMode) (int) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .AmbientAnalysisMode.GetAsync().ConfigureAwait(false);
                return mode switch
                {
                    AmbientProcessingMode.Calibration => AmbientMode.Automatic,
                    AmbientProcessingMode.Fixed => AmbientMode.Fixed,
                    AmbientProcessingMode.Auto => AmbientMode.Automatic,
                    _ => AmbientMode.Slaved
                };
            }

            public async Task<double> GetProgramLevelAsync()
            {
                return await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProgramMeter.GetAsync()
                    .ConfigureAwait(false);
            }

            public async Task<ushort> GetReleaseSecondsAsync()
            {
                ReleaseSeconds = (ushort) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .ReleaseTime.GetAsync().ConfigureAwait(false);
                return ReleaseSeconds;
            }

            public async Task<double> GetScalingConstantAsync()
            {
                ScalingConstant = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .ScalingConstant.GetAsync().ConfigureAwait(false);
                return ScalingConstant;
            }

            /// <summary>
            /// The RemoteThreshold value is cast to byte before caching, so only its low eight bits
            /// are kept.
            /// </summary>
            public async Task<byte> GetSensorThresholdAsync()
            {
                SensorThreshold = (byte) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .RemoteThreshold.GetAsync().ConfigureAwait(false);
                return SensorThreshold;
            }

            /// <summary>
            /// Reads the analysis mode and updates both SlaveZoneID and ProcessingMode from it:
            /// SlaveCh1 to SlaveCh4 give zones 1 to 4, while Auto, Calibration and Fixed give zone
            /// 0. An unrecognised mode returns 0 and leaves both cached values as they were.
            /// </summary>
            public async Task<uint> GetSlaveZoneIDAsync()
            {
                var mode = (AmbientProcessingMode) (int) await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .AmbientAnalysisMode.GetAsync().ConfigureAwait(false);
                switch (mode)
                {
                    case AmbientProcessingMode.Auto:
                    case AmbientProcessingMode.Calibration:
                        SlaveZoneID = 0;
                        ProcessingMode = AmbientMode.Automatic;
                        break;
                    case AmbientProcessingMode.Fixed:
                        SlaveZoneID = 0;
                        ProcessingMode = AmbientMode.Fixed;
                        break;
                    case AmbientProcessingMode.SlaveCh1:
                        SlaveZoneID = 1;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    case AmbientProcessingMode.SlaveCh2:
                        SlaveZoneID = 2;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    case AmbientProcessingMode.SlaveCh3:
                        SlaveZoneID = 3;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    case AmbientProcessingMode.SlaveCh4:
                        SlaveZoneID = 4;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    default:
                        return 0;
                }

                return SlaveZoneID;
            }

            /// <summary>
            /// The ushort is converted to FixedPoint16X16 for the write, and AttackSeconds caches
            /// the original value.
            /// </summary>
            public async Task SetAttackSecondsAsync(ushort attackSeconds)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AttackTime.SetAsync((FixedPoint16X16) attackSeconds)
                    .ConfigureAwait(false);
                AttackSeconds = attackSeconds;
            }

            /// <summary>
            /// Only enabling writes to the device, by setting the analysis mode to Calibration.
            /// Passing false only clears CalibrateEnabled and leaves the device mode as it is; the
            /// device leaves Calibration only when SetProcessingModeAsync or SetSlaveZoneIDAsync
            /// writes another mode.
            /// </summary>
            public async Task SetCalibrateEnabledAsync(bool enable)
            {
                if (enable)
                {
                    await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                        .SetAsync((Integer32) (int) AmbientProcessingMode.Calibration).ConfigureAwait(false);
                    CalibrateEnabled = true;
                }
                else
                {
                    CalibrateEnabled = false;
                }
            }

            public async Task SetCalibrationConstantAsync(byte calibrationConstant)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CalibrationConstant
                    .SetAsync((FixedPoint16X16) calibrationConstant).ConfigureAwait(false);
                CalibrationConstant = calibrationConstant;
            }

            /// <summary>
            /// The limit is written to the MaxGain entry as FixedPoint16X16 and cached unchanged.
            /// </summary>
            public async Task SetLimitGainRangeAsync(double limitGainRange)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].MaxGain
                    .SetAsync((FixedPoint16X16) limitGainRange).ConfigureAwait(false);
                LimitGainRange = limitGainRange;
            }

            /// <summary>
            /// Fixed and Automatic write their modes directly. Any other mode is treated as slaved
            /// and depends on the cached SlaveZoneID, so the zone has to be known before this call;
            /// zone 2, for example, writes SlaveCh2. Zone 0 writes Auto while ProcessingMode
            /// records the requested mode. A zone above 4 writes nothing and changes no cache.
            /// </summary>
            public async Task SetProcessingModeAsync(AmbientMode mode)
            {
                switch (mode)
                {
                    case AmbientMode.Fixed:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((Integer32) (int) AmbientProcessingMode.Fixed).ConfigureAwait(false);
                        ProcessingMode = mode;
                        return;
                    case AmbientMode.Automatic:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((Integer32) (int) AmbientProcessingMode.Auto).ConfigureAwait(false);
                        ProcessingMode = mode;
                        return;
                    default:
                        switch (SlaveZoneID)
                        {
                            case 1:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh1).ConfigureAwait(false);
                                ProcessingMode = mode;
                                return;
                            case 2:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh2).ConfigureAwait(false);
                                ProcessingMode = mode;
                                return;
                            case 3:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh3).ConfigureAwait(false);
                                ProcessingMode = mode;
                                return;
                            case 4:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh4).ConfigureAwait(false);
                                ProcessingMode = mode;
                                return;
                            case 0:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((Integer32) (int) AmbientProcessingMode.Auto).ConfigureAwait(false);
                                ProcessingMode = mode;
                                return;
                        }

                        return;
                }
            }

            /// <summary>
            /// Writes the release time only; ReleaseSeconds keeps its previous value until
            /// GetReleaseSecondsAsync runs.
            /// </summary>
            public Task SetReleaseSecondsAsync(ushort releaseSeconds)
            {
                return Owner.Mib.AmbientSection.Channels[ChannelNumber - 1]
                    .ReleaseTime.SetAsync((FixedPoint16X16) releaseSeconds);
            }

            /// <summary>
            /// The value is truncated to int before the conversion, so 2.7 is written as 2 while
            /// ScalingConstant caches 2.7.
            /// </summary>
            public async Task SetScalingConstantAsync(double scalingConstant)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ScalingConstant
                    .SetAsync((FixedPoint16X16) (int) scalingConstant).ConfigureAwait(false);
                ScalingConstant = scalingConstant;
            }

            public async Task SetSensorThresholdAsync(byte sensorThreshold)
            {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].RemoteThreshold
                    .SetAsync((FixedPoint16X16) sensorThreshold).ConfigureAwait(false);
                SensorThreshold = sensorThreshold;
            }

            /// <summary>
            /// Zone 0 goes through SetProcessingModeAsync(Automatic), which writes Auto and sets
            /// ProcessingMode to Automatic. Zones 1 to 4 write the matching slave mode and set
            /// ProcessingMode to Slaved. Any other zone returns without a write or a cache change.
            /// </summary>
            public async Task SetSlaveZoneIDAsync(uint slaveZoneId)
            {
                switch (slaveZoneId)
                {
                    case 0:
                        await SetProcessingModeAsync(AmbientMode.Automatic).ConfigureAwait(false);
                        SlaveZoneID = slaveZoneId;
                        return;
                    case 1:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh1).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        return;
                    case 2:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh2).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        return;
                    case 3:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh3).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        return;
                    case 4:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((Integer32) (int) AmbientProcessingMode.SlaveCh4).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        return;
                }
            }

            public double PagingLevel { get; set; }

            public async Task<double> GetPagingLevelAsync()
            {
                PagingLevel = await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].PageLevel
                    .GetAsync().ConfigureAwait(false);
                return PagingLevel;
            }

            /// <summary>
            /// The cache stores the level truncated toward zero, so -12.7 is cached as -12.
            /// </summary>
            public async Task SetPagingLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].PageLevel.SetAsync((Integer32) level)
                    .ConfigureAwait(false);
                PagingLevel = (int) level;
            }

            public double EmergencyLevel { get; set; }

            public async Task<double> GetEmergencyLevelAsync()
            {
                EmergencyLevel = await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].AlarmLevel.GetAsync()
                    .ConfigureAwait(false);
                return EmergencyLevel;
            }

            public async Task SetEmergencyLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].AlarmLevel.SetAsync((Integer32) level)
                    .ConfigureAwait(false);
                EmergencyLevel = (int) level;
            }

            public double BgmLevel { get; set; }

            public async Task<double> GetBgmLevelAsync()
            {
                BgmLevel = await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].BgmLevel.GetAsync()
                    .ConfigureAwait(false);
                return BgmLevel;
            }

            /// <summary>
            /// Follows the same write-then-truncate pattern as SetPagingLevelAsync.
            /// </summary>
            public async Task SetBgmLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.Channels[ChannelNumber - 1].BgmLevel.SetAsync((Integer32) level)
                    .ConfigureAwait(false);
                BgmLevel = (int) level;
            }

            /// <summary>
            /// Backed by the single device-wide BgmDuck entry in the general paging section rather
            /// than by a per-channel entry. A set through one channel therefore changes the value
            /// for all four channels, but only that channel's cached BgmDuckLevel is updated.
            /// </summary>
            public double BgmDuckLevel { get; set; }

            public async Task SetBgmDuckLevelAsync(double level)
            {
                await Owner.Mib.PagingSection.GeneralSection.BgmDuck
                    .SetAsync((Integer32) level)
                    .ConfigureAwait(false);
                BgmDuckLevel = (int) level;
            }

            public async Task<double> GetBgmDuckLevelAsync()
            {
                BgmDuckLevel = await Owner.Mib.PagingSection.GeneralSection.BgmDuck.GetAsync()
                    .ConfigureAwait(false);
                return BgmDuckLevel;
            }

            /// <summary>
            /// Saves the bands one after another in EQBands order; an exception from one band ends
            /// the loop and leaves the later bands unsaved.
            /// </summary>
            public async Task SaveEQAsync()
            {
                foreach (var eqCurveBand in EQBands)
                {
                    await eqCurveBand.SaveAsync()
                        .ConfigureAwait(false);
                }
            }

            /// <summary>
            /// Loads the bands sequentially in the same order as SaveEQAsync, with the same
            /// stop-on-exception behaviour.
            /// </summary>
            public async Task LoadEQAsync()
            {
                foreach (var eqCurveBand in EQBands)
                {
                    await eqCurveBand.LoadAsync().ConfigureAwait(false);
                }
            }

            /// <summary>
            /// Explicit interface property held only in memory; nothing in this class sends it to
            /// the device.
            /// </summary>
            double IEQChannel.EqGain { get; set; }
            private readonly List<IEQCurveBand> _eqBands = new List<IEQCurveBand>();

            /// <summary>
            /// Built on first access with eleven bands in a fixed order: parametric filters 1 to 9,
            /// then the high-pass filter, then the low-pass filter. Unlike the device's Channels
            /// list, this initialisation takes no lock.
            /// </summary>
            public IEnumerable<IEQCurveBand> EQBands
            {
                get
                {
                    if (_eqBands.Count == 0)
                    {
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter1));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter2));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter3));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter4));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter5));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter6));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter7));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter8));
                        _eqBands.Add(
                            new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                                .ProcessingSection.ParametricFilter9));
                        _eqBands.Add(new SnmpPassEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                            .ProcessingSection.HighPassFilter, FilterTypes.HighPass));
                        _eqBands.Add(new SnmpPassEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1]
                            .ProcessingSection.LowPassFilter, FilterTypes.LowPass));
                    }

                    return _eqBands;
                }
            }

            public int DelayMs { get; set; }

            /// <summary>
            /// Milliseconds are multiplied by 48 for the device, so 10 ms becomes 480, and 0 ms is
            /// written as 1 rather than 0.
            /// </summary>
            public async Task SetDelayAsync(int delayMs)
            {
                var translated = delayMs == 0 ? 1 : delayMs * 48;
                await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].Delay.SetAsync((Integer32) translated)
                    .ConfigureAwait(false);
                DelayMs = delayMs;
            }

            /// <summary>
            /// Reverses the conversion with integer division: 480 gives 10 and 100 gives 2. Any
            /// value of 1 or below, including the 1 written for zero delay, gives 0.
            /// </summary>
            public async Task<int> GetDelayMsAsync()
            {
                var translated = await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].Delay.GetAsync()
                    .ConfigureAwait(false);
                DelayMs = (int) translated <= 1 ? 0 : (int) translated / 48;
                return DelayMs;
            }

            /// <summary>
            /// Writes straight to the status section without caching. MonitorTestAsync uses this to
            /// set 100 before a Set run and the requested threshold after results are read.
            /// </summary>
            public Task SetSpeakerLineTestToleranceAsync(double threshold)
            {
                return Owner.Mib.StatusSection.Channels[ChannelNumber - 1].SpeakerLineTestTolerance
                    .SetAsync((FixedPoint16X16) threshold);
            }

            /// <summary>
            /// Reads this channel's speaker line test reading; MonitorTestAsync calls it only after
            /// TestMode returns to 0.
            /// </summary>
            public async Task<double> GetTestResultsAsync()
            {
                return await Owner.Mib.StatusSection.Channels[ChannelNumber - 1].SpeakerLineSection
                    .TestReading.GetAsync().ConfigureAwait(false);
            }

            /// <summary>
            /// The point argument is not used. The method returns the shared monitor meter only
            /// when the currently selected monitor point belongs to this channel, and returns 0
            /// otherwise.
            /// </summary>
            public async Task<double> GetMonitorLevelAsync(MonitorPoint point)
            {
                var pointId =
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.GetAsync()
                        .ConfigureAwait(false);
                // The selector encodes the point as the channel number plus 0, 4 or 8, so the
                // check compares (selector - 1) modulo 4, plus 1, against ChannelNumber.
                if ((pointId - 1) % 4 + 1 != ChannelNumber)
                {
                    // With the selector at 0, (0 - 1) % 4 + 1 evaluates to 0 in C#, which matches
                    // no channel, so a cleared selector always returns here.
                    return 0;
                }

                // There is one monitor meter for the whole device, so it reflects whichever point
                // the selector currently names.
                return await Owner.Mib.DspSection.MonitorSection.MonitorMeter.GetAsync().ConfigureAwait(false);
            }

            /// <summary>
            /// A null point writes 0, which clears the selector. Otherwise the point id is
            /// ChannelNumber plus an offset for each point: 0 for AnalogIn, 4 for AmpIn and 8 for
            /// AmpOut. Channel 3 at AmpOut writes 11, which GetMonitorLevelAsync maps back to
            /// channel 3.
            /// </summary>
            public async Task SetMonitorPointAsync(MonitorPoint? point)
            {
                if (!point.HasValue)
                {
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync((Integer32) 0)
                        .ConfigureAwait(false);
                    return;
                }

                var pointId = ChannelNumber;
                switch (point)
                {
                    case MonitorPoint.AnalogIn:
                        //Do nothing
                        break;
                    case MonitorPoint.AmpIn:
                        pointId = pointId + 4;
                        break;
                    case MonitorPoint.AmpOut:
                        pointId = pointId + 8;
                        break;
                    // Any MonitorPoint value other than the three handled ones throws before the
                    // selector is written.
                    default:
                        throw new InvalidOperationException("Invalid Monitor Point");
                }

                await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync((Integer32) pointId)
                    .ConfigureAwait(false);
            }
        }

        public Dna2404D(string danteServicePath) : base(danteServicePath, 2)
        {
        }

        /// <summary>
        /// The new modifier hides the base member with a separate static slot shared by all
        /// instances of this class; nothing in this class reads it.
        /// </summary>
        public new static int? FixedUpperTestLimit { get; set; }

        /// <summary>
        /// Reads prefer the pre-change address held in _cachedIpUntilReset. Assigning through the
        /// setter stores the value in the base and drops that cached address at once.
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
        /// Uses the MIB property's Value directly rather than GetAsync or SetAsync; the getter
        /// truncates to byte.
        /// </summary>
        public override byte GroupNumber
        {
            get => (byte) Mib.ControlSection.GeneralSection.GroupNumber.Value;
            set => Mib.ControlSection.GeneralSection.GroupNumber.Value = (Integer32) value;
        }

        /// <summary>
        /// The getter casts through byte, so a frame number above 255 wraps; 300, for example,
        /// reads back as 44.
        /// </summary>
        public override ushort FrameNumber
        {
            get => (byte) Mib.ControlSection.GeneralSection.FrameNumber.Value;
            set => Mib.ControlSection.GeneralSection.FrameNumber.Value = (Integer32) value;
        }

        public override SystemTypes SystemTypeID => SystemTypes.DNA2404D;

        /// <summary>
        /// Holds exactly four channels once they are created, and also serves as the lock object
        /// for that creation.
        /// </summary>
        private readonly List<Dna2404DChannel> _channels = new List<Dna2404DChannel>(4);

        /// <summary>
        /// Created on first read under a lock, so that concurrent first reads cannot add the four
        /// channels twice; callers get the live list, not a copy.
        /// </summary>
        public override IEnumerable<IDna2404Channel> Channels
        {
            get
            {
                lock (_channels)
                {
                    if (_channels.Count == 0)
                    {
                        _channels.Add(new Dna2404DChannel(this, 1, "AmpIn1"));
                        _channels.Add(new Dna2404DChannel(this, 2, "AmpIn2"));
                        _channels.Add(new Dna2404DChannel(this, 3, "AmpIn3"));
                        _channels.Add(new Dna2404DChannel(this, 4, "AmpIn4"));
                    }

                    return _channels;
                }
            }
        }

        /// <summary>
        /// Commits settings without a restart by delegating to the restartAfter overload.
        /// </summary>
        public Task MakePermanentAsync()
        {
            return MakePermanentAsync(false);
        }

        /// <summary>
        /// The Integer32 value is cast to byte, so only its low eight bits are returned.
        /// </summary>
        public override async Task<byte> GetGroupNumberAsync()
        {
            var groupNumber = await Mib.ControlSection.GeneralSection.GroupNumber.GetAsync()
                .ConfigureAwait(false);
            return (byte) groupNumber;
        }

        public override Task SetGroupNumberAsync(byte groupNumber)
        {
            return Mib.ControlSection.GeneralSection.GroupNumber.SetAsync((Integer32) groupNumber);
        }

        /// <summary>
        /// As in GetGroupNumberAsync, the value is cast to byte before widening to ushort, so
        /// frames above 255 wrap.
        /// </summary>
        public override async Task<ushort> GetFrameNumberAsync()
        {
            var groupNumber = await Mib.ControlSection.GeneralSection.FrameNumber
                .GetAsync()
                .ConfigureAwait(false);
            return (byte) groupNumber;
        }

        public override Task SetFrameNumberAsync(ushort frameNumber)
        {
            return Mib.ControlSection.GeneralSection.FrameNumber.SetAsync((Integer32) frameNumber);
        }

        /// <summary>
        /// Throws FormatException when the pattern is absent. For "DNA2404D Group 12 Frame 3",
        /// FrameNumber is set to 3 and then GroupNumber to 12, both through the property setters.
        /// Group values from 256 to 999 still match the regex, but byte.Parse throws
        /// OverflowException on them.
        /// </summary>
        public static Dna2404D Parse(string danteServicePath, string message)
        {
            var match = MsgRegex.Match(message);
            if (!match.Success)
                throw new FormatException("Format of the message did not match the expected format");
            return new Dna2404D(danteServicePath)
            {
                FrameNumber = ushort.Parse(match.Groups["frame"].ToString().Trim()),
                GroupNumber = byte.Parse(match.Groups["group"].ToString().Trim())
            };
        }

        /// <summary>
        /// The channel index here is 0-based, unlike ChannelNumber: 0 to 3 are accepted because
        /// Channels.Count() is 4. Reading Channels also creates the channel list if it does not
        /// exist yet.
        /// </summary>
        public string GetPageRelayOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException(
                    "GetPageRelayOID: Channel must be greater than or equal to 0 and less than the number of available channels (4).");
            }

            return Mib.PagingSection.Channels[channel].PageRelays.OID;
        }

        /// <summary>
        /// Uses the same 0-based range check as GetPageRelayOid and returns the BGM relay
        /// property's OID.
        /// </summary>
        public string GetBgmRelayOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException(
                    "GetBgmRelayOid: Channel must be greater than or equal to 0 and less than the number of available channels (4).");
            }

            return Mib.PagingSection.Channels[channel].BgmRelays.OID;
        }

        /// <summary>
        /// Uses the same 0-based range check, indexing the DSP channels rather than the paging
        /// channels.
        /// </summary>
        public string GetBaseGainOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException(
                    "GetBaseGainOid: Channel must be greater than or equal to 0 and less than the number of available channels (4).");
            }

            return Mib.DspSection.DspChannels[channel].BaseGain.OID;
        }

        public string GetBgmLevelOid(int channel)
        {
            if (channel < 0 || channel >= Channels.Count())
            {
                throw new ArgumentException(
                    "GetBgmLevelOid: Channel must be greater than or equal to 0 and less than the number of available channels (4).");
            }

            return Mib.PagingSection.Channels[channel].BgmLevel.OID;
        }

        /// <summary>
        /// Writes 1 for true and 0 for false to the identify control.
        /// </summary>
        public Task IdentifyAsync(bool flashLeds)
        {
            return Mib.ControlSection.GeneralSection.IdentifySelf
                .SetAsync((Integer32) Convert.ToInt32(flashLeds));
        }

        /// <summary>
        /// The device's integer fault word is cast straight to Faults.
        /// </summary>
        public async Task<Faults> GetFaultsAsync()
        {
            return (Faults) (int) await Mib.StatusSection.OverallSystemFaults.GetAsync()
                .ConfigureAwait(false);

        }

        /// <summary>
        /// Works like the overload above, but passes the timeout and retry count through to the
        /// SNMP get.
        /// </summary>
        public async Task<Faults> GetFaultsAsync(TimeSpan timeout, int retries)
        {
            return (Faults) (int) await Mib.StatusSection.OverallSystemFaults.GetAsync(timeout, retries)
                .ConfigureAwait(false);
        }

        public Task ClearFaultsAsync()
        {
            return Mib.ControlSection.GeneralSection.ClearFaults.SetAsync((Integer32) 1);
        }

        /// <summary>
        /// Writes 1 to ResetFrame, then drops the pre-change address so that IP returns _ip again.
        /// If the write throws, the cached address stays in place.
        /// </summary>
        public async Task ResetWarmAsync()
        {
            await Mib.ControlSection.GeneralSection.ResetFrame.SetAsync((Integer32) 1).ConfigureAwait(false);
            _cachedIpUntilReset = null;
        }

        /// <summary>
        /// Pads _danteModules to at least two entries with new GenericDanteDevice objects, then
        /// reads the first two MAC entries from the MIB in order. Entries that are not
        /// GenericDanteDevice are skipped and keep whatever MAC they had.
        /// </summary>
        protected override async Task GetDanteMacsAsync()
        {
            while (_danteModules.Count() < 2)
            {
                _danteModules.Add(new GenericDanteDevice(DanteServicePath));
            }

            for (var i = 0; i < 2; i++)
            {
                if (_danteModules[i] is GenericDanteDevice generic)
                {
                    generic.Mac = (string) await Mib.ControlSection.NetworkSection.DanteMacs[i].GetAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Runs the blocking network status request on the thread pool against the current IP. It
        /// returns true only when a response arrives and its SystemType equals DNA2404D, and false
        /// when no response comes back.
        /// </summary>
        public override Task<bool> VerifyDeviceTypeAsync()
        {
            return Task.Run(() =>
            {
                var request = new RequestNetworkStatus();

                var response = request.Send(IP.ToString(), this);

                if (response != null)
                {
                    var systemType = response.SystemType;
                    return systemType == SystemTypeID;
                }

                return false;
            });
        }

        /// <summary>
        /// Waits 500 ms, writes 1 to MakePermanent, then polls that entry every 500 ms, for up to 5
        /// s, until the device reports 0. With restartAfter, a warm reset follows, with a 2 s pause
        /// on each side.
        /// </summary>
        public async Task<bool> MakePermanentAsync(bool restartAfter)
        {
            await Task.Delay(500).ConfigureAwait(false);
            await Mib.ControlSection.GeneralSection.MakePermanent.SetAsync((Integer32) 1).ConfigureAwait(false);
            // The token source cancels itself after 5000 ms, which bounds the polling; reading 0
            // cancels it early and leaves the loop.
            var cts = new CancellationTokenSource(5000);
            while (!cts.IsCancellationRequested)
            {
                await Task.Delay(500, cts.Token)!.ConfigureAwait(false);
                var makePermanent =
                    await Mib.ControlSection.GeneralSection.MakePermanent.GetAsync()
                        .ConfigureAwait(false);
                if (makePermanent == 0)
                {
                    cts.Cancel();
                }
            }

            if (restartAfter)
            {
                await Task.Delay(2000).ConfigureAwait(false);
                await ResetWarmAsync().ConfigureAwait(false);
                await Task.Delay(2000).ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Reads the current subnet rather than the static one and caches it in SubnetMask.
        /// </summary>
        public override async Task<IPAddress> GetSubnetMaskAsync()
        {
            SubnetMask = await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.GetAsync()
                .ConfigureAwait(false);
            return SubnetMask;
        }

        /// <summary>
        /// Writes both the static and the current subnet, static first, and then caches the mask.
        /// </summary>
        public override async Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            await Mib.ControlSection.NetworkSection.MainInterface.StaticSubnet.SetAsync((IP) subnetMask)
                .ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.SetAsync((IP) subnetMask)
                .ConfigureAwait(false);
            SubnetMask = subnetMask;
        }

        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return SetIPAsync(ip, subnetMask, null);
        }

        /// <summary>
        /// A null subnet or gateway is skipped, and a null ip returns after those writes without
        /// the MakePermanentAsync step. With an ip, the static and current addresses are written
        /// and settings are committed. Then _cachedIpUntilReset keeps the old _ip, so IP goes on
        /// returning the old address until a reset, and a reboot-required notice is raised.
        /// </summary>
        public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            if (subnetMask != null)
            {
                await SetSubnetMaskAsync(subnetMask).ConfigureAwait(false);
            }

            if (gateway != null)
            {
                await SetGatewayAsync(gateway).ConfigureAwait(false);
            }

            if (ip == null)
            {
                return;
            }

            await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync((IP) ip).ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentIP.SetAsync((IP) ip).ConfigureAwait(false);
            await MakePermanentAsync(false).ConfigureAwait(false);
            // The old address is saved before _ip changes; a second call before any reset stores
            // the first call's new address here, not the one before it.
            _cachedIpUntilReset = _ip;
            _ip = ip;
            OnRebootRequired("IP Address changes");
        }

        /// <summary>
        /// Uses the same static-then-current write order as SetSubnetMaskAsync.
        /// </summary>
        public override async Task SetGatewayAsync(IPAddress gateway)
        {
            await Mib.ControlSection.NetworkSection.MainInterface.StaticGateway.SetAsync((IP) gateway)
                .ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.SetAsync((IP) gateway)
                .ConfigureAwait(false);
            Gateway = gateway;
        }

        public override async Task<IPAddress> GetGatewayAsync()
        {
            Gateway = await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.GetAsync()
                .ConfigureAwait(false);
            return Gateway;
        }

        public override async Task ResetAsync()
        {
            await ResetWarmAsync().ConfigureAwait(false);
            _cachedIpUntilReset = null;
        }

        /// <summary>
        /// Runs the blocking status request on the thread pool and parses the software version from
        /// the response; when no response comes back, it returns the previously cached Version
        /// unchanged.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync()
        {
            return Task.Run(() =>
            {
                var request = new RequestNetworkStatus();

                var response = request.Send(IP.ToString(), this);

                if (response != null)
                {
                    Version = DeviceVersion.Parse(response.SoftwareVersion.ToString());
                }
                return Version;
            });
        }

        /// <summary>
        /// Allows one Set or Test run at a time per device; MonitorTestAsync takes it before any
        /// SNMP access and releases it in finally.
        /// </summary>
        private readonly SemaphoreSlim _testLocker = new SemaphoreSlim(1);

        /// <summary>
        /// Runs a line test in Set mode; threshold becomes each tested channel's line-test
        /// tolerance once results are read.
        /// </summary>
        public Task<IEnumerable<Dna2404TestResultReceivedArgs>> PerformSetAsync(ChannelFlags channelsToTest,
            double testLevel, int frequency, double threshold, SemaphoreSlim cts)
        {
            return MonitorTestAsync(channelsToTest, testLevel, frequency, threshold, Dna2404TestOperation.Set, cts);
        }

        /// <summary>
        /// Runs a line test in Test mode without changing any tolerance.
        /// </summary>
        public Task<IEnumerable<Dna2404TestResultReceivedArgs>> PerformTestAsync(ChannelFlags channelsToTest,
            double testLevel, int frequency, SemaphoreSlim cts)
        {
            return MonitorTestAsync(channelsToTest, testLevel, frequency, null, Dna2404TestOperation.Test, cts);
        }

        /// <summary>
        /// The steps run in order: refuse if TestMode is not 0, suspend the automatic test
        /// interval, mark each channel used or unused from channelsToTest, set the frequency and
        /// level, start the run, then poll until TestMode returns to 0 and read one result per
        /// tested channel. Exceptions are reported through TestResultReceived and not rethrown, so
        /// callers get only the results gathered so far.
        /// </summary>
        private async Task<IEnumerable<Dna2404TestResultReceivedArgs>> MonitorTestAsync(
            ChannelFlags channelsToTest, double testGeneratorLevel, int frequency, double? thresholdToSet,
            Dna2404TestOperation testOperation, SemaphoreSlim cts)
        {
            var test = new List<Dna2404TestResultReceivedArgs>();
            var intervalChanged = false;
            Integer32 oldInterval = default(Integer32);
            // The wait comes before the try, so the release in finally always matches a completed
            // wait.
            await _testLocker.WaitAsync().ConfigureAwait(false);
            try
            {
                var currentTestStatus = await Mib.ControlSection.GeneralSection.TestMode.GetAsync()
                    .ConfigureAwait(false);
                // Any non-zero TestMode makes the call throw here. The catch block reports the
                // error, and the interval is left untouched because intervalChanged is still
                // false.
                if (currentTestStatus != 0)
                {
                    throw new InvalidOperationException("There is a test in progress, wait until it finishes");
                }

                // The automatic test interval is saved and set to 0 for the run, so a scheduled
                // test cannot start partway through. It is restored on the success path and,
                // if an exception is thrown, in the catch block.
                oldInterval = await Mib.ControlSection.GeneralSection.AutoTestInterval.GetAsync()
                    .ConfigureAwait(false);
                // Set only after the old interval has been read, so the catch block never writes
                // back the default Integer32.
                intervalChanged = true;
                await Mib.ControlSection.GeneralSection.AutoTestInterval.SetAsync((Integer32) 0).ConfigureAwait(false);


                // channelsTested keeps the order 1A, 1B, 2A, 2B. ChannelFlags bits 1, 2, 4 and 8
                // map to channel numbers 1 to 4. Flags 5 (1A and 2A) therefore test channels 1 and
                // 3, setting IsUsed to 1 at status indices 0 and 2 and to 0 at indices 1 and 3.
                var channelsTested = new List<IDna2404Channel>();
                if ((channelsToTest & ChannelFlags.Channel1A) > 0)
                {
                    channelsTested.Add(this[1]);
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel1A - 1].IsUsed.SetAsync((Integer32) 1)
                        .ConfigureAwait(false);
                }
                else
                {
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel1A - 1].IsUsed.SetAsync((Integer32) 0)
                        .ConfigureAwait(false);
                }

                if ((channelsToTest & ChannelFlags.Channel1B) > 0)
                {
                    channelsTested.Add(this[2]);
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel1B - 1].IsUsed.SetAsync((Integer32) 1)
                        .ConfigureAwait(false);
                }
                else
                {
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel1B - 1].IsUsed.SetAsync((Integer32) 0)
                        .ConfigureAwait(false);
                }

                if ((channelsToTest & ChannelFlags.Channel2A) > 0)
                {
                    channelsTested.Add(this[3]);
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel2A - 1].IsUsed.SetAsync((Integer32) 1)
                        .ConfigureAwait(false);
                }
                else
                {
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel2A - 1].IsUsed.SetAsync((Integer32) 0)
                        .ConfigureAwait(false);
                }

                if ((channelsToTest & ChannelFlags.Channel2B) > 0)
                {
                    channelsTested.Add(this[4]);
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel2B - 1].IsUsed.SetAsync((Integer32) 1)
                        .ConfigureAwait(false);
                }
                else
                {
                    await Mib.StatusSection.Channels[(int) ChannelName.Channel2B - 1].IsUsed.SetAsync((Integer32) 0)
                        .ConfigureAwait(false);
                }

                // In a Set run, each tested channel's tolerance is first set to 100; the requested
                // threshold is written only after the results are read.
                if (thresholdToSet.HasValue)
                {
                    foreach (var dnaChannel in channelsTested)
                    {
                        await dnaChannel.SetSpeakerLineTestToleranceAsync(100).ConfigureAwait(false);
                    }
                }

                await Mib.DspSection.TestSection.TestFrequency.SetAsync((Integer32) frequency).ConfigureAwait(false);
                // The level is rounded to a whole number with banker's rounding before the write,
                // so 2.5 becomes 2 and 3.5 becomes 4.
                await Mib.DspSection.TestSection.TestLevel.SetAsync((Integer32) Math.Round(testGeneratorLevel))
                    .ConfigureAwait(false);
                // Set runs write 129 to TestMode and Test runs write 1. The loop below treats a
                // read of 0 as the end of the run.
                switch (testOperation)
                {
                    case Dna2404TestOperation.Set:
                        await Mib.ControlSection.GeneralSection.TestMode.SetAsync((Integer32) 129)
                            .ConfigureAwait(false);
                        break;
                    case Dna2404TestOperation.Test:
                        await Mib.ControlSection.GeneralSection.TestMode.SetAsync((Integer32) 1)
                            .ConfigureAwait(false);
                        break;
                }

                var startTime = DateTime.Now;
                var allowedTime = new TimeSpan(0, 0, 1, 0); // Allowed 1 minute per test
                // Each pass waits up to 2 s on cts, and the loop ends as soon as cts is signalled;
                // otherwise TestMode is polled. The whole wait is capped at one minute, after
                // which the method returns with no results from this run.
                while (DateTime.Now.Subtract(startTime) < allowedTime &&
                       !await cts.WaitAsync(TimeSpan.FromSeconds(2d)).ConfigureAwait(false))
                {
                    var testStatus =
                        await Mib.ControlSection.GeneralSection.TestMode.GetAsync()
                            .ConfigureAwait(false);
                    // A non-zero TestMode means the run is still going, and continue moves on to
                    // the next 2 s wait.
                    if (testStatus != 0)
                    {
                        continue;
                    }

                    foreach (var dnaChannel in channelsTested)
                    {
                        double result;
                        // Frequencies below 14000 are tagged Audible and all others Inaudible;
                        // both branches read and report the result in the same way.
                        if (frequency < 14000)
                        {
                            // Audible Test
                            result = await dnaChannel.GetTestResultsAsync().ConfigureAwait(false);
                            // This tolerance loop runs inside the per-channel loop, so with three
                            // tested channels each tolerance is written three times, nine writes
                            // in all.
                            if (thresholdToSet.HasValue)
                            {
                                foreach (var ch in channelsTested)
                                {
                                    await ch.SetSpeakerLineTestToleranceAsync(thresholdToSet.Value)
                                        .ConfigureAwait(false);
                                }
                            }

                            var r = new Dna2404TestResultReceivedArgs(testOperation,
                                (ChannelName) dnaChannel.ChannelNumber,
                                TestType.Audible, (SineWaveFrequency) frequency, result);
                            // Listeners see each result as soon as it is read, before the method
                            // returns the full list.
                            TestResultReceived?.Invoke(this, r);
                            test.Add(r);
                        }

                        else
                        {
                            // Inaudible test:
                            result = await dnaChannel.GetTestResultsAsync().ConfigureAwait(false);
                            if (thresholdToSet.HasValue)
                            {
                                foreach (var ch in channelsTested)
                                {
                                    await ch.SetSpeakerLineTestToleranceAsync(thresholdToSet.Value)
                                        .ConfigureAwait(false);
                                }
                            }

                            var r = new Dna2404TestResultReceivedArgs(testOperation,
                                (ChannelName) dnaChannel.ChannelNumber,
                                TestType.Inaudible, (SineWaveFrequency) frequency, result);
                            TestResultReceived?.Invoke(this, r);
                            test.Add(r);
                        }
                    }

                    // Leaves the loop after the first poll that finds TestMode at 0, so results
                    // are read once per run.
                    break;
                }

                // On the normal path, releases cts and restores the saved automatic test interval.
                cts.Release();
                await Mib.ControlSection.GeneralSection.AutoTestInterval.SetAsync(oldInterval)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The error is tagged with the requested channel flags and sent to listeners
                // through the exception-only args, and is then swallowed.
                e.Data.Add("Channels", channelsToTest);
                TestResultReceived?.Invoke(this, new Dna2404TestResultReceivedArgs(testOperation, e));
                // Restores the interval only if it was read and cleared. A failure during the
                // restore is logged rather than thrown, so the error already reported stays the
                // only one raised.
                if (intervalChanged)
                {
                    try
                    {
                        await Mib.ControlSection.GeneralSection.AutoTestInterval.SetAsync(oldInterval)
                            .ConfigureAwait(false);
                    }
                    catch (Exception restoreException)
                    {
                        Logger.Exception(restoreException);
                    }
                }
            }
            finally
            {
                _testLocker.Release();
            }

            return test;
        }

        /// <summary>
        /// Raised once for each channel result and once for each failed run.
        /// </summary>
        public event EventHandler<Dna2404TestResultReceivedArgs> TestResultReceived;

        /// <summary>
        /// Carries either a per-channel reading, with or without thresholds, or an exception; the
        /// exception constructor leaves Channel, Frequency and TestLevel at their defaults.
        /// </summary>
        public class Dna2404TestResultReceivedArgs : EventArgs
        {
            public Dna2404TestResultReceivedArgs(Dna2404TestOperation operation, ChannelName channel,
                TestType testType, SineWaveFrequency frequency, double testLevel, Threshold upperThreshold,
                Threshold bottomThreshold)

            {
                Channel = channel;
                Frequency = frequency;
                TestLevel = testLevel;
                UpperThreshold = upperThreshold;
                BottomThreshold = bottomThreshold;
                Operation = operation;
                TestType = testType;
            }

            public Dna2404TestResultReceivedArgs(Dna2404TestOperation operation, ChannelName channel,
                TestType testType, SineWaveFrequency frequency, double testLevel)

            {
                Channel = channel;
                Frequency = frequency;
                TestLevel = testLevel;
                Operation = operation;
                TestType = testType;
            }

            public Dna2404TestResultReceivedArgs(Dna2404TestOperation operation, Exception exception)
            {
                CurrentException = exception;
                Operation = operation;
            }

            public Dna2404TestOperation Operation { get; }

            public TestType TestType { get; set; }

            /// <summary>
            /// True only for Test operations whose TestLevel lies between BottomThreshold and
            /// UpperThreshold, bounds included; Set results never count as successful here. The
            /// constructors that MonitorTestAsync uses do not set the thresholds.
            /// </summary>
            public bool TestSuccessful
            {
                get { return Operation == Dna2404TestOperation.Test && UpperThreshold >= TestLevel && BottomThreshold <= TestLevel; }
            }

            public ChannelName Channel { get; }

            public SineWaveFrequency Frequency { get; }

            public double TestLevel { get; }

            public Threshold UpperThreshold { get; }

            public Threshold BottomThreshold { get; }

            public Exception CurrentException { get; }
        }

        /// <summary>
        /// One bit per channel, so channels can be combined. With None, MonitorTestAsync marks all
        /// four channels unused and reads no results.
        /// </summary>
        [Flags]
        public enum ChannelFlags
        {
            None = 0,
            Channel1A = 1,
            Channel1B = 2,
            Channel2A = 4,
            Channel2B = 8
        }

        /// <summary>
        /// The 1-based values equal ChannelNumber, so a channel's number casts directly to its
        /// name; MonitorTestAsync subtracts 1 from them to index the status section.
        /// </summary>
        public enum ChannelName
        {
            Channel1A = 1,
            Channel1B = 2,
            Channel2A = 3,
            Channel2B = 4
        }

        /// <summary>
        /// Combines the shared channel capabilities with the two speaker line-test calls that
        /// MonitorTestAsync drives on each tested channel.
        /// </summary>
        public interface IDna2404Channel : IDanteChannel, IAmbientChannel, IPagingChannel, IEmergencyChannel, IDuckableBgmListenerChannel, IEQChannel
        {
            Task SetSpeakerLineTestToleranceAsync(double threshold);
            Task<double> GetTestResultsAsync();
        }
    }
}
