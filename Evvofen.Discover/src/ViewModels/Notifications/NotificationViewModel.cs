/*
 * Abstract base for notification entries: stamps local creation time once at construction and
 * exposes reactive description text plus a click command that each subclass supplies.
 */
using System;
using System.Reactive;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Notifications
{
    public abstract class NotificationViewModel : ReactiveObject
    {
        public abstract ReactiveCommand<Unit, Unit> ClickAction { get; }

        protected NotificationViewModel()
        {
            // Local time, not UTC, fixed once so the value never changes afterward.
            TimeOccurred = DateTime.Now;
        }

        public DateTime TimeOccurred { get; }

        [Reactive]
        public string ShortDescription { get; set; }

        [Reactive]
        public string Description { get; set; }
    }
}
