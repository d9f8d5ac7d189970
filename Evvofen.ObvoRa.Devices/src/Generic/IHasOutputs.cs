/*
 * Adds lookup of an output channel by number to IOutputDevice. The type is covariant over the
 * channel type.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

    public interface IHasOutputs<out TChannelObject> : IOutputDevice<TChannelObject>
        where TChannelObject : IOutputChannel
    {
        TChannelObject this[int channelNumber] { get; }
    } // IHasOutputs
}
