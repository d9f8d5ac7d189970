/*
 * Describes one capability entry: its DanteDeviceCapabilityType plus ReadOnly and Inferred flags.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceCapability {
        public DanteDeviceCapabilityType Type { get; set; }
        public bool ReadOnly { get; set; }
        public bool Inferred { get; set; }
    }
}
