/*
 * Event data for a change in the discovered-device list: the constructor stores which
 * DiscoveryAction happened and to which IDevice, and TimeStamp records local creation time.
 */
using System;

using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Dante;
using Evvofen.ObvoRa.Devices.Discovery;

namespace Evvofen.ObvoRa.Devices.Discovery
{
    public class DeviceFoundEventArgs : EventArgs
    {
        public DateTime TimeStamp { get; } = DateTime.Now;
        public DeviceFoundEventArgs(DiscoveryAction action, IDevice device)
        {
            this.Action = action;
            this.Device = device;
        }
        public DiscoveryAction Action { get; internal set; }

        public IDevice Device { get; internal set; }
    }
}
