/*
 * Offers a modal operation that imports a configuration file into the selected devices. Both the
 * validity check and the factory count the distinct runtime types among devices implementing
 * IConfigFileUpdatable and require exactly one. The factory then fills a view model taken from the
 * Splat locator with one entry per such device and returns a single popup.
 */
using Evvofen.Discover.Resources;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Evvofen.Discover.Operations.Configuration
{
	public class ImportConfig : PopupDiscoverOperation<ImportConfigPopup>
	{
		public ImportConfig(IObservable<IEnumerable<DeviceViewModel>> outputDevices) : base(outputDevices, PopupFactory)
		{
			ShowModal = true;
		}

		public override string ButtonCaption => ApplicationStrings.ImportConfiguration;
		public override string Hint => ApplicationStrings.ttImportConfiguration;

		/// <summary>
		/// Devices without IConfigFileUpdatable are ignored, so two units of one type plus an
		/// unrelated device still count as one type. A null list gives a null count, which is not
		/// equal to 1.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?
			.Select(d=> d.RealDevice)
			.OfType<IConfigFileUpdatable>()
			.Select(c => c.GetType())
			.Distinct()
			.Count()==1;

		private static IList<ImportConfigPopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
		{
			var importConfig = Locator.Current.GetService<ImportConfigViewModel>();
			var updateDevices = devices.Where(d => d.RealDevice is IConfigFileUpdatable).ToList();

			var deviceTypes = updateDevices.Select(c => c.RealDevice.GetType()).Distinct().Count();

			// Both zero types (no updatable devices) and several types lead to an error message
			// and a null return.
			if (deviceTypes != 1)
			{
				Messages.SendError(ApplicationStrings.errAllDevicesMustBeOfTheSameType);
				return null;
			}

			foreach (var d in updateDevices.Select(d=> new UpdateConfigDeviceViewModel(d) { RealDevice = d.RealDevice as IConfigFileUpdatable }))
				importConfig.DeviceList.Add(d);

			return new List<ImportConfigPopup> { new ImportConfigPopup(importConfig) };
		}
	}
}
