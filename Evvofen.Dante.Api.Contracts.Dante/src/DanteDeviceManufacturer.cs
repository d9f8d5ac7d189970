/*
 * Holds the manufacturer and model details reported for a device, mostly as strings, plus an
 * unsigned Capabilities value whose bits are not read here. ModelId and ModelName also exist on
 * DanteDevice, and nothing keeps the two copies in step.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceManufacturer {
        public string Manufacturer { get; set; }
        public string ManufacturerName { get; set; }
        public uint Capabilities { get; set; }
        public string FirmwareVersion { get; set; }
        public string ModelId { get; set; }
        public string ModelName { get; set; }
        public string ModelVersion { get; set; }
        public string ModelVersionString { get; set; }
        public string SerialId { get; set; }
        public string SoftwareVersion { get; set; }
    }
}
