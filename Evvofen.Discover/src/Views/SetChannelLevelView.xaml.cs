/*
 * Binds a channel-level view model to a slider, a value text box, min/max labels and mute/enable
 * checkboxes, creating the bindings each time the control is activated and disposing them when it
 * deactivates. Mute and IsEnabled are nullable, and a null value hides the matching checkbox.
 */
using Evvofen.Discover.ViewModels.Operations;
using ReactiveUI;
using System;
using System.Reactive.Disposables;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for SetChannelLevelView.xaml
/// </summary>
public partial class SetChannelLevelView : ReactiveUserControl<SetChannelLevelViewModel>
{
    public SetChannelLevelView()
    {
        InitializeComponent();

        this.WhenActivated(disposed =>
        {
            this.OneWayBind(ViewModel, vm => vm.ChannelName, v => v.LblName.Text).DisposeWith(disposed);
            // Rounds the limit to a whole number for display, so a maximum of 12.6 shows as
            // "13dB".
            this.OneWayBind(ViewModel, vm => vm.MaxLevel, v => v.LblMax.Text, m => $"{Math.Round(m)}dB").DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.MaxLevel, v => v.LevelSlider.Maximum).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.MinLevel, v => v.LevelSlider.Minimum).DisposeWith(disposed);
            this.Bind(ViewModel, vm => vm.Level, v => v.LevelSlider.Value).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.MinLevel, v => v.LblMin.Text, m => $"{Math.Round(m)}dB").DisposeWith(disposed);
            this.Bind(ViewModel, vm => vm.Level, v => v.EdtValue.Text).DisposeWith(disposed);
            this.Bind(ViewModel, vm => vm.Mute, v => v.ChkMute.IsChecked).DisposeWith(disposed);
            // A null Mute means the channel has no mute, so the checkbox is collapsed rather than
            // shown unchecked.
            this.OneWayBind(ViewModel, vm => vm.Mute, v => v.ChkMute.Visibility, m => m.HasValue?System.Windows.Visibility.Visible:System.Windows.Visibility.Collapsed).DisposeWith(disposed);
            this.Bind(ViewModel, vm => vm.IsEnabled, v => v.ChkEnabled.IsChecked).DisposeWith(disposed);
            // Turning IsEnabled off greys out the whole level grid, not just the slider.
            this.OneWayBind(ViewModel, vm => vm.IsEnabled, v => v.grdLevel.IsEnabled).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.IsEnabled, v => v.ChkEnabled.Visibility, e => e.HasValue ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed).DisposeWith(disposed);
        });
    }
}
