/*
 * Status change naming one device, tagged DevicePinged. Unlike DanteDevicePingChanged, it carries
 * no up or down flag.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDevicePinged : DanteStatusChanged {
        public string DeviceName { get; set; }

        public DanteDevicePinged(string deviceName) : base(DanteStatusType.DevicePinged) {
            DeviceName = deviceName;
        }
    }
}
