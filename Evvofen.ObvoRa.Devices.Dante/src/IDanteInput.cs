/*
 * Input channel contract that also exposes a readable name.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;

namespace Evvofen.ObvoRa.Devices.Dante;

public interface IDanteInput : IInputChannel
{
    string Name { get; }
}
