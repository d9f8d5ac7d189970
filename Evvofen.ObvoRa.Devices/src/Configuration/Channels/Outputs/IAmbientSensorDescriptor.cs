namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// A noise sensor an ambient channel listens to: a local sensor, a sensor on a remote Titan or
    /// a remote Zop. Each kind carries its own address fields.
    /// </summary>
    public interface IAmbientSensorDescriptor
    {
    }
}
