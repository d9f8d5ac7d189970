/*
 * A logic input device with a pull-up resistor setting. It can be read as a property or read and
 * written through asynchronous calls.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using System.Threading.Tasks;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;

    public interface ILogicInputDevice<out TLogicInputChannel> : IInputDevice<TLogicInputChannel>, IDevice
        where TLogicInputChannel : ILogicInputChannel
    {
        bool PullupResistor { get; set; }
        Task<bool> GetPullupResistorAsync();
        Task SetPullupResistorAsync(bool pullupResistor);
    }
}
