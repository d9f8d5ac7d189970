/*
 * A popup view model built from a sequence of devices that exposes a DeleteKeys command.
 */
using ReactiveUI;
using System.Collections.Generic;
using System.Reactive;

namespace Evvofen.Discover.ViewModels
{
    public class IntermediateFirmwarePopupViewModel : ReactiveObject
    {
        public IntermediateFirmwarePopupViewModel(IEnumerable<DeviceViewModel> Devices)
        {
            
        }

        /// <summary>
        /// Get-only with no initializer, so it can be assigned only inside a constructor.
        /// </summary>
        public ReactiveCommand<Unit,Unit> DeleteKeys { get; }
    }
}
