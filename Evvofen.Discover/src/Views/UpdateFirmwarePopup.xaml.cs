/*
 * A WPF window that displays a firmware-update view model. While the window is active, it binds
 * the device list, firmware file path and details, progress and update command to its controls.
 * All bindings and subscriptions are tied to activation and disposed when it ends. Closing is
 * linked both ways: the window closing cancels the view model, and the view model's Close event
 * closes the window.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using ReactiveUI;
using Evvofen.Discover.ViewModels.Operations;

namespace Evvofen.Discover.Views {
    /// <summary>
    /// Interaction logic for UpdateFirmwarePopup.xaml
    /// </summary>
    public partial class UpdateFirmwarePopup : ReactiveUI.ReactiveWindow<UpdateFirmwareViewModel> {
        /// <summary>
        /// Each constructor call overwrites this, so it refers to the most recently constructed
        /// popup, whether or not that window is still open.
        /// </summary>
        public static UpdateFirmwarePopup Instance { get; private set; } 

        public UpdateFirmwarePopup(UpdateFirmwareViewModel vm) {
            Instance = this;
            this.InitializeComponent();
            this.ViewModel = vm;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.WhenActivated(disposed => {
                this.OneWayBind(this.ViewModel, x => x.DevicesView.View, x => x.DevicesGrid.ItemsSource).DisposeWith(disposed);
                this.Bind(this.ViewModel, x => x.FirmwareDetails.FilePath, x => x.FilePathBox.Text).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.OpenFileCommand, x => x.OpenFileButton.Command).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.FirmwareDetails.Details, x => x.FirmwareDetailsLabel.Content).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.FirmwareDetails.HasReleaseNotes, x => x.ReleaseNotesLabel.Visibility).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.ProgressDescription, x => x.ProgressDescriptionLabel.Text).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.DevicesToUpdate, x => x.CurrentProgressBar.Maximum).DisposeWith(disposed);
                // The bar stays collapsed until some device needs updating; with DevicesToUpdate
                // at 3, it is visible, its Maximum is 3, and its Value follows DevicesUpdated.
                this.OneWayBind(this.ViewModel, x => x.DevicesToUpdate, x => x.CurrentProgressBar.Visibility, x => (x>0) ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.DevicesUpdated, x => x.CurrentProgressBar.Value).DisposeWith(disposed);
                // The null-conditional call leaves the button content null instead of throwing
                // when CommandText is null.
                this.OneWayBind(this.ViewModel, x => x.CommandText, x => x.UpdateButton.Content, x => x?.ToUpper()).DisposeWith(disposed);
                this.OneWayBind(this.ViewModel, x => x.UpdateFirmwareCommand, x => x.UpdateButton.Command).DisposeWith(disposed);
                ReleaseNotesLabel.Events().MouseDown.Subscribe(async _ => await this.ViewModel.FirmwareDetails.OpenReleaseNotesCommand.Execute()).DisposeWith(disposed);
                // The events are looked up by name string, so "Closed" and "Close" must match the
                // actual event names on the window and the view model.
                Observable.FromEventPattern<EventArgs>(this, "Closed").Subscribe(_ => this.ViewModel?.Cancel()).DisposeWith(disposed);
                Observable.FromEventPattern<EventArgs>(this.ViewModel, "Close").Subscribe(_ => this.Close()).DisposeWith(disposed);
                Observable.FromEventPattern<RoutedEventArgs>(this.CloseButton, "Click").Subscribe(_ => this.Close()).DisposeWith(disposed);
            });
        }

        /// <summary>
        /// Delegates to the main constructor with a view model built from a null argument.
        /// </summary>
        public UpdateFirmwarePopup() : this(new UpdateFirmwareViewModel(null)) { }
    }
}
