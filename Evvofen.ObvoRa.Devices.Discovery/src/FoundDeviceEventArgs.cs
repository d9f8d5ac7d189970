/*
 * Immutable event data set once by the constructor: the found IDevice, the DiscoveryAction that
 * produced it, and the IsNew flag passed by the caller.
 */
using System;

using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.Discovery
{
    public class FoundDeviceEventArgs : EventArgs
    {
        public IDevice NewDevice { get; }
        public DiscoveryAction Method { get; }
        public bool IsNew { get; }

        public FoundDeviceEventArgs(DiscoveryAction discMethod, bool isNewDevice, IDevice foundDevice)
        {
            Method = discMethod;
            IsNew = isNewDevice;
            NewDevice = foundDevice;
        }
    }
}
