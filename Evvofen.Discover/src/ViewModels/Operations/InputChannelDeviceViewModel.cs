/*
 * Wraps an input device for the operations view and builds a fixed collection of view models for
 * just those of its inputs that are aux input channels; all other input kinds are left out.
 */
using DynamicData;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Generic;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class InputChannelDeviceViewModel : DeviceObjectViewModel<IInputDevice<IInputChannel>>
    {
        public InputChannelDeviceViewModel(IInputDevice<IInputChannel> inputDevice = null) : base(inputDevice)
        {
            // With no device, the null-conditional chain yields null and the fallback supplies an
            // empty sequence, so AuxChannels is an empty collection rather than null.
            AuxChannels = new ObservableCollection<AuxInputChannelViewModel>(
                inputDevice?.Inputs
                    .OfType<IAuxInputChannel>()
                    .Select(i => new AuxInputChannelViewModel(i))
                    ?? Enumerable.Empty<AuxInputChannelViewModel>());
        }

        public ObservableCollection<AuxInputChannelViewModel> AuxChannels { get; }
    }
}
