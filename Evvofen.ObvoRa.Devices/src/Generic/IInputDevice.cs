/*
 * An input device that lists its input channels and also looks one up by number. The type is
 * covariant over the channel type.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
    using System.Collections.Generic;

    public interface IInputDevice<out TInputChannel> : IDevice
        where TInputChannel : IInputChannel
    {
        IEnumerable<TInputChannel> Inputs { get; }
        TInputChannel this[int inputNumber] { get; }
    } // IInputDevice
}
