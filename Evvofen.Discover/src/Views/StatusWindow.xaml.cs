/*
 * Displays a filterable, groupable grid of status entries from a StatusViewModel, taken from the
 * constructor or, in the parameterless form, from the Splat locator, with bindings made per
 * activation.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Evvofen.Discover.ViewModels;
using ReactiveUI;
using Splat;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for StatusWindow.xaml
/// </summary>
public partial class StatusWindow : ReactiveWindow<StatusViewModel>
{
    public StatusWindow(StatusViewModel vm)
    {
        InitializeComponent();
        ViewModel = vm;
        this.WhenActivated(BindControls);
    }

    public StatusWindow() : this(Locator.Current.GetService<StatusViewModel>())
    {
    }

    private void BindControls(CompositeDisposable disposed)
    {
        this.OneWayBind(ViewModel, x => x.StatusView.View, x => x.StatusGrid.ItemsSource).DisposeWith(disposed);
        // This is a two-way binding: typing updates FilterString, and changes made to it by the
        // view model appear in the box.
        this.Bind(ViewModel, x => x.FilterString, x => x.FilterTextBox.Text).DisposeWith(disposed);
        this.BindCommand(ViewModel, x => x.ClearCommand, x => x.ClearButton).DisposeWith(disposed);
        this.BindCommand(ViewModel, x => x.ExportCommand, x => x.ExportButton).DisposeWith(disposed);
        this.Bind(ViewModel, x => x.GroupEvents, x => x.GroupCheckBox.IsChecked).DisposeWith(disposed);

        // Close is wired to the Click event rather than to a command, and this subscription is
        // disposed together with the bindings.
        Observable.FromEventPattern<EventArgs>(CloseButton, "Click")
            .Subscribe((EventPattern<EventArgs> _) => Close())
            .DisposeWith(disposed);

    }
}
