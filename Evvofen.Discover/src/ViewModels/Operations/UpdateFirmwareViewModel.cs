/*
 * Drives a firmware update screen in which a list of device view models is updated in parallel
 * with one selected firmware file. Reactive pipelines derive the button mode, its text, the
 * updated count and the percentage from the Devices collection and the counters, so the derived
 * values follow their sources without manual refresh. The file command places firmware, lets the
 * user pick a file and, when IPX devices are listed, checks version compatibility before storing
 * the path in FirmwareDetails. Each update run hands one semaphore to its devices, which Cancel
 * releases, and credentials can be loaded from or saved to a JSON file keyed by device IP.
 */
using Evvofen.Discover;
using Evvofen.Discover.Repositories;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Logging;
using DynamicData;
using DynamicData.Binding;
using Microsoft.Win32;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class UpdateFirmwareViewModel : ReactiveObject
    {
        /// <summary>
        /// Taken from the constructor argument when one is given, otherwise resolved once from the
        /// Splat service locator.
        /// </summary>
        private IFirmwareSource FirmwareSource { get; }

        /// <summary>
        /// All reactive pipelines and commands are wired here, so the derived properties below
        /// depend on this setup having run.
        /// </summary>
        public UpdateFirmwareViewModel(IFirmwareSource? firmwareSource = null)
        {
            _deviceLocker = new object();

            FirmwareDetails = new FirmwareDetailsViewModel();
            Devices = new ObservableCollection<FirmwareDeviceViewModel>();
            MaxThreads = Properties.Settings.Default.MaxFirmwareUpdateThreads;

            FirmwareSource = firmwareSource ?? Splat.Locator.Current.GetService<IFirmwareSource>()!;

            // Registers _deviceLocker with WPF so that bindings to Devices can be used while items
            // are changed from threads other than the dispatcher, provided those threads lock the
            // same object.
            BindingOperations.EnableCollectionSynchronization(Devices, _deviceLocker);
            DevicesView = new CollectionViewSource { Source = Devices };

            Devices.CollectionChanged += Devices_CollectionChanged;

            // Ascending sort on Progress puts devices with negative progress, which mark a failed
            // run, above those still waiting or finished.
            DevicesView.SortDescriptions.Add(new SortDescription("Progress", ListSortDirection.Ascending));

            // Status messages can arrive from any thread, so they are moved to the dispatcher
            // before LastStatus changes the bound UI.
            MessageBus.Current.Listen<Messages.StatusMessage>()
                .ObserveOnDispatcher()
                .Subscribe(a => LastStatus = a.Status);

            // Guards against dividing by zero before any run; for example 3 updated of 12 gives
            // 0.25, and 0 to update gives 0.
            _percentageUpdated = this.WhenAnyValue(
                    x => x.DevicesToUpdate,
                    x => x.DevicesUpdated,
                    (toUpdate, updated) => toUpdate == 0 ? 0 : (double)updated / toUpdate)
                    .ToProperty(this, x => x.PercentageUpdated);

            // Re-evaluated on every collection change and on every device Progress change, so the
            // button mode follows individual device results.
            _commandState = ObservableCollectionEx
                .ToObservableChangeSet(Devices)
                .AutoRefresh(x => x.Progress)
                .Select(_ =>
                {
                    // Any failure wins over completion: with progress values 100, -1 and 100 the
                    // mode is Retry, not Done.
                    if (Devices.Any(d => d.Progress < 0))
                        return CommandMode.Retry;

                    // All is true for an empty collection, so an empty device list yields Done
                    // rather than All.
                    return Devices.All(d => d.Progress == 100) ? CommandMode.Done : CommandMode.All;
                })
                .ToProperty(this, x => x.CommandState);

            // Formats the counters as a whole percentage; 3 of 12 shows as 3 / 12 and 25 percent.
            _progressDescription = this.WhenAnyValue(
                    x => x.DevicesUpdated,
                    x => x.DevicesToUpdate,
                    x => x.PercentageUpdated)
                                   .Select(x => $"{x.Item1} / {x.Item2} Updated: ({x.Item3:P0})")
                                   .ToProperty(this, x => x.ProgressDescription);


            // The update command is enabled only while FirmwareDetails.Packages has at least one
            // entry, re-checked whenever its count changes.
            var canOpenFile = FirmwareDetails.Packages.ToObservableChangeSet().CountChanged().Select(_ => FirmwareDetails.Packages.Any());
            UpdateFirmwareCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // Turns off discovery in the main window before any branch, including the Done
                // branch that only closes.
                MainWindow.Instance.ViewModel.DiscoverDevices = false;
                switch (CommandState)
                {
                    case CommandMode.All:
                    case CommandMode.Retry:
                        break;
                    case CommandMode.Done:
                        // In Done mode the same button closes the screen through the Close event
                        // instead of updating again.
                        Close?.Invoke(this, EventArgs.Empty);
                        return;
                    default:
                        return;
                }
                try
                {
                    // A fresh semaphore with a count of zero per run; Cancel releases this
                    // instance, and every device in the run holds a reference to it.
                    _cts = new SemaphoreSlim(0);

                    // Retry mode re-runs only devices whose progress is negative, leaving devices
                    // that already succeeded untouched.
                    var devices = CommandState == CommandMode.All
                        ? Devices.ToList()
                        : Devices.Where(d => d.Progress < 0).ToList();
                    DevicesUpdated = 0;
                    DevicesToUpdate = devices.Count;

                    foreach (var d in devices)
                    {
                        d.CancelToken = _cts;
                        d.SetDeviceProgress("Waiting");
                    }

                    var (successes, failures) = (0, 0);
                    // Caps the number of devices updating at the same time at 25; the remaining
                    // tasks wait for a slot.
                    SemaphoreSlim batcher = new SemaphoreSlim(25);
                    var tasks = devices.Select(device => Task.Run(async () =>
                    {
                        try
                        {
                            await batcher.WaitAsync();
                            device.FirmwareDetails = FirmwareDetails;
                            device.CancelToken = _cts;
                            // Tasks run on the thread pool in parallel, so the tallies use
                            // Interlocked to avoid lost increments.
                            if (await device.UpdateFirmwareAsync(FirmwareDetails))
                                Interlocked.Increment(ref successes);
                            else
                                Interlocked.Increment(ref failures);
                        }
                        finally
                        {
                            batcher.Release();
                            // The counter is bumped on the main thread whether the update
                            // succeeded, failed or threw, so DevicesUpdated reaches
                            // DevicesToUpdate and the increments are serialized there.
                            RxApp.MainThreadScheduler.Schedule(() => DevicesUpdated++);
                        }
                    }));

                    // Completes only after every device task has finished; an exception thrown by
                    // any task surfaces here and is reported in the catch below.
                    await Task.WhenAll(tasks);

                    MessageBox.Show(MainWindow.Instance, $"Firmware update complete.\n\tSuccess: {successes}\n\tFail: {failures}", "Firmware Update", MessageBoxButton.OK);
                }
                catch (Exception ex)
                {
                    Messages.SendError($"Error updating devices: {ex.Message}");
                }
                finally
                {
                    // Runs after success or error so the main window state is refreshed either
                    // way.
                    MainWindow.Instance.ViewModel.Refresh();
                }
            }, canOpenFile);
            // True for the whole duration of an update run; the file and credential commands use
            // it to disable themselves.
            _isUpdatingFirmware = UpdateFirmwareCommand.IsExecuting.ToProperty(this, x => x.IsUpdatingFirmware);

            _commandText = this.WhenAnyValue(x => x.CommandState, x => x.IsUpdatingFirmware)
                .Select(x =>
                {
                    // While a run is executing, the Updating label takes precedence over the mode
                    // label.
                    if (x.Item2)
                        return Resources.ApplicationStrings.Updating;

                    return x.Item1 switch
                    {
                        CommandMode.All => Resources.ApplicationStrings.Update,
                        CommandMode.Retry => Resources.ApplicationStrings.Retry,
                        CommandMode.Done => Resources.ApplicationStrings.Close,
                        _ => null
                    };
                })
                .ToProperty(this, x => x.CommandText);

            // The three file-based commands below can only run while no update is executing.
            var notUpdating = this.WhenAnyValue(x => x.IsUpdatingFirmware).Select(x => !x);

            OpenFileCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // Firmware is placed first so that FirmwareLocation holds the files before the
                // dialog opens there.
                await FirmwareSource.PlaceFirmwareAsync();

                var fd = new OpenFileDialog()
                {
                    Filter = Devices?.FirstOrDefault()?.DeviceObject?.FirmwareFileExtensionFilter ?? "Any | *.*",
                    InitialDirectory = FirmwareSource.FirmwareLocation
                };
                if (fd.ShowDialog() == true)
                {
                    var ipxList = (from d in Devices
                                    let device = d.Device.RealDevice
                                    where device is IPX
                                    select device as IPX ).ToList();
                    // Version checks apply only when at least one IPX device is listed; otherwise
                    // the chosen file is accepted directly.
                    if (ipxList.Any())
                    {
                        var version = IPX.GetFirmwareFileVersion(fd.FileName);
                        // An empty version string means the file's version could not be read,
                        // which leads to the unsupported package message below.
                        if (version != "")
                        {
                            foreach (var device in Devices)
                            {
                                var ipx = device.Device.RealDevice;
                                var ipdevice = (ipx as IPX);
                                if (ipdevice != null)
                                {
                                    // The first IPX device that cannot move to this version stops
                                    // the loop; its reason is shown and the file path is left
                                    // unchanged.
                                    if (!ipdevice.CanUpdateToVersion(version).Item1)
                                    {
                                        var popup = new IntermediateFirmwarePopup();
                                        popup.IntermediateText.Text = ipdevice.CanUpdateToVersion(version).Item2;
                                        popup.Owner = UpdateFirmwarePopup.Instance;
                                        popup.Show();
                                        // Returning here means FirmwareDetails.FilePath is set
                                        // only when every IPX device accepted the version.
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            var popup = new IntermediateFirmwarePopup();
                            popup.IntermediateText.Text = "Firmware update package is not supported.";
                            popup.Owner = UpdateFirmwarePopup.Instance;
                            popup.Show();
                            return;
                        }
                    }
                    // Reached when the dialog was confirmed and either no IPX device is listed or
                    // every check passed.
                    FirmwareDetails.FilePath = fd.FileName;
                }
            }, notUpdating);

            
            LoadUserNamesCommand = ReactiveCommand.Create(() =>
            {
                var fd = new OpenFileDialog
                {
                    Filter = "JSON Files|*.json"
                };
                if (fd.ShowDialog() == true)
                {
                    var json = File.ReadAllText(fd.FileName);
                    // The anonymous array only supplies the shape and property types for
                    // deserialization; its literal values are never used. A null result is turned
                    // into a FormatException.
                    var items = JsonConvert.DeserializeAnonymousType(json,
                        new[] { new { Device = "ipx", Username = "iedadmin", Password = "password", Ip = "1.2.3.4" } }) ?? throw new FormatException();
                    foreach (var device in items)
                    {
                        // Entries are matched by IP only; entries with no matching device are
                        // ignored, only the first device with a given IP is filled, and a later
                        // entry for the same IP overwrites an earlier one.
                        var fdvm = Devices.FirstOrDefault(d => d.Device.IPString == device.Ip);
                        if (fdvm != null)
                        {
                            fdvm.Username = device.Username;
                            fdvm.Password = device.Password;
                        }
                    }
                }
            }, notUpdating);
            SaveUsernamesCommand = ReactiveCommand.Create(() =>
            {
                var sfd = new SaveFileDialog
                {
                    Filter = "JSON Files|*.json"
                };
                if (sfd.ShowDialog() == true)
                {
                    // Every device is written, including those without credentials, and the device
                    // field is always set to ipx whatever the device type.
                    var datas = Devices.Select(d => new
                    {
                        device = "ipx",
                        username = d.Username,
                        password = d.Password,
                        ip = d.Device.IPString
                    }).ToList();
                    var json = JsonConvert.SerializeObject(datas);
                    File.WriteAllText(sfd.FileName, json);
                }
            }, notUpdating);
        }

        /// <summary>
        /// Each addition sets DeviceType from the underlying device of the first added item, so the
        /// most recently added batch decides the type.
        /// </summary>
        private void Devices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems?.OfType<FirmwareDeviceViewModel>().Any() == true)
            {
                FirmwareDetails.DeviceType = e.NewItems.OfType<FirmwareDeviceViewModel>().First().Device.RealDevice.GetType();
            }
        }

        public string ProgressDescription => _progressDescription.Value;
        public CollectionViewSource DevicesView { get; }

        /// <summary>
        /// Determines if the view model is downloading firmware to all devices
        /// </summary>
        public bool IsUpdatingFirmware => _isUpdatingFirmware.Value;

        /// <summary>
        /// Determines the mode for the button based on
        /// the current state.
        /// </summary>
        public CommandMode CommandState => _commandState.Value;
        public string CommandText => _commandText.Value;

        /// <summary>
        /// Command that writes every entered username and password as a json
        /// containing entries with device type, username, password, ip address
        /// to a selected file.
        /// </summary>
        public ReactiveCommand<Unit, Unit> SaveUsernamesCommand { get; }

        /// <summary>
        /// Command that loads usernames and passwords from a json file
        /// where the json entries countain device type, username, password,
        /// and ip address.
        /// </summary>
        public ReactiveCommand<Unit, Unit> LoadUserNamesCommand { get; }

        /// <summary>
        /// Command to choose a new file by opening a file dialog
        /// </summary>
        public ReactiveCommand<Unit, Unit> OpenFileCommand { get; }

        /// <summary>
        /// The command that causes the view model to update
        /// all device firmware.
        /// </summary>
        public ReactiveCommand<Unit, Unit> UpdateFirmwareCommand { get; }

        /// <summary>
        /// View model that contains the filename and validation for
        /// the selected file.
        /// </summary>
        public FirmwareDetailsViewModel FirmwareDetails { get; }

        [Reactive]
        public string LastStatus { get; set; }

        [Reactive]
        public int DevicesToUpdate { get; set; }

        [Reactive]
        public int DevicesUpdated { get; set; }
        public double PercentageUpdated => _percentageUpdated.Value;

        public ObservableCollection<FirmwareDeviceViewModel> Devices { get; }

        [Reactive]
        public int MaxThreads { get; set; }

        /// <summary>
        /// Raised when the command is executed in Done mode.
        /// </summary>
        public event EventHandler Close;
        private readonly ObservableAsPropertyHelper<CommandMode> _commandState;
        private readonly ObservableAsPropertyHelper<string> _commandText;
        private readonly object _deviceLocker;
        private readonly ObservableAsPropertyHelper<bool> _isUpdatingFirmware;
        private readonly ObservableAsPropertyHelper<double> _percentageUpdated;
        private readonly ObservableAsPropertyHelper<string> _progressDescription;
        /// <summary>
        /// Null until the first update run starts, so Cancel does nothing before then.
        /// </summary>
        private SemaphoreSlim? _cts;
        /// <summary>
        /// Releases the current run's semaphore by one; what a device does in response is decided
        /// by the device view model.
        /// </summary>
        public void Cancel() => _cts?.Release();

        /// <summary>
        /// Button modes derived from device progress: All updates every device, Retry only failed
        /// ones, and Done closes the screen.
        /// </summary>
        public enum CommandMode
        {
            All,
            Retry,
            Done
        }
    }
}
