/*
 * Represents the primary output channel of an ObsaniaAmpU amplifier, which owns one secondary
 * channel and a fixed list of EQ bands. Level and mute reads go through the owner's
 * GetAllDataUAsync, pick bytes out of the returned parameter map, and cache the result in
 * ChannelLevel and MuteState. Writes send a UDP message that carries level and mute together. Each
 * setter therefore fills in the other value from the cache, or reads it from the device first when
 * it is unknown. EQ load and save walk the band list in order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class ObsaniaAmpPrimaryChannelU
    : IAudioOutputChannel, IHasAudioOutputs<ObsaniaAmpSecondaryChannelU>
{
    /// <summary>
    /// Builds nine EQ bands: a high-pass filter, a low shelf, a high shelf and six parametric
    /// filters numbered 1 to 6. Each band gets the owner and index constants from
    /// ObsaniaDataExtensionsU, with the frequency and Q constants split from two-element arrays
    /// into [0] and [1].
    /// </summary>
    public ObsaniaAmpPrimaryChannelU(ObsaniaAmpU owner, int channelNumber)
    {
        Owner = owner;
        // ChannelNumber must be set before EQBands is built, because each parametric filter
        // receives its current value.
        ChannelNumber = channelNumber;
        SecondaryChannel = new ObsaniaAmpSecondaryChannelU(this, 1);
        EQBands =
        [
            new ObsaniaPassFilterU(owner, false, ObsaniaDataExtensionsU.DanteHighPassFrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteHighPassFrequencyIndexesU[1], ObsaniaDataExtensionsU.DanteHighPassSlopeIndexU,
                ObsaniaDataExtensionsU.DanteHighPassEnabledIndexU, FilterTypes.HighPass),
            new ObsaniaShelfPassFilterU(owner, false,
                ObsaniaDataExtensionsU.DanteLowPassShelvingFrequencyIndexesCH1U[0],
                ObsaniaDataExtensionsU.DanteLowPassShelvingFrequencyIndexesCH1U[1],
                ObsaniaDataExtensionsU.DanteLowPassShelvingGainIndexesCH1U[0],
                ObsaniaDataExtensionsU.LowPassShelfSlopeIndexU,
                ObsaniaDataExtensionsU.DanteLowPassShelvingEnabledIndexCH1U, FilterTypes.ShelfLow),
            new ObsaniaShelfPassFilterU(owner, false,
                ObsaniaDataExtensionsU.DanteHighPassShelvingFrequencyIndexesCH1U[0],
                ObsaniaDataExtensionsU.DanteHighPassShelvingFrequencyIndexesCH1U[1],
                ObsaniaDataExtensionsU.DanteHighPassShelvingGainIndexesCH1U[0],
                ObsaniaDataExtensionsU.HighPassShelfSlopeIndexU,
                ObsaniaDataExtensionsU.DanteHighPassShelvingEnabledIndexCH1U, FilterTypes.ShelfHigh),
            new ObsaniaParametricFilterU(owner, 1, ObsaniaDataExtensionsU.DanteParametric1FrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteParametric1FrequencyIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric1QIndexesU[0], ObsaniaDataExtensionsU.DanteParametric1QIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric1GainIndexU,
                ObsaniaDataExtensionsU.DanteParametric1EnabledIndexU, ChannelNumber),
            new ObsaniaParametricFilterU(owner, 2, ObsaniaDataExtensionsU.DanteParametric2FrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteParametric2FrequencyIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric2QIndexesU[0], ObsaniaDataExtensionsU.DanteParametric2QIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric2GainIndexU,
                ObsaniaDataExtensionsU.DanteParametric2EnabledIndexU, ChannelNumber),
            new ObsaniaParametricFilterU(owner, 3, ObsaniaDataExtensionsU.DanteParametric3FrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteParametric3FrequencyIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric3QIndexesU[0], ObsaniaDataExtensionsU.DanteParametric3QIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric3GainIndexU,
                ObsaniaDataExtensionsU.DanteParametric3EnabledIndexU, ChannelNumber),
            new ObsaniaParametricFilterU(owner, 4, ObsaniaDataExtensionsU.DanteParametric4FrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteParametric4FrequencyIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric4QIndexesU[0], ObsaniaDataExtensionsU.DanteParametric4QIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric4GainIndexU,
                ObsaniaDataExtensionsU.DanteParametric4EnabledIndexU, ChannelNumber),
            new ObsaniaParametricFilterU(owner, 5, ObsaniaDataExtensionsU.DanteParametric5FrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteParametric5FrequencyIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric5QIndexesU[0], ObsaniaDataExtensionsU.DanteParametric5QIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric5GainIndexU,
                ObsaniaDataExtensionsU.DanteParametric5EnabledIndexU, ChannelNumber),
            new ObsaniaParametricFilterU(owner, 6, ObsaniaDataExtensionsU.DanteParametric6FrequencyIndexesU[0],
                ObsaniaDataExtensionsU.DanteParametric6FrequencyIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric6QIndexesU[0], ObsaniaDataExtensionsU.DanteParametric6QIndexesU[1],
                ObsaniaDataExtensionsU.DanteParametric6GainIndexU,
                ObsaniaDataExtensionsU.DanteParametric6EnabledIndexU, ChannelNumber)
        ];
    }

    /// <summary>
    /// Every read and write on this channel goes through this amp, which supplies the parameter map
    /// and is the target of the UDP messages.
    /// </summary>
    public ObsaniaAmpU Owner { get; set; }
    public ObsaniaAmpSecondaryChannelU SecondaryChannel { get; }

    public int ChannelNumber { get; set; }

    public double ChannelLevel { get; set; }

    /// <summary>
    /// Reads VOL_CH1 and VOL_CH1_H as a signed 16-bit value, divides it by 10 and subtracts 50. On
    /// a little-endian host the first byte is the low byte, so 0xF4, 0x01 gives 500, then 50 - 50 =
    /// 0. A raw 0 gives -50.
    /// </summary>
    public async Task<double> GetChannelLevelAsync()
    {
        var payload = await Owner.GetAllDataUAsync(true);
        byte[] levelBytes = [payload[AccParameter.VOL_CH1], payload[AccParameter.VOL_CH1_H]];
        ChannelLevel = (BitConverter.ToInt16(levelBytes, 0) / 10d) - 50;
        return ChannelLevel;
    }

    public async Task SetChannelLevelAsync(double level)
    {
        // The level is truncated to an int before sending, so 12.7 goes out as 12, yet
        // ChannelLevel keeps 12.7. An unknown mute state is read from the device first.
        await SetChannelPropertiesAsync((int)level, MuteState ?? await GetMuteStateAsync().ConfigureAwait(false));
        // The cache is updated only after the send completes, so a send that throws leaves the old
        // level.
        ChannelLevel = level;
    }

    public double EqGain { get; set; } = 0;

    public IEnumerable<IEQCurveBand> EQBands { get; set; }

    /// <summary>
    /// Bands save one at a time in list order. An exception stops the loop and leaves the later
    /// bands unsaved.
    /// </summary>
    public async Task SaveEQAsync()
    {
        foreach (var eqCurveBand in EQBands)
        {
            await eqCurveBand.SaveAsync().ConfigureAwait(false);
        }
    }

    public async Task LoadEQAsync()
    {
        // The owner's data is refreshed once before any band loads, with false passed instead of
        // the true used by the level and mute reads.
        await Owner.GetAllDataUAsync(false).ConfigureAwait(false);
        foreach (var eqCurveBand in EQBands)
        {
            await eqCurveBand.LoadAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Yields exactly one item, the secondary channel.
    /// </summary>
    public IEnumerable<ObsaniaAmpSecondaryChannelU> Channels
    {
        get
        {
            yield return SecondaryChannel;
        }
    }

    /// <summary>
    /// The argument is ignored, and every index returns the same secondary channel.
    /// </summary>
    public ObsaniaAmpSecondaryChannelU this[int channelNumber] => SecondaryChannel;

    /// <summary>
    /// Null means mute has been neither read nor set, which the level setter checks before sending.
    /// </summary>
    public bool? MuteState { get; set; }

    /// <summary>
    /// Only a byte equal to 0x01 counts as muted. Any other value, including 0x02, is read as
    /// unmuted.
    /// </summary>
    public async Task<bool> GetMuteStateAsync()
    {
        var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
        MuteState = false;
        if (payload[AccParameter.MUTE_CH1] == 0x01)
            MuteState = true;
        return MuteState.Value;
    }

    public async Task SetMuteStateAsync(bool muteState)
    {
        // Level and mute go out in one message, so changing mute resends the cached ChannelLevel,
        // truncated to an int. A level of 0 counts as not yet read and is read first.
        if (ChannelLevel == 0) await GetChannelLevelAsync().ConfigureAwait(false);
        await SetChannelPropertiesAsync((int)ChannelLevel, muteState);
        // As with the level, the cache changes only after the message has been sent.
        MuteState = muteState;
    }

    /// <summary>
    /// Sends one CH1 level-and-mute message to the owner with a five-second timeout. It leaves
    /// ChannelLevel and MuteState untouched, so callers update them.
    /// </summary>
    public async Task SetChannelPropertiesAsync(int level, bool muteState)
    {
        var msg = new AL006SetChannelLevelMessageCH1(level, muteState);
        await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
    }

    public override string ToString()
    {
        return "Primary Speaker";
    }

    /// <summary>
    /// Abstract EQ shape nested here that combines the high-pass, low-pass and parametric
    /// interfaces. Subclasses supply the filters, the EQ object and SaveEQAsync.
    /// </summary>
    public abstract class ObsaniaSoundMaskingEQ : ILowPassEQ<ObsaniaPassFilterU>, IHighPassEQ<ObsaniaPassFilterU>,
        IParametricEQ<ObsaniaParametricFilterU>
    {
        public abstract IEQ EQ { get; }

        public abstract ObsaniaPassFilterU HighPassFilter { get; }

        public abstract ObsaniaPassFilterU LowPassFilter { get; }

        public abstract IEnumerable<ObsaniaParametricFilterU> ParametricBands { get; }


        /// <summary>
        /// Fixed at 18 rather than counted from ParametricBands, so it can differ from the number
        /// of bands a subclass returns.
        /// </summary>
        public int ParametricBandCount => 18;

        public abstract Task SaveEQAsync();
    }
}
