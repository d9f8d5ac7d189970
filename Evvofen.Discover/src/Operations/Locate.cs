/*
 * Toggles the locate indication on the selected devices and on their locatable subunits. If any
 * selected device already has locate active, the whole selection is switched off; otherwise all of
 * it is switched on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.Discover.Resources;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Subunits;
using Evvofen.ObvoRa.Devices;
using Svg = Evvofen.Discover.Resources.Icons.Svg;

namespace Evvofen.Discover.Operations
{
    public class Locate : DiscoverOperation
    {
        public Locate(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices)
        {
        }

        public override string ButtonCaption => ApplicationStrings.Locate;
        public override string Hint => ApplicationStrings.ttIdentify;
        public override SingleColorSvgImage Icon => new Svg.Locate();

        protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices)
        {
            return operableDevices != null && operableDevices.All(d => d.RealDevice is ILocatable);
        }

        public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices)
        {
            // Example: three devices with one already locating gives turnOff true, so all three
            // get StopLocateAsync, including the two that were not active.
            bool turnOff = operableDevices.Any(d => d.LocateActive);
            // A throw from any device or subunit stops the loop at that point, leaving earlier
            // ones switched and later ones not, and the method returns false.
            try
            {
                foreach (var locate in
                    operableDevices.Where(d => d.RealDevice is ILocatable))
                {
                    if (turnOff)
                        await locate.StopLocateAsync();
                    else
                        await locate.LocateAsync();

                    // Each subunit view model implementing ILocatableViewModel follows the
                    // parent's direction, after the parent's own call completes.
                    foreach (var accessory in locate.Subunits.Items.OfType<ILocatableViewModel>())
                    {
                        if (turnOff)
                            await accessory.StopLocateAsync();
                        else
                            await accessory.LocateAsync();
                    }
                }

                return true;
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
