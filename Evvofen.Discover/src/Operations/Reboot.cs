/*
 * Confirms with the user, then resets each selected device on its own thread-pool task and clears
 * its RequiresReboot flag. All tasks share one static semaphore from
 * DeviceViewModel.CreateDeviceSemaphore, so how many resets run at once is set by that semaphore,
 * across every Reboot instance. A failure is logged and reported for its device only and does not
 * stop the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.Discover.Resources;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Subunits;
using Evvofen.ObvoRa.Logging;
using Svg = Evvofen.Discover.Resources.Icons.Svg;

namespace Evvofen.Discover.Operations
{
    public class Reboot : DiscoverOperation
    {
        public Reboot(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices)
        {
        }

        public override string ButtonCaption => ApplicationStrings.Reboot;
        public override string MenuCaption => ApplicationStrings.RebootDevice;
        public override string Hint => ApplicationStrings.ttReboot;
        public override SingleColorSvgImage Icon => new Svg.Reboot();

        protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices)
        {
            // Any non-empty selection is valid; no device type is required.
            return operableDevices != null && operableDevices.Any();
        }

        static readonly SemaphoreSlim RebootLocker = DeviceViewModel.CreateDeviceSemaphore();

        public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices)
        {
            string msg = $"Are you sure you want to reboot these {operableDevices.Count} selected devices?";
            string title = "Reboot Devices";
            // A single device gets singular wording in the confirmation prompt.
            if (operableDevices.Count == 1)
            {
                msg = "Are you sure you want to reboot this device?";
                title = "Reboot Device";
            }

            if (!await Messages.UserVerifyAsync(msg, title))
                return false;

            List<Task> taskList = operableDevices.Select(device => Task.Run((async () =>
            {
                await RebootLocker.WaitAsync();
                try
                {
                    // A device with no RealDevice still has RequiresReboot cleared and a success
                    // status sent.
                    if (device.RealDevice != null)
                        await device.RealDevice.ResetAsync().ConfigureAwait(false);
                    device.RequiresReboot = false;
                    Messages.SendStatus("Rebooted device", device);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    Messages.SendError("Error rebooting: " + e.Message, device);
                }
                finally
                {
                    // Released in finally so a failing reset does not keep its slot and stall the
                    // waiting devices.
                    RebootLocker.Release();
                }
            }))).ToList();
            await Task.WhenAll(taskList);

            // Returns true once every task has finished, even when some devices reported errors.
            return true;
        }
    }
}
