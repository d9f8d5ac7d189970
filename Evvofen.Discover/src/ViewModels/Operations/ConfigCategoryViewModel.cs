/*
 * Turns a live list of configuration entries into a three-state selection flag and a count of
 * selected entries. The constructor builds two reactive pipelines over Entries and exposes their
 * latest results as read-only properties. Writing IsSelected sets the flag on the entries
 * themselves, and the pipeline then recomputes the value that is read back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

using DynamicData;
using DynamicData.Binding;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class ConfigCategoryViewModel : ReactiveObject
    {
        readonly ObservableAsPropertyHelper<bool?> _isSelected;
        readonly ObservableAsPropertyHelper<int> _selectionCount;

        [Reactive]
        public string Category { get; set; }
        public ObservableCollection<ConfigEntryViewModel> Entries { get; } = new ObservableCollection<ConfigEntryViewModel>();

        public ConfigCategoryViewModel()
        {
            var entriesObservable = Entries.ToObservableChangeSet();

            // AutoRefresh re-emits the change set when any entry's IsSelected changes, so
            // ToCollection hands Select a fresh snapshot on flag changes as well as on additions
            // and removals.
            _isSelected = entriesObservable
                .AutoRefresh(e => e.IsSelected)
                .ToCollection()
                .Select(entries =>
                {
                    // An empty list passes All and so reports true, while a selected entry that is
                    // not Selectable fails this test and makes the result null.
                    if(entries.All(e => e.IsSelected && e.Selectable))
                        return true;
                    if(entries.All(e => !e.IsSelected))
                        return false;
                    return null as bool?;
                })
                .ToProperty(this, x => x.IsSelected);

            // Counts every selected entry, whether it is Selectable or not.
            _selectionCount = entriesObservable
                .AutoRefresh(e => e.IsSelected)
                .ToCollection()
                .Select(entries => entries?.Count(e => e.IsSelected) ?? 0)
                .ToProperty(this, x => x.SelectionCount);
        }

        /// <summary>
        /// True if all entries are selected and selectable.
        /// False if no entry is selected.
        /// null otherwise.
        /// 
        /// Setting this to true or false will set
        /// <see cref="ConfigEntryViewModel.IsSelected"/> of all entries
        /// to the set value of this property if they are currently
        /// <see cref="ConfigEntryViewModel.Selectable"/>
        /// </summary>
        public bool? IsSelected
        {
            get => _isSelected.Value;
            set
            {
                // Null is ignored, and entries that are not Selectable keep their state, so
                // setting true on a non-empty list that has such an entry reads back as null or
                // false, not true.
                if(value.HasValue && Entries != null)
                {
                    foreach(var entry in Entries)
                    {
                        if(entry.Selectable)
                            entry.IsSelected = value.Value;
                    }
                }
            }
        }

        public int SelectionCount => _selectionCount.Value;
    }
}
