/*
 * Status change carrying a device name and the PingUp flag, tagged DevicePingChanged at
 * construction.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDevicePingChanged : DanteStatusChanged {
        public string DeviceName { get; set; }
        public bool PingUp { get; set; }

        public DanteDevicePingChanged(string deviceName, bool pingUp) : base(DanteStatusType.DevicePingChanged) {
            DeviceName = deviceName;
            PingUp = pingUp;
        }
    }
}
