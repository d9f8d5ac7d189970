using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.Discover.Views.Outputs.EQ;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.Discover.ViewModels.Outputs.EQ
{
    public class EQSelectionViewModel : OutputSelectionViewModel
    {
        /// <summary>
        /// Only devices whose channels support equalisation can be chosen.
        /// </summary>
        public EQSelectionViewModel(IEnumerable<IDevice> devices) : base(devices, d => d is IEQChannel)
        {
        }

        protected override Task PerformActionAsync(IEnumerable<IOutputChannel> channels)
        {
            // Only the device of the first selector with a selected channel goes to the window,
            // with just the selected channels that support equalisation.
            var window = new EQPopup
            {
                ViewModel = new EQViewModel(DeviceSelectors.First(d => d.Outputs.Any(o => o.IsSelected)).Device, channels.OfType<IEQChannel>())
            };
            window.Show();
            return Task.CompletedTask;
        }
    }
}
