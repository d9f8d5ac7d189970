/*
 * An observable collection whose change events can be paused: while SuppressNotification is true,
 * every CollectionChanged event is swallowed, and setting it back to false raises a single Reset
 * so bound views reload the whole list.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Evvofen.Discover.Helpers
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private bool _notificationSuppressed;
        private bool _suppressNotification;

        public bool SuppressNotification {
            get => _suppressNotification;
            set
            {
                // Setting the same value again does nothing, so a Reset follows only a real change
                // from true to false, even when no edits happened meanwhile.
                if (_suppressNotification == value) return;

                _suppressNotification = value;
                if (_suppressNotification) return;

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                _notificationSuppressed = false;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (SuppressNotification)
            {
                _notificationSuppressed = true;
                return;
            }

            base.OnCollectionChanged(e);
        }
    }
}
