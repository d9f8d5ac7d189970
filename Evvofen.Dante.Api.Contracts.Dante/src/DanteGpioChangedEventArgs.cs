/*
 * Event arguments mirroring DanteDeviceGpioChanged: a device name with unsigned 32-bit mask and
 * values. It has no State because it does not implement IStateful.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteGpioChangedEventArgs : EventArgs {
        public string DeviceName { get; set; }
        public uint Mask { get; set; }
        public uint Values { get; set; }
        
        public DanteGpioChangedEventArgs(string deviceName, uint mask, uint values) {
            DeviceName = deviceName;
            Mask = mask;
            Values = values;
        }
    }
}
