/*
 * Serves as the base for an operation applied to audio output channels chosen across several
 * devices. It builds one OutputDeviceViewModel per device that has matching channels, tracks a
 * tri-state SelectAll and a count of selected channels, and runs ExecuteCommand, which hands the
 * chosen channels to the derived class's PerformActionAsync. The top-level SelectAll cascades to
 * each device's SelectAll, which cascades to that device's rows, and row changes flow back up the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Outputs
{
    public abstract class OutputSelectionViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<string> _selectAllTextHelper;

        protected OutputSelectionViewModel(IEnumerable<IDevice> devices, System.Predicate<IOutputChannel> includeInList)
        {
            CommandText = "Execute";
            OperationText = "Operation";

            // A device gets no selector if it does not implement
            // IHasAudioOutputs<IAudioOutputChannel> or if it has no channel the predicate accepts.
            DeviceSelectors = devices
                .OfType<IHasAudioOutputs<IAudioOutputChannel>>()
                .Where(z => z.Channels.Any(c => includeInList(c)))
                .Select(d => new OutputDeviceViewModel(d, includeInList))
                .ToList();

            FlatSelectors = DeviceSelectors
                .SelectMany(d => d.Outputs)
                .Where(o => includeInList(o.Channel))
                .ToList();

            var outputSelections = FlatSelectors
                .Select(output => output.WhenAnyValue(o => o.IsSelected))
                .ToList();

            // CombineLatest waits until every row's observable has emitted, which WhenAnyValue
            // does at once. After that, on each row change, the command is enabled only while at
            // least one row is selected.
            var outputSelectionsCanExecute = outputSelections
                .CombineLatest()
                .Select(_ => FlatSelectors.Any(s => s.IsSelected));

            ExecuteCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // The query is lazy, so the selection is read at the moment PerformActionAsync
                // enumerates the channels.
                var channels = FlatSelectors.Where(s => s.IsSelected).Select(s => s.Channel);

                await PerformActionAsync(channels);
            }, outputSelectionsCanExecute);

            _selectAllTextHelper = this.WhenAnyValue(v => v.SelectAll)
                            .Select(s => s == false ? "Select All" : "Select None")
                            .ToProperty(this, v => v.SelectAllText);


            // A device whose SelectAll is null counts as mixed, so the top-level value is true or
            // false only when every device agrees. For example, one fully selected device and one
            // partly selected device give null.
            foreach (var deviceSelector in DeviceSelectors)
            {
                deviceSelector.WhenAnyValue(s => s.SelectAll)
                    .Subscribe(_ =>
                    {
                        if (DeviceSelectors.All(s => s.SelectAll == true))
                            SelectAll = true;
                        else if (DeviceSelectors.All(s => s.SelectAll == false))
                            SelectAll = false;
                        else
                            SelectAll = null;
                    });

                foreach (var output in deviceSelector.Outputs)
                {
                    output.WhenAnyValue(s => s.IsSelected)
                        .Subscribe(_ =>
                        {
                            // Recounts every row on each change. With 2 of 3 rows selected on one
                            // device and 1 row selected on another, the count is 3.
                            SelectionCount = DeviceSelectors
                                .SelectMany(s => s.Outputs)
                                .Count(o => o.IsSelected);
                        });
                }
            }

            // This is subscribed after the device handlers, so its first value is already derived
            // from the devices' initial state. Null leaves the devices untouched.
            this.WhenAnyValue(s => s.SelectAll)
                .Subscribe(s =>
                {
                    if (s == true)
                    {
                        foreach (var deviceSelector in DeviceSelectors)
                            deviceSelector.SelectAll = true;
                    }
                    else if (s == false)
                    {
                        foreach (var deviceSelector in DeviceSelectors)
                            deviceSelector.SelectAll = false;
                    }
                });
        }

        public List<OutputViewModel> FlatSelectors { get; }
        public List<OutputDeviceViewModel> DeviceSelectors { get; }

        [Reactive]
        public string CommandText { get; set; }
        [Reactive]
        public string OperationText { get; set; }
        
        public ReactiveCommand<Unit, Unit> ExecuteCommand { get; }

        /// <summary>
        /// If null, reflects a some &lt; all. If true or false, indicates that the
        /// user manually set <see cref="SelectAll"/>, or indicates that all 
        /// devices/outputs are selected or deselected.
        /// </summary>
        [Reactive]
        public bool? SelectAll { get; set; }

        public string SelectAllText => _selectAllTextHelper.Value;

        [Reactive]
        public int SelectionCount { get; set; }

        protected abstract Task PerformActionAsync(IEnumerable<IOutputChannel> channels);
    }

    /// <summary>
    /// One selectable channel row; its label is fixed at construction from the channel number, such
    /// as "Channel 4".
    /// </summary>
    public class OutputViewModel : ReactiveObject
    {
        public Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.IOutputChannel Channel { get; }

        public OutputViewModel(Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.IOutputChannel channel)
        {
            Channel = channel;
            DisplayString = $"Channel {Channel.ChannelNumber}";
        }

        [Reactive]
        public bool IsSelected { get; set; }

        public string DisplayString { get; }
    }
}
