using System.Collections;
using GalaSoft.MvvmLight;

namespace Evvofen.GUI.Tools
{
    /// <summary>
    /// The untyped part of a slot: the identifier it holds and the items it is chosen from.
    /// </summary>
    public abstract class SlotWrapper : ObservableObject
    {
        private object _itemID;
        private IEnumerable _itemsSource;

        public object ItemID
        {
            get { return _itemID; }
            set
            {
                if (Equals(_itemID, value)) return;
                _itemID = value;
                RaisePropertyChanged(nameof(ItemID));
                RaisePropertyChanged(nameof(ItemDisplayString));
            }
        }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                RaisePropertyChanged(nameof(ItemsSource));
                RaisePropertyChanged(nameof(ItemDisplayString));
            }
        }

        public abstract string ItemDisplayString { get; }
    }
}
