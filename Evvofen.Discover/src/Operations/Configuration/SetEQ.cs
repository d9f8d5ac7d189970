/*
 * Offers an operation that opens one EQ selection window covering all selected devices. It is
 * enabled only when every device's RealDevice implements IOutputDevice<IEQChannel>. The factory
 * passes the underlying devices to an EQSelectionViewModel and sets that model's command text to
 * match the button caption.
 */
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.ViewModels.Outputs.EQ;
using Evvofen.Discover.Views;
using Evvofen.Discover.Views.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Discover.Operations.Configuration
{
	public class SetEQ : PopupDiscoverOperation<OutputSelectionWindow>
	{
		public SetEQ(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
		{

		}

		public override string ButtonCaption => "Adjust EQ";
		public override string Hint => "Set EQ properties for any or all zones";

		/// <summary>
		/// A null list gives false via ==true, and an empty selection gives true.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?.All(d => d.RealDevice is IOutputDevice<IEQChannel>)==true;

		private static IList<OutputSelectionWindow> PopupFactory(IEnumerable<DeviceViewModel> devices)
		{
			var result = new EQSelectionViewModel(devices.Select(d => d.RealDevice)) { CommandText=  "Adjust EQ" };

			return new[]
			{
				new OutputSelectionWindow
				{
					ViewModel=result
				}
			};
		}
	}
}
