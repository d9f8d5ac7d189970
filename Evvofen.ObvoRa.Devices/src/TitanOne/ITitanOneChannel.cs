/*
 * A TitanOne channel that combines many channel capabilities, links back to its TitanOneFrame
 * owner, and sets the page flag asynchronously.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using System.Threading.Tasks;

    public interface ITitanOneChannel : IDelayableChannel, IAmbientChannel, IBgmListenerChannel, IEQChannel, ISoundmaskingChannel, IMonitorableChannel, IPagingChannel
    {
        TitanOneFrame Owner { get; }
        Task SetPageFlagAsync(int value);
    }
}
