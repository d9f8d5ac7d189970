/*
 * Wraps the Obsania amplifier base class with typed output channels and a single input, exposed
 * through the generic device interfaces. It also publishes three Adaptive Cards for channel mode,
 * power mode and locate settings. GetCardsAsync reads the device's current state to preselect each
 * card's values. OnAdaptiveActionAsync routes a submitted card by its Id to a handler that parses
 * the inputs and writes them back through the base class setters. The card Ids and input Ids set
 * in the builders must match the strings the handlers read. The channel mode card is produced only
 * when the first output channel exposes a secondary channel.
 */
using AdaptiveCards;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public abstract class ObsaniaAmpU<TInputChannel, TOutputChannel>(string danteServicePath, string danteName, string Vendor) : ObsaniaAmpU(danteServicePath, danteName, Vendor), IInputDevice<TInputChannel>, IDevice, IHasAudioOutputs<TOutputChannel>, IHasOutputs<TOutputChannel>, IAdaptiveCardProvider where TInputChannel : IInputChannel where TOutputChannel : IAudioOutputChannel
{
    /// <summary>
    /// Channel numbers are 1-based, so 1 maps to the first element of Channels. A number below 1 or
    /// past the end makes ElementAt throw.
    /// </summary>
    TOutputChannel IHasOutputs<TOutputChannel>.this[int channelNumber] => Channels.ElementAt(channelNumber - 1);

    /// <summary>
    /// Only input number 1 is accepted. It returns the first item of Inputs, which throws if Inputs
    /// is empty.
    /// </summary>
    TInputChannel IInputDevice<TInputChannel>.this[int inputNumber] { get {
            if (inputNumber != 1) throw new ArgumentOutOfRangeException();
            return Inputs.First();
    }
    }

    public abstract IEnumerable<TOutputChannel> Channels { get; }
    public abstract IEnumerable<TInputChannel> Inputs { get; }

    /// <summary>
    /// Adds nothing beyond the base reset.
    /// </summary>
    public override async Task ResetToFactoryDefaultsAsync()
    {
        await base.ResetToFactoryDefaultsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// The builders run one after another, so the device is queried in sequence. The result order
    /// is channel mode (when present), then power, then locate.
    /// </summary>
    public async Task<AdaptiveCard[]> GetCardsAsync()
    {
        var result = new List<AdaptiveCard>();
        var channelModeCard = await BuildChannelModeCardAsync().ConfigureAwait(false);
        var powerModeCard = await BuildPowerModeCardAsync().ConfigureAwait(false);
        var locateCard = await BuildLocateCardAsync().ConfigureAwait(false);

        // Null means the first output channel has no secondary channel, so the card is left out
        // instead of added as null.
        if (channelModeCard != null)
        {
            result.Add(channelModeCard);
        }
        result.Add(powerModeCard);
        result.Add(locateCard);

        return [.. result];
    }

    /// <summary>
    /// The action argument is not consulted, and a card Id outside the three cases is ignored
    /// without error.
    /// </summary>
    public async Task OnAdaptiveActionAsync(AdaptiveCard card, AdaptiveAction action, IReadOnlyDictionary<string, string> inputs)
    {
        switch (card.Id)
        {
            case "ChannelMode":
                await ActOnChannelModeCardAsync(inputs).ConfigureAwait(false);
                break;

            case "PowerSettings":
                await ActOnPowerModeCardAsync(inputs).ConfigureAwait(false);
                break;

            case "Locate":
                await ActOnLocateCardAsync(inputs).ConfigureAwait(false);
                break;
        }
    }

    private async Task<AdaptiveCard> BuildChannelModeCardAsync()
    {
        // Channels.First() throws if there are no output channels. The cast yields null when the
        // first channel does not expose a secondary channel, and the method then returns no card.
        var slaveChannel = (this.Channels.First() as IHasAudioOutputs<ObsaniaAmpSecondaryChannelU>)?.Channels.First();
        if (slaveChannel is null)
        {
            return null;
        }
        var slaveDisabled = await slaveChannel.GetIsDisabledAsync().ConfigureAwait(false);

        var channelModeCard = new AdaptiveCard("1.4")
        {
            Id = "ChannelMode",
            Title = "Channel Mode",
            InternalID = AdaptiveInternalID.Next()
        };
        // The card carries a reference to this device under the key "Device".
        channelModeCard.AdditionalProperties.Add("Device", this);

        var choiceSet = new AdaptiveChoiceSetInput
        {
            Id = "ChannelCount",
            Label = "Channel Count",
            Value = slaveDisabled ? "1" : "2",
            Style = AdaptiveChoiceInputStyle.Expanded,
            IsMultiSelect = false
        };
        choiceSet.Choices.Add(new() { Title = "1 Channel", Value = "1" });
        choiceSet.Choices.Add(new() { Title = "2 Channel", Value = "2" });

        var action = new AdaptiveSubmitAction()
        {
            Title = "Set",
            Id="Set"
        };

        channelModeCard.Actions.Add(action);
        channelModeCard.Body.Add(choiceSet);

        return channelModeCard;
    }

    private async Task<AdaptiveCard> BuildPowerModeCardAsync()
    {
        var powerMode = await GetPoETypeAsync().ConfigureAwait(false);

        var powerModeCard = new AdaptiveCard("1.4")
        {
            Id = "PowerSettings",
            Title = "Power Mode",
            InternalID = AdaptiveInternalID.Next()
        };
        powerModeCard.AdditionalProperties.Add("Device", this);

        var choiceSet = new AdaptiveChoiceSetInput
        {
            Id = "PoeMode",
            Style = AdaptiveChoiceInputStyle.Expanded,
            Label = "Power Mode",
            IsMultiSelect = false,
            Value = powerMode switch
            {
                PoEType.Auto => "Auto",
                PoEType.PoE => "PoE",
                PoEType.PoEPlus => "PoE+",
                PoEType.PoEPlusPlusType3 => "PoE++ Type 3",
                PoEType.PoEPlusPlusType4 => "PoE++ Type 4",
                _ => throw new ArgumentOutOfRangeException()
            }
        };
        choiceSet.Choices.Add(new() { Title = "Auto", Value = "Auto" });
        choiceSet.Choices.Add(new() { Title = "PoE", Value = "PoE" });
        choiceSet.Choices.Add(new() { Title = "PoE+", Value = "PoE+" });
        choiceSet.Choices.Add(new() { Title = "PoE++ Type 3", Value = "PoE++ Type 3" });
        choiceSet.Choices.Add(new() { Title = "PoE++ Type 4", Value = "PoE++ Type 4" });

        var action = new AdaptiveSubmitAction()
        {
            Title = "Set",
            Id = "Set"
        };

        powerModeCard.Actions.Add(action);
        powerModeCard.Body.Add(choiceSet);

        return powerModeCard;
    }

    private async Task<AdaptiveCard> BuildLocateCardAsync()
    {
        var locateTime = await GetLocateTimeoutAsync().ConfigureAwait(false);
        var locateLevel = await GetLocateLevelAsync().ConfigureAwait(false);

        var channelModeCard = new AdaptiveCard("1.4")
        {
            Id = "Locate",
            Title = "Locate",
            InternalID = AdaptiveInternalID.Next()
        };
        channelModeCard.AdditionalProperties.Add("Device", this);

        var choiceSet = new AdaptiveChoiceSetInput
        {
            Id = "LocateTime",
            Label = "Locate Timeout",
            IsRequired = true,
            Value = ((int)locateTime.TotalSeconds).ToString(),
            Style = AdaptiveChoiceInputStyle.Expanded,
            IsMultiSelect = false
        };
        // Choice values are in seconds (180, 900, 1800) because ActOnLocateCardAsync parses them
        // as seconds.
        choiceSet.Choices.Add(new() { Title = "3 min", Value = (3 * 60).ToString() });
        choiceSet.Choices.Add(new() { Title = "15 min", Value = (15 * 60).ToString() });
        choiceSet.Choices.Add(new() { Title = "30 min", Value = (30 * 60).ToString() });

        var action = new AdaptiveSubmitAction()
        {
            Title = "Set",
            Id = "Set"
        };

        // The audible level is limited to -60 through 0. The Type value makes the number input
        // render as a slider.
        var levelSlider = new AdaptiveNumberInput()
        {
            Id = "LocateLevel",
            Label = "Audible Level",
            Value = locateLevel,
            Min = -60,
            Max = 0,
            Type = "Input.Slider",
        };

        channelModeCard.Actions.Add(action);
        channelModeCard.Body.Add(choiceSet);
        channelModeCard.Body.Add(levelSlider);

        return channelModeCard;
    }

    private async Task ActOnLocateCardAsync(IReadOnlyDictionary<string, string> inputs)
    {
        // A missing key throws KeyNotFoundException before any setting is written.
        var locateSeconds = inputs["LocateTime"];
        var locateLevel = inputs["LocateLevel"];

        // The timeout is written before the level is parsed. An invalid level therefore throws
        // after the new timeout has already been applied.
        if (!int.TryParse(locateSeconds, out var seconds))
        {
            throw new InvalidOperationException("Must provide a valid locate time");
        }
        await SetLocateTimeoutAsync(TimeSpan.FromSeconds(seconds)).ConfigureAwait(false);

        // double.TryParse uses the current culture, so the decimal separator the card sends must
        // match it.
        if (!double.TryParse(locateLevel, out var lvl))
        {
            throw new InvalidOperationException("Must provide valid locate level");
        }
        await SetLocateLevelAsync(lvl).ConfigureAwait(false);
    }

    private async Task ActOnPowerModeCardAsync(IReadOnlyDictionary<string, string> inputs)
    {
        var poeType = inputs["PoeMode"];
        // These strings must equal the choice values in BuildPowerModeCardAsync. Any other value
        // falls back to PoE+ instead of failing.
        var type = poeType switch
        {
            "Auto" => PoEType.Auto,
            "PoE" => PoEType.PoE,
            "PoE+" => PoEType.PoEPlus,
            "PoE++ Type 3" => PoEType.PoEPlusPlusType3,
            "PoE++ Type 4" => PoEType.PoEPlusPlusType4,
            _ => PoEType.PoEPlus,
        };
        await SetPoETypeAsync(type).ConfigureAwait(false);
    }

    private async Task ActOnChannelModeCardAsync(IReadOnlyDictionary<string, string> inputs)
    {
        // Any value other than "2", including a missing choice sent as an empty string, selects
        // single-channel mode.
        var channelModeDual = inputs["ChannelCount"] == "2";

        // The secondary channel is found the same way as in BuildChannelModeCardAsync. Without
        // one, the submission does nothing.
        var slaveChannel = (this.Channels.First() as IHasAudioOutputs<ObsaniaAmpSecondaryChannelU>)?.Channels.First();
        if (slaveChannel is null)
        {
            return;
        }
        // Single-channel mode disables the secondary channel, and dual mode enables it again.
        await slaveChannel.SetIsDisabledAsync(!channelModeDual).ConfigureAwait(false);
    }
}
