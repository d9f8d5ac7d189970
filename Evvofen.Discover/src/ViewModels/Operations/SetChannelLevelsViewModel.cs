/*
 * Pairs the caller's list of per-channel level view models with a bindable command text.
 */
using System.Collections.Generic;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Operations;

public class SetChannelLevelsViewModel : ReactiveObject
{
    public List<SetChannelLevelViewModel> Channels { get; }

    public SetChannelLevelsViewModel(List<SetChannelLevelViewModel> channels)
    {
        // Stores the caller's list reference, so later changes to that list show through Channels.
        this.Channels = channels;
    }

    [Reactive] public string CommandText { get; set; }
}
