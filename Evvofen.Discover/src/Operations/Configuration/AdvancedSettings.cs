/*
 * Offers an operation that opens an adaptive-card panel for one selected device whose underlying
 * device provides adaptive cards. The validity check limits the selection to exactly one such
 * device. That lets the popup factory take the first provider without checking further.
 */
using DynamicData;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.IPX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Discover.Operations.Configuration {
	public class AdvancedSettings : PopupDiscoverOperation<AdaptiveCardPanel> {
		public AdvancedSettings(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory) {
		}

		private static IList<AdaptiveCardPanel> PopupFactory(IEnumerable<DeviceViewModel> devices) {
			// First throws if no device is a provider. The IsValid check in the base
			// PerformOperationAsync keeps that from happening.
			AdaptiveCardPanel acp = new(
				devices.Select(d => d.RealDevice)
					.OfType<IAdaptiveCardProvider>()
					.First());
			return new[] {acp};
		}

		public override string ButtonCaption {
			get => "Advanced Properties";
		}

		public override string Hint {
			get => "Adjust advanced properties for this device";
		}

		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) {
			return operableDevices.Count == 1 && operableDevices[0].RealDevice is IAdaptiveCardProvider;
		}
	}
}
