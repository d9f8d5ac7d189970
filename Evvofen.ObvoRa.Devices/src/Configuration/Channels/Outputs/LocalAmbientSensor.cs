namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Any byte is accepted. The stated ID ranges are not checked.
    /// </summary>
    public class LocalAmbientSensor : IAmbientSensorDescriptor
    {
        /// <summary>
        /// Ambient ID. This should be between 0-7 when bit 7 is clear. Should be 0x80-0x87 with bit 7 set.
        /// </summary>
        public byte SensorId { get; set; }
    }
}
