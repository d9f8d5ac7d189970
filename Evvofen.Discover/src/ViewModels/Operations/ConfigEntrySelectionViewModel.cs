/*
 * Exposes a collection of config category view models that a view can bind to and change in place.
 */
using System.Collections.ObjectModel;
using ReactiveUI;

namespace Evvofen.Discover.ViewModels.Operations
{
	public class ConfigEntrySelectionViewModel : ReactiveObject
	{
		#region Properties

		public ObservableCollection<ConfigCategoryViewModel> ConfigCategories { get; } = new ObservableCollection<ConfigCategoryViewModel>();

		#endregion
	}
}
