/*
 * Adds soundmasking control to a primary amplifier channel. The constructor builds a 20-band
 * masking EQ: a high-pass filter, 18 parametric bands and a low-pass filter. Level and mute are
 * read from the owner's full data dump but written together through one message pair, so each
 * setter first makes sure the other value is known. Load and Save run level, then enabled state,
 * then every band, one after another.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class ObsaniaAmpMaskingChannel : ObsaniaAmpPrimaryChannel, ISoundmaskingChannel
{
    public ObsaniaAmpMaskingChannel(ObsaniaAmp owner, int channelNumber) : base(owner, channelNumber)
    {
        // The high-pass filter goes first and the low-pass filter is added last, so SoundmaskBands
        // runs from lowest to highest frequency.
        List<IEQCurveBand> bands = new()
        {
            new ObsaniaPassFilter(owner, true, ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes[0],
				ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes[1], ObsaniaDataExtensions.MaskingHighPassSlopeIndex,
				ObsaniaDataExtensions.MaskingHighPassEnabledIndex) { FilterType = FilterTypes.HighPass },
        };

        // Position i in this table pairs with entry i of MaskingParametricFrequencyIndexes,
        // MaskingParametricQIndexes and MaskingGainIndexes, so all four must stay aligned and hold
        // at least 18 entries.
        int[] parametricFreqs =
        [
            160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000
        ];
        for (int i = 0; i < 18; i++)
        {
            // Bands are numbered 1 to 18; for example, i = 0 gives band 1 with center frequency
            // 160.
            bands.Add(new ObsaniaParametricSoundmaskingFilter(owner, i + 1, ObsaniaDataExtensions.MaskingParametricFrequencyIndexes[i].Item1, ObsaniaDataExtensions.MaskingParametricFrequencyIndexes[i].Item2,
				ObsaniaDataExtensions.MaskingParametricQIndexes[i].Item1, ObsaniaDataExtensions.MaskingParametricQIndexes[i].Item2, ObsaniaDataExtensions.MaskingGainIndexes[i])
            {
                CenterFrequency = parametricFreqs[i]
            });
        }

        bands.Add(new ObsaniaPassFilter(owner, true, ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes[0],
			ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes[1], ObsaniaDataExtensions.MaskingLowPassSlopeIndex,
			ObsaniaDataExtensions.MaskingLowPassEnabledIndex) { FilterType = FilterTypes.LowPass });
        
        // 1 high-pass + 18 parametric + 1 low-pass = 20 bands.
        SoundmaskBands = bands;
    }

    public IEnumerable<IEQCurveBand> SoundmaskBands { get; }

    public bool SoundmaskingEnabled { get; set; }

    public async Task SetSoundmaskingEnabledAsync(bool enabled)
    {
        // A level of 0 is taken to mean not yet read, so the level is fetched first; a device byte
        // of 50 also reads back as 0 and triggers this fetch again.
        if (NoiseLevel == 0)
            await GetSoundmaskingNoiseLevelAsync();

        // The device takes a mute flag, so enabled is inverted; the level is truncated to int, so
        // -35.7 is sent as -35.
        await SetSoundmaskingPropertiesAsync((int)NoiseLevel, !enabled);
        SoundmaskingEnabled = enabled;
        // Only bands that implement IParametricEQFilter get the bypass flag set.
        foreach (IEQCurveBand band in SoundmaskBands)
        {
            if (band is IParametricEQFilter parametricBand)
                parametricBand.IsBypassed = !enabled;
        }

        Owner.ClearCache();
    }

    public async Task<bool> GetSoundmaskingEnabledAsync()
    {
        Dictionary<AccParameter, byte> payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);

        // Only a byte of exactly 0x00 counts as enabled; any other value means masking is off.
        byte payloadMute = payload[AccParameter.MUTE_MASKING];
        SoundmaskingEnabled = payloadMute == 0x00;
        
        return SoundmaskingEnabled;
    }

    public double NoiseLevel { get; set; }

    public async Task SetSoundmaskingNoiseLevelAsync(double level)
    {
        // Masking level and mute go out in one message, so the channel mute read through
        // GetMuteStateAsync must be known before sending.
        if (MuteState == null)
            await GetMuteStateAsync();
        
        // Clamps to the range -50 to -20: -10 becomes -20 and -60 becomes -50. The int cast then
        // truncates toward zero, so -35.7 is sent and stored as -35.
        level = Math.Min(-20, level);
        level = Math.Max(-50, level);
        
        await SetSoundmaskingPropertiesAsync((int)level, MuteState ?? throw new InvalidOperationException());
        NoiseLevel = (int)level;
        Owner.ClearCache();
    }

    public async Task<double> GetSoundmaskingNoiseLevelAsync()
    {
        Dictionary<AccParameter, byte> payload = await Owner.GetAllDataAsync(true).ConfigureAwait(false);

        byte level = payload[AccParameter.VOL_MASKING_OUT];
        
        // The raw byte is offset by 50 (a byte of 20 gives -30) and stored in NoiseLevel before
        // being returned.
        return NoiseLevel = (level - 50);
    }
    
    /// <summary>
    /// Noise type is fixed at Off: the setter discards its value, and both async methods finish at
    /// once without talking to the device.
    /// </summary>
    public NoiseTypes SoundmaskingNoiseType
    {
        get => NoiseTypes.Off;
        set { }
    }

    public Task SetSoundmaskingNoiseTypeAsync(NoiseTypes noiseTypeValue) => Task.CompletedTask;

    public Task<NoiseTypes> GetSoundmaskingNoiseTypeAsync() => Task.FromResult(NoiseTypes.Off);

    /// <summary>
    /// GetSoundmaskingNoiseLevelAsync already sets NoiseLevel, so the assignment here gives the
    /// same value; each band loads only after the previous one completes.
    /// </summary>
    public async Task LoadSoundmaskingAsync()
    {
        NoiseLevel = await GetSoundmaskingNoiseLevelAsync().ConfigureAwait(false);
        SoundmaskingEnabled = await GetSoundmaskingEnabledAsync().ConfigureAwait(false);
        foreach (IEQCurveBand band in SoundmaskBands)
            await band.LoadAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Level goes first. SetSoundmaskingEnabledAsync then sends the stored NoiseLevel again with
    /// the enabled-derived mute flag, so that flag is the last one written.
    /// </summary>
    public async Task SaveSoundmaskingAsync()
    {
        await SetSoundmaskingNoiseLevelAsync(NoiseLevel).ConfigureAwait(false);
        await SetSoundmaskingEnabledAsync(SoundmaskingEnabled).ConfigureAwait(false);
        foreach (IEQCurveBand band in SoundmaskBands)
            await band.SaveAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Sends two messages in order through the owner's CommunicationLocker. The first sets level
    /// and mute; the second switches the masking EQ on exactly when muteState is false.
    /// </summary>
    public async Task SetSoundmaskingPropertiesAsync(int level, bool muteState)
    {
        AL003MSetMaskingLevelMessage msg = new(level, muteState);
        // A null DanteName throws here before anything is sent, so the second send can use
        // DanteName without checking it again.
        await msg.SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);

        await new AL003MSwitchMaskingEQMessage(!muteState).SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName, Owner.Vendor, Owner.CommunicationLocker);
    }
}
