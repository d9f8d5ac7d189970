/*
 * Offers an operation that edits the network settings of exactly one device, through a single
 * popup built around that device's view model.
 */
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Discover.Operations.Configuration
{
	public class SetNetworkProperties : PopupDiscoverOperation<SetNetworkSettingsPopup>
	{
		public SetNetworkProperties(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
		{

		}
		public override string ButtonCaption => Resources.ApplicationStrings.SetNetworkSettings;
		public override string Hint => "Update network settings on this device";

		private static IList<SetNetworkSettingsPopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
		{
			var d = devices.ToList();
			// Like IsValidInternal, the factory demands exactly one device: zero devices, or two
			// or more, give null instead of a list.
			if (d.Count == 0 || d.Count > 1) return null;

			var vm = new SetNetworkPropertiesViewModel(d[0]);

			return new List<SetNetworkSettingsPopup> { new SetNetworkSettingsPopup(vm) };
		}

		/// <summary>
		/// A null list gives a null count, which is not equal to 1.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?.Count == 1;
	}
}
