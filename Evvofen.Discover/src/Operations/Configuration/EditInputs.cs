/*
 * Offers an operation that opens one input-channel editor popup per selected device. It is enabled
 * only when every selected device's RealDevice implements IInputDevice<IInputChannel>. The base
 * class is handed PopupFactory, which wraps each such device in an InputChannelDeviceViewModel and
 * then in its own popup.
 */
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Evvofen.Discover.Operations.Configuration
{
	public class EditInputs : PopupDiscoverOperation<InputEditorPopup>
	{
		public override Color NormalColor { get; } = Colors.Transparent;

		public EditInputs(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
		{

		}

		public override string ButtonCaption => "Input Channels";
		public override string Hint => "Edit input channel properties";

		/// <summary>
		/// A null list gives false through the ==true comparison, while an empty list gives true,
		/// since All over no items is true.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?.All(d => d.RealDevice is IInputDevice<IInputChannel>)==true;

		private static IList<InputEditorPopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
		{
			// OfType drops devices of other kinds, so the popup count can be smaller than the
			// selection.
			var inputDevices = devices.Select(d => d.RealDevice).OfType<IInputDevice<IInputChannel>>();
			return inputDevices.Select(i => new InputEditorPopup(new InputChannelDeviceViewModel(i))).ToList();
		}
	}
}
