/*
 * Shows a device's log entries in a window and ties its controls to a log view model through
 * ReactiveUI bindings. The constructor stores the view model and gives its pager model to the
 * pager control. Each activation binds filter, grouping and time range both ways, binds refresh,
 * export, clear and reset to commands, binds status, counts and entries one way, and then pulls
 * logs. Column sorting in the grid goes into the pager model, and changes to the pager's sort name
 * or direction are shown again on the grid's column headers.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using System.Reactive.Disposables;
using Evvofen.Discover.ViewModels.Logs;
using Splat;

namespace Evvofen.Discover.Views
{
    public partial class DeviceLogsPopup : ReactiveWindow<LogDeviceViewModel>
    {
        public DeviceLogsPopup(LogDeviceViewModel vm)
        {
            InitializeComponent();

            // A null view model throws here, before any binding is made, so the window never
            // activates without one.
            ViewModel = vm ?? throw new ArgumentNullException(nameof(vm));
            // The pager is set up outside WhenActivated, so it has its model even before the
            // window activates.
            DeviceLogPager.ViewModel = vm.PagerModel;
            // Bindings that are added to disposed are torn down when the window deactivates and
            // built again on the next activation.
            this.WhenActivated(disposed =>
            {
                if (ViewModel is null)
                    return;

                this.Bind(ViewModel, x => x.EntryFilter, x => x.FilterTextBox.Text).DisposeWith(disposed);
                this.Bind(ViewModel, x => x.GroupEntries, x => x.GroupCheckBox.IsChecked).DisposeWith(disposed);
                
                this.BindCommand(ViewModel, x => x.PullLogsCommand, x => x.RefreshButton).DisposeWith(disposed);
                this.BindCommand(ViewModel, x => x.ExportCommand, x => x.ExportButton).DisposeWith(disposed);
                this.BindCommand(ViewModel, x => x.DeleteLogsCommand, x => x.ClearButton).DisposeWith(disposed);

                this.Bind(ViewModel, x => x.MinimumTime, x => x.MinimumTimeBox.SelectedDate)
                    .DisposeWith(disposed);
                // The tooltip reads "Minimum time: " followed by the value's default string form.
                this.OneWayBind(ViewModel, x => x.MinimumTime, x => x.MinimumTimeBox.ToolTip, x => $"Minimum time: {x}");
                this.Bind(ViewModel, x => x.MaximumTime, x => x.MaximumTimeBox.SelectedDate)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, x => x.MaximumTime, x => x.MaximumTimeBox.ToolTip, x => $"Maximum time: {x}");
                this.OneWayBind(ViewModel, x => x.TimeString, x => x.RangeDropDown.ToolTip);
                this.BindCommand(ViewModel, x => x.ResetTimeCommand, x => x.ResetTimeButton).DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.AvailableLogRanges, x => x.RangeDropDown.ItemsSource)
                    .DisposeWith(disposed);
                this.Bind(ViewModel, x => x.LogRange, x => x.RangeDropDown.SelectedValue)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.DisplayString, x => x.Title, x => x + " " +Evvofen.Discover.Resources.ApplicationStrings.DeviceLogEntries)
                    .DisposeWith(disposed);

                // The boolean flag becomes a Visibility through ReactiveUI's boolean-to-visibility
                // conversion.
                this.OneWayBind(ViewModel, x => x.PullingLogs, x => x.LoadingBorder.Visibility)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.GroupingEntries, x => x.OrganizingBorder.Visibility)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.EntryCount, x => x.EntryCountLabel.Text, x => $"Entries: {x}")
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.VisibleEntryCount, x => x.VisibleEntryCountLabel.Text, x => $"Visible: {x}")
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.CanEditTime, x => x.MinimumTimeBox.Visibility)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, x => x.CanEditTime, x => x.MaximumTimeBox.Visibility)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, x => x.CanEditTime, x => x.ResetTimeButton.Visibility)
                    .DisposeWith(disposed);
                this.OneWayBind(ViewModel, x => x.CanEditTime, x => x.RangeLabel.Visibility)
                    .DisposeWith(disposed);

                this.OneWayBind(ViewModel, x => x.PagerModel.PagedItemsSource, x => x.EntriesGrid.ItemsSource)
                    .DisposeWith(disposed);

                // Draws the header arrows once for the current sort state, before any pager change
                // arrives.
                UpdateSortIndicators();
                ViewModel.PagerModel.PropertyChanged += (_, e) =>
                {
                    // SortName and SortDirection changes redraw the indicators.
                    if (e.PropertyName != nameof(ViewModel.PagerModel.SortName) && e.PropertyName != nameof(ViewModel.PagerModel.SortDirection))
                        return;
                    UpdateSortIndicators();
                };

                CloseButton.Events().Click
                    .Subscribe(_ => Close())
                    .DisposeWith(disposed);

                // Starts a log pull each time the window activates; the subscription has no
                // handlers and only triggers execution.
                ViewModel!.PullLogsCommand.Execute().Subscribe();
            });
        }
        /// <summary>
        /// Resolves the view model from Splat's locator; if none is registered, null reaches the
        /// main constructor and throws ArgumentNullException.
        /// </summary>
        public DeviceLogsPopup() : this(Locator.Current.GetService<LogDeviceViewModel>())
        {
        }
        /// <summary>
        /// The sort change is deferred onto the main-thread scheduler, so it runs after this event
        /// returns. e.Handled is left unset, so the grid's own sorting still updates the column
        /// first. For a column already sorted Ascending, the grid sets Descending, and the deferred
        /// code then reads Descending.
        /// </summary>
        private void EntriesGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            if (ViewModel is null)
                return;

            // The header text is the sort key and must match an entry of SortDisplayStrings,
            // ignoring case.
            string sortPath = e.Column.Header.ToString();

            RxApp.MainThreadScheduler.Schedule(() =>
            {
                if (!string.Equals(ViewModel!.PagerModel.SortName, sortPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    // A newly chosen column takes the matching display string and starts
                    // ascending; if no string matches, FirstOrDefault yields null and SortName
                    // becomes null.
                    ViewModel!.PagerModel.SortName = ViewModel!.PagerModel.SortDisplayStrings.FirstOrDefault(s => string.Equals(s, sortPath, StringComparison.CurrentCultureIgnoreCase))!;
                    ViewModel!.PagerModel.SortDirection = Controls.DataGridSortDirection.Ascending;
                }
                else
                {
                    // On the same column, the direction that the grid has just set on the column
                    // is copied into the pager model.
                    ViewModel!.PagerModel.SortDirection = e.Column.SortDirection == System.ComponentModel.ListSortDirection.Descending ? Controls.DataGridSortDirection.Descending : Controls.DataGridSortDirection.Ascending;
                }
            });
        }

        /// <summary>
        /// Puts the pager's direction on the column whose header matches SortName, using an
        /// invariant-culture comparison, and clears the arrow on every other column.
        /// </summary>
        private void UpdateSortIndicators()
        {
            foreach (var column in EntriesGrid.Columns)
                if (string.Equals(column.Header?.ToString(), ViewModel!.PagerModel.SortName,
                        StringComparison.InvariantCultureIgnoreCase))
                    column.SetValue(DataGridColumn.SortDirectionProperty,
                        ViewModel!.PagerModel.SortDirection == Controls.DataGridSortDirection.Ascending
                            ? System.ComponentModel.ListSortDirection.Ascending
                            : System.ComponentModel.ListSortDirection.Descending);
                else
                    column.SetValue(DataGridColumn.SortDirectionProperty, null);

            // Refreshing the items makes the grid redraw with the new header states.
            EntriesGrid.Items.Refresh();
        }
    }
}
