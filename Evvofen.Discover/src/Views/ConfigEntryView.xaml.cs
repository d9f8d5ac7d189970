using Evvofen.Discover.ViewModels.Operations;
using ReactiveUI;
using System.Reactive.Disposables;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for ConfigEntryView.xaml
/// </summary>
public partial class ConfigEntryView : ReactiveUserControl<ConfigEntryViewModel>
{
    public ConfigEntryView()
    {
        InitializeComponent();

        this.WhenActivated(disposed =>
        {
            this.Bind(ViewModel, vm => vm.IsSelected, v => v.ChkSelected.IsChecked).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.Selectable, v => v.ChkSelected.IsEnabled).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.Description, v => v.ChkSelected.Content).DisposeWith(disposed);
        });
    }
}
