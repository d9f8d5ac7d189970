/*
 * Opens the soundmask editor for chosen outputs: the base selection is limited to soundmasking
 * channels, and the action picks a device and shows a popup whose view model wraps that device and
 * the selected channels.
 */
namespace Evvofen.Discover.ViewModels.Outputs.EQ
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Evvofen.Discover.Views.Outputs.EQ;
    using Evvofen.ObvoRa.Devices;
    using Evvofen.ObvoRa.Devices.Configuration.Channels;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using Evvofen.ObvoRa.Devices.Generic;

    public class SoundmaskSelectionViewModel : OutputSelectionViewModel
    {
        public SoundmaskSelectionViewModel(IEnumerable<IDevice> devices) : base(
            devices,
            d => d is ISoundmaskingChannel)
        {
        }

        /// <summary>
        /// Throws InvalidOperationException when no device with a selected output has soundmasking
        /// outputs.
        /// </summary>
        protected override Task PerformActionAsync(IEnumerable<IOutputChannel> channels)
        {
            // Only the first device with a selected soundmasking output is used; the popup gets
            // channels from the whole selection.
            var device = this.DeviceSelectors.Where(selector => selector.Outputs.Any(o => o.IsSelected)).Select(selector => selector.Device).OfType<IHasAudioOutputs<ISoundmaskingChannel>>().FirstOrDefault()
                         ?? throw new System.InvalidOperationException("Device doesn't support soundmasking");

            var popup = new SoundmaskPopup
            {
                ViewModel = new SoundMaskViewModel(device, channels.OfType<ISoundmaskingChannel>()),
            };
            // The popup is shown without waiting for it to close, and the returned task is already
            // complete.
            popup.Show();

            return Task.CompletedTask;
        }
    }
}
