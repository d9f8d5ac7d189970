/*
 * Status change reporting a GPIO mask and values for a named device, tagged DeviceGpioChanged by
 * the three-argument constructor.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceGpioChanged : DanteStatusChanged {
        public string DeviceName { get; set; }
        public uint Mask { get; set; }
        public uint Values { get; set; }
        
        /// <summary>
        /// StatusType stays at its default of 0 here, which is DanteStatusType.DeviceFound.
        /// </summary>
        public DanteDeviceGpioChanged() {
        }
        public DanteDeviceGpioChanged(string deviceName, uint mask, uint values) : base(DanteStatusType.DeviceGpioChanged) {
            DeviceName = deviceName;
            Mask = mask;
            Values = values;
        }

        public override string ToString() {
            // Prints mask and values as unpadded uppercase hex. For example, device A with mask
            // 255 and values 10 gives "GPIO A: FF/A".
            return string.Format("GPIO {0}: {1:X}/{2:X}", DeviceName, Mask, Values);
        }
    }
}
