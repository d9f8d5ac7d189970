/*
 * Drives a dialog that loads a configuration file, lets the user pick which of its entries to
 * keep, and pushes the rebuilt file to a list of devices in parallel. openFile parses the chosen
 * file into ConfigCategories, and the summed SelectionCount of those categories gates
 * UpdateConfigCommand. Each run builds the file text once through the parser and hands it to every
 * device's UpdateConfigFileAsync, with one shared cancellation source that Cancel() trips. Each
 * device's CurrentProgress feeds back into CommandState, which turns the single command button
 * into Update, Retry or Close, while DevicesUpdated and DevicesToUpdate drive the progress text.
 */
using Evvofen.Discover.Repositories;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class ImportConfigViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<CommandMode> _commandState;
        private readonly ObservableAsPropertyHelper<string> _commandText;
        private readonly ObservableAsPropertyHelper<CollectionViewSource> _devicesView;
        private readonly ObservableAsPropertyHelper<bool> _hasConfigEntries;
        private readonly ObservableAsPropertyHelper<float> _percentageUpdated;
        private readonly ObservableAsPropertyHelper<string> _progressDescription;
        private readonly ObservableAsPropertyHelper<int> _selectionCount;
        private readonly ObservableAsPropertyHelper<bool> _updateInProgress;
        /// <summary>
        /// Shared by every device task of the current run. It is cancelled and replaced at the
        /// start of each run, and cancelled by Cancel().
        /// </summary>
        private CancellationTokenSource _cts;
        public ObservableCollection<UpdateConfigDeviceViewModel> DeviceList { get; } = new ObservableCollection<UpdateConfigDeviceViewModel>();
        public ObservableCollection<ConfigCategoryViewModel> ConfigCategories { get; } = new ObservableCollection<ConfigCategoryViewModel>();

        public ImportConfigViewModel(IConfigFileParser parser = null)
        {
            // An injected parser wins; otherwise the one registered with Splat's service locator
            // is used.
            Parser = parser ?? Locator.Current.GetService<IConfigFileParser>();
            // This is a fraction from 0 to 1, not a percentage: 3 of 4 devices gives 0.75. With
            // nothing to update it is 0, which avoids dividing by zero.
            _percentageUpdated = this.WhenAnyValue(x => x.DevicesToUpdate, x => x.DevicesUpdated, (toUpdate, updated) => toUpdate > 0 ? ((float)updated) / toUpdate : 0).ToProperty(this, x => x.PercentageUpdated);
            
            var entriesChangeSet = ConfigCategories.ToObservableChangeSet();
            // AutoRefresh re-emits when any category's SelectionCount changes, not only when
            // categories are added or removed, so the total stays current as entries are ticked.
            _selectionCount = entriesChangeSet.AutoRefresh(a => a.SelectionCount).ToCollection().Select(entries => entries.Sum(e => e.SelectionCount)).ToProperty(this, x => x.SelectionCount);
            _hasConfigEntries = entriesChangeSet.ToCollection().Select(entries => entries != null && entries.Any()).ToProperty(this, x => x.HasConfigEntries);

            var commandState = DeviceList.ToObservableChangeSet().AutoRefresh(x => x.CurrentProgress);
            // Failure outranks completion, so one device at -1 makes the mode Retry even if the
            // rest reached 100. The mode is Done only when every device is at 100, and an empty
            // list also reads as Done because All holds for no elements. Otherwise it is All.
            _commandState = commandState.Select(x => DeviceList?.Any(d => d.CurrentProgress < 0) == true ? CommandMode.Retry : DeviceList?.All(d => d.CurrentProgress == 100) == true ? CommandMode.Done : CommandMode.All ).ToProperty(this, x => x.CommandState);

            var validSelectionIfConfigs = this.WhenAnyValue(x => x.SelectionCount, count => count > 0);
            // Nothing can run until at least one entry is selected, and this applies in Retry and
            // Done modes too.
            UpdateConfigCommand = ReactiveCommand.CreateFromTask(updateConfigFileAsync, validSelectionIfConfigs);
            _updateInProgress = UpdateConfigCommand.IsExecuting.ToProperty(this, x => x.UpdateInProgress);

            _commandText = this.WhenAnyValue(x => x.CommandState, x => x.UpdateInProgress, (x, updating) =>
            {
                // While a run is executing, the label shows Updating whatever the mode.
                if(updating) return Resources.ApplicationStrings.Updating;
                return x switch
                {
                    CommandMode.All => Resources.ApplicationStrings.Update,
                    CommandMode.Retry => Resources.ApplicationStrings.Retry,
                    CommandMode.Done => Resources.ApplicationStrings.Close,
                    _ => "---"
                };
            }).ToProperty(this, x => x.CommandText);

            var canOpenFile = this.WhenAnyValue(x => x.UpdateInProgress, x => !x);
            OpenFileCommand = ReactiveCommand.Create(openFile, canOpenFile);
            var canSelectConfigs = this.WhenAnyValue(x => x.UpdateInProgress, x => x.HasConfigEntries, (updating, hasConfig) => !updating && hasConfig);
            SelectSettingsCommand = ReactiveCommand.CreateFromTask(selectSettings, canSelectConfigs);
            // With 3 of 4 devices done this reads roughly "3 / 4 Updated: (75%)". The percent
            // format follows the current culture.
            _progressDescription = this.WhenAnyValue(x => x.DevicesUpdated, x => x.DevicesToUpdate, x => x.PercentageUpdated, (updated, toUpdate, percent) => $"{updated} / {toUpdate} Updated: ({percent:P0})").ToProperty(this, x => x.ProgressDescription);
            // Sorting ascending on CurrentProgress puts failed devices (-1) ahead of those still
            // in progress or finished.
            _devicesView = this.WhenAnyValue(d => d.DeviceList).Select(x =>
            {
                var view = new CollectionViewSource { Source = x };
                view.SortDescriptions.Add(new SortDescription("CurrentProgress", ListSortDirection.Ascending));
                return view;
            }).ToProperty(this, x => x.DevicesView);
        }

        public event EventHandler Close;
        public bool UpdateInProgress => _updateInProgress.Value;
        public CollectionViewSource DevicesView => _devicesView.Value;
        public string ProgressDescription => _progressDescription.Value;
        public ReactiveCommand<Unit, Unit> SelectSettingsCommand { get; }
        public int SelectionCount => _selectionCount.Value;
        public bool HasConfigEntries => _hasConfigEntries.Value;
        public ReactiveCommand<Unit, Unit> OpenFileCommand { get; }
        public ReactiveCommand<Unit, Unit> UpdateConfigCommand { get; }
        public CommandMode CommandState => _commandState.Value;
        public string CommandText => _commandText.Value;

        [Reactive] public int DevicesUpdated { get; set; }
        [Reactive] public int DevicesToUpdate { get; set; }
        public float PercentageUpdated => _percentageUpdated.Value;
        private IConfigFileParser Parser { get; }
        [Reactive] public string FilePath { get; set; }

        public enum CommandMode
        {
            All,
            Retry,
            Done
        }
        public void Cancel()
        {
            _cts?.Cancel();
        }

        private async Task updateConfigFileAsync()
        {
            // The mode is read once to choose between closing and sending. In Done mode the
            // command only raises Close.
            var state = CommandState;
            if(state == CommandMode.Done)
            {
                Close?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (state > CommandMode.Retry) return;
            if (DeviceList != null)
            {
                // The run iterates over a copy of the list, so later changes to DeviceList do not
                // affect it.
                var deviceList = DeviceList.ToList();
                if (CommandState == CommandMode.Retry)
                {
                    // In Retry mode only the failed devices are sent again, and the successful
                    // ones keep their 100.
                    deviceList = DeviceList.Where(d => d.CurrentProgress < 0).ToList();
                }
                foreach (var device in deviceList)
                {
                    // Resetting progress to 0 moves the selected devices out of the -1 or 100
                    // states, so CommandState re-evaluates to All while the run proceeds.
                    device.CurrentStatus = null;
                    device.CurrentProgress = 0;
                }
                DevicesToUpdate = deviceList.Count;
                DevicesUpdated = 0;
                _cts?.Cancel();
                _cts = new CancellationTokenSource();
                // The file text is built once from the current category selections and the
                // lowercased extension of the loaded file, so ".CFG" becomes ".cfg". Every device
                // receives the same contents.
                var fileContents = Parser.BuildConfigFile("ipx", Path.GetExtension(FilePath).ToLower(), ConfigCategories);
                // Each device runs on the thread pool and all of them run concurrently. The await
                // completes only when every device task has finished.
                await Task.WhenAll(deviceList.Select(device => Task.Run(async () =>
                {
                    try
                    {
                        await device.UpdateConfigFileAsync(fileContents, _cts);
                    }
                    finally
                    {
                        // The count runs in finally, so a device that fails or is cancelled still
                        // advances DevicesUpdated. The increment is scheduled on the UI scheduler
                        // because this task runs off the UI thread and the counter drives bound
                        // properties.
                        RxApp.MainThreadScheduler.Schedule(() => DevicesUpdated++);
                    }
                })));
            }
        }

        private void UpdateCurrentProgress()
        {   
            DevicesUpdated++;
        }

        void openFile()
        {
            // The file filter comes only from the first device in the list.
            var d = new System.Windows.Forms.OpenFileDialog
            {
                Filter = $"{DeviceList.FirstOrDefault()?.RealDevice?.ConfigFileExtensionFilter}",
            };
            var result = d.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = d.FileName;
                var contents = File.ReadAllText(d.FileName);
                // A newly loaded file replaces all previous categories, and the change-set
                // pipelines recompute SelectionCount and HasConfigEntries.
                ConfigCategories.Clear();
                ConfigCategories.AddRange(Parser.GetConfigEntries("ipx", Path.GetExtension(FilePath).ToLower(), contents).ToList());
            }
        }

        private async Task selectSettings()
        {
            var vm = new ConfigEntrySelectionViewModel();
            vm.ConfigCategories.AddRange(ConfigCategories);
            // Shown modally over the main window. The command is enabled only when no run is in
            // progress and categories exist.
            var popup = new Views.ConfigEntrySelectionPopup(vm)
            {
                Owner = Views.MainWindow.Instance
            };
            popup.ShowDialog();
        }
    }
}
