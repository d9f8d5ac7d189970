/*
 * Offers an operation that factory-resets the selected devices after the user confirms. Devices
 * are reset one at a time in selection order, each under a static semaphore shared by every
 * instance, and each is marked offline afterwards. Timeouts and other failures are reported per
 * device without stopping the loop.
 */
using Evvofen.Discover.ViewModels;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Discovery;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Discover.Operations.Configuration
{
	public class ResetToFactoryDefaults : DiscoverOperation
	{
		public ResetToFactoryDefaults(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices)
		{

		}

#pragma warning disable CA1859 // Use concrete types when possible for improved performance
		private static readonly SemaphoreSlim ResetLocker = DeviceViewModel.CreateDeviceSemaphore();
#pragma warning restore CA1859 // Use concrete types when possible for improved performance

		public override string ButtonCaption => "Reset to Factory Defaults";
		public override string Hint => "Performs a hard reset on the device, restoring it to a 'brand new' state";

		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?.All(d => d.RealDevice is IFactoryResettable)==true;

		public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices)
		{
			// The list is filtered again here, so the prompt, e.g. "Reset 3 devices?", counts only
			// resettable devices.
			operableDevices = operableDevices.Where(d => d.RealDevice is IFactoryResettable).ToList();

			if (operableDevices.Count>0)
			{
				// If the user declines, false is returned and no device is touched.
				if (!await Messages.UserVerifyAsync($"Reset {operableDevices.Count} devices?", "Factory Reset"))
					return false;

				foreach(var device in operableDevices)
				{
					try
					{
						if (device.RealDevice is IFactoryResettable resettable)
						{
							await ResetLocker.WaitAsync();
							try
							{
								await resettable.ResetToFactoryDefaultsAsync();
								// The device is marked offline only when the reset call returned
								// without throwing.
								resettable.IsOnline = false;
								Messages.SendStatus("Reset to factory defaults", device);
							}
							finally
							{
								ResetLocker.Release();
							}
						}
					}
					catch (TimeoutException)
					{
						// Because TimeoutException is caught before the general handler, a timeout
						// is reported as a status rather than an error. It also skips the offline
						// flag and the success status above.
						Messages.SendStatus("Device did not respond to factory reset command.  This might be normal.", device);
					}
					catch (Exception ex)
					{
						Messages.SendError("Error calling factory reset command. Error = " + ex.Message, device);
					}
				}

				return true;
			}

			// An empty selection, or one with no resettable devices, returns false without
			// prompting.
			return false;
		}
	}
}
