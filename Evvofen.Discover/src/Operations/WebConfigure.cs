/*
 * Opens the web configuration page of the one selected device in the default browser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using Evvofen.Discover.Resources;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.ObvoRa.Devices;
using Svg = Evvofen.Discover.Resources.Icons.Svg;

namespace Evvofen.Discover.Operations
{
    public class WebConfigure : DiscoverOperation
    {
        public WebConfigure(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices)
        {
        }

        public override string ButtonCaption => ApplicationStrings.Connect;
        public override string Hint => ApplicationStrings.ttConnect;
        public override SingleColorSvgImage Icon => new Svg.Connect();

        protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices)
        {
            // Exactly one device is allowed, and it must implement IWebConfigurable.
            return operableDevices != null && 
                   operableDevices.Count == 1 && 
                   operableDevices[0].RealDevice is IWebConfigurable;
        }

        public override Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices)
        {
            // The loop filters by IWebConfigurable again, so a list that skipped validation opens
            // one page per configurable device and ignores the rest.
            foreach (var configure in operableDevices.Select(d => d.RealDevice).OfType<IWebConfigurable>())
            {
                // Starting a URI with shell execution hands it to the shell, which opens the default
                // browser; this call does not wait for it.
                Process.Start(new ProcessStartInfo(configure.ConfigurationUri.ToString()) { UseShellExecute = true });
            }

            // Completes synchronously with true; since the method is not async, an exception from
            // Process.Start reaches the caller directly rather than as a faulted task.
            return Task.FromResult(true);
        }
    }
}
