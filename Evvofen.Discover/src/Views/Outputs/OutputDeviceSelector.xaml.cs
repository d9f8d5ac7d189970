/*
 * Shows one output device with its display name, a select-all check box and its caption, and the
 * device's list of zones. Only the select-all state is two-way; the name, caption and zone list
 * flow from the view model to the view. All bindings are released when the control deactivates.
 */
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Views.Outputs
{
    /// <summary>
    /// Interaction logic for OutputDeviceSelector.xaml
    /// </summary>
    public partial class OutputDeviceSelector : ReactiveUserControl<ViewModels.Outputs.OutputDeviceViewModel>
    {
        public OutputDeviceSelector()
        {
            InitializeComponent();
            this.WhenActivated(disposed =>


            {
                this.OneWayBind(ViewModel,
                    vm => vm.DisplayString,
                    v => v.LblName.Text)
                    .DisposeWith(disposed);


                // Two-way: ticking the box writes SelectAll to the view model, and a SelectAll
                // change made in code updates the tick.
                this.Bind(ViewModel,
                    vm => vm.SelectAll,
                    v => v.ChkSelectAll.IsChecked)
                    .DisposeWith(disposed);


                this.OneWayBind(ViewModel,
                    vm => vm.SelectAllText,
                    v => v.ChkSelectAll.Content)
                    .DisposeWith(disposed);


                // Each entry in Outputs becomes one item of the ItmZones list.
                this.OneWayBind(ViewModel,
                    vm => vm.Outputs,
                    v => v.ItmZones.ItemsSource)
                    .DisposeWith(disposed);

            });
        }
    }
}
