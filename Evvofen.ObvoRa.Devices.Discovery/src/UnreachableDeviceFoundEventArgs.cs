/*
 * Event data pairing an UnreachableDeviceAction with the UnreachableDevice it applies to;
 * TimeStamp takes local time at creation.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Discovery
{

    public class UnreachableDeviceFoundEventArgs : EventArgs
    {
        public DateTime TimeStamp { get; } = DateTime.Now;
        public UnreachableDeviceFoundEventArgs(UnreachableDeviceAction action, UnreachableDevice device)
        {
            this.Action = action;
            this.Device = device;
        }
        public UnreachableDeviceAction Action { get; internal set; }

        public UnreachableDevice Device { get; internal set; }
    }
}
