/*
 * Gives the generic Obsania amp typed access to its input and output channels, a soft factory
 * reset, and three adaptive cards for channel mode, power mode and locate settings. The reset runs
 * each step in sequence with a two-second pause between steps. It covers primary channels, then
 * masking channels, then inputs, and always ends with the base class reset. GetCardsAsync builds
 * each card from values read from the device and stores the device on the card.
 * OnAdaptiveActionAsync routes a submitted card by its Id to the matching ActOn method, which
 * parses the inputs and writes them back to the device.
 */
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using System;
using AdaptiveCards;
using Newtonsoft.Json;
using System.Threading;


#nullable enable

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    /// <summary>
    /// Obsania Amp that supports both input and outputs
    /// </summary>
    public abstract class ObsaniaAmp<TInputChannel, TOutputChannel> : ObsaniaAmp
        , IInputDevice<TInputChannel>
        , IHasAudioOutputs<TOutputChannel>
        , IAdaptiveCardProvider
        where TInputChannel : IInputChannel
        where TOutputChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Passes all three arguments unchanged to the base constructor.
        /// </summary>
        protected ObsaniaAmp(string danteServicePath, string danteName, string vendor) 
            : base(danteServicePath, danteName, vendor)
        {
        }

        /// <summary>
        /// Only input number 1 is accepted, and it returns the first element of Inputs. For
        /// example, an inputNumber of 2 throws ArgumentOutOfRangeException, and an empty Inputs
        /// makes First throw.
        /// </summary>
        TInputChannel IInputDevice<TInputChannel>.this[int inputNumber]
        {
            get
            {
                if (inputNumber != 1)
                    throw new ArgumentOutOfRangeException();

                return Inputs.First();
            }
        }

        /// <summary>
        /// Channel numbers are one-based, so channel 1 maps to ElementAt(0). A number of 0 or one
        /// past the count makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        TOutputChannel IHasOutputs<TOutputChannel>.this[int channelNumber]
            => Channels.ElementAt(channelNumber - 1);

        /// <summary>
        /// Enumerated again on every indexer call, card build and reset pass, so the sequence must
        /// be able to be walked more than once.
        /// </summary>
        public abstract IEnumerable<TOutputChannel> Channels { get; }

        public abstract IEnumerable<TInputChannel> Inputs { get; }

        public override async Task ResetToFactoryDefaultsAsync()
        {
            // With SoftReset off, none of the per-channel steps run and only the base reset below
            // happens.
            if (SoftReset)
            {
                // Most of the device writes in this reset go through IgnoreErrors, and each is
                // followed by a fixed two-second delay.
                await IgnoreErrors(
                    async () => await SetUserNameAndPasswordAsync("admin", "admin").ConfigureAwait(false)).ConfigureAwait(false);

                await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                // OfType skips any channel that is not an ObsaniaAmpPrimaryChannel. The locate and
                // masking writes below sit inside this loop, so they repeat once per primary
                // channel.
                foreach (var output in Channels.OfType<ObsaniaAmpPrimaryChannel>())
                {
                    await IgnoreErrors(
                        async () => await output.SetChannelPropertiesAsync(-20, false, -20, true)
                            .ConfigureAwait(false)).ConfigureAwait(false);

                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                    await IgnoreErrors(
                        async () => await SetLocateEnabledAsync(false).ConfigureAwait(false));

                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                    await IgnoreErrors(
                        async () => await SetMaskingEnabledAsync(false).ConfigureAwait(false));

                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                    // The EQ gain and band edits below only change local objects. They reach the
                    // device only through SaveEQAsync afterwards, so the save must stay after the
                    // edits.
                    output.EqGain = 0;
                    foreach (var band in output.EQBands)
                    {
                        switch (band)
                        {
                            // A parametric band is flattened to zero gain and also bypassed.
                            case ObsaniaParametricFilter param:
                                param.Gain = 0;
                                param.IsBypassed = true;
                                break;
                            case ObsaniaPassFilter pass:
                                // A high-pass band moves to 20 and a low-pass band to 20000, which
                                // are the outer edges. Any other pass filter type keeps its
                                // current frequency, and every pass band is bypassed.
                                pass.CenterFrequency = pass.FilterType switch {
                                    FilterTypes.HighPass => 20,
                                    FilterTypes.LowPass => 20000,
                                    _ => pass.CenterFrequency,
                                };
                                pass.IsBypassed = true;
                                break;
                        }
                    }

                    await IgnoreErrors(
                        async () => await output.SaveEQAsync().ConfigureAwait(false)).ConfigureAwait(false);

                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                }

                // Masking channels get the same band treatment as the EQ above, and are also
                // switched off with their noise level set to -20 before the save.
                foreach (var output in Channels.OfType<ObsaniaAmpMaskingChannel>())
                {
                    output.SoundmaskingEnabled = false;
                    output.NoiseLevel = -20;
                    foreach (var band in output.SoundmaskBands)
                    {
                        switch (band)
                        {
                            case ObsaniaParametricFilter param:
                                param.Gain = 0;
                                param.IsBypassed = true;
                                break;
                            case ObsaniaPassFilter pass:
                                pass.CenterFrequency = pass.FilterType switch
                                {
                                    FilterTypes.HighPass => 20,
                                    FilterTypes.LowPass => 20000,
                                    _ => pass.CenterFrequency,
                                };
                                pass.IsBypassed = true;
                                break;
                        }
                    }

                    // This save is not wrapped in IgnoreErrors. An exception here leaves the reset
                    // and skips the remaining masking channels, the input loop and the base reset.
                    await output.SaveSoundmaskingAsync().ConfigureAwait(false);

                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);

                }

                // Only inputs of type ObsaniaAmpInputChannel are reset, each with the same
                // two-second pause afterwards.
                foreach (var input in Inputs.OfType<ObsaniaAmpInputChannel>())
                {
                    await IgnoreErrors(
                   async () => await input.SetInputPropertiesAsync(-20, false)
                       .ConfigureAwait(false)).ConfigureAwait(false);

                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
                }
            }

            // Runs whether or not SoftReset was set, after all channel steps have finished.
            await base.ResetToFactoryDefaultsAsync().ConfigureAwait(false);
        }

        #region Ui
        /// <summary>
        /// The three builders run one after another, each reading the device. The channel mode card
        /// goes first but is left out when its builder returns null, so the array holds two or
        /// three cards.
        /// </summary>
        public async Task<AdaptiveCard[]> GetCardsAsync()
        {
            var cards = new List<AdaptiveCard>();
            var channelModeCard = await BuildChannelModeCardAsync().ConfigureAwait(false);
            var powerModeCard = await BuildPowerModeCardAsync().ConfigureAwait(false);
            var locateCard = await BuildLocateCardAsync().ConfigureAwait(false);

            if (channelModeCard != null)
            {
                cards.Add(channelModeCard);
            }

            cards.Add(powerModeCard);
            cards.Add(locateCard);

            return cards.ToArray();
        }

        /// <summary>
        /// Dispatch depends only on card.Id, which must match the Ids set by the builders. A card
        /// with any other Id is ignored without error.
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

        /// <summary>
        /// Reaches the secondary channel through the first output channel. If that channel does not
        /// expose ObsaniaAmpSecondaryChannel outputs, the result is null and no channel mode card
        /// is shown. An empty Channels makes First throw instead.
        /// </summary>
        private async Task<AdaptiveCard?> BuildChannelModeCardAsync()
        {
            var slaveChannel = ((this.Channels.First() as IHasAudioOutputs<ObsaniaAmpSecondaryChannel>)?.Channels.First());
            if (null == slaveChannel)
            {
                return null;
            }

            var slaveDisabled = await slaveChannel.GetIsDisabledAsync().ConfigureAwait(false);

            var channelModeCard = new AdaptiveCard("1.4")
            {
                Id = "ChannelMode",
                Title = "Channel Mode",
                InternalID = AdaptiveInternalID.Next(),
            };

            // Every card stores this device under the "Device" key in its additional properties.
            channelModeCard.AdditionalProperties.Add("Device", this);

            // The preselected value reflects the device's current state: "1" when the secondary
            // channel is disabled, "2" otherwise.
            var choiceSet = new AdaptiveChoiceSetInput
            {
                Id = "ChannelCount",
                Label = "Channel Count",
                Value = slaveDisabled ? "1" : "2",
                Style = AdaptiveChoiceInputStyle.Expanded,
                IsMultiSelect = false,
            };
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "1 Channel",
                Value = "1"
            });
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "2 Channel",
                Value = "2"
            });

            var action = new AdaptiveSubmitAction
            {
                Title = "Set",
                Id = "Set",
            };

            channelModeCard.Actions.Add(action);
            channelModeCard.Body.Add(choiceSet);
            return channelModeCard;
        }

        /// <summary>
        /// GetPoETypeAsync is read first so the card can preselect the current mode.
        /// </summary>
        private async Task<AdaptiveCard> BuildPowerModeCardAsync()
        {
            var powerMode = await GetPoETypeAsync().ConfigureAwait(false);

            var powerModeCard = new AdaptiveCard("1.4")
            {
                Id = "PowerSettings",
                Title = "Power Mode",
                InternalID = AdaptiveInternalID.Next(),
            };

            powerModeCard.AdditionalProperties.Add("Device", this);

 
            // The preselected value uses the same strings as the choices below. A PoEType other
            // than the three listed throws, so GetCardsAsync fails as a whole.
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
                    _ => throw new ArgumentOutOfRangeException(),
                },
            };
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "Auto",
                Value = "Auto"
            });
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "PoE",
                Value = "PoE"
            });
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "PoE+",
                Value = "PoE+"
            });

            var action = new AdaptiveSubmitAction
            {
                Title = "Set",
                Id = "Set",
            };

            powerModeCard.Actions.Add(action);
            powerModeCard.Body.Add(choiceSet);

            return powerModeCard;
        }

        private async Task<AdaptiveCard> BuildLocateCardAsync()
        {
            // Both locate values are read before the card is built, so the card shows the device's
            // current settings.
            var locateTime = await GetLocateTimeoutAsync().ConfigureAwait(false);
            var locateLevel = await GetLocateLevelAsync().ConfigureAwait(false);

            var channelModeCard = new AdaptiveCard("1.4")
            {
                Id = "Locate",
                Title = "Locate",
                InternalID = AdaptiveInternalID.Next(),
            };

            channelModeCard.AdditionalProperties.Add("Device", this);

            // The current timeout is truncated to whole seconds and used as the selected value.
            // The choices are 180, 900 and 1800 seconds, so a timeout of 90.7 s gives "90", which
            // matches no choice.
            var choiceSet = new AdaptiveChoiceSetInput
            {
                Id = "LocateTime",
                Label = "Locate Timeout",
                IsRequired = true,
                Value = ((int)locateTime.TotalSeconds).ToString(),
                Style = AdaptiveChoiceInputStyle.Expanded,
                IsMultiSelect = false,
            };
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "3 min",
                Value = (3 * 60).ToString(),
            });
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "15 min",
                Value = (15 * 60).ToString(),
            });
            choiceSet.Choices.Add(new AdaptiveChoice()
            {
                Title = "30 min",
                Value = (30 * 60).ToString(),
            });

            var action = new AdaptiveSubmitAction
            {
                Title = "Set",
                Id = "Set",
            };

            // The slider covers -60 to 0 and starts at the device's current locate level.
            var levelSlider = new AdaptiveNumberInput()
            {
                Id = "LocateLevel",
                Label = "Audible Level",
                Value = locateLevel,
                Min = -60,
                Max = 0,
                Type = "Input.Slider"
            };

            channelModeCard.Actions.Add(action);
            channelModeCard.Body.Add(choiceSet);
            channelModeCard.Body.Add(levelSlider);
            return channelModeCard;
        }
        /// <summary>
        /// Missing keys make the dictionary indexer throw KeyNotFoundException. The timeout is
        /// written before the level is parsed, so a bad level throws only after the new timeout is
        /// already applied.
        /// </summary>
        private async Task ActOnLocateCardAsync(IReadOnlyDictionary<string, string> inputs)
        {
            var locateSeconds = inputs["LocateTime"];
            var locateLevel = inputs["LocateLevel"];

            if (!int.TryParse(locateSeconds, out var seconds))
            {
                throw new InvalidOperationException($"Must provide a valid locate time");
            }

            await SetLocateTimeoutAsync(TimeSpan.FromSeconds(seconds)).ConfigureAwait(false);

            // double.TryParse uses the current culture, so the decimal separator the slider sends
            // must match it.
            if (!double.TryParse(locateLevel, out var lvl))
            {
                throw new InvalidOperationException($"Must provide valid locate level");
            }

            await SetLocateLevelAsync(lvl).ConfigureAwait(false);
        }

        /// <summary>
        /// Only "Auto" and "PoE" are matched exactly. "PoE+" and any other string, including an
        /// empty one, select PoEPlus.
        /// </summary>
        private async Task ActOnPowerModeCardAsync(IReadOnlyDictionary<string, string> inputs)
        {
            var poeType = inputs["PoeMode"];

            var type = poeType switch
            {
                "Auto" => PoEType.Auto,
                "PoE" => PoEType.PoE,
                _ => PoEType.PoEPlus,
            };
            
            await SetPoETypeAsync(type).ConfigureAwait(false);
        }


        /// <summary>
        /// Only the exact string "2" counts as dual mode, and anything else disables the secondary
        /// channel. When the amp has no secondary channel, nothing is written, mirroring the card
        /// builder.
        /// </summary>
        private async Task ActOnChannelModeCardAsync(IReadOnlyDictionary<string, string> inputs)
        {
            bool channelModeDual = inputs["ChannelCount"] == "2";

            var slaveChannel = ((this.Channels.First() as IHasAudioOutputs<ObsaniaAmpSecondaryChannel>)?.Channels.First());
            if (null == slaveChannel)
            {
                return;
            }

            await slaveChannel.SetIsDisabledAsync(!channelModeDual).ConfigureAwait(false);
        }

        #endregion
    }
}
