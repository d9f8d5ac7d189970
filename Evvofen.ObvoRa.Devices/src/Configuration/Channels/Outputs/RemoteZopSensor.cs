namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    using System.Net;

    /// <summary>
    /// Points at one input channel on a remote device by its IP address.
    /// </summary>
    public class RemoteZopSensor : IAmbientSensorDescriptor
    {
        /// <value>
        /// Address of the Zop device.
        /// </value>
        public IPAddress Ip { get; set; }
        
        /// <value>
        /// Input channel of ZOP device.
        /// </value>
        public int SensorId { get; set; }
    }
}
