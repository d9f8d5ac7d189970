/*
 * Contract for a discoverer that keeps lists of reachable and unreachable devices, per-protocol
 * enable switches and change events; StartPolling takes an adapter Guid and an interval in
 * milliseconds, and StopPolling ends polling.
 */
using System;
using System.Collections.Generic;

using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Dante;

namespace Evvofen.ObvoRa.Devices.Discovery
{
    public interface IDeviceDiscoverer
    {
        IList<IDevice> DiscoveredDevices { get; }
        IList<UnreachableDevice> UnreachableDevices { get; }

        bool EnableIednet { get; set; }
        bool EnableDante { get; set; }
        bool EnableCobranet { get; set; }
        bool EnableMulticast { get; set; }

        event EventHandler<DeviceFoundEventArgs> DevicesChanged;
        event EventHandler<UnreachableDeviceFoundEventArgs> UnreachableDevicesChanged;

        void StartPolling(Guid adapter, int intervalMs, bool doWcfPollRoutine = false);
        void StopPolling();
    }
}
