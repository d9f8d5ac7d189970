/*
 * Output channel contract that also exposes its Dante channel name.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.ObvoRa.Devices.Dante;

public interface IDanteChannel : IOutputChannel
{
    string DanteChannelName { get; }
}
