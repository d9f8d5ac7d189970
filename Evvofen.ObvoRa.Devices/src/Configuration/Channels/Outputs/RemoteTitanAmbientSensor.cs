namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Both values are stored as given. Nothing here checks that SensorId lies within 0-7 or
    /// 0x80-0x87.
    /// </summary>
    public class RemoteTitanAmbientSensor : IAmbientSensorDescriptor
    {
        /// <summary>
        /// This handle is an index for which device the process should get data from. It is set
        /// to point to the device by the instruction '=' in Titan.
        /// </summary>
        public ushort DeviceHandle { get; set; }
        
        /// <summary>
        /// Ambient ID. This should be between 0-7 when bit 7 is clear. Should be 0x80-0x87 with bit 7 set.
        /// With bit 7 set, the last bit of byte 3 determines which amb input is used for the output. Setting
        /// bit 7 here will also affect the chosen processing by the upper three bytes.
        /// </summary>
        public byte SensorId { get; set; }
    }
}
