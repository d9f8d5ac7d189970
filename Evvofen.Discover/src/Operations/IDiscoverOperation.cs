/*
 * Describes a device operation that the UI shows as a button or menu entry, with captions, a hint,
 * an icon, colors and a collection of sub-options. The operation runs asynchronously over a list
 * of device view models and reports its outcome as a bool.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;

namespace Evvofen.Discover.Operations
{
	public interface IDiscoverOperation
	{
		bool IsChecked { get; }
		string ButtonCaption { get; }
		string MenuCaption { get; }
		string Hint { get; }
		SingleColorSvgImage Icon { get; }
		ICommand Command { get; }

		Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices);
		IList<DeviceViewModel> OperableDevices { get; }
		ObservableCollection<IDiscoverOperationOption> Options { get; }
		Color NormalColor { get; }
		Brush NormalColorBrush { get; }
	}

	public interface IDiscoverOperationOption
	{
		ICommand Command { get; }
		string Caption { get; }
		string Hint { get; }
		SingleColorSvgImage Icon { get; }
	}
}
