using System;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Reports whether the IP configuration looks usable, and raises a change event only after the
    /// cool-down for that direction has passed, so short drops or reconnects may not be reported.
    /// </summary>
    public interface INetworkStateInformer
    {
        /// <summary>
        /// Indicates if the IP address configuration appears to be valid for the current system.
        /// </summary>
        bool NetworkUp { get; }

        /// <summary>
        /// Gets or sets the elapsed time to wait before reporting the network status has changed from disconnected to connected.
        /// This allows DNS entries to be updated by DHCP servers and other services.
        /// </summary>
        TimeSpan CoolDownOnConnect { get; set; }

        /// <summary>
        /// Gets or sets the elapsed time to wait before reporting the network status has changed from connected to disconnected.
        /// </summary>
        TimeSpan CoolDownOnDisconnect { get; set; }

        /// <summary>
        /// Event raised whenever a change is determined to have occurred for IP address configuration.
        /// </summary>
        event EventHandler<NetworkStatusChangedEventArgs> NetworkStatusChanged;
    }
}
