/*
 * A device to poll, identified by a numeric id, an IP string and its Dante name.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DantePollerDevice {
        public int DeviceId { get; set; }
        public string Ip { get; set; }
        public string DanteName { get; set; }
    }
}
