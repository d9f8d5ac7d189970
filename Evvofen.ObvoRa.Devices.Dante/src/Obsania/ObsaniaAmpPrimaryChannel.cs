/*
 * Models one amplifier output channel with a single fixed secondary channel, a four-band EQ and
 * mute state. The channel level is read from the owner's full data dump, but mute is read with a
 * targeted MUTE_CH1 query. Level and mute for both this channel and its secondary go out in one
 * message, so each setter first refreshes all four values when any of them looks unknown. After
 * each write the owner's ClearCache is called.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class ObsaniaAmpPrimaryChannel : IAudioOutputChannel, IEQChannel, IMutable, IHasAudioOutputs<ObsaniaAmpSecondaryChannel>
{
    public ObsaniaAmpPrimaryChannel(ObsaniaAmp owner, int channelNumber)
    {
        Owner = owner;
        ChannelNumber = channelNumber;
        // The secondary channel is created once, and both Channels and the indexer always return
        // this same instance.
        SecondaryChannel = new ObsaniaAmpSecondaryChannel(this, 1);
        // The order is the high-pass filter, then parametric bands 1 to 3; SaveEQAsync and
        // LoadEQAsync walk them in this order. Each filter gets the device index positions for its
        // two frequency bytes, two Q bytes, gain and enabled flag.
        EQBands = new List<IEQCurveBand>
        {
            new ObsaniaPassFilter(owner,
                false,
                ObsaniaDataExtensions.DanteHighPassFrequencyIndexes[0],
                ObsaniaDataExtensions.DanteHighPassFrequencyIndexes[1],
                ObsaniaDataExtensions.DanteHighPassSlopeIndex,
                ObsaniaDataExtensions.DanteHighPassEnabledIndex),
            
            new ObsaniaParametricFilter(owner,
                1,
                ObsaniaDataExtensions.DanteParametric1FrequencyIndexes[0],
                ObsaniaDataExtensions.DanteParametric1FrequencyIndexes[1],
                ObsaniaDataExtensions.DanteParametric1QIndexes[0],
                ObsaniaDataExtensions.DanteParametric1QIndexes[1],
                ObsaniaDataExtensions.DanteParametric1GainIndex,
                ObsaniaDataExtensions.DanteParametric1EnabledIndex),
            new ObsaniaParametricFilter(owner,
                2,
                ObsaniaDataExtensions.DanteParametric2FrequencyIndexes[0],
                ObsaniaDataExtensions.DanteParametric2FrequencyIndexes[1],
                ObsaniaDataExtensions.DanteParametric2QIndexes[0],
                ObsaniaDataExtensions.DanteParametric2QIndexes[1],
                ObsaniaDataExtensions.DanteParametric2GainIndex,
                ObsaniaDataExtensions.DanteParametric2EnabledIndex),
            new ObsaniaParametricFilter(owner,
                3,
                ObsaniaDataExtensions.DanteParametric3FrequencyIndexes[0],
                ObsaniaDataExtensions.DanteParametric3FrequencyIndexes[1],
                ObsaniaDataExtensions.DanteParametric3QIndexes[0],
                ObsaniaDataExtensions.DanteParametric3QIndexes[1],
                ObsaniaDataExtensions.DanteParametric3GainIndex,
                ObsaniaDataExtensions.DanteParametric3EnabledIndex),
        };
    }

    public ObsaniaAmp Owner { get; set; }

    public ObsaniaAmpSecondaryChannel SecondaryChannel { get; }

    public int ChannelNumber { get; set; }

    public double ChannelLevel { get; set; }

    public async Task<double> GetChannelLevelAsync()
    {
        Dictionary<AccParameter, byte> payload = await Owner.GetAllDataAsync(true);
        // Reads the VOL_CH1 and VOL_CH1_H keys whatever ChannelNumber is. ToInt16 uses host byte
        // order, so on a little-endian host VOL_CH1 is the low byte.
        byte[] levelBytes = [payload[AccParameter.VOL_CH1], payload[AccParameter.VOL_CH1_H]];
        // Tenths with an offset of 50: bytes 0x2C, 0x01 give 300, so 30.0 - 50 = -20.0.
        ChannelLevel = (BitConverter.ToInt16(levelBytes, 0) / 10.0) - 50;
        return ChannelLevel;
    }

    public async Task SetChannelLevelAsync(double level)
    {
        // A level of 0 or a null mute counts as unknown; if any of the four values is unknown, all
        // four are read again.
        if (ChannelLevel == 0 || SecondaryChannel.ChannelLevel == 0 || MuteState == null || SecondaryChannel.MuteState == null)
        {
            await GetChannelLevelAsync();
            await SecondaryChannel.GetChannelLevelAsync();
            await GetMuteStateAsync();
            await SecondaryChannel.GetMuteStateAsync();
        }

        // The level is truncated to int, so -12.7 is sent as -12; the secondary's mute is still
        // checked for null and throws if a refresh left it unknown.
        await SetChannelPropertiesAsync((int)level,
            MuteState ?? throw new InvalidOperationException("Channel mute state unknown"), (int)SecondaryChannel.ChannelLevel,
            SecondaryChannel.MuteState ?? throw new InvalidOperationException("Secondary channel mute state unknown"));
        ChannelLevel = level;
        Owner.ClearCache();
    }

    public double EqGain { get; set; }
    public IEnumerable<IEQCurveBand> EQBands { get; set; }

    /// <summary>
    /// Bands are saved one at a time, each awaited before the next starts.
    /// </summary>
    public async Task SaveEQAsync()
    {
        foreach (IEQCurveBand eqCurveBand in EQBands)
            await eqCurveBand.SaveAsync().ConfigureAwait(false);
    }

    public async Task LoadEQAsync()
    {
        foreach (IEQCurveBand eqCurveBand in EQBands)
            await eqCurveBand.LoadAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// An iterator that yields the single secondary channel, so any enumeration sees exactly one
    /// element.
    /// </summary>
    public IEnumerable<ObsaniaAmpSecondaryChannel> Channels
    {
        get { yield return SecondaryChannel; }
    }

    /// <summary>
    /// The channel number is ignored; every index returns the same secondary channel.
    /// </summary>
    public ObsaniaAmpSecondaryChannel this[int channelNumber] => SecondaryChannel;
    public bool? MuteState { get; set; }

    /// <summary>
    /// Queries only MUTE_CH1 directly instead of using GetAllDataAsync. Any nonzero byte means
    /// muted.
    /// </summary>
    public async Task<bool> GetMuteStateAsync()
    {
        AL003MReadUserParameterMessage msg = new(new[] { AccParameter.MUTE_CH1 });
        Dictionary<AccParameter, byte> response = await msg.GetPropertiesAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
        MuteState = response[AccParameter.MUTE_CH1] != 0;
        return (bool)MuteState;
    }

    public async Task SetMuteStateAsync(bool muteState)
    {
        // Uses the same refresh rule as SetChannelLevelAsync, because the message also carries
        // both levels and the secondary's mute.
        if (ChannelLevel == 0 || SecondaryChannel.ChannelLevel == 0 || MuteState == null || SecondaryChannel.MuteState == null)
        {
            await GetChannelLevelAsync();
            await SecondaryChannel.GetChannelLevelAsync();
            await GetMuteStateAsync();
            await SecondaryChannel.GetMuteStateAsync();
        }

        await SetChannelPropertiesAsync((int)ChannelLevel,
            muteState,
            (int)SecondaryChannel.ChannelLevel, SecondaryChannel.MuteState ?? throw new InvalidOperationException("Secondary channel mute state unknown"));
        MuteState = muteState;
        Owner.ClearCache();
    }
    
    /// <summary>
    /// A null DanteName throws before the message is sent.
    /// </summary>
    public async Task SetChannelPropertiesAsync(int level, bool muteState, int secondaryLevel, bool secondaryMuteState)
    {
        AL003MSetChannelLevelMessage msg = new(level, muteState, secondaryLevel, secondaryMuteState);
        await msg.SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
    }

    public override string ToString()
    {
        return "Primary Speaker";
    }

    /// <summary>
    /// Nested abstract EQ shape with high-pass, low-pass and parametric bands; subclasses supply
    /// the filters and the save logic.
    /// </summary>
    public abstract class ObsaniaSoundMaskingEQ :
        ILowPassEQ<ObsaniaPassFilter>, IHighPassEQ<ObsaniaPassFilter>,
        IParametricEQ<ObsaniaParametricFilter>
    {
        public abstract IEQ EQ { get; }
        public abstract ObsaniaPassFilter HighPassFilter { get; }
        public abstract ObsaniaPassFilter LowPassFilter { get; }
        public abstract IEnumerable<ObsaniaParametricFilter> ParametricBands { get; }
        /// <summary>
        /// Fixed at 18, matching the parametric bands built by ObsaniaAmpMaskingChannel.
        /// </summary>
        public int ParametricBandCount => 18;

        public abstract Task SaveEQAsync();
    }
}
