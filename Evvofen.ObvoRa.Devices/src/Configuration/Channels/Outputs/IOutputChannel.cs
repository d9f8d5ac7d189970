/*
 * Root contract for output channels, each identified by a read-only channel number.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    public interface IOutputChannel
    {
        int ChannelNumber { get; }
    }
}
