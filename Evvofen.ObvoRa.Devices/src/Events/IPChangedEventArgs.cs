using Evvofen.ObvoRa.Devices.Configuration.I24;
using System;
using System.Net;

namespace Evvofen.ObvoRa.Devices.Events
{
    /// <summary>
    /// Provides event data for IP Changed Events
    /// </summary>
    public class IPChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the Device that had its IP Address changed.
        /// </summary>
        public IDevice Device { get; }

        /// <summary>
        /// Gets the Old IP Address before it was changed.
        /// </summary>
        public IPAddress OldAddress { get; }

        /// <summary>
        /// Gets the New IP Address of the Device.
        /// </summary>
        public IPAddress NewAddress => Device.IP;

        /// <summary>
        /// Creates a new instance of IpChangedEventArgs
        /// </summary>
        /// <param name="device">Device in question</param>
        /// <param name="oldAddress">Old IP address.</param>
        public IPChangedEventArgs(IDevice device, IPAddress oldAddress)
        {
            // NewAddress is not stored. It reads Device.IP each time, so it reflects any later
            // change to the device.
            Device = device;
            OldAddress = oldAddress;
        }
    }

    /// <summary>
    /// Arguements Used when a device comes offline.
    /// </summary>
    public class CameOfflineEventArgs : EventArgs
    {
        /// <summary>
        /// Device that came offline
        /// </summary>
        public IDevice OfflineDevice { get; set; }

        /// <summary>
        /// Creats a new instance of this class
        /// </summary>
        /// <param name="dev">Device that came offline</param>
        public CameOfflineEventArgs(IDevice dev)
        {
            OfflineDevice = dev;
        }
    }

    /// <summary>
    /// Arguments used when a device comes on line that was offline
    /// </summary>
    public class CameOnlineEventArgs
        : EventArgs
    {
        /// <summary>
        /// Gets the Device that for came online
        /// </summary>
        public IDevice OnlineDevice{ get; set; }

        public CameOnlineEventArgs(IDevice dev)
        {
            OnlineDevice = dev;
        }
    }

    /// <summary>
    /// Event data for a device that needs a reboot, together with the reason.
    /// </summary>
    public class RebootRequiredEventArgs : EventArgs
    {
        /// <summary>
        /// Device that requires a reboot
        /// </summary>
        public IDevice DeviceToBeRebooted {get;}

        /// <summary>
        /// Reason that the device needs to be rebooted
        /// </summary>
        public string Reason { get; }

        public RebootRequiredEventArgs(IDevice dev, string reason)
        {
            DeviceToBeRebooted = dev;
            Reason = reason;
        }
    }
}
