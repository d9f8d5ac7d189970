/*
 * Extends DanteErroredEventArgs with the name of the device. The code, message and state go to the
 * base constructor, and only DeviceName is stored here.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceErroredEventArgs : DanteErroredEventArgs {
        public string DeviceName { get; set; }

        public DanteDeviceErroredEventArgs(DanteDeviceErrorCode errorCode, string errorMessage, string deviceName, object state) : base(errorCode, errorMessage, state) {
            DeviceName = deviceName;
        }
    }
}
