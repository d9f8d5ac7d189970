using Evvofen.Discover.ViewModels.Operations;
using ReactiveUI;
using System.Reactive.Disposables;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for ConfigCategoryView.xaml
/// </summary>
public partial class ConfigCategoryView : ReactiveUserControl<ConfigCategoryViewModel>
{
    public ConfigCategoryView()
    {
        InitializeComponent();

        this.WhenActivated(disposed =>
        {
            // The box shows the category's three states; a click sets true or false on every
            // selectable entry (IsThreeState stays off, as the view model ignores a null).
            this.Bind(ViewModel, vm => vm.IsSelected, v => v.ChkSelected.IsChecked).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.Category, v => v.LblCategory.Text).DisposeWith(disposed);
            // No item template: each entry is shown through ConfigEntryView.
            this.OneWayBind(ViewModel, vm => vm.Entries, v => v.EntriesList.ItemsSource).DisposeWith(disposed);
        });
    }
}
