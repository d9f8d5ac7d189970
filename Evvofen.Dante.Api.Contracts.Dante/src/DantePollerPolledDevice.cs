/*
 * Poll result: the same three identifiers as DantePollerDevice plus the polling status found.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DantePollerPolledDevice {
        public int DeviceId { get; set; }
        public string Ip { get; set; }
        public string DanteName { get; set; }
        public DantePollingDeviceStatus DevicePollingStatus { get; set; }
    }
}
