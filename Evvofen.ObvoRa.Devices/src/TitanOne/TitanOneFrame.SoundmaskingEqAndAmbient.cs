/*
 * Reads and writes a channel's soundmasking, equalizer, background music and ambient-noise
 * settings on the frame's DSP over the owner's connection. Most setters fetch a DSP object from
 * one of the owner's caches, either by a per-channel DSP name or keyed by the channel number. They
 * change that object, post it to a device path, and copy the value into a local property only once
 * the post succeeds. When a post fails they clear the matching cache and throw, so later reads
 * reload from the device. Getters that read the device go through the same caches and refresh the
 * local properties as they go, while CreateAsync builds a channel together with the soundmask and
 * EQ filter bands the EQ methods work on.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne
{
    using Evvofen.ObvoRa.Devices.Configuration;
    using Evvofen.ObvoRa.Devices.Configuration.Channels;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using Evvofen.ObvoRa.Devices.Generic;
    using Evvofen.ObvoRa.Devices.TitanOne;
    using Evvofen.ObvoRa.Devices.TitanOne.Model;
    using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;
    using Evvofen.ObvoRa.Logging;
    using Evvofen.ObvoRa.Services.Helpers;
    using Evvofen.ObvoRa.Types;
    using AmbientMode = Evvofen.ObvoRa.Devices.Configuration.AmbientMode;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.WebSockets;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;

    public abstract partial class TitanOneFrame
        : IInputDevice<ILogicInputChannel>
        , IIednetDevice
        , IInputDevice<ISupervisedLogicInputChannel>
        , IInputDevice<IMutableAuxInputChannel>
        , IRequiresInitialization
    {
        public partial class TitanOneChannel : ITitanOneChannel, IDelayableChannel, IAudioOutputChannel, IOutputChannel, IAmbientChannel, IBgmListenerChannel, IEQChannel, ISoundmaskingChannel, IMonitorableChannel, IPagingChannel
        {
            #region Soundmasking

            #region ISoundmaskingChannel Properties

            /// <summary>
            /// Finds the masking noise gain by a DSP name built from the channel number, so channel
            /// 3 looks for "Chan Proc 3.Masking Noise.NoiseLevel", and posts the whole gain object
            /// to /dsp/gains/{Id}. A missing gain throws before anything is sent, and NoiseLevel
            /// changes only after a successful post.
            /// </summary>
            public async Task SetSoundmaskingNoiseLevelAsync(double level)
            {
                List<GainModule> cachedGains = await Owner.GetCachedGainsAsync().ConfigureAwait(false);
                GainModule gain = cachedGains.Find((GainModule g) => g.Name == $"Chan Proc {ChannelNumber}.Masking Noise.NoiseLevel");
                if (gain == null)
                {
                    throw new Exception("Could not find gain");
                }
                gain.Gain = level;
                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync($"/dsp/gains/{gain.Id}", gain, null).ConfigureAwait(continueOnCapturedContext: false);
                if (!posted)
                {
                    // The level was assigned to the gain before the device accepted it, so
                    // clearing the gain cache makes the next GetCachedGainsAsync reload gains
                    // instead of reusing cached ones.
                    ClearMemoryCache(Owner._gainCache);
                    throw new Exception($"Could not set sound mask level for channel {ChannelNumber}");
                }
                NoiseLevel = level;
            }

            public async Task<double> GetSoundmaskingNoiseLevelAsync()
            {
                return 0;
            }

            /// <summary>
            /// Local record of the noise type, updated by SetSoundmaskingNoiseTypeAsync after a
            /// successful post and by GetSoundmaskingNoiseTypeAsync when the selector shows 0 or 1.
            /// </summary>
            public NoiseTypes SoundmaskingNoiseType { get; set; }

            public bool SoundmaskingEnabled
            {
                get
                {
                    return true;
                }
                set
                {
                }
            }

            /// <summary>
            /// Looks up the channel's W-P Select selector by name, e.g. "Chan Proc 2.Masking
            /// Noise.W-P Select" for channel 2, where selection 0 means Pink and 1 means White, and
            /// posts it to /dsp/selectors/{Id}. A missing selector throws before any post.
            /// </summary>
            public async Task SetSoundmaskingNoiseTypeAsync(NoiseTypes noiseTypeValue)
            {
                List<Selector> cachedSelectors = await Owner.GetCachedSelectorsAsync().ConfigureAwait(false);
                Selector selector = cachedSelectors.Find((s) => s.Name == $"Chan Proc {ChannelNumber}.Masking Noise.W-P Select");

                if (selector == null)
                {
                    throw new Exception("Could not find W-P selector");
                }

                // Noise types other than Pink and White leave the selector unchanged. The
                // unchanged selection is still posted, and SoundmaskingNoiseType is recorded as
                // the requested type.
                switch (noiseTypeValue)
                {
                    case NoiseTypes.Pink:
                        selector.Selection = 0;
                        break;
                    case NoiseTypes.White:
                        selector.Selection = 1;
                        break;

                }

                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync($"/dsp/selectors/{selector.Id}", selector, null).ConfigureAwait(continueOnCapturedContext: false);
                if (!posted)
                {
                    // Clearing the selector cache on failure makes later lookups reload selectors
                    // rather than reuse the one whose Selection was just changed.
                    ClearMemoryCache(Owner._selectorCache);
                    throw new Exception("Could not set noise type");
                }
                SoundmaskingNoiseType = noiseTypeValue;
            }

            /// <summary>
            /// Reads the W-P Select selector through the owner's selector cache and maps selection
            /// 0 to Pink and 1 to White. Any other selection leaves SoundmaskingNoiseType as it
            /// was, so the method returns the last value recorded on this channel, or the enum
            /// default if none was.
            /// </summary>
            public async Task<NoiseTypes> GetSoundmaskingNoiseTypeAsync()
            {
                List<Selector> cachedSelectors = await Owner.GetCachedSelectorsAsync().ConfigureAwait(false);
                Selector selector = cachedSelectors.Find((s) => s.Name == $"Chan Proc {ChannelNumber}.Masking Noise.W-P Select");
                if (selector == null)
                {
                    throw new Exception("Could not find W-P selector");
                }
                switch (selector.Selection)
                {
                    case 0:
                        SoundmaskingNoiseType = NoiseTypes.Pink;
                        break;
                    case 1:
                        SoundmaskingNoiseType = NoiseTypes.White;
                        break;
                }
                return SoundmaskingNoiseType;
            }

            public Task SetSoundmaskingEnabledAsync(bool enabled)
            {
                return Task.CompletedTask;
            }

            public Task<bool> GetSoundmaskingEnabledAsync()
            {
                return Task.FromResult(true);
            }
            #endregion

            #region T112EQ
            /// <summary>
            /// CreateAsync fills this with EQ bands 1 to 9; the setter copies the sequence with
            /// ToList, so later changes to the caller's sequence don't reach the channel, and null
            /// stays null.
            /// </summary>
            public IEnumerable<IEQCurveBand> EQBands
            {
                get
                {
                    return this._eqBands;
                }
                protected set
                {
                    this._eqBands = value?.ToList<IEQCurveBand>();
                }
            }

            public double EqGain
            {
                get
                {
                    return 0;
                }
                set
                {

                }
            }




            /// <summary>
            /// Creates the channel, then awaits each filter band in turn. The soundmask list is
            /// ordered band 99, bands 1 to 18, then band 98, twenty entries in all, and is stored
            /// in SoundmaskBands; the EQ list holds bands 1 to 9 with isSoundmask false and becomes
            /// EQBands. If any band creation throws, no channel is returned.
            /// </summary>
            public static async Task<TitanOneChannel> CreateAsync(TitanOneFrame owner, int channelNumber)
            {
                TitanOneChannel channel = new TitanOneChannel(owner, channelNumber);
                List<IParametricEQFilter> soundmaskBands = new List<IParametricEQFilter>();
                soundmaskBands.Add(await T112EqFilter.CreateAsync(owner: channel, bandNumber: 99, isSoundmask: true).ConfigureAwait(false));
                for (int i = 1; i <= 18; i++)
                {
                    soundmaskBands.Add(await T112EqFilter.CreateAsync(owner: channel, bandNumber: i, isSoundmask: true).ConfigureAwait(false));

                }
                soundmaskBands.Add(await T112EqFilter.CreateAsync(owner: channel, bandNumber: 98, isSoundmask: true).ConfigureAwait(false));

                channel.SoundmaskBands = soundmaskBands;

                List<IEQCurveBand> eqBands = new List<IEQCurveBand>();
                for (int i = 1; i <= 9; i++)
                {
                    eqBands.Add(await T112EqFilter.CreateAsync(owner: channel, bandNumber: i, isSoundmask: false).ConfigureAwait(false));
                }
                channel.EQBands = eqBands;
                return channel;
            }


            /// <summary>
            /// Collects the Model of every EQ band that is a T112EqFilter and posts them together
            /// in one request to /dsp/filters. With no such bands nothing is sent. A failed post
            /// clears the owner's filter cache and throws InvalidOperationException.
            /// </summary>
            public async Task SaveEQAsync()
            {
                List<Model.Dsp.Filter> eqFilters = EQBands
                    .OfType<T112EqFilter>()
                    .Select((band) => band.Model)
                    .ToList();

                if (eqFilters.Count > 0)
                {
                    bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync("/dsp/filters", eqFilters, null).ConfigureAwait(false);
                    if (!posted)
                    {
                        ClearMemoryCache(Owner._filterCache);
                        throw new InvalidOperationException("Could not post eq filters");
                    }
                }
            }

            /// <summary>
            /// Fetches every filter from /dsp/filters and, for each one, finds the EQ band whose
            /// Model.Id matches. Only Q, Frequency, Bandwidth, Bypass and Type are copied into that
            /// band's model; filters with no matching band are ignored, and nothing is posted back.
            /// </summary>
            public async Task LoadEQAsync()
            {
                List<Model.Dsp.Filter> filters = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).GetAsync<List<Model.Dsp.Filter>>("/dsp/filters");
                foreach (Model.Dsp.Filter loadedBand in filters)
                {
                    T112EqFilter matchingBand = EQBands.OfType<T112EqFilter>().FirstOrDefault(f => f.Model.Id == loadedBand.Id);
                    if (matchingBand != null)
                    {
                        matchingBand.Model.Q = loadedBand.Q;
                        matchingBand.Model.Frequency = loadedBand.Frequency;
                        matchingBand.Model.Bandwidth = loadedBand.Bandwidth;
                        matchingBand.Model.Bypass = loadedBand.Bypass;
                        matchingBand.Model.Type = loadedBand.Type;

                    }
                }

            }
            #endregion

            #region T112BackgroundMusic
            /// <summary>
            /// Local mirror of the BGM level, set by SetBgmLevelAsync after a successful post and
            /// by GetBgmLevelAsync.
            /// </summary>
            public double BgmLevel { get; set; }

            public async Task SetBgmLevelAsync(double level)
            {
                // A fresh PagingChannel carrying only the Id and BGM level is posted, rather than
                // the cached object. The paging channel cache is cleared after a successful set,
                // so the next read fetches the new BgmLevel.
                PagingChannel channel = new PagingChannel();
                // The Id is the channel number as text, e.g. "4" for channel 4, which is the same
                // key GetBgmLevelAsync uses to find this channel in the paging channel cache.
                channel.Id = ChannelNumber.ToString();
                channel.BgmLevel = level;

                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(PathPagingChannel, channel, null).ConfigureAwait(false);
                if (posted)
                {
                    ClearMemoryCache(Owner._pagingChannelCache);
                    BgmLevel = level;
                }
                else
                {
                    throw new Exception("Could not set BGM Level");
                }
            }

            /// <summary>
            /// Reads the paging channel keyed by the channel number through the owner's cache; a
            /// missing BgmLevel is reported as 0 and also stored in BgmLevel.
            /// </summary>
            public async Task<double> GetBgmLevelAsync()
            {
                PagingChannel pagingChannel = await Owner.GetCachedObjectAsync<PagingChannel>(Owner._pagingChannelCache, PathPagingChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (pagingChannel == null)
                {
                    throw new Exception("Could not get PagingChannel");
                }

                BgmLevel = pagingChannel.BgmLevel.GetValueOrDefault(0);
                return BgmLevel;
            }
            #endregion

            #region TitanOneChannel Methods
            /// <summary>
            /// Enabling posts the cached ambient channel with AnalysisMode set to Calibrate.
            /// Disabling sends no separate off value: it re-applies the stored ProcessingMode
            /// through SetProcessingModeAsync, which overwrites AnalysisMode with Fixed or
            /// Automatic. If ProcessingMode is neither, that call throws and CalibrateEnabled keeps
            /// its previous value.
            /// </summary>
            public async Task SetCalibrateEnabledAsync(bool enable)
            {
                if (enable)
                {
                    AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                    channel.AnalysisMode = (int)T112AmbientProcessingMode.Calibrate;


                    bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(PathAmbientChannel, channel, null).ConfigureAwait(false);
                    if (posted)
                    {
                        CalibrateEnabled = true;
                    }
                    else
                    {
                        // The cached ambient channel already carries the Calibrate mode, so the
                        // cache is cleared to make the next read reload it from the device.
                        ClearMemoryCache(Owner._ambientChannelCache);
                        throw new Exception("Error setting ambient calibration");
                    }
                }
                else
                {
                    await SetProcessingModeAsync(ProcessingMode).ConfigureAwait(false);
                    CalibrateEnabled = false;
                }
            }



            /// <summary>
            /// Calibration counts as enabled only when the device's AnalysisMode equals Calibrate;
            /// a missing AnalysisMode is read as 0 before the comparison.
            /// </summary>
            public async Task<bool> GetCalibrateEnabledAsync()
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get Ambient Channel");
                }

                this.CalibrateEnabled = (T112AmbientProcessingMode)channel.AnalysisMode.GetValueOrDefault() == T112AmbientProcessingMode.Calibrate;
                return this.CalibrateEnabled;
            }


            /// <summary>
            /// Local mirror written by SetCalibrateEnabledAsync, GetCalibrateEnabledAsync, and
            /// GetProcessingModeAsync when the device mode is Automatic or Calibrate.
            /// </summary>
            public bool CalibrateEnabled { get; set; }

            /// <summary>
            /// Maps Fixed and Automatic to the device's analysis modes, and any other AmbientMode
            /// throws InvalidOperationException before a post. Writing AnalysisMode replaces a
            /// Calibrate mode on the device, but this method leaves CalibrateEnabled unchanged;
            /// SetCalibrateEnabledAsync sets it false itself after calling here.
            /// </summary>
            public async Task SetProcessingModeAsync(AmbientMode mode)
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get Ambient Channel");
                }

                switch (mode)
                {
                    case AmbientMode.Fixed:
                        channel.AnalysisMode = (int)T112AmbientProcessingMode.Fixed;
                        break;
                    case AmbientMode.Automatic:
                        channel.AnalysisMode = (int)T112AmbientProcessingMode.Automatic;
                        break;

                    default:
                        throw new InvalidOperationException("Ambient Slaving is not valid for the T112");
                }

                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(PathAmbientChannel, channel, null).ConfigureAwait(false);
                if (posted)
                {
                    ProcessingMode = mode;
                }
                else
                {
                    ClearMemoryCache(Owner._ambientChannelCache);
                    throw new Exception("Error setting ambient processing mode");
                }

            }

            /// <summary>
            /// Maps the device mode back: Off and Fixed both give Fixed, Automatic gives Automatic
            /// and clears CalibrateEnabled, and Calibrate also gives Automatic but sets
            /// CalibrateEnabled. Off and Fixed leave CalibrateEnabled as it was. A missing
            /// AnalysisMode makes Value throw InvalidOperationException, and an unlisted value
            /// throws with that value in the message.
            /// </summary>
            public async Task<AmbientMode> GetProcessingModeAsync()
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get Ambient Channel");
                }
                switch ((T112AmbientProcessingMode)channel.AnalysisMode.Value)
                {
                    case T112AmbientProcessingMode.Off:
                    case T112AmbientProcessingMode.Fixed:
                        ProcessingMode = AmbientMode.Fixed;
                        break;

                    case T112AmbientProcessingMode.Automatic:
                        ProcessingMode = AmbientMode.Automatic;
                        CalibrateEnabled = false;
                        break;

                    case T112AmbientProcessingMode.Calibrate:
                        CalibrateEnabled = true;
                        ProcessingMode = AmbientMode.Automatic;
                        break;

                    default:
                        throw new Exception($"ProcessingMode has invalid value {channel.AnalysisMode}");
                }

                return ProcessingMode;
            }


            /// <summary>
            /// Both sensor slots are blanked first, so passing one sensor clears slot 2, and
            /// passing null or an empty list clears both. Only the first two descriptors are
            /// written to the device, while NoiseSensorDescriptors keeps the full list given, or
            /// null if null was passed. A failed post clears the ambient channel cache and throws.
            /// </summary>
            public async Task SetNoiseSensorDeviceDescriptorAsync(List<IAmbientSensorDescriptor> sensors)
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get Ambient Channel");
                }


                channel.Sensor1Config = "";
                channel.Sensor2Config = "";
                List<IAmbientSensorDescriptor> sensorList = sensors?.ToList() ?? new List<IAmbientSensorDescriptor>();

                if (sensorList.Count > 0)
                {
                    channel.Sensor1Config = ToSensorConfig(sensorList[0]);
                }

                if (sensorList.Count > 1)
                {
                    channel.Sensor2Config = ToSensorConfig(sensorList[1]);
                }

                TitanOneConnection titanOneConnection = await Owner.GetConnectionAsync().ConfigureAwait(false);

                Logger.Verbose("Sending channel: {@Channel}", Logger.LogParams(channel));
                bool posted = await titanOneConnection.PostAsync(PathAmbientChannel, channel, null).ConfigureAwait(false);

                if (posted)
                {
                    NoiseSensorDescriptors = sensors?.ToList();
                }
                else
                {
                    ClearMemoryCache(Owner._ambientChannelCache);
                    throw new Exception("Could not set scaling constant");
                }
            }

            /// <summary>
            /// Rebuilds NoiseSensorDescriptors from the two stored config strings through
            /// ParseSensorConfig, so after this call it holds two entries even if fewer sensors
            /// were set.
            /// </summary>
            public async Task<List<IAmbientSensorDescriptor>> GetNoiseSensorDeviceDescriptorAsync()
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get Ambient Channel");
                }
                NoiseSensorDescriptors = ParseSensorConfig(channel.Sensor1Config, channel.Sensor2Config);
                return NoiseSensorDescriptors;
            }
            /// <summary>
            /// Parses the two configuration strings into IAmbientSensorDescriptors.
            /// </summary>
            private List<IAmbientSensorDescriptor> ParseSensorConfig(string sensor1, string sensor2)
            {
                var descriptors = new List<IAmbientSensorDescriptor>();

                // Every pass adds exactly one descriptor, so the result always has two entries in
                // slot order.
                foreach (var config in new[] { sensor1, sensor2 })
                {
                    Match zopMatch = ZopRegex.Match(config);
                    Match localMatch = LocalRegex.Match(config);

                    // A string that matches ZopRegex and has a parsable IP and Index becomes a
                    // RemoteZopSensor. This branch is checked first, so a string matching both
                    // patterns is treated as remote.
                    if (zopMatch.Success && IPAddress.TryParse(zopMatch.Groups["IP"].Value, out var ip) && int.TryParse(zopMatch.Groups["Index"].Value, out var index))
                    {
                        descriptors.Add(new RemoteZopSensor { Ip = ip, SensorId = index });
                    }
                    else if (localMatch.Success && int.TryParse(localMatch.Groups["CardIndex"].Value, out var cardIndex) && localMatch.Groups["CardSuffix"].Value != null)
                    {
                        // Local sensor ids run two per card: suffix "A" adds 1 and any other
                        // suffix adds 2, so card 1 "A" is 1, card 1 "B" is 2 and card 3 "A" is
                        // (3-1)*2+1 = 5. In an unchecked context the byte cast wraps large values,
                        // e.g. card 200 "A" gives 399, stored as 143.
                        byte id = (byte)(((cardIndex - 1) * 2) + (localMatch.Groups["CardSuffix"].Value == "A" ? 1 : 2));
                        descriptors.Add(new LocalAmbientSensor { SensorId = id });
                    }
                    else
                    {
                        // Default to local ambient if no valid configuration is found
                        byte id = (byte)ChannelNumber;
                        descriptors.Add(new LocalAmbientSensor { SensorId = id });
                    }
                }

                return descriptors;
            }

            public uint SlaveZoneID
            {
                get
                {
                    return 0u;
                }
                set
                {
                }
            }

            public Task SetSlaveZoneIDAsync(uint slaveZoneId)
            {
                return Task.CompletedTask;
            }

            public Task<uint> GetSlaveZoneIDAsync()
            {
                return Task.FromResult(0u);
            }

            /// <summary>
            /// Reads ScalingConstant from the cached ambient channel; a missing value is reported
            /// as 0 and stored in ScalingConstant.
            /// </summary>
            public async Task<double> GetScalingConstantAsync()
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }
                this.ScalingConstant = channel.ScalingConstant.GetValueOrDefault(0);
                return this.ScalingConstant;
            }

            /// <summary>
            /// Writes the constant into the cached ambient channel and posts the whole object to
            /// the ambient channel path, so its other fields are sent along with it.
            /// ScalingConstant changes only on success, and a failure clears the ambient channel
            /// cache and throws.
            /// </summary>
            public async Task SetScalingConstantAsync(double scalingConstant)
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }
                channel.ScalingConstant = scalingConstant;

                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(PathAmbientChannel, channel, null).ConfigureAwait(false);
                if (posted)
                {
                    ScalingConstant = scalingConstant;
                }
                else
                {
                    ClearMemoryCache(Owner._ambientChannelCache);
                    throw new Exception("Could not set scaling constant");
                }
            }

            public double ScalingConstant { get; set; }

            /// <summary>
            /// Follows the same fetch, change, post and clear-on-failure steps as
            /// SetScalingConstantAsync, applied to CalibrationConstant.
            /// </summary>
            public async Task SetCalibrationConstantAsync(byte calibrationConstant)
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }
                channel.CalibrationConstant = calibrationConstant;

                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync(PathAmbientChannel, channel, null).ConfigureAwait(false);
                if (posted)
                {
                    CalibrationConstant = calibrationConstant;
                }
                else
                {
                    ClearMemoryCache(Owner._ambientChannelCache);
                    throw new Exception("Could not set scaling constant");
                }
            }

            public async Task<byte> GetCalibrationConstantAsync()
            {
                AmbientChannel channel = await Owner.GetCachedObjectAsync<AmbientChannel>(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);
                if (channel == null)
                {
                    throw new Exception("Could not get ambient channel");
                }
                // A missing value becomes 0, and the stored value is cast to byte before it is
                // kept and returned.
                this.CalibrationConstant = (byte)channel.CalibrationConstant.GetValueOrDefault(0);
                return this.CalibrationConstant;
            }

            public byte CalibrationConstant { get; set; }

            public ushort AttackSeconds { get; set; }

            public ushort ReleaseSeconds { get; set; }

            public byte SensorThreshold { get; set; }

            public double LimitGainRange { get; set; }

            /// <summary>
            /// Kept locally so SetCalibrateEnabledAsync can restore this mode when calibration is
            /// turned off; it is set by SetProcessingModeAsync after a successful post and by
            /// GetProcessingModeAsync.
            /// </summary>
            public AmbientMode ProcessingMode { get; set; }


            /// <summary>
            /// Set from the caller's full list after a successful
            /// SetNoiseSensorDeviceDescriptorAsync and from the parsed config strings on get, so
            /// its count can differ between the two paths.
            /// </summary>
            public List<IAmbientSensorDescriptor> NoiseSensorDescriptors { get; set; }
            #endregion
            #endregion
        }


    }
}
