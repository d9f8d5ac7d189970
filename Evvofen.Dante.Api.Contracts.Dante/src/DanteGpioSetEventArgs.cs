/*
 * Event arguments for a GPIO set on a named device. They carry only the name and an opaque State,
 * not the mask or the values.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteGpioSetEventArgs : EventArgs, IStateful {
        public string DeviceName { get; set; }
        public object State { get; set; }
        
        public DanteGpioSetEventArgs(string deviceName, object state) {
            DeviceName = deviceName;
            State = state;
        }
    }
}
