/*
 * Offers an operation that sets credentials on the selected devices through one popup that lists
 * every selected device implementing IAuthorizable. The default factory wraps each such device in
 * a UsernamePasswordDeviceViewModel inside a single UsernamePasswordViewModel. A second
 * constructor lets a caller supply its own popup factory in place of the default one.
 */
using Evvofen.Discover.Resources;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using NuGet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Discover.Operations.Configuration
{
	public class SetUsernameAndPassword : PopupDiscoverOperation<UsernamePasswordPopup>
	{
		public SetUsernameAndPassword(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
		{
		}

		
		public SetUsernameAndPassword(IObservable<IEnumerable<DeviceViewModel>> operableDevices, Func<IEnumerable<DeviceViewModel>, IList<UsernamePasswordPopup>> popupFactory) : base(operableDevices, popupFactory)
		{
		}

		public override string ButtonCaption => ApplicationStrings.SetUsernameAndPassword;
		public override string Hint => ApplicationStrings.ttSetUsernameAndPassword;
#pragma warning disable CA1859 // Use concrete types when possible for improved performance
		/// <summary>
		/// Each read of Icon constructs a new Connect image.
		/// </summary>
		public override SingleColorSvgImage Icon => new Connect();
#pragma warning restore CA1859 // Use concrete types when possible for improved performance

		/// <summary>
		/// An empty selection counts as valid, since All over no items is true.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices.All(d => d.RealDevice is IAuthorizable);

		private static IList<UsernamePasswordPopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
		{
			// OfType skips devices lacking IAuthorizable, so the list can be shorter than the
			// selection.
			var usernamePasswordDevices = devices.Select(d => d.RealDevice).OfType<IAuthorizable>().ToList();

			var vm = new UsernamePasswordViewModel();
			vm.DeviceList.AddRange(usernamePasswordDevices.Select(d => new UsernamePasswordDeviceViewModel(d)));

			return new List<UsernamePasswordPopup> { new UsernamePasswordPopup(vm) };
		}
	}
}
