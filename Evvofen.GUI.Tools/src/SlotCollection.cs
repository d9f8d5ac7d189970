using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Evvofen.GUI.Interfaces;

namespace Evvofen.GUI.Tools
{
    /// <summary>
    /// Slots over a list of identifiers: each slot picks one item of the items source, and the
    /// identifier list always holds the identifiers of the filled slots, in slot order.
    /// Enumerating the collection gives the slots' items (null for an unknown identifier).
    /// </summary>
    public class SlotCollection<TItem, TIdentifier> : IEnumerable<TItem> where TItem : class, ISlottable<TIdentifier>
    {
        private readonly IList<TItem> _itemsSource;
        private readonly ObservableCollection<TIdentifier> _identifiers;
        // Compared by reference: a slot's Equals and hash code follow its changing identifier.
        private readonly List<SlotWrapper> _autoAddSlots = new List<SlotWrapper>();

        public SlotCollection(IList<TItem> itemsSource, ObservableCollection<TIdentifier> identifiers)
        {
            _itemsSource = itemsSource;
            _identifiers = identifiers;
            Slots = new ObservableCollection<SlotWrapper>();
            foreach (var id in identifiers.ToList())
            {
                var slot = new SlotWrapper<TItem, TIdentifier>(itemsSource) { ItemID = id };
                slot.PropertyChanged += Slot_PropertyChanged;
                Slots.Add(slot);
            }
        }

        /// <summary>
        /// When set, a slot whose item is cleared is taken out (the last slot stays).
        /// </summary>
        public bool RemoveCleared { get; set; }

        public ObservableCollection<SlotWrapper> Slots { get; }

        public IEnumerable<SlotWrapper<TItem, TIdentifier>> TypedSlots
        {
            get { return Slots.OfType<SlotWrapper<TItem, TIdentifier>>(); }
        }

        /// <summary>
        /// Adds a slot at the end. With autoAddIfLast, filling that slot while it is the last one
        /// adds a new empty slot after it.
        /// </summary>
        public void AddSlot(SlotWrapper<TItem, TIdentifier> slot, bool autoAddIfLast = false)
        {
            if (slot.ItemsSource == null)
                slot.ItemsSource = _itemsSource;
            slot.PropertyChanged += Slot_PropertyChanged;
            if (autoAddIfLast)
                _autoAddSlots.Add(slot);
            Slots.Add(slot);
            SyncIdentifiers();
        }

        private static bool IsFilled(SlotWrapper<TItem, TIdentifier> slot)
        {
            return slot.ItemID != null && !EqualityComparer<TIdentifier>.Default.Equals(slot.ItemID, default(TIdentifier));
        }

        private void Slot_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SlotWrapper.ItemID))
                return;

            var slot = (SlotWrapper<TItem, TIdentifier>)sender;
            if (IsFilled(slot))
            {
                if (_autoAddSlots.Any(s => ReferenceEquals(s, slot)) && ReferenceEquals(Slots.LastOrDefault(), slot))
                    AddSlot(new SlotWrapper<TItem, TIdentifier>(_itemsSource), autoAddIfLast: true);
            }
            else if (RemoveCleared && !ReferenceEquals(Slots.LastOrDefault(), slot))
            {
                slot.PropertyChanged -= Slot_PropertyChanged;
                _autoAddSlots.RemoveAll(s => ReferenceEquals(s, slot));
                for (int i = 0; i < Slots.Count; i++)
                    if (ReferenceEquals(Slots[i], slot)) { Slots.RemoveAt(i); break; }
            }
            SyncIdentifiers();
        }

        private void SyncIdentifiers()
        {
            var filled = TypedSlots.Where(IsFilled).Select(s => s.ItemID).ToList();
            if (filled.SequenceEqual(_identifiers))
                return;
            _identifiers.Clear();
            foreach (var id in filled)
                _identifiers.Add(id);
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return TypedSlots.Select(s => s.SelectedItem).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
