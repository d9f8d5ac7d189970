/*
 * Status change naming a removed device, tagged DeviceRemoved by the one-argument constructor.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceRemoved : DanteStatusChanged {
        public string DeviceName { get; set; }

        /// <summary>
        /// StatusType stays at its default of 0 here, which is DeviceFound, not DeviceRemoved.
        /// </summary>
        public DanteDeviceRemoved() {
        }

        public DanteDeviceRemoved(string deviceName) : base(DanteStatusType.DeviceRemoved) {
            DeviceName = deviceName;
        }

        public override string ToString() {
            return "Removed " + DeviceName;
        }
    }
}
