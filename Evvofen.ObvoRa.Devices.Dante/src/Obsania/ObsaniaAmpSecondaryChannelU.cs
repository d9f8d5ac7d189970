/*
 * Represents the secondary output of an ObsaniaAmpU amplifier, reached through its primary
 * channel's owner. It reads disabled state, level, inversion and mute from the owner's parameter
 * map and caches each one. It writes them with UDP messages and updates the cache once each send
 * completes. Level and mute share one message, so each setter supplies the other value and reads
 * it from the device when it is unknown.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

/// <summary>
/// Owner is not stored but looked up through PrimaryChannel on every access, so it follows any
/// change to the primary's Owner.
/// </summary>
public class ObsaniaAmpSecondaryChannelU(ObsaniaAmpPrimaryChannelU primary, int channelNumber)
    : IDisableable, IInvertibleOutputChannel
{
    public ObsaniaAmpU Owner => PrimaryChannel.Owner;

    public ObsaniaAmpPrimaryChannelU PrimaryChannel { get; } = primary;

    public bool IsDisabled { get; set; }

    /// <summary>
    /// Throws before any read when the owner has no Dante name. A CONFIG_MODE of 0x00 counts as
    /// disabled, and any other value counts as enabled.
    /// </summary>
    public async Task<bool> GetIsDisabledAsync()
    {
        if (Owner.DanteName is null)
        {
            throw new InvalidOperationException("Must set dante name");
        }

        var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
        var configMode = payload[AccParameter.CONFIG_MODE];
        var configPreset1 = payload[AccParameter.CONFIG_1_PRESET];
        var configPreset2 = payload[AccParameter.CONFIG_2_PRESET];
        var configPreset3 = payload[AccParameter.CONFIG_3_PRESET];
        var configPreset4 = payload[AccParameter.CONFIG_4_PRESET];
        var configPreset5 = payload[AccParameter.CONFIG_5_PRESET];

        if (configMode == 0x00)
            IsDisabled = true;
        else
            IsDisabled = false;
        return IsDisabled;
    }

    public async Task SetIsDisabledAsync(bool isDisabled)
    {
        // Disabling sends config 0 and enabling sends config 1, always with preset 2. IsDisabled
        // changes only after the send.
        var messageBuilder = new AL006SetConfigurationMessage { config = isDisabled ? (byte)0 : (byte)1, preset = 2 };
        await messageBuilder.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
        IsDisabled = isDisabled;
    }

    public int ChannelNumber { get; set; } = channelNumber;

    private double _channelLevel;
    /// <summary>
    /// Set by any assignment to ChannelLevel, so a stored 0 counts as known, unlike the primary
    /// channel, which treats a level of 0 as unread.
    /// </summary>
    private bool _channelLevelKnown;

    public double ChannelLevel
    {
        get => _channelLevel;
        set
        {
            _channelLevel = value;
            _channelLevelKnown = true;
        }
    }

    public async Task<double> GetChannelLevelAsync()
    {
        var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
        byte[] levelBytes = [payload[AccParameter.VOL_CH2], payload[AccParameter.VOL_CH2_H]];
        // Unsigned, unlike the primary's signed read, so the result ranges from -50 to 6503.5. On
        // a little-endian host 0x2C, 0x01 gives 300, then 30 - 50 = -20.
        var level = BitConverter.ToUInt16(levelBytes, 0);
        ChannelLevel = level / 10d - 50;

        return ChannelLevel;
    }

    public async Task SetChannelLevelAsync(double level)
    {
        // If MuteState has never been read or set, it is read from the device first.
        var muteState = MuteState ?? await GetMuteStateAsync().ConfigureAwait(false);
        await SetSecondaryPropertiesAsync((int)level, muteState);
        ChannelLevel = level;
    }

    public bool IsInverted { get; private set; }

    public async Task SetIsInvertedAsync(bool invert)
    {
        // Only the INVERT_CH2 entry is put in the map handed to the user-parameter message.
        Dictionary<AccParameter, byte> propsToSet = new()
        {
            [AccParameter.INVERT_CH2] = (byte)(invert ? 0x01 : 0x00)
        };

        var message = new AL006SetUserParameterMessage(propsToSet);
        await message.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
        IsInverted = invert;
    }

    public async Task<bool> GetIsInvertedAsync()
    {
        var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
        // Any non-zero byte counts as inverted, and the result is cached in IsInverted.
        return IsInverted = payload[AccParameter.INVERT_CH2] != 0x00;
    }

    public bool? MuteState { get; set; }

    public async Task<bool> GetMuteStateAsync()
    {
        if (Owner.DanteName is null)
        {
            throw new InvalidOperationException("Must set dante name");
        }

        var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
        // Any non-zero byte counts as muted, whereas the primary channel checks for exactly 0x01.
        MuteState = payload[AccParameter.MUTE_CH2] != 0x00;
        return MuteState.Value;
    }

    public async Task SetMuteStateAsync(bool muteState)
    {
        if (Owner.DanteName is null)
        {
            throw new InvalidOperationException("Must set dante name");
        }

        // Mute and level share one message, so this resends the cached level truncated to an int.
        // If the level has never been read or set, it is read from the device first.
        var level = _channelLevelKnown ? ChannelLevel : await GetChannelLevelAsync().ConfigureAwait(false);
        await SetSecondaryPropertiesAsync((int)level, muteState);
        MuteState = muteState;
    }

    /// <summary>
    /// Sends one CH2 level-and-mute message with a five-second timeout and changes no cached state.
    /// </summary>
    public async Task SetSecondaryPropertiesAsync(int level, bool muteState)
    {
        var msg = new AL006SetChannelLevelMessageCH2(level, muteState);
        await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
    }

    public override string ToString()
    {
        return "Secondary Speaker";
    }
}
