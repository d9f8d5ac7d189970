/*
 * Base of the status change messages, tagged by StatusType. The parameterless constructor leaves
 * the tag at 0, which is DeviceFound.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteStatusChanged {
        public DanteStatusChanged(DanteStatusType statusType) {
            StatusType = statusType;
        }

        public DanteStatusChanged() {
        }

        public DanteStatusType StatusType { get; set; }
    }
}
