/*
 * A WPF popup shows a sound-mask view model's noise level, mute flag and three filter band groups
 * (parametric, high-pass, low-pass), each with a bypass toggle. On activation it wires two-way and
 * one-way bindings plus button commands, then starts the view model's load command. While loading,
 * the whole window is disabled and a progress bar is shown. OK applies the settings and closes
 * only once applying succeeds, while Close discards them.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using Evvofen.Discover.ViewModels.Outputs.EQ;

namespace Evvofen.Discover.Views.Outputs.EQ;

public partial class SoundmaskPopup : ReactiveWindow<SoundMaskViewModel>
{
    public SoundmaskPopup()
    {
        InitializeComponent();
        // Every binding is added to the disposable passed in, so it is released when the window
        // deactivates and wired again on the next activation.
        this.WhenActivated(disposed =>
        {
            // A view model must be assigned before the window is activated, or activation throws.
            if (ViewModel is null) throw new InvalidOperationException("Must wire up viewmodel");
            this.Bind(ViewModel, vm => vm.NoiseLevel, v => v.EdtGain.Text).DisposeWith(disposed);
            this.BindCommand(ViewModel, vm => vm.CopyCommand, v => v.CopyButton).DisposeWith(disposed);
            this.BindCommand(ViewModel, vm => vm.PasteCommand, v => v.BtnPaste).DisposeWith(disposed);
            this.BindCommand(ViewModel, vm => vm.SetFlatCommand, v => v.SetFlatButton).DisposeWith(disposed);
            this.BindCommand(ViewModel, vm => vm.ApplyCommand, v => v.ApplyButton).DisposeWith(disposed);
            // Disabling the whole window while IsLoading is true blocks edits and commands until
            // loading finishes.
            this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.IsEnabled, loading => !loading).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.LoadingBar.Visibility,
                l => l ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);

            this.Bind(ViewModel, vm => vm.BypassParametricBands, v => v.BypassParametric.IsChecked).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.ParametricBands, v => v.ItemParametricBands.ItemsSource)
                .DisposeWith(disposed);
            // A bypassed band list is Hidden rather than Collapsed, so it keeps its layout space,
            // whereas a group with no bands is Collapsed entirely.
            this.OneWayBind(ViewModel, vm => vm.BypassParametricBands, v => v.ItemParametricBands.Visibility, 
                b => b ? Visibility.Hidden: Visibility.Visible).DisposeWith(disposed);

            this.Bind(ViewModel, vm => vm.BypassHighPassBands, v => v.BypassHiPass.IsChecked).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.HasHighPassBands, v => v.GrpHiPassBands.Visibility,
                h => h ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.HighPassBands, v => v.ItmHiPassBands.ItemsSource)
                .DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.BypassHighPassBands, v => v.ItmHiPassBands.Visibility, 
                b => b ? Visibility.Hidden: Visibility.Visible).DisposeWith(disposed);

            this.OneWayBind(ViewModel, vm => vm.HasLowPassBands, v => v.GrpLoPass.Visibility,
                h => h ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.LowPassBands, v => v.ItmLoPassBands.ItemsSource)
                .DisposeWith(disposed);
            this.Bind(ViewModel, vm => vm.BypassLowPassBands, v => v.BypassLoPass.IsChecked).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.BypassLowPassBands, v => v.ItmLoPassBands.Visibility, 
                b => b ? Visibility.Hidden: Visibility.Visible).DisposeWith(disposed);

            this.Bind(ViewModel, vm => vm.NoiseLevel, v => v.EdtGain.Text).DisposeWith(disposed);
            this.Bind(ViewModel, vm => vm.Mute, v => v.ChkMute.IsChecked).DisposeWith(disposed);
            // Loading starts only after the bindings exist, so loaded values reach the controls.
            // Subscribe is needed because a ReactiveCommand runs only when its Execute result is
            // subscribed.
            ViewModel.LoadCommand.Execute().Subscribe();
        });
    }


    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Without a view model the window simply closes. Otherwise Close is queued on the window's
        // dispatcher only after the apply command produces a result, so it runs on the UI thread.
        // The empty error handler leaves the window open if applying fails.
        if (ViewModel is null)
        {
            Close();
        }
        else ViewModel.ApplyCommand.Execute().Subscribe(_ => Dispatcher.BeginInvoke(new Action(Close)), _ => { });
    }

    /// <summary>
    /// Closes without running the apply command.
    /// </summary>
    private void CloseButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
