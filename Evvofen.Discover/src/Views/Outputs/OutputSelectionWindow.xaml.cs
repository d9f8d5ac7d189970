/*
 * Window where the user picks output zones for an operation and then runs it. On activation it
 * requires a view model and binds the title, button caption and command. It also binds the device
 * list, the select-all box and the selection-count and operation labels. The window closes
 * whenever the execute command produces a result. If there is exactly one selector, that selector
 * is selected and the command runs at once, so the window closes with no user input.
 */
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Views.Outputs
{
    /// <summary>
    /// Interaction logic for OutputSelectionWindow.xaml
    /// </summary>
    public partial class OutputSelectionWindow : ReactiveWindow<ViewModels.Outputs.OutputSelectionViewModel>
    {
        public OutputSelectionWindow()
        {
            InitializeComponent();

            this.WhenActivated((CompositeDisposable disposed) =>
            {
                // The check runs at activation rather than in the constructor, because the view
                // model is assigned after construction.
                if (ViewModel == null)
                    throw new InvalidOperationException("Must provide view model");

                // CommandText also becomes the window title below, so the button caption and title
                // always match.
                this.OneWayBind(ViewModel,
                    vm => vm.CommandText,
                    v => v.ExecuteButton.Content)
                    .DisposeWith(disposed);

                this.BindCommand(ViewModel,
                    vm => vm.ExecuteCommand,
                    v => v.ExecuteButton)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel,
                    vm => vm.DeviceSelectors,
                    v => v.DevicesList.ItemsSource)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel,
                    vm => vm.CommandText,
                    v => v.Title)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel,
                    vm => vm.SelectAllText,
                    v => v.ChkSelectAll.Content)
                    .DisposeWith(disposed);

                this.Bind(ViewModel,
                    vm => vm.SelectAll,
                    v => v.ChkSelectAll.IsChecked);

                // For example, a count of 3 shows "3 Selected".
                this.OneWayBind(ViewModel,
                    vm => vm.SelectionCount,
                    v => v.LblSelectionCount.Text,
                    t => $"{t} Selected")
                    .DisposeWith(disposed);

                // For example, an operation text of "Mute" shows "Select Output Zones for Mute".
                this.OneWayBind(ViewModel,
                    vm => vm.OperationText,
                    v => v.LblOperationText.Text,
                    t => $"Select Output Zones for {t}")
                    .DisposeWith(disposed);


                // Subscribed before the single-selector check below, so that automatic execution
                // also closes the window.
                ViewModel.ExecuteCommand
                    .Subscribe(_ => Close())
                    .DisposeWith(disposed);

                // With one selector there is nothing to choose, so it is selected and executed.
                // Execute() returns a cold observable, so the command runs only once Subscribe is
                // called.
                if (ViewModel.FlatSelectors.Count == 1)
                {
                    ViewModel.FlatSelectors[0].IsSelected = true;
                    ViewModel.ExecuteCommand.Execute().Subscribe();
                }
            });
        }
    }
}
