/*
 * Hosts an import-configuration popup whose controls are wired to an ImportConfigViewModel, either
 * passed in by the caller or resolved from the Splat locator. Bindings are created on each
 * activation and collected in a CompositeDisposable, so they are removed on deactivation. Most
 * bindings only display view-model state: devices, command text, selection count and progress. The
 * file path is bound both ways. Closing the window calls Cancel on the view model, and the view
 * model's Close event or the Close button closes the window.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Evvofen.Discover.ViewModels.Operations;
using ReactiveUI;
using Splat;

namespace Evvofen.Discover.Views;

/// <summary>
///     Interaction logic for ImportConfigPopup.xaml
/// </summary>
public partial class ImportConfigPopup : ReactiveWindow<ImportConfigViewModel>
{
    /// <inheritdoc />
    public ImportConfigPopup( ImportConfigViewModel vm )
    {
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        // Creates the named controls, such as DevicesGrid and UpdateButton, that the bindings in
        // OnActivated refer to.
        InitializeComponent();

        ViewModel = vm;

        // OnActivated runs on every activation, and the disposables it registers are released when
        // the window deactivates.
        this.WhenActivated( OnActivated );
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="ImportConfigPopup" /> class.
    /// </summary>
    public ImportConfigPopup()
        : this( Locator.Current.GetService<ImportConfigViewModel>()! )
    {
    }

    private void OnActivated( CompositeDisposable disposed )
    {
        this.OneWayBind( ViewModel,
                         x => x.DevicesView.View,
                         x => x.DevicesGrid.ItemsSource )
            .DisposeWith( disposed );

        // The null-conditional passes a null CommandText through as null instead of throwing.
        this.OneWayBind( ViewModel,
                         x => x.CommandText,
                         x => x.CommandLabel.Text,
                         x => x?.ToUpper() )
            .DisposeWith( disposed );

        this.OneWayBind( ViewModel,
                         x => x.UpdateConfigCommand,
                         x => x.UpdateButton.Command )
            .DisposeWith( disposed );

        // Two-way binding, so a path typed into FileTextBox is written back to FilePath.
        this.Bind( ViewModel,
                   x => x.FilePath,
                   x => x.FileTextBox.Text )
            .DisposeWith( disposed );

        this.OneWayBind( ViewModel,
                         x => x.OpenFileCommand,
                         x => x.OpenFileButton.Command )
            .DisposeWith( disposed );

        // For example, a SelectionCount of 3 displays "3 selected to transfer".
        this.OneWayBind( ViewModel,
                         x => x.SelectionCount,
                         x => x.SelectionCountLabel.Text,
                         x => $"{x} selected to transfer" )
            .DisposeWith( disposed );

        this.OneWayBind( ViewModel,
                         x => x.SelectSettingsCommand,
                         x => x.SettingsButton.Command )
            .DisposeWith( disposed );

        this.OneWayBind( ViewModel,
                         x => x.ProgressDescription,
                         x => x.ProgressDescriptionLabel.Text )
            .DisposeWith( disposed );

        // With DevicesToUpdate at 5 and DevicesUpdated at 2, the bar shows 40% filled.
        this.OneWayBind( ViewModel,
                         x => x.DevicesToUpdate,
                         x => x.CurrentProgressBar.Maximum )
            .DisposeWith( disposed );

        this.OneWayBind( ViewModel,
                         x => x.DevicesUpdated,
                         x => x.CurrentProgressBar.Value )
            .DisposeWith( disposed );

        // This also runs when the view model's Close event closes the window, so Cancel is called
        // on every close path.
        Observable.FromEventPattern<EventArgs>( this, nameof( Closed ) )
                  .Subscribe( _ => ViewModel?.Cancel() )
                  .DisposeWith( disposed );

        Observable.FromEventPattern( ViewModel, nameof( ViewModel.Close ) )
                  .Subscribe( _ => Close() )
                  .DisposeWith( disposed );

        Observable.FromEventPattern<EventArgs>( CloseButton, nameof( CloseButton.Click ) )
                  .Subscribe( _ => Close() )
                  .DisposeWith( disposed );
    }
}
