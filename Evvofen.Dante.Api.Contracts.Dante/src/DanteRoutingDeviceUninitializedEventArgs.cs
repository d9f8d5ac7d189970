/*
 * Event arguments naming a device whose routing was uninitialized, with an opaque State. No name
 * lists are carried.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRoutingDeviceUninitializedEventArgs : EventArgs, IStateful {
        public string DeviceName { get; set; }
        public object State { get; set; }

        public DanteRoutingDeviceUninitializedEventArgs(string deviceName, object state) {
            DeviceName = deviceName;
            State = state;
        }
    }
}
