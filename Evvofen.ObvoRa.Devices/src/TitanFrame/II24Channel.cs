/*
 * An output channel that exposes its channel objects through a covariant type.
 */
namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

    public interface II24Channel<out TChannelObjects> : IOutputChannel
    {
        TChannelObjects ChannelObjects { get; }
    } // II24Channel
}
