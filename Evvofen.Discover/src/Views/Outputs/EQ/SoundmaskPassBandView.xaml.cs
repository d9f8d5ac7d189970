/*
 * Connects a sound-mask pass-band filter view model to one text box and two combo boxes while the
 * control is active. Center frequency, slope and filter class are bound both ways. The class and
 * slope option lists flow one way from the view model into the combo boxes. Each binding joins the
 * activation disposable, so it is released when the control deactivates.
 */
using Evvofen.Discover.ViewModels.Outputs.EQ;
using ReactiveUI;
using System.Reactive.Disposables;

using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    /// <summary>
    /// Interaction logic for SoundmaskPassBandView.xaml
    /// </summary>
    public partial class SoundmaskPassBandView : ReactiveUserControl<SoundmaskPassBandViewModel>
    {
        public SoundmaskPassBandView()
        {
            InitializeComponent();
            this.WhenActivated(disposed =>
            {
                // Two-way binding: text typed into the box is written back to CenterFrequency, and
                // view-model changes refresh the text.
                this.Bind(ViewModel,
                    vm => vm.CenterFrequency,
                    v => v.EdtCenterFrequency.Text)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel,
                    vm => vm.AvailableClasses,
                    v => v.CmbClass.ItemsSource)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel,
                    vm => vm.AvailableSlopes,
                    v => v.CmbSlope.ItemsSource)
                    .DisposeWith(disposed);

                // Two-way: picking a slope updates the view model, and a slope set in code moves
                // the combo selection.
                this.Bind(ViewModel,
                    vm => vm.Slope,
                    v => v.CmbSlope.SelectedValue)
                    .DisposeWith(disposed);

                // The class selection goes through FilterClassString rather than a class property,
                // so the combo's selected value is exchanged with that property.
                this.Bind(ViewModel,
                    vm => vm.FilterClassString,
                    v => v.CmbClass.SelectedValue)
                    .DisposeWith(disposed);
            });
        }
    }
}
