/*
 * Event arguments naming a device whose routing is ready. Unlike most event args here, it does not
 * implement IStateful.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceRoutingReadyEventArgs : EventArgs {
        public string DeviceName { get; set; }

        public DanteDeviceRoutingReadyEventArgs(string deviceName) {
            DeviceName = deviceName;
        }
    }
}
