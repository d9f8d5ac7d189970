/*
 * A view model for one device that can deliver logs: it pulls the device's entries through a
 * puller built for that device, keeps them in LogEntries, and shows a filtered copy in
 * FilteredEntries, which a pager sorts and pages. Changes to the filter text or to the time bounds
 * are throttled, marshalled to the dispatcher and fed to RefreshView, while pull and delete call
 * RefreshView directly. Entry count and earliest and latest entry times follow each reassignment
 * of LogEntries. Choosing a LogRange rewrites MinimumTime and MaximumTime, which then flow through
 * the same filter pipeline. Export writes the full, unfiltered list to CSV.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Evvofen.Discover.Controls;
using Evvofen.Discover.Models;
using Evvofen.Discover.Repositories;
using Evvofen.Discover.Repositories.LogPullers;
using Evvofen.ObvoRa.Devices;
using Evvofen.Discover.Helpers;
using Evvofen.Discover.Resources;
using NuGet;
using Evvofen.ObvoRa.Logging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using Process = System.Diagnostics.Process;
using Cursors = System.Windows.Input.Cursors;

namespace Evvofen.Discover.ViewModels.Logs
{
    public class LogDeviceViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<bool>    _canEditTime;
        private readonly ObservableAsPropertyHelper<int>     _entryCount;
        private readonly ObservableAsPropertyHelper<bool>    _groupingEntries;
        private readonly ObservableAsPropertyHelper<DateTime?> _maximumEntryTime;
        private readonly ObservableAsPropertyHelper<DateTime?> _minimumEntryTime;
        private readonly ObservableAsPropertyHelper<bool>    _pullingLogs;
        private readonly ObservableAsPropertyHelper<string>  _timeString;
        [Reactive] public DateTime? MinimumTime { get; set; }
        [Reactive] public DateTime? MaximumTime { get; set; }

        /// <summary>
        /// Rebuilds FilteredEntries from a snapshot of the given entries. It applies the lower time
        /// bound, then the upper bound, then the text filter. Both bounds are inclusive, and a null
        /// bound is skipped.
        /// </summary>
        private void RefreshView(
            IList<LogEntryViewModel> logEntries,
            string entryFilter,
            DateTime? minimumTime,
            DateTime? maximumTime)
        {
            // Copies the input, so the later reassignments of the parameter never touch the
            // caller's list.
            logEntries = logEntries.ToList();
            if (minimumTime != null)
            {
                logEntries = logEntries
                             .Where(e => e.EntryTime >= minimumTime.Value)
                             .ToList();
            }
            if (maximumTime != null) 
            {
                logEntries = logEntries
                             .Where(e => e.EntryTime <= maximumTime.Value)
                             .ToList();
            }

            // Text matching is a case-insensitive substring test on Message or Source; a null
            // Message or Source counts as no match. Severity must equal the filter as a whole
            // word, ignoring case. For example, "warn" matches a message "Warning: disk", but it
            // matches no severity unless one is named exactly "warn".
            if (!string.IsNullOrWhiteSpace(entryFilter))
            {
                logEntries = logEntries.Where(e => (e.Message?.ToLower().Contains(entryFilter.ToLower()) ?? false) ||
                                                   (e.Source?.ToLower().Contains(entryFilter.ToLower()) ?? false) ||
                                                   string.Equals(e.Severity.ToString(), entryFilter, StringComparison.InvariantCultureIgnoreCase))
                                       .ToList();
            }

            // Counts only the entries that passed the filters. EntryCount counts the unfiltered
            // list.
            VisibleEntryCount = logEntries.Count;
            // The collection is refilled in place rather than replaced, because PagerModel was
            // built around this same instance and would not see a new one.
            FilteredEntries.Clear();
            FilteredEntries.AddRange(logEntries);
        }


        [Reactive] public int VisibleEntryCount { get; set; }

        public PagerViewModel<LogEntryViewModel> PagerModel { get; }


        public ReactiveCommand<Unit, Unit> GroupEntriesCommand { get; }

        /// <summary>
        /// The full, unfiltered entries. Derived properties follow it through WhenAnyValue, so they
        /// update only when a new list is assigned, not when the existing list is mutated.
        /// </summary>
        [Reactive] public List<LogEntryViewModel> LogEntries { get; set; } = new List<LogEntryViewModel>();
        public ObservableCollection<LogEntryViewModel> FilteredEntries { get; } = new ObservableCollection<LogEntryViewModel>();

        public bool CanEditTime => _canEditTime.Value;

        public ReactiveCommand<Unit, Unit> DeleteLogsCommand { get; }

        public int EntryCount => _entryCount.Value;

        public ReactiveCommand<Unit, Unit> ExportCommand { get; }

        public ReactiveCommand<Unit, Unit> ResetTimeCommand { get; }

        public DateTime? MaximumEntryTime => _maximumEntryTime.Value;

        public DateTime? MinimumEntryTime => _minimumEntryTime.Value;

        ICsvSerializer CsvSerializer { get; }

        public string DisplayString { get; }

        public string DeviceType { get; }

        public ReactiveCommand<Unit, Unit> PullLogsCommand { get; }

        public bool PullingLogs => _pullingLogs.Value;

        public bool GroupingEntries => _groupingEntries.Value;

        public string MacAddress { get; }

        public DeviceViewModel Device { get; }

        public ILogDevice LogDevice { get; }

        public string IpAddress { get; }

        public string SortableIpAddress { get; }

        IDeviceLogPuller LogPuller { get; set; }

        [Reactive] public string EntryFilter { get; set; }

        [Reactive] public LogRanges LogRange { get; set; }

        /// <summary>
        /// Yields the range choices in a fixed order, ending with Custom.
        /// </summary>
        public IEnumerable<LogRanges> AvailableLogRanges
        {
            get
            {
                yield return LogRanges.FullLog;
                yield return LogRanges.TodayOnly;
                yield return LogRanges.SinceYesterday;
                yield return LogRanges.PreviousWeek;
                yield return LogRanges.PreviousMonth;
                yield return LogRanges.Custom;
            }
        }

        public string TimeString => _timeString.Value;

        [Reactive] public bool                               GroupEntries { get; set; }

        /// <summary>
        /// Throws ArgumentException if the wrapped device is not an ILogDevice. The serializer
        /// comes from the argument or, if that is null, from the Splat locator; if neither supplies
        /// one, it throws ArgumentNullException.
        /// </summary>
        public LogDeviceViewModel(DeviceViewModel device, ICsvSerializer csvSerializer = null)
        {
            Device = device;
            LogDevice = Device.RealDevice as ILogDevice ?? throw new ArgumentException("Device must implement ILogDevice", nameof(device));
            CsvSerializer = csvSerializer ?? Locator.Current.GetService<ICsvSerializer>() ?? throw new ArgumentNullException(nameof(csvSerializer));

            // The pager can sort by source, entry time, message or raw severity. It starts on
            // entry time, descending, so the newest entries come first.
            PagerModel = new PagerViewModel<LogEntryViewModel>(
                FilteredEntries,
                new List<(string name, Func<LogEntryViewModel, IComparable> sortAction)>
                {
                    (ApplicationStrings.Source,    vm => vm.Source),
                    (ApplicationStrings.EntryTime, vm => vm.EntryTime),
                    (ApplicationStrings.Message,   vm => vm.Message),
                    (ApplicationStrings.Severity,  vm => vm.RawSeverity)
                }) { SortDirection = DataGridSortDirection.Descending, SortName = ApplicationStrings.EntryTime };

            DeviceType     = Device.Type;
            MacAddress     = Device.Mac.ValueString;
            IpAddress      = Device.IPString;
            SortableIpAddress = SortHelper.GetSortableIpAddress(IpAddress);
            DisplayString  = $"{DeviceType}@{IpAddress}";
            
            // The view refreshes only after the filter and bounds have been quiet for one second.
            // Throttle emits off the UI thread, so results are moved to the dispatcher before
            // FilteredEntries, a UI-bound collection, is touched. The refresh reads LogEntries as
            // it stands at that moment.
            this.WhenAnyValue(
                    x => x.EntryFilter,
                    x => x.MinimumTime,
                    x => x.MaximumTime)
                .Throttle(TimeSpan.FromSeconds(1))
                .ObserveOnDispatcher()
                .Subscribe(
                    tuple =>
                    {
                        var (entryFilter, minimumTime, maximumTime) = tuple;
                        RefreshView(LogEntries, entryFilter, minimumTime, maximumTime);
                    });

            // IpAddress is get-only and set just above, so this fires once with that value. A
            // puller is created only for a non-blank address; otherwise LogPuller stays null and
            // pull and delete do nothing.
            this.WhenAnyValue(x => x.IpAddress)
                .Subscribe(
                    x =>
                    {
                        if (!string.IsNullOrWhiteSpace(x))
                            LogPuller = DeviceLogPullerFactory.CreateLogPuller(Device);
                    });

            GroupEntriesCommand = ReactiveCommand.Create(
                () => {});

            // Fires for the initial value and for every change of GroupEntries. The command's
            // IsExecuting drives GroupingEntries.
            this.WhenAnyValue(x => x.GroupEntries)
                .Subscribe(_ => GroupEntriesCommand.Execute().Subscribe());

            PullLogsCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    // The wait cursor is cleared in the finally block, whether the pull succeeds
                    // or fails.
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        if (LogPuller != null)
                        {
                            var logEntries = await LogPuller.PullLogsAsync();
                            // The old list is emptied before a new list replaces it. A null result
                            // from the puller leaves an empty list.
                            LogEntries.Clear();
                            if (logEntries != null)
                            {
                                var vms = logEntries.Select(SysLogLogFactory.FromModel);
                                // Assigning a new list, rather than filling the old one, is what
                                // updates EntryCount and the earliest and latest entry times.
                                LogEntries = vms.ToList();
                            }
                            else
                            {
                                LogEntries = new List<LogEntryViewModel>();
                            }

                            // Refreshes at once instead of waiting for the throttled pipeline. The
                            // time bounds passed here are the entry-time properties, not
                            // MinimumTime and MaximumTime.
                            RefreshView(LogEntries, EntryFilter, MinimumEntryTime, MaximumEntryTime);
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are shown to the user and not rethrown, so the command
                        // completes normally.
                        Messages.SendError(
                            message: $"Error pulling logs from {IpAddress}: {e.Message}",
                            device: Device);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                });

            // Delete is disabled while a pull is running.
            var canDelete =
                PullLogsCommand.IsExecuting
               .Select(x => !x);

            DeleteLogsCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        if (LogPuller != null)
                        {
                            // If the user declines, neither the device nor the local list is
                            // changed.
                            if (await Messages.UserVerifyAsync(
                                message: $"Are you sure you want to delete logs from {IpAddress}?",
                                title: "Delete Logs"))
                            {
                                await LogPuller.DeleteLogsAsync();
                                // After the device's logs are deleted, the local view is emptied
                                // to match.
                                LogEntries = new List<LogEntryViewModel>();
                                RefreshView(LogEntries, EntryFilter, MinimumEntryTime, MaximumEntryTime);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Messages.SendError(
                            message: $"Error deleting logs from {IpAddress}: {e.Message}",
                            device: Device);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                },
                canDelete);

            _pullingLogs = PullLogsCommand.IsExecuting.ToProperty(this, x => x.PullingLogs);
            _groupingEntries = GroupEntriesCommand.IsExecuting.ToProperty(this, x => x.GroupingEntries);

            // A null or empty list yields null, so Min is never called on an empty sequence. The
            // same rule holds for the maximum below.
            _minimumEntryTime = this
                .WhenAnyValue(x => x.LogEntries)
                .Select(le => le == null || !le.Any() ? (DateTime?)null : le.Min(x => x.EntryTime))
                .ToProperty(this, x => x.MinimumEntryTime);

            _maximumEntryTime = this
                .WhenAnyValue(x => x.LogEntries)
                .Select(le => le == null || !le.Any() ? (DateTime?)null : le.Max(x => x.EntryTime))
                .ToProperty(this, x => x.MaximumEntryTime);

            // Reset is enabled while either chosen bound differs from the matching entry bound.
            // The comparison uses string forms, so times that differ only below the string's
            // resolution count as equal, and two nulls are equal.
            var canResetTime = this.WhenAnyValue(
                                       x => x.MinimumTime,
                                       x => x.MinimumEntryTime,
                                       x => x.MaximumTime,
                                       x => x.MaximumEntryTime)
                                   .Select(
                                        x => x.Item1?.ToString() != x.Item2?.ToString() || x.Item3?.ToString() != x.Item4?.ToString());
            
            ResetTimeCommand = ReactiveCommand.Create(
                () =>
                {
                    // Sets the bounds to the earliest and latest entry. With no entries, both
                    // become null, which means no time filtering.
                    MinimumTime = LogEntries.Any() ? LogEntries.Min(x => x.EntryTime) : null;
                    MaximumTime = LogEntries.Any() ? LogEntries.Max(x => x.EntryTime) : null;
                },
                canResetTime);

            // Export is enabled only when at least one entry exists.
            var canExport = this
                            .WhenAnyValue(x => x.LogEntries)
                            .Select(le => le?.Any() ?? false);

            ExportCommand = ReactiveCommand.Create(
                () =>
                {
                    var saveFileDialog = new SaveFileDialog
                    {
                        Filter = @"CSV Files | *.csv"
                    };

                    // A cancelled dialog returns without writing anything.
                    if (saveFileDialog.ShowDialog() != DialogResult.OK) return;

                    try
                    {
                        // An existing file is deleted first, because File.OpenWrite does not
                        // truncate. Writing a shorter export over a longer file would otherwise
                        // leave the old trailing bytes in place.
                        if (File.Exists(saveFileDialog.FileName))
                            File.Delete(saveFileDialog.FileName);

                        using (var fileStream = File.OpenWrite(saveFileDialog.FileName))
                        using (var streamWriter = new StreamWriter(fileStream))
                        {
                            // Writes every entry in LogEntries, ignoring the current filter and
                            // time range.
                            CsvSerializer.WriteRecords(streamWriter, LogEntries);
                        }

                        // Opens the saved file with whatever program is associated with it.
                        Process.Start(saveFileDialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        // Export errors are both logged and shown to the user.
                        Logger.Exception(ex);
                        Messages.SendError(
                            message: "Error exporting *.CSV file: " + ex.Message,
                            device: Device);
                    }
                },
                canExport);

            _entryCount = this
                          .WhenAnyValue(x => x.LogEntries)
                          .Select(le => le?.Count ?? 0)
                          .ToProperty(this, x => x.EntryCount);

            // The time bounds can be edited by hand only when the Custom range is selected.
            _canEditTime = this
                           .WhenAnyValue(x => x.LogRange)
                           .Select(x => x == LogRanges.Custom)
                           .ToProperty(this, x => x.CanEditTime);

            // A null bound renders as empty text, so with no bounds set the result is " - ".
            _timeString = this
                          .WhenAnyValue(
                              x => x.MinimumTime,
                              x => x.MaximumTime)
                          .Select(x => $"{x.Item1} - {x.Item2}")
                          .ToProperty(this, x => x.TimeString);

            // Also runs for the initial LogRange value. Custom falls through without changing the
            // bounds, so whatever the user typed stays in place.
            this.WhenAnyValue(x => x.LogRange)
                .Subscribe(
                    x =>
                    {
                        switch (x)
                        {
                            // Drops the lower bound and caps the upper bound at the latest entry
                            // time.
                            case LogRanges.FullLog:
                                MaximumTime = MaximumEntryTime;
                                MinimumTime = null;
                                break;

                            case LogRanges.TodayOnly:
                                MinimumTime = DateTime.Today;
                                MaximumTime = null;
                                break;

                            // The lower bound is midnight at the start of yesterday, with no upper
                            // bound.
                            case LogRanges.SinceYesterday:
                                var yesterday = DateTime.Today;
                                MinimumTime = yesterday.Subtract(TimeSpan.FromDays(1));
                                MaximumTime = null;
                                break;

                            // The lower bound is midnight seven days before today.
                            case LogRanges.PreviousWeek:
                                var week = DateTime.Today;
                                MinimumTime = week.Subtract(TimeSpan.FromDays(7));
                                MaximumTime = null;
                                break;

                            // The lower bound is day 1 of the previous month. For example, on day
                            // 15 of a month, subtracting 15 days lands on the last day of the
                            // previous month; subtracting that day number minus one then lands on
                            // day 1 of that month.
                            case LogRanges.PreviousMonth:
                                var month = DateTime.Today;
                                month     = month.Subtract(TimeSpan.FromDays(DateTime.Today.Day));
                                month     = month.Subtract(TimeSpan.FromDays(month.Day - 1));
                                MinimumTime = month;
                                MaximumTime = null;
                                break;
                        }
                    });
        }
    }
}
