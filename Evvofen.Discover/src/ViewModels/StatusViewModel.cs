/*
 * Presents a list of status events in the UI through a CollectionViewSource. The view applies a
 * text filter, a newest-first sort and optional grouping by device. Clear and export commands are
 * re-evaluated whenever the list changes. Export writes the list to a user-chosen CSV file through
 * ICsvSerializer and then opens it. Changes to FilterString and GroupEvents are applied to the
 * view on the dispatcher.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Data;
using DynamicData.Binding;
using System.Windows.Forms;
using Evvofen.Discover.Models;
using Evvofen.Discover.Repositories;
using Evvofen.ObvoRa.Logging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using File = System.IO.File;

namespace Evvofen.Discover.ViewModels
{
    public class StatusViewModel : ReactiveObject
    {
        /// <summary>
        /// This lock object is registered with WPF for StatusList in the constructor.
        /// </summary>
        private readonly object _statusLocker;

        public StatusViewModel(System.Collections.ObjectModel.ObservableCollection<StatusEventViewModel> statusList, ICsvSerializer csvSerializer)
        {
            // A null serializer is resolved from the Splat locator.
            CsvSerializer = csvSerializer ?? Locator.Current.GetService<ICsvSerializer>();
            // A null list is replaced by an empty one, so StatusList is never null afterwards.
            StatusList = statusList ?? new System.Collections.ObjectModel.ObservableCollection<StatusEventViewModel>();
            _statusLocker = new object();
            // This must come after StatusList is assigned, because the lock is registered for that
            // exact collection instance.
            BindingOperations.EnableCollectionSynchronization(StatusList, _statusLocker);
            //for grouping and binding to list
            StatusView = new CollectionViewSource { Source = StatusList };
            // A blank filter accepts every item. Otherwise the filter does a case-insensitive
            // substring match on DeviceDescription or Message, where a null field counts as no
            // match. For example, filter "Pump" accepts the message "pump offline".
            StatusView.Filter += (s, e) =>
            {
                if (string.IsNullOrWhiteSpace(FilterString))
                {
                    e.Accepted = true;
                }
                else if (e.Item is StatusEventViewModel statusEvent)
                {
                    var filterText = FilterString.ToLower();
                    e.Accepted = (statusEvent.DeviceDescription?.ToLower().Contains(filterText)
                        ?? false) || (statusEvent.Message?.ToLower().Contains(filterText) ?? false);
                }
            };
            // Sorts on TimeOccurred descending, so the newest events appear first.
            StatusView.SortDescriptions.Add(new System.ComponentModel.SortDescription("TimeOccurred",
                System.ComponentModel.ListSortDirection.Descending));

            //Observable for list changes
            var statusListChanges = StatusList.ToObservableChangeSet();

            //Create commands to return to the user interface            
            var canClearStatus = statusListChanges.Select(_ => StatusList?.Any() ?? false);
            // Enabled from list change notifications and only while the list has any items.
            ClearCommand = ReactiveCommand.Create((Unit _) => StatusList.Clear(), canClearStatus);

            var canExport = statusListChanges.Select(_ => StatusList?.Any() ?? false);
            // Shares the same has-items condition as ClearCommand.
            ExportCommand = ReactiveCommand.Create(() =>
            {
                try
                {
                    // The dialog offers only .csv files.
                    var saveFileDialog = new SaveFileDialog
                    {
                        Filter = "CSV Files|*.csv"
                    };
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The existing file is deleted first because File.OpenWrite does not
                        // truncate. Shorter new content would otherwise leave old bytes at the
                        // end.
                        if (File.Exists(saveFileDialog.FileName))
                            File.Delete(saveFileDialog.FileName);
                        using (var fs = File.OpenWrite(saveFileDialog.FileName))
                        using (var sw = new System.IO.StreamWriter(fs))
                        {
                            // Each event is mapped to an export row, so the CSV carries time,
                            // device and message but not IsError.
                            CsvSerializer.WriteRecords(sw, StatusList.Select(StatusEventExportModel.FromStatusEvent));
                        }

                        // Opens the newly written file after the writer has been disposed and
                        // flushed.
                        System.Diagnostics.Process.Start(saveFileDialog.FileName);
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the dialog, the write or the open are logged and shown with the
                    // exception message, and the command does not fault.
                    Logger.Exception(ex);
                    Messages.SendError("Error generating CSV file: " + ex.Message);
                }
            }, canExport);

            //filter messages
            this.WhenAnyValue(x => x.FilterString)
                .Throttle(TimeSpan.FromSeconds(.5))
                .ObserveOnDispatcher()
                .Subscribe(_ => StatusView.View.Refresh());

            //group messages
            this.WhenValueChanged(x => x.GroupEvents, true)
                .ObserveOnDispatcher()
                .Subscribe(x =>
                {
                    // The grouping subscription also runs once at construction, because the
                    // initial value is requested. It clears existing groups before adding one, so
                    // groups never stack up.
                    try
                    {
                        StatusView.GroupDescriptions.Clear();
                        if (x)
                            StatusView.GroupDescriptions.Add(new PropertyGroupDescription("DeviceDescription"));
                        StatusView.View.Refresh();
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                        // The exception is rethrown after logging, so it is not swallowed.
                        throw;
                    }
                });
        }

        /// <summary>
        /// Resolves the serializer from the locator and otherwise behaves like the main
        /// constructor.
        /// </summary>
        public StatusViewModel(System.Collections.ObjectModel.ObservableCollection<StatusEventViewModel> statusList)
            : this(statusList, Locator.Current.GetService<ICsvSerializer>())
        {
        }

        /// <summary>
        /// Set once in the constructor and used only by ExportCommand.
        /// </summary>
        private ICsvSerializer CsvSerializer { get; }

        /// <summary>
        ///     Return a command to export the status events to a CSV file
        /// </summary>
        public ReactiveCommand<Unit, Unit> ExportCommand { get; }

        /// <summary>
        ///     This exists for LiveSorting and LiveGrouping. We need access to the CollectionView directly.
        /// </summary>
        public CollectionViewSource StatusView { get; }

        /// <summary>
        ///     Observable Collection of type <see cref="StatusEventViewModel" />
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<StatusEventViewModel> StatusList { get; }

        /// <summary>
        ///     Return a command to clear StatusList
        /// </summary>
        public ReactiveCommand<Unit, Unit> ClearCommand { get; }

        /// <summary>
        ///     A property that will be used to filter the list.
        ///     This is bound to the search fields on the ui
        /// </summary>
        [Reactive]
        public string FilterString { get; set; }

        /// <summary>
        ///     Whether the events are grouped by device.
        /// </summary>
        [Reactive]
        public bool GroupEvents { get; set; }
    }
}
