/*
 * Presents one audio output device as a list of selectable channel rows, limited to the channels
 * the predicate accepts, with a tri-state SelectAll kept in step with the rows in both directions.
 * Setting SelectAll to true or false pushes that value to every row. Any change to a row
 * recomputes SelectAll as true, false or null for a mix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Outputs
{
    public class OutputDeviceViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<string> _selectAllTextHelper;

        public OutputDeviceViewModel(IHasAudioOutputs<IAudioOutputChannel> device,
            System.Predicate<IOutputChannel> includeInList)
        {
            Device = device;
            DisplayString = device.ToString();

            Outputs = device.Channels
                .Where(c => includeInList(c))
                .Select(c => new OutputViewModel(c))
                .ToList();

            // The text reads "Select None" for both true and null, and "Select All" only when
            // SelectAll is false.
            _selectAllTextHelper = this.WhenAnyValue(v => v.SelectAll)
                .Select(s => s == false ? "Select All" : "Select None")
                .ToProperty(this, v => v.SelectAllText);

            // Null is ignored here, so the mixed state computed below never changes any row.
            this.WhenAnyValue(v => v.SelectAll)
                .Subscribe(a =>
                {
                    if (a == true)
                    {
                        foreach (var output in Outputs)
                            output.IsSelected = true;
                    }
                    else if (a == false)
                    {
                        foreach (var output in Outputs)
                            output.IsSelected = false;
                    }
                });

            // Each row subscription fires once at construction, so with all rows unselected
            // SelectAll starts false, and with no rows it stays null. While the true/false loop
            // above runs, intermediate mixes set SelectAll to null, which that handler ignores,
            // and the last row settles the final value. Example: 3 rows with 1 selected gives
            // null.
            foreach (var output in Outputs)
            {
                output.WhenAnyValue(v => v.IsSelected)
                    .Subscribe(_ =>
                    {
                        if (Outputs.All(v => v.IsSelected))
                            SelectAll = true;
                        else if (Outputs.All(v => !v.IsSelected))
                            SelectAll = false;
                        else
                            SelectAll = null;
                    });
            }
        }

        public IHasAudioOutputs<IAudioOutputChannel> Device { get; }
        public List<OutputViewModel> Outputs { get; }

        public string DisplayString { get; }

        /// <summary>
        /// If null, reflects a some &lt; all. If true or false, indicates that the
        /// user manually set SelectAll, or indicates that all rows are selected or deselected.
        /// </summary>
        [Reactive]
        public bool? SelectAll { get; set; }

        public string SelectAllText => _selectAllTextHelper.Value;
    }
}
