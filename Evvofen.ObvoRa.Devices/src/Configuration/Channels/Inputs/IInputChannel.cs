/*
 * Root contract for input channels, giving each one a read-only input number.
 */
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    public interface IInputChannel
    {
        int InputNumber{ get; }
    }
}
