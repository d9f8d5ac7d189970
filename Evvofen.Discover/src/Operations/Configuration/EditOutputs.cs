/*
 * Offers an operation that opens a single output-level editor covering all selected devices
 * together. It is enabled only when every device's RealDevice implements
 * IOutputDevice<IAudioOutputChannel>.
 */
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.Discover.Views.Outputs;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Discover.Operations.Configuration
{
	public class EditOutputs : PopupDiscoverOperation<OutputEditorPopup>
	{
		public EditOutputs(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
		{

		}

		public override string ButtonCaption => "Audio Levels";
		public override string Hint => "Opens a form to adjust audio output levels";

		/// <summary>
		/// A null list gives false via ==true, and an empty selection gives true.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?.All(d => d.RealDevice is IOutputDevice<IAudioOutputChannel>)==true;

		private static IList<OutputEditorPopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
		{
			// The whole device sequence goes into one OutputChannelsViewModel, so the factory
			// always returns a one-element array.
			return new[] { new OutputEditorPopup(new OutputChannelsViewModel(devices)) };
		}
	}
}
