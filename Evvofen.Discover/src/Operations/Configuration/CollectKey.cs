/*
 * Saves the live public key of each selected IPX device to a per-user Keys folder, one file per
 * device, named by its MAC value. The command is enabled when at least one selected device is an
 * IPX, and other devices are skipped. Devices with key authentication disabled only get an error
 * message. Any exception ends the loop and makes the operation report false.
 */
using System;
using Evvofen.Discover.ViewModels;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.IPX;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.Discover.Resources.Icons.Svg;

namespace Evvofen.Discover.Operations.Configuration {
	public class CollectKey : DiscoverOperation {
		public override SingleColorSvgImage Icon { get; } = null;

		public CollectKey(IObservable<IEnumerable<DeviceViewModel>> operableDevices)
			: base(operableDevices) {
		}

		public override string ButtonCaption {
			get => Resources.ApplicationStrings.CollectKeyFromIpx;
		}

		public override string Hint {
			get => Resources.ApplicationStrings.ttCollectKeysFromIpx;
		}

		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) {
			return operableDevices is not null
			       && operableDevices.Any(d => d.RealDevice is IPX);
		}

		public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices) {
			return await SaveKeyAsync(operableDevices);
		}

		private static async Task<bool> SaveKeyAsync(IList<DeviceViewModel> operableDevices) {
			try {
				await GetSaveKeyAsync(operableDevices);
				return true;
			} catch {
				return false;
			}
		}

		private static async Task GetSaveKeyAsync(IList<DeviceViewModel> operableDevices) {
			foreach(DeviceViewModel device in operableDevices) {
				IDevice realDevice = device.RealDevice;
				if(realDevice is IPX ipx) {
					if(await ipx.GetKeyAuthEnabledAsync()) {
						string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Keys");
						Directory.CreateDirectory(dir);
						string key = await ipx.GetLivePublicKeyPemAsync();
						// Writing replaces any earlier key file for the same MAC.
						File.WriteAllText(Path.Combine(dir, device.Mac.Value), key);
						Messages.SendStatus($"Keys received from {device.Description}", device);
					} else {
						Messages.SendError($"Error getting key for {device.Description}", device);
					}
				}
			}
		}
	}
}
