/*
 * Offers an operation that, after the user confirms, asks each selected IPX device to delete its
 * key and then removes the matching key file kept under the user's local application data, in a
 * Keys folder named by device MAC. Devices are handled one at a time in list order. The first
 * device whose delete fails or throws ends the run, so devices before it stay processed and
 * devices after it are untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvofen.Discover.Resources.Icons.Svg;
using System.Threading.Tasks;
using System.Windows;
using Evvofen.Discover.ViewModels;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.Discover.Resources;
using System.Windows.Forms;
using Evvofen.ObvoRa.Devices;
using Evvofen.Discover.ViewModels.Subunits;
using Evvofen.Discover.Views;
using MessageBox = System.Windows.MessageBox;
using Svg = Evvofen.Discover.Resources.Icons.Svg;

namespace Evvofen.Discover.Operations
{
    public class DeleteKeys : DiscoverOperation
    {
        public DeleteKeys(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices)
        {
        }

        public override string ButtonCaption => ApplicationStrings.DeleteKeys;
        public override string Hint => ApplicationStrings.ttDeleteKeys;

        public override SingleColorSvgImage Icon => new Svg.Key();

        /// <summary>
        /// Valid only when every selected device is an IPX; an empty list passes All, so it also
        /// counts as valid.
        /// </summary>
        protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices)
        {
            return operableDevices != null && operableDevices.All(d =>
                d.RealDevice is IPX);
        }

        public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices)
        {
            if (await Messages.UserVerifyAsync(
                $"Are you sure you wish to delete keys for these {operableDevices.Count} devices?",
                "Delete Keys?"))
            {
                foreach (var device in operableDevices)
                {
                    var realDevice = device.RealDevice;
                    if (realDevice is IPX realIpx)
                    {
                        try
                        {
                            // A false result from the device ends the whole operation before its
                            // local key file is touched, returning false without the final status
                            // message.
                            if (!(await realIpx.DeleteKeyAsync()))
                            {
                                Messages.SendError("Could not delete key", device);
                                return false;
                            }

                            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            var keysFolder = Path.Combine(appDataPath, "Keys");
                            // The local key file is named by the device's MAC value inside
                            // LocalApplicationData\Keys, and it is deleted only if it exists.
                            var keyPath = Path.Combine(keysFolder, device.Mac.Value);
                            if (File.Exists(keyPath))
                                File.Delete(keyPath);
                        }
                        catch
                        {
                            // An exception from either the device call or the local file deletion
                            // also aborts the remaining devices.
                            Messages.SendError("Could not delete key", device);
                            return false;
                        }
                    }
                }

                Messages.SendStatus($"Keys deleted on {operableDevices.Count} devices");
                return true;
            }

            return false;
        }
    }
}
