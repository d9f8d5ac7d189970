/*
 * Exposes one output channel of an amplifier frame through the output, EQ, delay and ambient-noise
 * interfaces. Each member becomes a read or write of a device object, either in ChannelObjects or
 * in the owning zone device's shared ObjectSet. The synchronous interface properties act on each
 * object's PropValue, while the Async methods go through GetAsync and SetAsync and await each step
 * in turn. Some reads also refresh the in-memory fields ChannelLevel, EqGain and DelayMs, which
 * the matching setters update only after the device write finishes. Slave zones are 1-based
 * positions in the owner's AmbientNoiseChannels, with 0 stored as master handle 65535; the same
 * 65535 marks local sensors. StartAmbientPolling runs a background loop that reports five ambient
 * readings every 250 ms until its returned semaphore is released.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using static Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.AmbientNoiseChannel;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    /// <summary>
    /// Channel object for one frame output; ChannelObjects, assigned in the constructor, holds the
    /// per-channel device objects that nearly every member below reads or writes.
    /// </summary>
    public class TitanFrameChannel : TitanChannel<TitanFrameChannelObjects>,
        Configuration.Channels.Outputs.IAmbientChannel,
        Configuration.Channels.Outputs.IAudioOutputChannel,
        Configuration.Channels.Outputs.IOutputChannel,
        Configuration.Channels.Outputs.IEQChannel,
        Configuration.Channels.Outputs.IDelayableChannel
    {
        /// <summary>
        /// Only sets the initial capacity of _eq; the number of bands actually held comes from
        /// ChannelObjects.EqBands when EQBands is first read.
        /// </summary>
        private const int NumEqBands = 9;

        /// <summary>
        /// Kept with its concrete type so members can reach the owner's ObjectSet, whose
        /// AmbientNoiseManager and AmbientNoiseChannels are shared by every channel of that owner.
        /// </summary>
        private readonly TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel> _owner;
        /// <summary>
        /// Filled once, under a lock on itself, by the EQBands getter, and stays empty until then.
        /// </summary>
        private readonly List<TitanEQBand> _eq = new(NumEqBands);

        public TitanFrameChannel(
            TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel> owner,
            TitanFrameChannelName channel)
            : base(owner, (uint)channel)
        {
            _owner = owner;
            // Built from the same owner and channel name that the base receives, so its device
            // objects belong to this channel number.
            ChannelObjects = new(owner, channel);
        }

        public async Task<double> GetPgmLevelAsync()
        {
            var result = await ChannelObjects
                .PgmInput
                .Gain
                .GetAsync()
                .ConfigureAwait(false);

            // The explicit cast turns the device gain value into a plain double for callers.
            return (double)result;
        }

        public Task SetPgmLevelAsync(double level)
        {
            // Writes the program input gain without touching any in-memory field, unlike
            // SetChannelLevelAsync.
            return ChannelObjects.PgmInput.Gain.SetAsync(level);
        }

        public override async Task SetChannelLevelAsync(double level)
        {
            await ChannelObjects
                .AmbientNoise
                .NominalGain
                .SetAsync(level)
                .ConfigureAwait(false);

            // ChannelLevel is updated only after the write completes, so a failed write leaves the
            // previous value in place.
            ChannelLevel = level;
        }

        public override async Task<double> GetChannelLevelAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .NominalGain
                .GetAsync()
                .ConfigureAwait(false);

            // Reading also refreshes ChannelLevel, so it holds the device value after this call.
            ChannelLevel = (double)result;
            return ChannelLevel;
        }

        public override async Task SetBgmDuckLevelAsync(double level)
        {
            // The base class runs its part first; the ducked offset on the program input is
            // written only after that has finished.
            await base
                .SetBgmDuckLevelAsync(level)
                .ConfigureAwait(false);

            await ChannelObjects
                .PgmInput
                .DuckedGainOffset
                .SetAsync(level)
                .ConfigureAwait(false);
        }

        public Task SetNighttimeLevelOffsetAsync(double level)
        {
            // The nighttime offset goes to the mixer output EQ gain, which is a different object
            // from the EqOutput gain that SaveEQAsync and LoadEQAsync use.
            return ChannelObjects
                .MixerOutput
                .EQGain
                .SetAsync(level);
        }

        /// <summary>
        /// Reverses the (uint) cast made in the constructor, giving back the name the channel was
        /// created with.
        /// </summary>
        public TitanFrameChannelName Channel => (TitanFrameChannelName)ChannelNumber;

        /// <summary>
        /// The synchronous ambient properties act on each object's PropValue; the Async methods
        /// further down read and write through GetAsync and SetAsync instead.
        /// </summary>
        double Configuration.Channels.Outputs.IAmbientChannel.LimitGainRange
        {
            get => ChannelObjects.AmbientNoise.GainRange.PropValue.Value;
            set => ChannelObjects.AmbientNoise.GainRange.PropValue = new evvofenDB1(value);
        }

        AmbientMode Configuration.Channels.Outputs.IAmbientChannel.ProcessingMode
        {
            // Raw values outside the three known modes are reported as Fixed.
            get => ((TitanAmbientProcessingModes)ChannelObjects
                .AmbientNoise
                .ProcessingMode
                .PropValue
                .Value) switch
                {
                    TitanAmbientProcessingModes.Auto => AmbientMode.Automatic,
                    TitanAmbientProcessingModes.Fixed => AmbientMode.Fixed,
                    TitanAmbientProcessingModes.Slaved => AmbientMode.Slaved,
                    _ => AmbientMode.Fixed
                };
            set
            {
                // An unknown mode returns early, leaving both the mode and the master link
                // untouched.
                switch (value)
                {
                    default:
                        return;
                    case AmbientMode.Automatic:
                        // Automatic and Fixed also clear the master link by setting SlaveZoneID to
                        // 0, which stores handle 65535.
                        ChannelObjects.AmbientNoise.ProcessingMode.PropValue = new UBYTE((byte)TitanAmbientProcessingModes.Auto);
                        ((Configuration.Channels.Outputs.IAmbientChannel)this).SlaveZoneID = 0;
                        break;
                    case AmbientMode.Fixed:
                        ChannelObjects.AmbientNoise.ProcessingMode.PropValue = new UBYTE((byte)TitanAmbientProcessingModes.Fixed);
                        ((Configuration.Channels.Outputs.IAmbientChannel)this).SlaveZoneID = 0;
                        break;
                    case AmbientMode.Slaved:
                        // Slaved keeps the current master link, so the master zone has to be
                        // chosen separately through SlaveZoneID.
                        ChannelObjects.AmbientNoise.ProcessingMode.PropValue = new UBYTE((byte)TitanAmbientProcessingModes.Slaved);
                        break;
                }
            }
        }

        bool Configuration.Channels.Outputs.IAmbientChannel.CalibrateEnabled
        {
            // Calibration is a single flag on the owner's AmbientNoiseManager, so every channel of
            // the same owner reads and writes the same value.
            get => _owner.ObjectSet.AmbientNoiseManager.CalibrateEnable.PropValue.Value;
            set => _owner.ObjectSet.AmbientNoiseManager.CalibrateEnable.PropValue = new BOOLEAN(value);
        }

        byte Configuration.Channels.Outputs.IAmbientChannel.SensorThreshold
        {
            get => ChannelObjects.AmbientNoise.RemoteThreshold.PropValue.Value;
            set => ChannelObjects.AmbientNoise.RemoteThreshold.PropValue = value;
        }

        double Configuration.Channels.Outputs.IAmbientChannel.ScalingConstant
        {
            get => ChannelObjects.AmbientNoise.NoiseToGainRatio.PropValue.Value;
            set => ChannelObjects.AmbientNoise.NoiseToGainRatio.PropValue = value;
        }

        ushort Configuration.Channels.Outputs.IAmbientChannel.AttackSeconds
        {
            get => ChannelObjects.AmbientNoise.AttackTimeConstant.PropValue.Value;
            set => ChannelObjects.AmbientNoise.AttackTimeConstant.PropValue = value;
        }

        /// <summary>
        /// Holds the list last passed to SetNoiseSensorDeviceDescriptorAsync;
        /// GetNoiseSensorDeviceDescriptorAsync does not fill it.
        /// </summary>
        public List<IAmbientSensorDescriptor> NoiseSensorDescriptors { get; set; }

        ushort Configuration.Channels.Outputs.IAmbientChannel.ReleaseSeconds
        {
            get => ChannelObjects.AmbientNoise.ReleaseTimeConstant.PropValue.Value;
            set => ChannelObjects.AmbientNoise.ReleaseTimeConstant.PropValue = value;
        }

        uint Configuration.Channels.Outputs.IAmbientChannel.SlaveZoneID
        {
            get
            {
                // Finds the 1-based position of the master handle in the owner's
                // AmbientNoiseChannels; for example, a handle equal to the third entry's handle
                // gives 3.
                ushort masterID = ChannelObjects.AmbientNoise.MasterChannelObjID.PropValue.Value;
                // Count and ElementAt are evaluated on each pass, so the sequence is walked again
                // for every candidate position.
                for (int i = 1; i <= _owner.ObjectSet.AmbientNoiseChannels.Count(); i++)
                {
                    if (_owner
                        .ObjectSet
                        .AmbientNoiseChannels
                        .ElementAt(i - 1)
                        .Handle == masterID)
                    {
                        return (ushort)i;
                    }
                }
                // No match, which includes the 65535 that a cleared link stores, yields 0.
                return 0;
            }
            set
            {
                if (value == 0)
                {
                    // Zone 0 means no master and is stored as handle 65535, which the getter maps
                    // back to 0.
                    ChannelObjects.AmbientNoise.MasterChannelObjID.PropValue = new aesOBJ_HANDLE(65535);
                }
                else
                {
                    // A nonzero value is a 1-based position, so value 2 takes the second entry's
                    // handle; a value past the end makes ElementAt throw
                    // ArgumentOutOfRangeException.
                    ChannelObjects.AmbientNoise.MasterChannelObjID.PropValue =
                        _owner
                            .ObjectSet
                            .AmbientNoiseChannels
                            .ElementAt((int)value - 1)
                            .Handle;
                }
            }
        }

        byte Configuration.Channels.Outputs.IAmbientChannel.CalibrationConstant
        {
            get => ChannelObjects.AmbientNoise.FeedbackConstant.PropValue.Value;
            set => ChannelObjects.AmbientNoise.FeedbackConstant.PropValue = value;
        }

        async Task<double> Configuration.Channels.Outputs.IAmbientChannel.GetCombinedRemoteLevelAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .CombinedRemoteLevel
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        async Task<double> Configuration.Channels.Outputs.IAmbientChannel.GetCurrentGainAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .CurrentGain
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        public async Task<List<IAmbientSensorDescriptor>> GetNoiseSensorDeviceDescriptorAsync()
        {
            // Always returns four descriptors, one per sensor slot, in slot order, with one
            // awaited read for each slot.
            var noiseSensorDescriptor = new List<IAmbientSensorDescriptor>();
            var sensors = new[]
            {
                ChannelObjects.AmbientNoise.RemoteSensorChan1,
                ChannelObjects.AmbientNoise.RemoteSensorChan2,
                ChannelObjects.AmbientNoise.RemoteSensorChan3,
                ChannelObjects.AmbientNoise.RemoteSensorChan4
            };

            // This unit handle decides which descriptor type all four entries get.
            var deviceHandle = await ChannelObjects
                .AmbientNoise
                .RemoteSensorMtcUnit
                .GetAsync()
                .ConfigureAwait(false);

            // A positive unit handle other than 65535 means the four sensor slots refer to channels
            // on that remote unit. Zero, 65535 or no handle means they refer to local sensors.
            var handle = deviceHandle.Value;
            if (handle > 0 && handle != 65535)
            {
                // we're a remote sensor
                foreach (var sensor in sensors)
                {
                    // Every remote descriptor carries the same unit handle; only the slot value
                    // differs.
                    noiseSensorDescriptor.Add(new RemoteTitanAmbientSensor()
                    {
                        DeviceHandle = handle,
                        SensorId = (await sensor
                            .GetAsync()
                            .ConfigureAwait(false))
                            .Value
                    });
                }
            }
            else
            {
                foreach (var sensor in sensors)
                {
                    // Local descriptors carry only the slot value, including slots that hold 0.
                    noiseSensorDescriptor.Add(new LocalAmbientSensor()
                    {
                        SensorId = (await sensor
                            .GetAsync()
                            .ConfigureAwait(false))
                            .Value
                    });
                }
            }

            return noiseSensorDescriptor;
        }

        public async Task SetNoiseSensorDeviceDescriptorAsync(
            List<IAmbientSensorDescriptor> sensors)
        {
            // Remote descriptors take precedence: if any are present, the local ones in the list
            // are ignored. A null list throws from OfType before anything is written.
            var remoteSensors = sensors.OfType<RemoteTitanAmbientSensor>().ToList();
            var localSensors = sensors.OfType<LocalAmbientSensor>().ToList();
            var ambientChannel = ChannelObjects.AmbientNoise;

            if (remoteSensors.Any())
            {
                // The unit handle comes from the first remote descriptor only; handles on later
                // descriptors are not written.
                var hnd = remoteSensors.First().DeviceHandle;
                await ambientChannel
                    .RemoteSensorMtcUnit
                    .SetAsync(hnd)
                    .ConfigureAwait(false);

                // Slots are filled in list order and at most four are written; slots past the
                // list's count keep their previous device values, so two remote entries update
                // only Chan1 and Chan2.
                await ambientChannel
                    .RemoteSensorChan1
                    .SetAsync(new UBYTE(remoteSensors[0].SensorId))
                    .ConfigureAwait(false);

                if (remoteSensors.Count > 1)
                {
                    await ambientChannel
                        .RemoteSensorChan2
                        .SetAsync(new UBYTE(remoteSensors[1].SensorId))
                        .ConfigureAwait(false);
                }

                if (remoteSensors.Count > 2)
                {
                    await ambientChannel
                        .RemoteSensorChan3
                        .SetAsync(new UBYTE(remoteSensors[2].SensorId))
                        .ConfigureAwait(false);
                }

                if (remoteSensors.Count > 3)
                {
                    await ambientChannel
                        .RemoteSensorChan4
                        .SetAsync(new UBYTE(remoteSensors[3].SensorId))
                        .ConfigureAwait(false);
                }
            }
            else if (localSensors.Any())
            {
                // Unit handle 65535 marks the slots as local, which matches the test in
                // GetNoiseSensorDeviceDescriptorAsync.
                await ambientChannel
                    .RemoteSensorMtcUnit
                    .SetAsync(65535)
                    .ConfigureAwait(false);

                await ambientChannel
                    .RemoteSensorChan1
                    .SetAsync(new UBYTE(localSensors[0].SensorId))
                    .ConfigureAwait(false);

                if (localSensors.Count > 1)
                {
                    await ambientChannel
                        .RemoteSensorChan2
                        .SetAsync(new UBYTE(localSensors[1].SensorId))
                        .ConfigureAwait(false);
                }

                if (localSensors.Count > 2)
                {
                    await ambientChannel
                        .RemoteSensorChan3
                        .SetAsync(new UBYTE(localSensors[2].SensorId))
                        .ConfigureAwait(false);
                }

                if (localSensors.Count > 3)
                {
                    await ambientChannel
                        .RemoteSensorChan4
                        .SetAsync(new UBYTE(localSensors[3].SensorId))
                        .ConfigureAwait(false);
                }
            }

            // The list is stored as given, even when it is mixed, longer than four, or empty so
            // that nothing was written.
            NoiseSensorDescriptors = sensors;
        }

        /// <summary>
        /// Uses the same mapping as the SlaveZoneID setter but awaits the device write: 0 writes
        /// 65535, and any other value writes the handle at position value - 1.
        /// </summary>
        Task Configuration.Channels.Outputs.IAmbientChannel.SetSlaveZoneIDAsync(uint slaveZoneID)
        {
            if (slaveZoneID != 0)
            {
                return ChannelObjects.AmbientNoise.MasterChannelObjID.SetAsync(
                    _owner
                        .ObjectSet
                        .AmbientNoiseChannels
                        .ElementAt((int)slaveZoneID - 1).Handle);
            }

            return ChannelObjects.AmbientNoise.MasterChannelObjID.SetAsync(new aesOBJ_HANDLE(65535));
        }

        async Task<uint> Configuration.Channels.Outputs.IAmbientChannel.GetSlaveZoneIDAsync()
        {
            // Async form of the SlaveZoneID getter; it searches for the freshly read handle in the
            // same 1-based way and returns 0 when there is no match.
            var result = await ChannelObjects
                .AmbientNoise
                .MasterChannelObjID
                .GetAsync()
                .ConfigureAwait(false);

            ushort masterID = result.Value;
            for (int i = 1; i <= _owner.ObjectSet.AmbientNoiseChannels.Count(); i++)
            {
                if (_owner
                    .ObjectSet
                    .AmbientNoiseChannels
                    .ElementAt(i - 1)
                    .Handle == masterID)
                {
                    return (ushort)i;
                }
            }
            return 0;
        }

        Task Configuration.Channels.Outputs.IAmbientChannel.SetScalingConstantAsync(double scalingConstant)
        {
            return ChannelObjects
                .AmbientNoise
                .NoiseToGainRatio
                .SetAsync(scalingConstant);
        }

        async Task<double> Configuration.Channels.Outputs.IAmbientChannel.GetScalingConstantAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .NoiseToGainRatio
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        Task Configuration.Channels.Outputs.IAmbientChannel.SetCalibrationConstantAsync(
            byte calibrationConstant)
        {
            return ChannelObjects
                .AmbientNoise
                .FeedbackConstant
                .SetAsync(calibrationConstant);
        }

        async Task<byte> Configuration.Channels.Outputs.IAmbientChannel.GetCalibrationConstantAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .FeedbackConstant
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        Task Configuration.Channels.Outputs.IAmbientChannel.SetAttackSecondsAsync(
            ushort attackSeconds)
        {
            return ChannelObjects
                .AmbientNoise
                .AttackTimeConstant
                .SetAsync(attackSeconds);
        }

        async Task<ushort> Configuration.Channels.Outputs.IAmbientChannel.GetAttackSecondsAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .AttackTimeConstant
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        Task Configuration.Channels.Outputs.IAmbientChannel.SetReleaseSecondsAsync(
            ushort releaseSeconds)
        {
            return ChannelObjects
                .AmbientNoise
                .ReleaseTimeConstant
                .SetAsync(releaseSeconds);
        }

        async Task<ushort> Configuration.Channels.Outputs.IAmbientChannel.GetReleaseSecondsAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .ReleaseTimeConstant
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        Task Configuration.Channels.Outputs.IAmbientChannel.SetSensorThresholdAsync(byte sensorThreshold)
        {
            // The byte is wrapped in UBYTE before the write, unlike the setters that pass their
            // value straight through.
            return ChannelObjects
                .AmbientNoise
                .RemoteThreshold
                .SetAsync(new UBYTE(sensorThreshold));
        }

        async Task<byte> Configuration.Channels.Outputs.IAmbientChannel.GetSensorThresholdAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .RemoteThreshold
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        Task Configuration.Channels.Outputs.IAmbientChannel.SetLimitGainRangeAsync(double limitGainRange)
        {
            // The gain range is wrapped in evvofenDB1, the same type the LimitGainRange property
            // writes.
            return ChannelObjects
                .AmbientNoise
                .GainRange
                .SetAsync(new evvofenDB1(limitGainRange));
        }

        async Task<double> Configuration.Channels.Outputs.IAmbientChannel.GetLimitGainRangeAsync()
        {
            var result = await ChannelObjects
                .AmbientNoise
                .GainRange
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        async Task<double> Configuration.Channels.Outputs.IAmbientChannel.GetProgramLevelAsync()
        {
            // Program level comes from the level sensor object, while GetOverallLevelAsync reads
            // the meter.
            var result = await ChannelObjects
                .LevelSensor
                .CurrentLevel
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        async Task<double> Configuration.Channels.Outputs.IAmbientChannel.GetOverallLevelAsync()
        {
            var result = await ChannelObjects
                .Meter
                .CurrentLevel
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        /// <summary>
        /// Starts a background loop that reads five ambient values every 250 ms and passes them to
        /// callback; releasing the returned semaphore stops the loop.
        /// </summary>
        public SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback)
        {
            // The meter subscription lasts as long as the loop and is removed once the loop exits;
            // the handler has an empty body.
            ChannelObjects.Meter.CurrentLevel.PropertyChanged += StartAmbientPolling_MeterEventHandler;
            // A starting count of 0 makes WaitAsync time out on each lap, and that timeout is what
            // keeps the loop running.
            SemaphoreSlim cts = new(0);

            // Stops polling by itself after five minutes if the caller has not released the
            // semaphore first.
            Task.Run(async () =>
            {
                await Task
                    .Delay(TimeSpan.FromMinutes(5))
                    .ConfigureAwait(false);

                cts.Release();
            }).Forget();

            Task.Factory.StartNew(async () =>
            {
                // WaitAsync(250) returns false on timeout, so each lap waits 250 ms and then
                // polls; a release makes it return true, consuming the count, and the loop ends.
                while (!await cts
                    .WaitAsync(250)
                    .ConfigureAwait(false))
                {
                    Configuration.Channels.Outputs.IAmbientChannel ambChan = this;
                    // Owner.IP and ChannelNumber identify the channel; the five reads run one
                    // after another, and the casts to int drop the fraction, so -12.7 becomes -12.
                    AmbientResult result = new(Owner.IP.ToString(), ChannelNumber)
                    {
                        AmbientLevel = (int)await ambChan.GetCurrentGainAsync().ConfigureAwait(false),
                        SensorLevel = (int)await ambChan.GetCombinedRemoteLevelAsync().ConfigureAwait(false),
                        ProgramLevel = (int)await ambChan.GetProgramLevelAsync().ConfigureAwait(false),
                        ChannelLevel = (int)await ambChan.GetOverallLevelAsync().ConfigureAwait(false),
                        FeedbackConstant = await ambChan.GetCalibrationConstantAsync().ConfigureAwait(false)
                    };

                    // The callback runs on the polling task, not on the caller's context.
                    callback.Invoke(result);
                }

                // Putting back the count the loop consumed leaves the semaphore signaled, so a
                // later wait by the caller returns at once; if both the caller and the timer
                // release, the count ends at 2.
                cts.Release();
                ChannelObjects.Meter.CurrentLevel.PropertyChanged -= StartAmbientPolling_MeterEventHandler;
            },
                TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach)
            .Forget();

            return cts;
        }

        internal static void StartAmbientPolling_MeterEventHandler(
            object s,
            PropertyChangedArgs<evvofenDB2> a)
        {
        }

        /// <summary>
        /// When enabling, the manager is first pointed at this channel's ambient object, so the
        /// flag goes on with this channel as its target; disabling only clears the flag and leaves
        /// the stored handle as it was.
        /// </summary>
        async Task Configuration.Channels.Outputs.IAmbientChannel.SetCalibrateEnabledAsync(bool enable)
        {
            if (enable)
            {
                await _owner
                    .ObjectSet
                    .AmbientNoiseManager
                    .CalibrateChanObjHndl
                    .SetAsync(ChannelObjects.AmbientNoise.Handle)
                    .ConfigureAwait(false);
            }

            await _owner
                .ObjectSet
                .AmbientNoiseManager
                .CalibrateEnable
                .SetAsync(enable)
                .ConfigureAwait(false);
        }

        async Task<bool> Configuration.Channels.Outputs.IAmbientChannel.GetCalibrateEnabledAsync()
        {
            var result = await _owner
                .ObjectSet
                .AmbientNoiseManager
                .CalibrateEnable
                .GetAsync()
                .ConfigureAwait(false);

            return result.Value;
        }

        async Task Configuration.Channels.Outputs.IAmbientChannel.SetProcessingModeAsync(AmbientMode mode)
        {
            ((Configuration.Channels.Outputs.IAmbientChannel)this).ProcessingMode = mode;
            // The ProcessingMode property has already updated PropValue, and the master link for
            // Automatic or Fixed; the branches below then write the mode to the device with
            // SetAsync.
            if (mode == AmbientMode.Automatic)
            {
                await ChannelObjects
                    .AmbientNoise
                    .ProcessingMode
                    .SetAsync(new UBYTE((byte)TitanAmbientProcessingModes.Auto))
                    .ConfigureAwait(false);

                // Automatic writes the mode and clears the master link but leaves the sensor slots
                // as they were.
                await ((Configuration.Channels.Outputs.IAmbientChannel)this)
                    .SetSlaveZoneIDAsync(0)
                    .ConfigureAwait(false);
            }
            else if (mode == AmbientMode.Fixed)
            {
                await ChannelObjects
                    .AmbientNoise
                    .ProcessingMode
                    .SetAsync(new UBYTE((byte)TitanAmbientProcessingModes.Fixed))
                    .ConfigureAwait(false);

                await ((Configuration.Channels.Outputs.IAmbientChannel)this)
                    .SetSlaveZoneIDAsync(0)
                    .ConfigureAwait(false);

                // Fixed resets the sensors to four local slots with id 0, which also writes unit
                // handle 65535.
                await SetNoiseSensorDeviceDescriptorAsync(
                    new List<IAmbientSensorDescriptor>()
                    {
                        new LocalAmbientSensor() { SensorId = 0 },
                        new LocalAmbientSensor() { SensorId = 0 },
                        new LocalAmbientSensor() { SensorId = 0 },
                        new LocalAmbientSensor() { SensorId = 0 },
                    }).ConfigureAwait(false);
            }
            else if (mode == AmbientMode.Slaved)
            {
                // Slaved keeps its master link but gets the same four local sensor slots with id 0
                // as Fixed.
                await ChannelObjects
                    .AmbientNoise
                    .ProcessingMode
                    .SetAsync(new UBYTE((byte)TitanAmbientProcessingModes.Slaved))
                    .ConfigureAwait(false);

                await SetNoiseSensorDeviceDescriptorAsync(
                    new List<IAmbientSensorDescriptor>()
                    {
                        new LocalAmbientSensor() { SensorId = 0 },
                        new LocalAmbientSensor() { SensorId = 0 },
                        new LocalAmbientSensor() { SensorId = 0 },
                        new LocalAmbientSensor() { SensorId = 0 },
                    }).ConfigureAwait(false);
            }
        }

        async Task<AmbientMode> Configuration.Channels.Outputs.IAmbientChannel.GetProcessingModeAsync()
        {
            // The fetched value is discarded; the result comes from the ProcessingMode property,
            // which maps PropValue and reports unknown values as Fixed.
            await ChannelObjects
                .AmbientNoise
                .ProcessingMode
                .GetAsync()
                .ConfigureAwait(false);

            return ((Configuration.Channels.Outputs.IAmbientChannel)this).ProcessingMode;
        }

        public IEnumerable<Configuration.IEQCurveBand> EQBands
        {
            get
            {
                // The lock covers only the one-time fill; the same list is returned, and callers
                // enumerate it outside the lock.
                lock (_eq)
                {
                    // If ChannelObjects.EqBands yields nothing, the list stays empty and the fill
                    // is tried again on the next read.
                    if (_eq.Count == 0)
                    {
                        _eq.AddRange(ChannelObjects.EqBands.Select(a => new TitanEQBand(a)));
                    }

                    return _eq;
                }
            }
        }

        /// <summary>
        /// Held only in memory; SaveEQAsync writes it to the device and LoadEQAsync refreshes it.
        /// </summary>
        public double EqGain { get; set; }

        public async Task SaveEQAsync()
        {
            // Writes true only when no band reports bypassed, with a null IsBypassed counted as
            // not bypassed. Nine unbypassed bands write true, and one bypassed band writes false;
            // with no bands, All also gives true.
            await ChannelObjects
                .EqFilter
                .BypassState
                .SetAsync(EQBands.All(a => !a.IsBypassed.GetValueOrDefault()))
                .ConfigureAwait(false);

            // The gain goes out before the bands, and each band is then saved in turn.
            await ChannelObjects
                .EqOutput
                .EQGain
                .SetAsync(EqGain)
                .ConfigureAwait(false);

            foreach (var band in EQBands)
            {
                await band
                    .SaveAsync()
                    .ConfigureAwait(false);
            }
        }

        public async Task LoadEQAsync()
        {
            // Loads in the same order that SaveEQAsync writes: the gain first, then each band.
            var result = await ChannelObjects
                .EqOutput
                .EQGain
                .GetAsync()
                .ConfigureAwait(false);

            EqGain = (double)result;
            foreach (var band in EQBands)
            {
                await band
                    .LoadAsync()
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The last delay set or read, in milliseconds; it is not refreshed on its own.
        /// </summary>
        public int DelayMs { get; set; }

        public async Task SetDelayAsync(int delayMs)
        {
            // The device value is the millisecond figure times 1000, so 12 ms is written as 12000;
            // the product is an int, so inputs above 2,147,483 do not fit.
            await ChannelObjects
                .DelayOutput
                .CurrentDelayTime
                .SetAsync(delayMs * 1000)
                .ConfigureAwait(false);

            // DelayMs changes only after the write completes.
            DelayMs = delayMs;
        }

        public async Task<int> GetDelayMsAsync()
        {
            var result = await ChannelObjects
                .DelayOutput
                .CurrentDelayTime
                .GetAsync()
                .ConfigureAwait(false);

            // Integer division truncates, so a device value of 12999 reads back as 12.
            DelayMs = (int)result / 1000;
            return DelayMs;
        }
    }
}
