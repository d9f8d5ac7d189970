/*
 * Runs the main device-discovery window. It builds the device, status, notification and adapter
 * collections, turns the discoverer's DevicesChanged events into per-device view models keyed by
 * scrubbed MAC or IP, and exposes commands for scanning, CSV import and export, update checks,
 * BootP and secondary windows. The selected adapter and the DiscoverDevices flag feed StartPolling
 * and StopPolling through reactive subscriptions, so changing either one restarts or stops
 * polling. Discovered and imported devices reach DeviceList through AddDevice, which schedules the
 * add on the main thread behind a shared semaphore. Settings.Default holds the adapter choice,
 * visible columns, discovery flags and BootP mapping, and it is saved when they change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using DynamicData;
using DynamicData.Binding;
using Evvofen.Discover.Helpers;
using Evvofen.Discover.Models;
using Evvofen.Discover.Operations;
using Evvofen.Discover.Properties;
using Evvofen.Discover.Repositories;
using Evvofen.Discover.Repositories.Operations;
using Evvofen.Discover.Resources;
using Evvofen.Discover.ViewModels.Notifications;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Discovery;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Logging;
using Evvofen.Server.BootP;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace Evvofen.Discover.ViewModels
{
    /// <summary>
    /// All window state lives here as reactive properties. The constructor's order matters:
    /// collections and dependencies come first, then the subscriptions that read them, and last the
    /// adapter load, which triggers the adapter-selection handler.
    /// </summary>
    public class MainViewModel : ReactiveObject
    {
        readonly ObservableAsPropertyHelper<bool> _hasNotificationsHelper;
        readonly ObservableAsPropertyHelper<string> _notificationSummaryHelper;
        readonly ObservableAsPropertyHelper<int> _selectionCountHelper;
        readonly ObservableAsPropertyHelper<bool> _hasErrorsHelper;
        /// <summary>
        /// Holds the BootP configuration form currently shown. EditBootPCommand closes it and
        /// replaces it each time the command runs.
        /// </summary>
        BootPConfigForm _bootPConfigForm;
        /// <summary>
        /// This field is non-null only while the event log window is open. The window's Closed
        /// handler clears it so EventLogCommand can open a new one.
        /// </summary>
        StatusWindow _statusWindow;
        readonly ObservableAsPropertyHelper<IEnumerable<IDiscoverOperation>> _operationsHelper;

        /// <summary>
        /// Holds the store's operations whose command reports CanExecute(null). It is re-derived
        /// each time SelectedDevices is reassigned. The Where is lazy, so CanExecute is checked
        /// again whenever a binding enumerates the result.
        /// </summary>
        public IEnumerable<IDiscoverOperation> Operations => _operationsHelper.Value;

        public MainViewModel( IDeviceDiscoverer deviceDiscoverer, INetworkAdapterRepository networkAdapterRepository,
            IAppUpdateManager updateManager, ICsvSerializer csvSerializer, IDeviceFactory deviceFactory,
            IOperationsStore operationsStore)
        {

            // The discovery flags are loaded before the WhenAnyValue subscription further down.
            // That subscription's first emission therefore saves the stored values back unchanged.
            DiscoverCobranet = Settings.Default.DiscoverCobranet;
            DiscoverDante = Settings.Default.DiscoverDante;
            DiscoverMulticast = Settings.Default.DiscoverMulticast;
            DiscoverIednet = Settings.Default.DiscoverIednet;

            StatusList = new ObservableCollection<StatusEventViewModel>();
            NotificationList = new ObservableCollection<NotificationViewModel>();
            GuiAdapters = new ObservableCollection<NetworkAdapterViewModel>();
            DeviceList = new ObservableCollection<DeviceViewModel>();
            // Maps a key to its view model. The key is the scrubbed MAC, otherwise the IP string,
            // otherwise an empty string. DeviceFinder_DevicesChanged uses it to choose between
            // adding and updating a device.
            DeviceDictionary = new Dictionary<string, DeviceViewModel>();

            // The empty starting list gives SelectionCount 0 and evaluates Operations once with
            // nothing selected.
            SelectedDevices = new List<DeviceViewModel>();

            // Each dependency is taken from the argument, then from the Splat locator, and only if
            // both are null does construction fail with ArgumentNullException.
            UpdateManager = updateManager ?? Splat.Locator.Current.GetService<IAppUpdateManager>() ?? throw new ArgumentNullException(nameof(updateManager));
            CsvSerializer = csvSerializer ?? Splat.Locator.Current.GetService<ICsvSerializer>() ?? throw new ArgumentNullException(nameof(csvSerializer));
            DeviceFactory = deviceFactory ?? Splat.Locator.Current.GetService<IDeviceFactory>() ?? throw new ArgumentNullException(nameof(deviceFactory));
            DeviceDiscoverer = deviceDiscoverer ?? Splat.Locator.Current.GetService<IDeviceDiscoverer>() ?? throw new ArgumentNullException(nameof(deviceDiscoverer));
            NetworkAdapterRepository = networkAdapterRepository ?? Splat.Locator.Current.GetService<INetworkAdapterRepository>() ?? throw new ArgumentNullException(nameof(networkAdapterRepository));
            UpdateManager = updateManager ?? Splat.Locator.Current.GetService<IAppUpdateManager>() ?? throw new ArgumentNullException(nameof(updateManager));
            OperationsStore = operationsStore ?? Splat.Locator.Current.GetService<IOperationsStore>() ?? throw new ArgumentNullException(nameof(operationsStore));
            // WhenAnyValue emits the current list at once and again on every reassignment.
            // AddDevice replaces SelectedDevices with a new list rather than mutating it, so these
            // reassignments are what drive selection updates.
            var selectedDeviceObservable = this.WhenAnyValue(x => x.SelectedDevices);

            _selectionCountHelper = selectedDeviceObservable.Select(s => s?.Count ?? 0)
                .ToProperty(this, x => x.SelectionCount);

            // The store receives the selection stream before the Select below reads
            // OperationsStore.Operations on the initial emission.
            OperationsStore.InitializeOperations(selectedDeviceObservable);

            _operationsHelper = selectedDeviceObservable
                .Select(_ => OperationsStore.Operations.Where(o => o.Command.CanExecute(null)))
                .ToProperty(this, x => x.Operations);

            // WPF takes a monitor lock on the given object when it touches each collection from
            // another thread. For DeviceList that object is the DeviceSemaphore instance, which
            // AddDevice also awaits through WaitAsync before adding.
            BindingOperations.EnableCollectionSynchronization(DeviceList, DeviceSemaphore);
            BindingOperations.EnableCollectionSynchronization(StatusList, StatusLocker);
            BindingOperations.EnableCollectionSynchronization(GuiAdapters, AdapterLocker);
            BindingOperations.EnableCollectionSynchronization(NotificationList, NotificationLocker);

            // When items leave DeviceList, their underlying devices are disposed if they implement
            // IDisposable. Clear raises a Reset event with no OldItems, so this handler returns
            // early there, and Refresh disposes devices itself.
            DeviceList.CollectionChanged += (_, e) =>
            {
                if (e.OldItems == null) return;
                foreach (var d in e.OldItems.OfType<DeviceViewModel>())
                    if (d.RealDevice is IDisposable id)
                    {
                        // A disposal exception is swallowed so that the remaining removed devices
                        // are still disposed.
                        try
                        {
                            id.Dispose();
                        }
                        catch
                        {
                        }
                    }
            };

            // All four protocols start enabled on the discoverer. StartPolling overwrites them
            // with the user's flags before every poll start.
            DeviceDiscoverer.EnableCobranet = true;
            DeviceDiscoverer.EnableDante = true;
            DeviceDiscoverer.EnableIednet = true;
            DeviceDiscoverer.EnableMulticast = true;

            // Discovery events flow into DeviceFinder_DevicesChanged, which keeps DeviceList and
            // DeviceDictionary in step with the discoverer.
            DeviceDiscoverer.DevicesChanged += DeviceFinder_DevicesChanged;

            // Each verification request becomes a Yes/No box owned by the main window, shown on
            // the dispatcher. The reply is true only for Yes and is sent back together with the
            // original request. A null title falls back to "User Verify".
            MessageBus.Current.Listen<Messages.UserVerification>()
                .ObserveOnDispatcher()
                .Subscribe(verification =>
                {
                    Messages.SendUserVerificationResponse(MessageBox.Show(MainWindow.Instance, verification.Prompt,
                        verification.Title ?? "User Verify",
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes, verification);
                });

            // Error messages from anywhere in the app become error entries in StatusList, which
            // feeds HasErrors.
            MessageBus.Current.Listen<Messages.ErrorMessage>()
                .ObserveOnDispatcher()
                .Subscribe(error => AddStatus(error.Error, true, error.Device));

            // Status messages become non-error entries at the top of StatusList.
            MessageBus.Current.Listen<Messages.StatusMessage>()
                .ObserveOnDispatcher()
                .Subscribe(status =>
                {
                    AddStatus(status.Status, false, status.Device);
                });


            // Keeps DeviceCount equal to DeviceList.Count, with the write made on the dispatcher.
            DeviceList.ToObservableChangeSet().CountChanged().ObserveOnDispatcher()
                .Subscribe(_ => DeviceCount = DeviceList.Count);

            // Polling stops first so the discoverer never goes on polling a previous adapter. Then
            // only the new adapter is marked selected. When the adapter is null, every adapter is
            // deselected and polling stays stopped.
            this.WhenAnyValue(x => x.CurrentlySelectedGuiAdapter)
                .Subscribe(adapter =>
                {
                    StopPolling();

                    if (adapter != null) adapter.IsSelected = true;

                    foreach (var a in GuiAdapters.Where(a => a != adapter)) a.IsSelected = false;

                    if (adapter == null) return;

                    // StartPolling reads the adapter GUID from settings, so it must be written
                    // here before polling restarts. The save is skipped when the value is
                    // unchanged.
                    if (Settings.Default.Adapter != adapter.Guid.ToString())
                    {
                        Settings.Default.Adapter = adapter.Guid.ToString();
                        Settings.Default.Save();
                    }

                    if (DiscoverDevices)
                        StartPolling();
                });


            // notifications
            var notificationsChangeSet = NotificationList.ToObservableChangeSet();

            // Recomputed on every count change, so HasNotifications turns false as soon as the
            // last notification is removed.
            _hasNotificationsHelper = notificationsChangeSet
                .CountChanged()
                .Select(_ => NotificationList.Any())
                .ToProperty(this, x => x.HasNotifications);

            // Clicking any added notification closes the notifications popup.
            notificationsChangeSet.OnItemAdded(x => x.ClickAction.Subscribe(_ => NotificationsOpen = false)).Subscribe();

            // Sets DeviceFilter to null and returns a null string. The command is enabled only
            // while the filter holds non-whitespace text.
            ClearFilterCommand =
                ReactiveCommand.Create( () =>
                {
                    string NullString;
                    NullString = null;
                    DeviceFilter = null;
                    return NullString;
                },
                    this.WhenAnyValue(x => x.DeviceFilter).Select(f => !String.IsNullOrWhiteSpace(f)));

            // Network properties can be opened only while an adapter is selected.
            var adapterSelectedObservable = this.WhenAnyValue(x => x.CurrentlySelectedGuiAdapter).Select(a => a != null);

            OpenNetworkPropertiesCommand = ReactiveCommand.Create(() =>
            {
                var popup = new NetworkPropertiesPopup(CurrentlySelectedGuiAdapter) {Owner = MainWindow.Instance};
                popup.Show();
            },
                adapterSelectedObservable
            );

            // Polling is stopped before the application shuts down.
            ExitCommand = ReactiveCommand.Create(() =>
            {
                DeviceDiscoverer.StopPolling();
                Application.Current.Shutdown();
            });

            // Polling is always stopped first. When scanning is off, Refresh clears the device
            // list and sets DiscoverDevices, whose subscription restarts polling. When scanning is
            // on, clearing the flag leaves polling stopped.
            ToggleScanningCommand = ReactiveCommand.Create(() =>
            {
                DeviceDiscoverer.StopPolling();
                if (!DiscoverDevices) Refresh();
                else DiscoverDevices = false;
            });

            // A notification is added only when the update check returns at least one release to
            // apply. Failures are logged and sent as a status, not an error, so HasErrors is not
            // affected.
            CheckForUpdatesCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                try
                {
                    var update = await UpdateManager.CheckForUpdateAsync();

                    if (update?.ReleasesToApply?.Any() ?? false)
                    {
                        // The future release supplies the version shown. The current version falls
                        // back to AppVersion when the update manager has no installed version.
                        var release = update.FutureReleaseEntry;
                        var notification = new SoftwareUpdateNotificationViewModel
                        {
                            ShortDescription = $"Software Update (v{release.Version})",
                            Description = "There is a new software update.  Click here to download",
                            Version = update.FutureReleaseEntry.Version.ToString(),
                            CurrentVersion = update.CurrentlyInstalledVersion?.Version?.ToString() ?? AppVersion
                        };

                        NotificationList.Add(notification);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    Messages.SendStatus($"Could not check for updates: {ex.Message}");
                }
            });

            // Cancelling the dialog ends the command silently. The inner catch logs and reports
            // failures during import, and the outer catch reports failures raised around the
            // dialog itself.
            ImportCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                try
                {
                    var ofd = new System.Windows.Forms.OpenFileDialog {Filter = "CSV Files|*.csv"};
                    if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                    try
                    {
                        await ImportDevicesFromCsvAsync(ofd.FileName);
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                        Messages.SendError($"Error importing *.csv file: {ex.Message}");
                    }
                }
                catch (Exception ex)
                {
                    Messages.SendError($"Error importing *.csv file: {ex.Message}");
                }
            });

            // Drops without a file list are ignored. For example, dropping "a.CSV" and "b.txt"
            // imports only a.CSV, because only existing files with a case-insensitive .csv
            // extension pass the filter.
            DragImportCommand = ReactiveCommand.Create<DragEventArgs>(e =>
            {
                if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return;

                var files = e.Data.GetData(DataFormats.FileDrop) as string[];

                async Task FileDrop(IScheduler _, CancellationToken __)
                {
                    foreach (var file in files.Select(file => new {file, fi = new FileInfo(file)}).Where(a => a.fi.Exists)
                        .Where(a => string.Equals(a.fi.Extension, ".csv", StringComparison.InvariantCultureIgnoreCase)).Select(a => a.file))
                    {
                        try
                        {
                            await ImportDevicesFromCsvAsync(file);
                        }
                        catch (Exception ex)
                        {
                            Logger.Exception(ex);
                            Messages.SendError($"Error importing: {file}");
                        }
                    }
                }

                // The import is scheduled on the main thread, and the command returns before it
                // completes.
                Scheduler.ScheduleAsync(RxApp.MainThreadScheduler, FileDrop);
            });

            // Writes every device in DeviceList, not only the filtered page, to a chosen CSV file.
            // The file is then passed to Process.Start.
            ExportCommand = ReactiveCommand.Create(() =>
            {
                try
                {
                    var sfd = new System.Windows.Forms.SaveFileDialog {Filter = "CSV Files|*.csv"};
                    if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                    // File.OpenWrite does not truncate an existing file, so a shorter export would
                    // otherwise leave old bytes at the end. Deleting the file first avoids this.
                    if (File.Exists(sfd.FileName))
                        File.Delete(sfd.FileName);

                    using (var fs = File.OpenWrite(sfd.FileName))
                    using (var writer = new StreamWriter(fs))
                    {
                        // One row is written per device. Optional values that are null are written
                        // as null fields.
                        CsvSerializer.WriteRecords(writer, DeviceList.Select(d => new DeviceCsvEntry(d.Type, d.IP?.ToString(), d.Netmask.Value?.ToString(),
                            d.Mac.Value,
                            d.Version.Value, d.Description.Value, d.Location.Value, d.Hostname.Value,
                            d.Uptime.Value?.ToString(), d.KernelVersion.Value, d.GroupNumber.Value?.ToString(),
                            d.MicNumber.Value?.ToString(), d.Model.Value)));
                    }

                    Process.Start(sfd.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    Messages.SendError($"Error generating CSV file: {ex.Message}");
                }
            });

            // Any open BootP form is closed first, so only one exists. The BootP server is then
            // restarted on the saved adapter, but only when that setting parses as a GUID.
            EditBootPCommand = ReactiveCommand.Create(() =>
            {
                _bootPConfigForm?.Close();

                _bootPConfigForm = new BootPConfigForm {Owner = MainWindow.Instance};
                _bootPConfigForm.Show();

                if(Guid.TryParse(Settings.Default.Adapter, out var adapter))
                    DoBootP( adapter);
            });

            var statusChangeSet = StatusList.ToObservableChangeSet();
            // HasErrors is true while any status entry is an error. It is recomputed only when the
            // entry count changes.
            _hasErrorsHelper = statusChangeSet
                .CountChanged()
                .Select(_ => StatusList.Any(s => s.IsError))
                .ToProperty(this, x => x.HasErrors);

            // Enables EventLogCommand only while at least one status entry exists.
            var hasStatus = statusChangeSet
                .CountChanged()
                .Select(_ => StatusList.Any());

            // Only one event log window exists at a time. Invoking the command while it is open
            // does nothing.
            EventLogCommand = ReactiveCommand.Create(() =>
            {
                if (_statusWindow != null) return;
                var viewModel = new StatusViewModel(StatusList);
                _statusWindow = new StatusWindow(viewModel) {Owner = MainWindow.Instance};
                _statusWindow.Closed += (_, _) => _statusWindow = null;
                _statusWindow.Show();
            }, hasStatus);

            // DisplayedColumns is a comma-separated list of column names. A column is visible only
            // when its exact name appears in the list; for example, "Type,IP,Mac" shows three
            // columns.
            var columnFields = Settings.Default.DisplayedColumns.Split(',').ToList();

            // Each key matches the nameof value used for the column's Name, so both identify the
            // same column.
            Columns = new Dictionary<string, ColumnViewModel>
            {
                {"Type", new ColumnViewModel {Name = nameof(DeviceViewModel.Type), DisplayString = ApplicationStrings.Type, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Type))}},
                {"Model", new ColumnViewModel {Name = nameof(DeviceViewModel.Model), DisplayString = ApplicationStrings.Model,IsVisible = columnFields.Contains(nameof(DeviceViewModel.Model))}},
                {"Hostname", new ColumnViewModel{ Name = nameof(DeviceViewModel.Hostname), DisplayString = ApplicationStrings.Hostname, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Hostname))} },
                {"Version", new ColumnViewModel{ Name = nameof(DeviceViewModel.Version), DisplayString = ApplicationStrings.Version, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Version))} },
                {"IP", new ColumnViewModel{ Name = nameof(DeviceViewModel.IP), DisplayString = ApplicationStrings.Ip, IsVisible = columnFields.Contains(nameof(DeviceViewModel.IP))} },
                {"Netmask", new ColumnViewModel{Name = nameof(DeviceViewModel.Netmask),DisplayString = ApplicationStrings.Netmask, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Netmask))} },
                {"Mac", new ColumnViewModel{ Name = nameof(DeviceViewModel.Mac), DisplayString = ApplicationStrings.Mac, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Mac))} },
                {"SerialNumber", new ColumnViewModel {Name = nameof(DeviceViewModel.SerialNumber), DisplayString = ApplicationStrings.SerialNumber, IsVisible = columnFields.Contains(nameof(DeviceViewModel.SerialNumber))}},
                {"Description", new ColumnViewModel {Name = nameof(DeviceViewModel.Description), DisplayString = ApplicationStrings.Description, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Description))}},
                {"Location", new ColumnViewModel {Name = nameof(DeviceViewModel.Location), DisplayString = ApplicationStrings.Location, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Location))}},
                {"Status", new ColumnViewModel{ Name = nameof(DeviceViewModel.Status), DisplayString = ApplicationStrings.Status, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Status))} },
                {"KernelVersion", new ColumnViewModel{ Name = nameof(DeviceViewModel.KernelVersion), DisplayString= ApplicationStrings.KernelVersion, IsVisible = columnFields.Contains(nameof(DeviceViewModel.KernelVersion))} },
                {"GroupNumber", new ColumnViewModel{ Name = nameof(DeviceViewModel.GroupNumber), DisplayString = ApplicationStrings.GroupNumber, IsVisible = columnFields.Contains(nameof(DeviceViewModel.GroupNumber))} },
                {"MicNumber", new ColumnViewModel{ Name = nameof(DeviceViewModel.MicNumber),DisplayString = ApplicationStrings.MicNumber,IsVisible = columnFields.Contains(nameof(DeviceViewModel.MicNumber))} },
                {"Uptime", new ColumnViewModel{ Name = nameof(DeviceViewModel.Uptime),DisplayString = ApplicationStrings.Uptime, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Uptime))} },
                {"Locate", new ColumnViewModel {Name = nameof(DeviceViewModel.Locate), DisplayString = ApplicationStrings.Locate, IsVisible = columnFields.Contains(nameof(DeviceViewModel.Locate))}}


            };

            // ColumnList is a fixed list built once from the dictionary's values. The saved order
            // below follows it.
            ColumnList = Columns.Values.ToList();

            // A change to any column's IsVisible rebuilds the saved list in ColumnList order, and
            // the save happens only if the result differs. For example, hiding Mac when
            // "Type,IP,Mac" is visible stores "Type,IP".
            Columns.Values.AsObservableChangeSet()
                .AutoRefresh(c => c.IsVisible)
                .Subscribe(_ =>
                {
                    var visibleColumns = string.Join(",", ColumnList.Where(c => c.IsVisible).Select(c => c.Name));

                    if (Settings.Default.DisplayedColumns != visibleColumns)
                    {
                        Settings.Default.DisplayedColumns = visibleColumns;
                        Settings.Default.Save();
                    }
                });

            // DiscoverDevices alone starts or stops polling. Its initial false value calls
            // StopPolling during construction.
            this.WhenAnyValue(vm => vm.DiscoverDevices)
                .Subscribe(d =>
                {
                    if (d)
                        StartPolling();
                    else
                        StopPolling();
                });

            // Flips the popup state and returns the new value.
            ToggleNotificationsCommand = ReactiveCommand.Create(() => NotificationsOpen = !NotificationsOpen);

            // The popup closes automatically once no notifications remain.
            notificationsChangeSet.CountChanged().Subscribe(_ =>
            {
                if (!NotificationList.Any())
                    NotificationsOpen = false;
            });

            // Produces text such as "3 notifications" from the current count.
            _notificationSummaryHelper = notificationsChangeSet
                .CountChanged()
                .Select(_ => $"{NotificationList.Count} notifications")
                .ToProperty(this, x => x.NotificationSummary);


            // RefreshAdapters loads adapters in the background. Its main-thread selection triggers
            // the adapter handler above, which starts polling if DiscoverDevices is set.
            RefreshAdapters();


            // The selector runs, and saves all four flags, on every change before the throttle, so
            // the one-second Throttle only thins the discarded true values. Changing a flag does
            // not restart polling; StartPolling applies the flags the next time it runs.
            this.WhenAnyValue(vm => vm.DiscoverDante, vm => vm.DiscoverCobranet, vm => vm.DiscoverIednet, vm => vm.DiscoverMulticast,
                    (dante, cobranet, iednet, multicast) =>
                    {
                        Settings.Default.DiscoverDante = dante;
                        Settings.Default.DiscoverCobranet = cobranet;
                        Settings.Default.DiscoverIednet = iednet;
                        Settings.Default.DiscoverMulticast = multicast;
                        Settings.Default.Save();

                        return true;
                    }
                ).Throttle(TimeSpan.FromSeconds(1)).Subscribe();

            // The pager pages and sorts DeviceList. Missing text values sort as empty strings, and
            // IP and Netmask sort on the view model's sortable forms rather than their display
            // text.
            PagerViewModel = new PagerViewModel<DeviceViewModel>(DeviceList, new List<(string name, Func<DeviceViewModel, IComparable> func)>
                {
                            (ApplicationStrings.Description, vm => vm.Description.Value ?? String.Empty),
                    (ApplicationStrings.Ip, vm => vm.SortableIp),
                    (ApplicationStrings.Location, vm => vm.Location.Value ?? String.Empty),
                    (ApplicationStrings.Mac, vm => vm.Mac.Value ?? String.Empty),
                    (ApplicationStrings.Model, vm => vm.Model.Value ?? String.Empty),
                    (ApplicationStrings.Netmask, vm => vm.SortableNetmask),
                    (ApplicationStrings.Type, vm => vm.Type),
                    (ApplicationStrings.Version, vm => vm.Version.Value ?? String.Empty)
                              })
            {
                // The pager filters with DevicesFilter, sorts by IP by default and offers four
                // page sizes.
                Filter = DevicesFilter,
                SortName = ApplicationStrings.Ip,
                PageSizes = new List<int> { 10, 25, 50, 100 }
            };

            // A filter change makes the pager recompute its pages. DevicesFilter reads
            // DeviceFilter each time it runs, so the new text takes effect at once.
            this.WhenAnyValue(vm => vm.DeviceFilter)
                .Subscribe(_ => PagerViewModel.CalculatePages());

            // A null AllSelection changes nothing. True or false is applied only to devices that
            // pass the current filter. Each IsSelected change fires the per-device subscription
            // made in AddDevice, which rebuilds SelectedDevices.
            this.WhenAnyValue(vm => vm.AllSelection)
                .Subscribe(s =>
                {
                    if (!s.HasValue) return;

                    var filteredDevices = DeviceList.Where(d => DevicesFilter(d))
                        .ToList();

                    foreach (var dvm in filteredDevices)
                    {
                        
                            dvm.IsSelected = s.Value;
                        
                    }
                });
        }

        public ReactiveCommand<Unit, string> ClearFilterCommand { get; }
        /// <summary>
        /// Resolves every dependency from the Splat locator. Any service that is not registered
        /// makes the main constructor throw.
        /// </summary>
        public MainViewModel() : this(Splat.Locator.Current.GetService<IDeviceDiscoverer>(),
            Splat.Locator.Current.GetService<INetworkAdapterRepository>(),
            Splat.Locator.Current.GetService<IAppUpdateManager>(),
            Splat.Locator.Current.GetService<ICsvSerializer>(), Splat.Locator.Current.GetService<IDeviceFactory>(),
            Splat.Locator.Current.GetService<IOperationsStore>())
        {
        }

        public PagerViewModel<DeviceViewModel> PagerViewModel { get; }
        public ReactiveCommand<DragEventArgs, Unit> DragImportCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckForUpdatesCommand { get; }
        public ReactiveCommand<Unit, bool> ToggleNotificationsCommand { get; }
        public ReactiveCommand<Unit, Unit> EventLogCommand { get; }
        public ReactiveCommand<Unit, Unit> EditBootPCommand { get; }
        public ReactiveCommand<Unit, Unit> ExportCommand { get; }
        public ReactiveCommand<Unit, Unit> ImportCommand { get; }
        public ReactiveCommand<Unit, Unit> ToggleScanningCommand { get; }
        public ReactiveCommand<Unit, Unit> ExitCommand { get; }
        public ReactiveCommand<Unit, Unit> OpenNetworkPropertiesCommand { get; }
        public ICsvSerializer CsvSerializer { get; }

        public string NotificationSummary => _notificationSummaryHelper.Value;
        public IOperationsStore OperationsStore { get; }

        /// <summary>
        /// Reads the product version from the executing assembly's file each time it is accessed.
        /// </summary>
        public string AppVersion
        {
            get
            {
                var info = Assembly.GetExecutingAssembly();
                var version = FileVersionInfo.GetVersionInfo(info.Location);
                return version.ProductVersion;
            }
        }

        public Predicate<object> DevicesFilter => o =>
        {
            if (!(o is DeviceViewModel d)) return false;

            if (string.IsNullOrWhiteSpace(DeviceFilter))
            {
                return true;
            }


            var filterText = DeviceFilter.ToLower();

            return d.Type.ToLower().Contains(filterText) ||
                   d.Model.ValueString.ToLower().Contains(filterText) ||
                   d.Hostname.ValueString.ToLower().Contains(filterText) ||
                   d.Version.ValueString.ToLower().Contains(filterText) ||
                   d.IPString?.ToLower().Contains(filterText) == true ||
                   d.Netmask.ValueString.ToLower().Contains(filterText) ||
                   d.Mac.ValueString.ToLower().Contains(filterText) ||
                   d.Description.ValueString.ToLower().Contains(filterText) ||
                   d.Location.ValueString.ToLower().Contains(filterText) ||
                   d.KernelVersion.ValueString.ToLower().Contains(filterText) ||
                   d.GroupNumber.ValueString.ToLower().Contains(filterText) ||
                   d.MicNumber.ValueString.ToLower().Contains(filterText) ||
                   d.Uptime.ValueString.ToLower().Contains(filterText);
        };

        public bool HasNotifications => _hasNotificationsHelper.Value;

        public bool HasErrors => _hasErrorsHelper.Value;


        /// <summary>
        /// These are static, so every instance of this view model shares the same locks.
        /// </summary>
        static readonly SemaphoreSlim DeviceSemaphore = new SemaphoreSlim(1);
        static readonly object StatusLocker = new object();
        static readonly object AdapterLocker = new object();
        static readonly object NotificationLocker = new object();

        /// <summary>
        /// Starts false, so nothing polls until Refresh or a binding sets it.
        /// </summary>
        [Reactive] public bool DiscoverDevices { get; set; }
        [Reactive] public bool DiscoverCobranet { get; set; }
        [Reactive] public bool DiscoverDante { get; set; }
        [Reactive] public bool DiscoverMulticast { get; set; }
        [Reactive] public bool DiscoverIednet { get; set; }
        public ObservableCollection<StatusEventViewModel> StatusList { get; }

        [Reactive] public bool NotificationsOpen { get; set; }


        public ObservableCollection<NotificationViewModel> NotificationList { get; }


        public ObservableCollection<NetworkAdapterViewModel> GuiAdapters { get; }

        [Reactive] public string DeviceFilter { get; set; }
        /// <summary>
        /// This is null until DoBootP starts a server, and DoBootP sets it back to null when it
        /// replaces one.
        /// </summary>
        public BootPServer BootPServer { get; private set; }

        [Reactive] public NetworkAdapterViewModel CurrentlySelectedGuiAdapter { get; set; }


        public ObservableCollection<DeviceViewModel> DeviceList { get; }

        /// <summary>
        /// Written by AddDevice under the semaphore, cleared by Refresh and read by the discovery
        /// handler.
        /// </summary>
        Dictionary<string, DeviceViewModel> DeviceDictionary { get; }
        IDeviceDiscoverer DeviceDiscoverer { get; }
        IAppUpdateManager UpdateManager { get; }


        [Reactive] public int DeviceCount { get; set; }
        [Reactive] public string CurrentStatus { get; set; }

        public INetworkAdapterRepository NetworkAdapterRepository { get; }

        public int SelectionCount => _selectionCountHelper.Value;

        public Dictionary<string, ColumnViewModel> Columns { get; }
        public IList<ColumnViewModel> ColumnList { get; }

        public IDeviceFactory DeviceFactory { get; }


        /// <summary>
        /// Replaced by a new list whenever a device's selection changes, which is what drives
        /// SelectionCount and Operations.
        /// </summary>
        [Reactive] public IList<DeviceViewModel> SelectedDevices { get; private set; }
        /// <summary>
        /// This tri-state value drives the select-all box; null leaves individual selections
        /// unchanged.
        /// </summary>
        [Reactive] public bool? AllSelection { get; set; }

        /// <summary>
        /// Snapshots the discovered devices before clearing them, then empties the view list and
        /// dictionary. It disposes the view models' devices and then the snapshot. Setting
        /// DiscoverDevices restarts polling only when it was false, because a [Reactive] property
        /// raises a change only for a new value.
        /// </summary>
        public void Refresh()
        {
            var devices = DeviceDiscoverer.DiscoveredDevices.ToList();

            DeviceDiscoverer.DiscoveredDevices.Clear();
            DeviceDiscoverer.UnreachableDevices.Clear();

            var viewDevices = DeviceList.ToList();
            DeviceList.Clear();
            DeviceDictionary.Clear();

            foreach (var d in viewDevices)
                if (d.RealDevice is IDisposable id)
                    id.Dispose();

            foreach (var device in devices) (device as IDisposable)?.Dispose();

            Messages.SendStatus("Cleared devices and restarted discovery");

            DiscoverDevices = true;
        }

        /// <summary>
        /// Does nothing unless DiscoverDevices is true and the saved adapter parses as a GUID. It
        /// stops any current poll, copies the user's protocol flags to the discoverer, and starts
        /// polling with the configured interval in milliseconds.
        /// </summary>
        void StartPolling()
        {


                if (DiscoverDevices && Guid.TryParse(Settings.Default.Adapter, out var adapter))
                {
                    DeviceDiscoverer.StopPolling();
 
                    DeviceDiscoverer.EnableCobranet = DiscoverCobranet;
                    DeviceDiscoverer.EnableDante = DiscoverDante;
                    DeviceDiscoverer.EnableMulticast = DiscoverMulticast;
                    DeviceDiscoverer.EnableIednet = DiscoverIednet;
                    DeviceDiscoverer.StartPolling(adapter, Settings.Default.PollTimer_MS);
                }
            

        }

        public void StopPolling()
        {
            DeviceDiscoverer.StopPolling();
        }

        /// <summary>
        /// Rows are read one by one. A row whose MAC matches a listed device may update that
        /// device. Otherwise a new device is created when the row's IP parses, and any other row is
        /// skipped with a status message. An exception in a row is swallowed by the outer catch,
        /// and the next row is read.
        /// </summary>
        private async Task ImportDevicesFromCsvAsync(string fileName)
        {
            using (var fs = File.OpenRead(fileName))
            using (var sr = new StreamReader(fs))
            {
                // A null value means the user has not been asked yet. The question is asked at
                // most once per file, so three matching rows in a file cause one prompt.
                bool? applySettings = null;
                var reading = CsvSerializer.GetRecords<DeviceCsvEntry>(sr);

                foreach (var device in reading)
                {
                    try
                    {
                        // The MAC comparison ignores case. Rows with a blank MAC never match and
                        // go to the creation path.
                        var existingDevice = !string.IsNullOrWhiteSpace(device.MacAddress)
                            ? DeviceList.Cast<DeviceViewModel>()
                                .FirstOrDefault(d => string.Equals(d.Mac.ValueString, device.MacAddress, StringComparison.InvariantCultureIgnoreCase))
                            : null;
                        if (existingDevice != null)
                        {
                            if (applySettings == null)
                                applySettings = await Messages.UserVerifyAsync("Apply imported settings to already discovered devices?", "Apply Settings?");

                            if (applySettings.Value)
                            {
                                // SkipVerification is raised on all five editable fields before
                                // the writes and lowered again after them.
                                existingDevice.Description.SkipVerification = true;
                                existingDevice.Location.SkipVerification = true;
                                existingDevice.Hostname.SkipVerification = true;
                                existingDevice.MicNumber.SkipVerification = true;
                                existingDevice.GroupNumber.SkipVerification = true;

                                // Each field is written only when the row value is non-blank, the
                                // device allows the change and the value differs. Mic and group
                                // numbers must also parse as Int32: "12" is written as 12, and "A"
                                // is skipped.
                                if (!string.IsNullOrWhiteSpace(device.Description) && existingDevice.Description.SetCommand != null && existingDevice.CanSetDescription && device.Description != existingDevice.Description.Value)
                                    await existingDevice.Description.SetCommand.Execute(device.Description);
                                if (!string.IsNullOrWhiteSpace(device.Location) && existingDevice.Location.SetCommand != null && existingDevice.CanSetLocation && device.Location != existingDevice.Location.Value)
                                    await existingDevice.Location.SetCommand.Execute(device.Location);
                                if (!string.IsNullOrWhiteSpace(device.Hostname) && existingDevice.Hostname.SetCommand != null && existingDevice.CanSetHostname && device.Hostname != existingDevice.Hostname.Value)
                                    await existingDevice.Hostname.SetCommand.Execute(device.Hostname);
                                if (!string.IsNullOrWhiteSpace(device.MicNumber) && Int32.TryParse(device.MicNumber, out var micNumber) && existingDevice.MicNumber.SetCommand != null && existingDevice.CanSetMicNumber && micNumber != existingDevice.MicNumber.Value)
                                    await existingDevice.MicNumber.SetCommand.Execute(micNumber);
                                if (!string.IsNullOrWhiteSpace(device.GroupNumber) && Int32.TryParse(device.GroupNumber, out var groupNumber) && existingDevice.GroupNumber.SetCommand != null && existingDevice.CanSetGroupNumber && groupNumber != existingDevice.GroupNumber.Value)
                                    await existingDevice.GroupNumber.SetCommand.Execute(groupNumber);

                                existingDevice.Description.SkipVerification = false;
                                existingDevice.Location.SkipVerification = false;
                                existingDevice.Hostname.SkipVerification = false;
                                existingDevice.MicNumber.SkipVerification = false;
                                existingDevice.GroupNumber.SkipVerification = false;
                            }
                        }
                        else if (IPAddress.TryParse(device.IP ?? string.Empty, out var ip))
                        {
                            var dev = DeviceFactory.CreateDevice(device.Type, ip ?? IPAddress.Any,
                                device.MacAddress);
                            // A null result from the factory skips the row without any message.
                            if (dev != null)
                                try
                                {
                                    if (ip != null) dev.IP = ip;
                                    if (!string.IsNullOrWhiteSpace(device.Netmask) && IPAddress.TryParse(device.Netmask, out var netmask)) dev.SubnetMask = netmask;
                                    dev.Mac = device.MacAddress;
                                    // Unparseable version strings are ignored, and the device
                                    // keeps its default version.
                                    if (!string.IsNullOrWhiteSpace(device.Version)) try { dev.Version = DeviceVersion.Parse(device.Version); } catch { }
                                    dev.Name = device.Description;
                                    dev.Location = device.Location;
                                    if (dev is IHostAddressable ha) ha.Hostname = device.Hostname;

                                    var mac = DeviceViewModel.ScrubMac(dev.Mac);
                                    // A device whose scrubbed MAC is already in the list is not
                                    // added again; the import goes on with the next row.
                                    if (DeviceList.Any(d => d.Mac.Value == mac)) continue;
                                    // The view model is built and added on the main thread.
                                    // AddDevice then schedules the list insertion again under the
                                    // semaphore.
                                    Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                                    {
                                        var deviceViewModel = new DeviceViewModel(dev);
                                        AddDevice(deviceViewModel);
                                        Messages.SendStatus($"Imported device: {deviceViewModel.Type} at address: {deviceViewModel.IP} " +
                                            $"HW Address: {deviceViewModel.Mac.Value}",
                                            deviceViewModel);
                                    });
                                }
                                catch (Exception ex)
                                {
                                    Messages.SendError($"Error importing {device.Type} at {device.IP}: {ex.Message}");
                                }
                        }
                        else 
                            Messages.SendStatus("Skipping device in imported file");
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// For IPX devices, loads a saved public key from the Keys folder under
        /// LocalApplicationData. The file name is the MAC without colons, so "00:11:22:33:44:55"
        /// gives "001122334455", and a null MAC gives "Unknown". Key-loading failures are logged
        /// and do not stop the add.
        /// </summary>
        private void AddDevice(DeviceViewModel vm)
        {
            try
            {
                var pkiPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Keys");
                if (vm.RealDevice is IPX dev && File.Exists(Path.Combine(pkiPath, GetMacString(vm.RealDevice.Mac) ?? "Unknown")))
                {
                    var savedKeys = File.ReadAllText(Path.Combine(pkiPath, GetMacString(vm.RealDevice.Mac) ?? "Unknown"));
                    dev.SetStoredPublicKeyPem(savedKeys);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            // Skip(1) ignores the initial IsSelected value. After that, each toggle rebuilds
            // SelectedDevices from the whole list.
            vm.WhenAnyValue(x => x.IsSelected).Skip(1).Subscribe(_ =>
                SelectedDevices = DeviceList.Where(l => l.IsSelected).ToList());

            Scheduler.ScheduleAsync(RxApp.MainThreadScheduler, async (_, c) =>
            {
                // Waits at most three seconds for the semaphore. On timeout or cancellation the
                // device is not added and no message is sent.
                if (!await DeviceSemaphore.WaitAsync(TimeSpan.FromSeconds(3), c)) return;

                try
                {
                    DeviceList.Add(vm);
                    // The dictionary key follows the same MAC, then IP, then empty-string order as
                    // the discovery handler. Dictionary.Add throws on an existing key after the
                    // list add has already happened, and that case is reported as an error.
                    DeviceDictionary.Add(vm.Mac.Value ?? vm.IPString ?? string.Empty, vm);
                }
                catch
                {
                    Messages.SendError("Error adding device", vm);
                }
                finally
                {
                    DeviceSemaphore.Release();
                }
            });
        }

        /// <summary>
        /// Removes colons only: "00:11:22:33:44:55" becomes "001122334455", other separators stay,
        /// and null stays null.
        /// </summary>
        static string GetMacString(string mac)
        {
            if (mac == null) return null;

            try
            {
                var chars = mac.Split(':');
                return string.Join(string.Empty, chars);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Keeps the old value unless the new one has content; for example, MergeString("",
        /// "Lobby") returns "Lobby".
        /// </summary>
        static string MergeString(string newString, string oldString)
        {
            return !string.IsNullOrWhiteSpace(newString) ? newString : oldString;
        }

        /// <summary>
        /// Add and Update share one path. An unknown key creates and adds a view model, while a
        /// known key merges fresh values and keeps the old ones where the device reports nothing.
        /// Remove only marks the matching view model offline, so it stays in the list.
        /// </summary>
        private void DeviceFinder_DevicesChanged(object sender, DeviceFoundEventArgs e)
        {
            switch (e.Action)
            {
                case DiscoveryAction.Add:
                case DiscoveryAction.Update:

                    if (e.Device == null) return;

                    var key = DeviceViewModel.ScrubMac(e.Device.Mac) ?? e.Device.IP?.ToString() ??
                              string.Empty;

                    if (!DeviceDictionary.TryGetValue(key, out var model))
                    {
                        model = new DeviceViewModel(e.Device);

                        Messages.SendStatus($"Found {e.Device.GetType().Name} [{e.Device.Mac}] at {e.Device.IP}", model);
                        AddDevice(model);
                    }
                    else
                    {
                        // Null or blank incoming values leave the existing value unchanged. Mic,
                        // group and model values are used only when the device implements the
                        // matching interface.
                        model.IP = e.Device.IP ?? model.IP;
                        model.Mac.Value = MergeString(e.Device.Mac, model.Mac.Value);
                        model.Description.Value = MergeString(e.Device.Description, model.Description.Value);
                        model.MicNumber.Value = (e.Device as IMicStation)?.MicNumber ?? model.MicNumber.Value;
                        model.GroupNumber.Value = (e.Device as IMicStation)?.GroupNumber ?? model.GroupNumber.Value;
                        model.Model.Value = MergeString((e.Device as IModelDistinguishable)?.Model, model.Model.Value);
                    }

                    // Every add or update stamps the current local time as the last response.
                    model.LastResponse = DateTime.Now;

                    // New devices, and offline devices heard from again, move to Connecting. An
                    // update for a device that is not offline leaves its status as it is.
                    if (e.Action == DiscoveryAction.Add || (e.Action == DiscoveryAction.Update &&
                                                            model.Status == DeviceConnectionState.Offline))
                        model.Status = DeviceConnectionState.Connecting;
                    break;
                case DiscoveryAction.Remove:
                    // Matches by device reference, not by key.
                    var foundDevice =
                        DeviceList.SingleOrDefault(d => d.RealDevice == e.Device);

                    if (foundDevice != null) foundDevice.Status = DeviceConnectionState.Offline;
                    break;
            }
        }

        /// <summary>
        /// Saves the current MAC-to-IP mapping before stopping the server. The property keeps its
        /// value afterwards.
        /// </summary>
        public void StopBootPServer()
        {
            if (BootPServer != null)
            {
                Settings.Default.BootPMAC2IPMapping = BootPServer.Mapping.Serialize();
                Settings.Default.Save();
                BootPServer.Stop();
            }
        }

        /// <summary>
        /// Any running server saves its mapping, stops and is cleared first. A new one starts only
        /// when BootP is enabled in settings and BootPServer.Discover returns null for the
        /// adapter's local address and MAC.
        /// </summary>
        public void DoBootP(Guid adapter)
        {
            if (BootPServer != null)
            {
                Settings.Default.BootPMAC2IPMapping = BootPServer.Mapping.Serialize();
                Settings.Default.Save();
                BootPServer.Stop();
                BootPServer = null;
            }

            if (Settings.Default.EnableBootP)
            {
                BootPServer.AdapterInformation(adapter, out var localIp, out var subnetMask,
                    out var localMac);

                var existing = BootPServer.Discover(localIp, localMac);
                if (existing != null) return;

                // The address range and mapping come from settings. IPAddress.Parse throws on an
                // invalid range value, and that exception reaches the caller.
                var start = IPAddress.Parse(Settings.Default.BootPIPRangeStart);
                var stop = IPAddress.Parse(Settings.Default.BootPIPRangeStop);
                var mapping = Settings.Default.BootPMAC2IPMapping.Deserialize();

                BootPServer = new BootPServer(start, stop, localIp, subnetMask, localMac, mapping);
                BootPServer.Start();
          
            }
        }

        /// <summary>
        /// Adapters are loaded on the task pool. The adapter matching the saved GUID is marked
        /// selected, and CurrentlySelectedGuiAdapter is set on the main thread. When nothing
        /// matches, both the scheduled assignment and the fallback below pick the first adapter,
        /// and the fallback saves its GUID. Failures are reported as errors.
        /// </summary>
        public void RefreshAdapters()
        {
            Scheduler.Schedule(RxApp.TaskpoolScheduler, () =>
            {
                try
                {
                    NetworkAdapterRepository.GetNetworkAdapters().ToList().ForEach(adapter =>
                    {
                        if (adapter.Guid.ToString() == Settings.Default.Adapter)
                            adapter.IsSelected = true;

                        // Adds from a background thread, which the AdapterLocker synchronization
                        // set up in the constructor allows the bound view to read.
                        GuiAdapters.Add(adapter);
                    });

                    Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                    {
                        CurrentlySelectedGuiAdapter = GuiAdapters.FirstOrDefault(a => a.Guid.ToString() == Settings.Default.Adapter) ?? GuiAdapters.FirstOrDefault();
                    });

                    if (GuiAdapters.Count > 0 && !GuiAdapters.Any(a => a.IsSelected))
                    {
                        GuiAdapters.First().IsSelected = true;
                        Settings.Default.Adapter = GuiAdapters.First().Guid.ToString();
                        Settings.Default.Save();
                    }
                }
                catch (Exception ex)
                {
                    Messages.SendError($"Error getting adapters: {ex.Message}");
                }
            });
        }

        /// <summary>
        /// The newest entry goes to index 0, so the event log reads newest first. CurrentStatus
        /// always shows the latest message.
        /// </summary>
        public void AddStatus(string status, bool isError, string device)
        {
            CurrentStatus = status;

            StatusList.Insert(0, new StatusEventViewModel {Message = status, IsError = isError, DeviceDescription = device});
        }
    }
}
