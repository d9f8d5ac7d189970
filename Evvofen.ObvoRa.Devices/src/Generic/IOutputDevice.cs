namespace Evvofen.ObvoRa.Devices.Generic
{
    /// <summary>
    /// A device whose outputs are channels of the given kind. Every IHasOutputs device is one, so
    /// a device can be asked whether its channels support a feature (EQ, soundmasking...).
    /// </summary>
    public interface IOutputDevice<out TChannelObject>
    {
    } // IOutputDevice
}
