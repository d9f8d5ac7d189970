/*
 * Status change announcing a found device, wrapping the full DanteDevice.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceFound : DanteStatusChanged {
        public DanteDevice Device { get; set; }

        /// <summary>
        /// Leaves StatusType at its default of 0, which is already DeviceFound.
        /// </summary>
        public DanteDeviceFound() {
        }

        public DanteDeviceFound(DanteDevice device) : base(DanteStatusType.DeviceFound) {
            Device = device;
        }

        /// <summary>
        /// Uses Device?.Name, so a null Device gives "Found " instead of throwing.
        /// </summary>
        public override string ToString() {
            return "Found " + Device?.Name;
        }
    }
}
