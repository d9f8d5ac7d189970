/*
 * Shows an update window whose version labels, progress bar, status text and restart and update
 * buttons mirror a SoftwareUpdateViewModel. All bindings are created inside WhenActivated and
 * disposed when the window deactivates, so none outlive the view.
 */
using System.Reactive.Disposables;
using System.Windows;
using Evvofen.Discover.ViewModels;
using ReactiveUI;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for SoftwareUpdatePopup.xaml
/// </summary>
public partial class SoftwareUpdatePopup : ReactiveWindow<SoftwareUpdateViewModel>
{
    public SoftwareUpdatePopup()
    {
        InitializeComponent();
        this.WhenActivated((CompositeDisposable disposed) =>
        {
            this.OneWayBind(ViewModel, x => x.CurrentVersion, x => x.CurrentVersionLabel.Text).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.NewVersion, x => x.NewVersionLabel.Text).DisposeWith(disposed);

            this.OneWayBind(ViewModel, x => x.CurrentProgress, x => x.ProgressBar.Value).DisposeWith(disposed);
            // The progress panel is collapsed while CurrentProgress is null and shown once it has
            // any value, so a value of 0 shows an empty bar.
            this.OneWayBind(ViewModel, x => x.CurrentProgress, x => x.ProgressPanel.Visibility, p => p.HasValue ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);

            this.BindCommand(ViewModel, x => x.RestartCommand, x => x.RestartButton).DisposeWith(disposed);
            this.BindCommand(ViewModel, x => x.UpdateCommand, x => x.UpdateButton).DisposeWith(disposed);
            this.OneWayBind(ViewModel, x => x.CurrentStatus, x => x.StatusLabel.Text).DisposeWith(disposed);
        });
    }
}
