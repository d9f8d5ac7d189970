/*
 * Tracks a selected item by its identifier alone. Setting SelectedItem stores only the item's ID
 * in the base ItemID, and reading it searches ItemsSource for a matching ID each time. Display
 * text, equality and hashing are all derived from that ID.
 */
using Evvofen.GUI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.GUI.Tools
{
    public class SlotWrapper<TItem, TIdentifier> : SlotWrapper where TItem : class, ISlottable<TIdentifier>
    {
        public SlotWrapper(IEnumerable<TItem> itemsSource, TItem item = null)
        {
            this.ItemsSource = itemsSource;
            this.SelectedItem = item;
        }

        private IEnumerable<TItem> TypedItemsSource
        {
            get
            {
                // The `as` cast gives null if ItemsSource holds a different element type, and
                // SelectedItem then reads as null.
                return this.ItemsSource as IEnumerable<TItem>;
            }
        }

        public new TIdentifier ItemID
        {
            get
            {
                // A null base value maps to default, for example 0 for int IDs, because casting
                // null to a value-type TIdentifier would throw.
                if (base.ItemID == null)
                    return default(TIdentifier);

                return (TIdentifier)base.ItemID;
            }
            set
            {
                base.ItemID = value;
            }
        }

        public TItem SelectedItem
        {
            get
            {
                // With duplicate IDs the first match wins. An ID with no match in the source
                // yields null.
                return TypedItemsSource?.FirstOrDefault(i =>
                        object.Equals(this.ItemID, i.ID)) ?? default(TItem);
            }
            set
            {
                // Setting an item whose ID already matches changes nothing, so the base ItemID is
                // not rewritten.
                if (value == null && ItemID != null)
                {
                    this.ItemID = default(TIdentifier);
                }
                else if (value != null && !object.Equals(ItemID, value.ID))
                {
                    this.ItemID = value.ID;
                }
            }
        }
        public override string ItemDisplayString
        {
            get
            {
                // The cast assumes every slotted item also implements IEvvofenViewModelBase; otherwise
                // this throws.
                if (SelectedItem != null)
                    return ((IEvvofenViewModelBase)this.SelectedItem).DisplayString;
                else if (!object.Equals(ItemID, default(TIdentifier)))
                    return string.Format("Unknown ({0})", this.ItemID);

                // This is reached only when neither an item nor a non-default ID is present.
                return string.Empty;
            }
        }
         
        public override bool Equals(object obj)
        {
            SlotWrapper<TItem, TIdentifier> cmp = obj as SlotWrapper<TItem, TIdentifier>;

            if (cmp == null)
                return false;

            // Wrappers over different sources still compare equal when their IDs match.
            return object.Equals(cmp.ItemID, this.ItemID);
        }

        public override int GetHashCode()
        {
            // A null ID hashes to 0, matching Equals, which treats two null IDs as equal.
            if (this.ItemID == null)
                return 0;

            return this.ItemID.GetHashCode();
        }
    }
}
