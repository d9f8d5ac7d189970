/*
 * Event arguments naming a pinged device and carrying an opaque State object through IStateful.
 * Both values are stored as passed.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDevicePingedEventArgs : EventArgs, IStateful {
        public object State { get; set; }
        public string DeviceName { get; set; }

        public DanteDevicePingedEventArgs(string deviceName, object state) {
            DeviceName = deviceName;
            State = state;
        }
    }
}
