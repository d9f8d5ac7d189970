/*
 * Opens one soundmasking selection window for the selected devices and passes their underlying
 * devices to a selection view model. The operation is enabled when every selected device is an
 * output device with soundmasking channels. The base class separately requires a non-empty
 * selection, so the true result All gives on an empty list never enables it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.ViewModels.Outputs;
using Evvofen.Discover.ViewModels.Outputs.EQ;
using Evvofen.Discover.Views;
using Evvofen.Discover.Views.Outputs;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.Discover.Operations.Configuration {
	public class SetSoundmasking : PopupDiscoverOperation<OutputSelectionWindow> {
		public SetSoundmasking(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, 
			PopupFactory) {
		}

		public override string ButtonCaption {
			get => "Adjust Soundmasking";
		}

		public override string Hint {
			get => "Set Soundmasking properties for any or all zones";
		}

		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) {
			return operableDevices.All(d => d.RealDevice is IOutputDevice<ISoundmaskingChannel>);
		}

		private static IList<OutputSelectionWindow> PopupFactory(IEnumerable<DeviceViewModel> devices) {
			// The view model receives all selected devices at once, so one window covers them.
			SoundmaskSelectionViewModel soundmaskVM = new SoundmaskSelectionViewModel(devices.Select(d=>d.RealDevice)) { CommandText = "Adjust Soundmasking" };
		    return new OutputSelectionWindow[] { new OutputSelectionWindow() { ViewModel = soundmaskVM } };
		}
	}
}
