/*
 * Adds per-channel reads of the masking noise level, the program level and the ambient-sensor
 * settings to the channel class nested in TitanOneFrame. The two level reads first find a gain or
 * meter in the owner's cached lists by a name built from ChannelNumber, which gives its Id. They
 * then fetch the live value over the owner's connection. The three sensor reads take one ambient
 * channel record from the owner's cache, keyed by ChannelNumber. Every getter except
 * GetProgramLevelAsync also stores its result in the matching channel property before returning
 * it.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public abstract partial class TitanOneFrame
    {
        public partial class TitanOneChannel : ITitanOneChannel
        {
            public async Task<double> GetNoiseLevelAsync()
            {
                // The name must match exactly; for example, channel 3 looks for "Chan Proc
                // 3.Masking Noise.NoiseLevel". The cached entry supplies only the Id, and the gain
                // itself is read fresh below.
                GainModule m = (await Owner.GetCachedGainsAsync().ConfigureAwait(false)).Find((g) => g.Name == $"Chan Proc {ChannelNumber}.Masking Noise.NoiseLevel");

                if (m == null)
                    throw new Exception("Could not find gain");

                GainModule value = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).GetAsync<GainModule>($"/dsp/gains/{m.Id}").ConfigureAwait(false);

                // A missing response or a null Gain faults the returned task with a plain
                // Exception, and NoiseLevel keeps its previous value.
                if (value?.Gain == null)
                    return await System.Threading.Tasks.Task.FromException<double>(new Exception("Could not get gain")).ConfigureAwait(false);

                NoiseLevel = (double)value.Gain;
                return NoiseLevel;
            }

            public async Task<double> GetProgramLevelAsync()
            {
                // Meter names carry a "Block Main." prefix that the gain name lacks; for example,
                // channel 2 looks for "Block Main.Chan Proc 2.Program Level Sensor".
                Meter m = (await Owner.GetCachedMetersAsync().ConfigureAwait(false)).Find((mi) => mi.Name == $"Block Main.Chan Proc {ChannelNumber}.Program Level Sensor");

                if (m == null)
                    throw new Exception("Could not find program meter");

                Meter value = await (await Owner.GetConnectionAsync().ConfigureAwait(false))
                    .GetAsync<Meter>($"/dsp/meters/{m.Id}").ConfigureAwait(false);

                if (value?.Value == null)
                    return await System.Threading.Tasks.Task.FromException<double>(new Exception("Could not get program level")).ConfigureAwait(false);

                // Unlike the other getters, this one does not store the value on the channel.
                return (double)value.Value;
            }

            public async Task<byte> GetSensorThresholdAsync()
            {
                // Read through the owner's ambient channel cache under PathAmbientChannel, keyed
                // by the channel number as text. The threshold, release and scaling getters all
                // read this same record.
                AmbientChannel value = await Owner.GetCachedObjectAsync(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);

                if (value?.RemoteThreshold == null)
                    throw new Exception("Could not get ambient channel");

                SensorThreshold = (byte)value.RemoteThreshold.Value;
                return SensorThreshold;
            }

            public async Task<ushort> GetReleaseSecondsAsync()
            {
                AmbientChannel value = await Owner.GetCachedObjectAsync(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);

                if (value?.ReleaseTime == null)
                    throw new Exception("Could not get ambient channel");

                ReleaseSeconds = (ushort)value.ReleaseTime.Value;
                return ReleaseSeconds;
            }

            public async Task<double> GetScalingConstantAsync()
            {
                AmbientChannel value = await Owner.GetCachedObjectAsync(Owner._ambientChannelCache, PathAmbientChannel, ChannelNumber.ToString()).ConfigureAwait(false);

                if (value?.ScalingConstant == null)
                    throw new Exception("Could not get ambient channel");

                ScalingConstant = (double)value.ScalingConstant;
                return ScalingConstant;
            }

            enum T112AmbientProcessingMode
            {
                Off = 0,
                Fixed = 1,
                Automatic = 2,
                Calibrate = 3,
            }
        }
    }
}
