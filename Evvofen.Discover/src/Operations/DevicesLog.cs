/*
 * Opens one log popup per selected device that exposes logs, built by a static factory handed to
 * the popup base class, and capped at MaxLogDevices popups per run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Evvofen.Discover.Resources;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Logs;
using Evvofen.Discover.Views;
using Key = Evvofen.Discover.Resources.Icons.Svg.Key;
using Svg = Evvofen.Discover.Resources.Icons.Svg;

namespace Evvofen.Discover.Operations
{
    public class DevicesLog : PopupDiscoverOperation<DeviceLogsPopup>
    {
        /// <summary>
        /// Static and settable, so a change applies to every instance's factory from then on.
        /// </summary>
        public static int MaxLogDevices { get; set; } = 5;

        public DevicesLog(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
        {
            ShowParallel = true;
        }
        public override string ButtonCaption => ApplicationStrings.DeviceLog;
        public override string Hint => ApplicationStrings.ttDeviceLog;
        public override SingleColorSvgImage Icon => new Svg.DeviceLog();

        protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices)
        {
            // Valid only when every device implements ILogDevice; an empty list passes All.
            return operableDevices != null && operableDevices.All(d => d.RealDevice is Evvofen.ObvoRa.Devices.ILogDevice );
        }

        private static IList<DeviceLogsPopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
        {
            // The factory filters by ILogDevice itself rather than relying on IsValidInternal
            // having run.
            List<DeviceViewModel> logDevices = (from d in devices where d.RealDevice is ObvoRa.Devices.ILogDevice select d).ToList();
            if (logDevices.Count <= MaxLogDevices)
                return logDevices.Select(device => new LogDeviceViewModel(device)).Select(vm => new DeviceLogsPopup(vm)).ToList();

            // Example: with 7 log devices and the default cap of 5, the first 5 in selection order
            // get popups and the user is told about the limit in a message box owned by the main
            // window.
            logDevices = logDevices.Take(MaxLogDevices).ToList();
            MessageBox.Show(MainWindow.Instance, $"Maximum of {MaxLogDevices} device logs open at once.  Taking the first {MaxLogDevices}");
            return logDevices.Select(device => new LogDeviceViewModel(device)).Select(vm => new DeviceLogsPopup(vm)).ToList();
        }
    }
}
