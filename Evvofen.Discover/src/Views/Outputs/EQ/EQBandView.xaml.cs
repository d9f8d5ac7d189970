/*
 * Shows one EQ band's settings and keeps them in sync with its view model. On activation it binds
 * the selection highlight, identity colour, title, filter type, centre frequency, gain, bandwidth,
 * class, slope and bypass. It disposes all of these bindings on deactivation. Optional parameters
 * collapse their editors when the view model value is null. Focus, mouse hover and a click on the
 * label each mark the band selected, which turns on the background highlight through the first
 * binding.
 */
using Evvofen.Discover.ViewModels.Outputs.EQ;
using Evvofen.GUI;
using Evvofen.ObvoRa.Devices.Configuration;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    public partial class EQBandView
    {
        public EQBandView()
        {
            InitializeComponent();

            // Bindings are created on each activation and gathered in disposed, so they are
            // released on deactivation instead of piling up across activations.
            this.WhenActivated((CompositeDisposable disposed) =>
            {
                // A selected band gets a brush of the light primary colour and an unselected one
                // gets a transparent brush. Each change builds a new brush.
                this.OneWayBind(ViewModel, v => v.IsSelected, v => v.BandGrid.Background, 
                    sel => sel ? new SolidColorBrush(Evvofen.GUI.Colors.PrimaryLightColor) : new SolidColorBrush(System.Windows.Media.Colors.Transparent))
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, v => v.IdColor, v => v.IdCircle.Fill,
                    c => new SolidColorBrush(c))
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, v => v.DisplayString, v => v.TitleLabel.Text)
                    .DisposeWith(disposed);

                // Bind VM Lists to ComboBoxes
                this.OneWayBind(ViewModel, v => v.AvailableTypes, v => v.CmbType.ItemsSource)
                    .DisposeWith(disposed);
                // Two-way binding: choosing an item writes the string back to the view model, and
                // changes in the view model move the combo box selection.
                this.Bind(ViewModel, v => v.FilterTypesString, v => v.CmbType.SelectedValue)
                    .DisposeWith(disposed);

                // Bind Refined UI Visibility and Value!
                this.Bind(ViewModel, v => v.CenterFrequency, v => v.EdtCenterFreq.Text)
                    .DisposeWith(disposed);
                // The editor is visible only while CenterFrequency has a value; null collapses it.
                // Gain, bandwidth, class and slope follow the same rule below.
                this.OneWayBind(ViewModel, v => v.CenterFrequency, v => v.EdtCenterFreq.Visibility, c => c.HasValue ? Visibility.Visible : Visibility.Collapsed)
                    .DisposeWith(disposed);

                this.Bind(ViewModel, v => v.Gain, v => v.EdtGain.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, v => v.Gain, v => v.EdtGain.Visibility, v => v.HasValue ? Visibility.Visible : Visibility.Collapsed)
                    .DisposeWith(disposed);

                this.Bind(ViewModel, v => v.Bandwidth, v => v.EdtBandwidth.Text)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, v => v.Bandwidth, v => v.EdtBandwidth.Visibility, b => b.HasValue ? Visibility.Visible : Visibility.Collapsed)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, v => v.AvailableClasses, v => v.CmbClass.ItemsSource)
                    .DisposeWith(disposed);
                this.Bind(ViewModel, v => v.FilterClassString, v => v.CmbClass.SelectedValue)
                    .DisposeWith(disposed);
                // Visibility depends on the nullable FilterClass, while the selection itself binds
                // to FilterClassString.
                this.OneWayBind(ViewModel, v => v.FilterClass, v => v.CmbClass.Visibility, c => c.HasValue ? Visibility.Visible : Visibility.Collapsed)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, v => v.AvailableSlopes, v => v.CmbSlopes.ItemsSource)
                    .DisposeWith(disposed);
                this.Bind(ViewModel, v => v.Slope, v => v.CmbSlopes.SelectedValue)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, v => v.Slope, v => v.CmbSlopes.Visibility, s => s.HasValue ? Visibility.Visible : Visibility.Collapsed)
                    .DisposeWith(disposed);

                this.Bind(ViewModel, v => v.Bypass, v => v.BypassBox.IsChecked)
                    .DisposeWith(disposed);
            });
        }

        /// <summary>
        /// Sets IsSelected to true and never clears it. The null check skips events that arrive
        /// before a ViewModel is assigned.
        /// </summary>
        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.IsSelected = true;
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.IsSelected = true;
        }

        /// <summary>
        /// Clicking the label selects the band in the same way that focus and hover do.
        /// </summary>
        private void bandLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.IsSelected = true;
        }
    }
}
