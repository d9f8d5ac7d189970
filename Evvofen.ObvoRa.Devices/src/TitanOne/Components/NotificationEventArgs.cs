using System;
using Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// Describes event arguments that are passed when a new notification is received.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class NotificationEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="NotificationEventArgs" /> class.</summary>
        /// <param name="message">The message.</param>
        internal NotificationEventArgs(NotificationResponseMessage message)
        {
            // Each notification part is copied only when present, so the properties left unset
            // stay null.
            if (message.Faults != null)
            {
                Faults = message.Faults;
            }

            if (message.Logic != null)
            {
                Logic = message.Logic;
            }

            if (message.Signals != null)
            {
                Signals = message.Signals;
            }
        }

        /// <summary>
        /// Gets the faults notification.
        /// </summary>
        /// <value>The faults.</value>
        /// <seealso cref="Messages.Notifications.FaultNotification" />
        public FaultNotification Faults { get; internal set; }

        /// <summary>
        /// Gets the logics notification.
        /// </summary>
        /// <value>The logics.</value>
        /// <seealso cref="Messages.Notifications.LogicNotification" />
        public LogicNotification Logic { get; internal set; }

        /// <summary>
        /// Gets the signals notification.
        /// </summary>
        /// <value>The signals.</value>
        /// <seealso cref="Messages.Notifications.SignalNotification" />
        public SignalNotification Signals { get; internal set; }
    }
}
