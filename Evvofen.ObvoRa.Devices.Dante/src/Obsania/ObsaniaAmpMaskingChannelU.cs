/*
 * Adds sound-masking control to a primary output channel of an ObsaniaAmpU, for channel 1 or 2.
 * The constructor builds a fixed chain of EQ bands, and the noise level and enabled flag are
 * cached locally and read back from the owner's full data payload. LoadSoundmaskingAsync and
 * SaveSoundmaskingAsync move the level, the enabled flag and every band in one pass. All writes go
 * through SetSoundmaskingPropertiesAsync, which picks the message types by channel number.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.Types;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    public class ObsaniaAmpMaskingChannelU : ObsaniaAmpPrimaryChannelU, ISoundmaskingChannel
    {
        #region Constructor
        /// <summary>
        /// The constructor builds 20 bands in order: one high-pass filter, 18 parametric filters
        /// and one low-pass filter.
        /// </summary>
        public ObsaniaAmpMaskingChannelU(ObsaniaAmpU owner, int channelNumber) : base(owner, channelNumber)
        {
            // Add high pass filter.
            List<IEQCurveBand> bands = new List<IEQCurveBand>
            {
                new ObsaniaPassFilterU(owner, true, ObsaniaDataExtensionsU.MaskingHighPassFrequencyIndexesU[0],
                                           ObsaniaDataExtensionsU.MaskingHighPassFrequencyIndexesU[1],
                                           ObsaniaDataExtensionsU.MaskingHighPassSlopeIndexU,
                                           ObsaniaDataExtensionsU.MaskingHighPassEnabledIndexU)
                {
                    FilterType = FilterTypes.HighPass
                }
            };

            int[] frequencies = { 160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000 };
            // Band i+1 pairs frequencies[i] with entry i of each masking index table, so band 1 is
            // centred on 160 and band 18 on 8000. Each table needs at least 18 entries.
            for (int index = 0; index < 18; index++)
            {
                bands.Add(new ObsaniaParametricSoundmaskingFilterU(owner, index + 1, ObsaniaDataExtensionsU.MaskingParametricFrequencyIndexesU[index].Item1,
                                          ObsaniaDataExtensionsU.MaskingParametricFrequencyIndexesU[index].Item2,
                                          ObsaniaDataExtensionsU.MaskingParametricQIndexesU[index].Item1,
                                          ObsaniaDataExtensionsU.MaskingParametricQIndexesU[index].Item2,
                                          ObsaniaDataExtensionsU.MaskingGainIndexesU[index],
                                          channelNumber)
                { CenterFrequency = frequencies[index] });
            }

            // Add low pass filter.
            bands.Add(new ObsaniaPassFilterU(owner, true, ObsaniaDataExtensionsU.MaskingLowPassFrequencyIndexesU[0],
                                           ObsaniaDataExtensionsU.MaskingLowPassFrequencyIndexesU[1],
                                           ObsaniaDataExtensionsU.MaskingLowPassSlopeIndexU,
                                           ObsaniaDataExtensionsU.MaskingLowPassEnabledIndexU)
            {
                FilterType = FilterTypes.LowPass
            });

            // Soundmask
            SoundmaskBands = bands;
            ChannelNumber = channelNumber;
        }
        #endregion

        public IEnumerable<IEQCurveBand> SoundmaskBands { get; }

        public bool SoundmaskingEnabled { get; set; }

        public async Task SetSoundmaskingEnabledAsync(bool enabled)
        {
            // The current noise level is truncated to an int and sent with mute set to the inverse
            // of enabled.
            await SetSoundmaskingPropertiesAsync((int)NoiseLevel, !enabled);
            // Since the mute state of the channel will control whether this is heard, we
            // can set the bypass state to the opposite value. This is more consistent
            // with the unmuted Dante channels.
            SoundmaskingEnabled = enabled;
            foreach (IEQCurveBand band in SoundmaskBands)
            {
                // Only parametric bands change their bypass flag, and the high-pass and low-pass
                // filters keep their own.
                if (band is IParametricEQFilter parametricBand)
                {
                    parametricBand.IsBypassed = !enabled;
                }
            }
        }

        public async Task<bool> GetSoundmaskingEnabledAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
            // Reads the masking mute flag of this channel, and a value of 0 means masking is
            // enabled.
            var payloadMute = payload[ChannelNumber == 2 ? AccParameter.MUTE_MASKING_CH2 : AccParameter.MUTE_MASKING];

            SoundmaskingEnabled = payloadMute == 0;

            return SoundmaskingEnabled;
        }

        public double NoiseLevel { get; set; }
        public async Task SetSoundmaskingNoiseLevelAsync(double level)
        {
            // The level is clamped to the range -50 to -20. For example, -10 becomes -20, -60
            // becomes -50, and -35.5 stays -35.5 but is sent and cached as -35.
            level = Math.Min(-20, level);
            level = Math.Max(-50, level);
            // The channel's MuteState must be known, and it is sent as the mute value with the new
            // level.
            if (!MuteState.HasValue) throw new InvalidOperationException();
            await SetSoundmaskingPropertiesAsync((int)level, (bool)MuteState);
            NoiseLevel = (int)level;
        }

        public async Task<double> GetSoundmaskingNoiseLevelAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
            var level = payload[ChannelNumber == 2 ? AccParameter.VOL_MASKING_CH2 : AccParameter.VOL_MASKING_OUT];
            // The raw byte minus 50 is cached and returned, so a byte of 30 gives -20.
            return NoiseLevel = level - 50;
        }

        /// <summary>
        /// The noise type is fixed at Pink, and the setter and SetSoundmaskingNoiseTypeAsync ignore
        /// the value they are given.
        /// </summary>
        public NoiseTypes SoundmaskingNoiseType
        {
            get => NoiseTypes.Pink;
            set { }
        }

        public Task SetSoundmaskingNoiseTypeAsync(NoiseTypes noiseTypeValue)
        {
            return Task.CompletedTask;
        }

        public Task<NoiseTypes> GetSoundmaskingNoiseTypeAsync()
        {
            return Task.FromResult(NoiseTypes.Pink);
        }

        public async Task LoadSoundmaskingAsync()
        {
            // First load everything from the amp.
            await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
            // Each of these getters fetches the full payload again before decoding its field.
            NoiseLevel = await GetSoundmaskingNoiseLevelAsync().ConfigureAwait(false);
            SoundmaskingEnabled = await GetSoundmaskingEnabledAsync().ConfigureAwait(false);
            // Bands load one at a time in chain order, from high-pass through the parametric bands
            // to low-pass.
            foreach (IEQCurveBand band in SoundmaskBands)
            {
                await band.LoadAsync().ConfigureAwait(false);
            }
        }

        public async Task SaveSoundmaskingAsync()
        {
            // All of the soundmasking layouts are dynamic, so just save everything; we need to reflect the changes in the array
            await SetSoundmaskingNoiseLevelAsync(NoiseLevel).ConfigureAwait(false);
            await SetSoundmaskingEnabledAsync(SoundmaskingEnabled).ConfigureAwait(false);

            foreach (IEQCurveBand band in SoundmaskBands)
            {
                await band.SaveAsync().ConfigureAwait(false);
            }
        }

        public async Task SetSoundmaskingPropertiesAsync(int level, bool muteState)
        {
            // Each channel sends its level and mute message first and then its EQ switch, with the
            // EQ turned on when the channel is unmuted. Any channel number other than 1 or 2
            // throws before anything is sent.
            if (ChannelNumber == 1)
            {
                AL006SetMaskingLevelMessageCH1 msg = new AL006SetMaskingLevelMessageCH1(level, muteState);
                await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);

                AL006SwitchMaskingEQMessageCH1 maskingMsg = new AL006SwitchMaskingEQMessageCH1(!muteState);
                await maskingMsg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
            else if (ChannelNumber == 2)
            {
                AL006SetMaskingLevelMessageCH2 msg = new AL006SetMaskingLevelMessageCH2(level, muteState);
                await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);

                AL006SwitchMaskingEQMessageCH2 maskingMsg = new AL006SwitchMaskingEQMessageCH2(!muteState);
                await maskingMsg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
            else
            {
                throw new InvalidOperationException("Must provide appropriate Channel");
            }
        }
    }
}
