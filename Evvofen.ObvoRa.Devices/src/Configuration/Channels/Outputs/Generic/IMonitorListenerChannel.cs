/*
 * Audio output that takes its monitor feed from a typed source, set as a property or
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic
{
    public interface IMonitorListenerChannel<TSource> : IAudioOutputChannel
    {
        TSource MonitorSource { get; set; }

        Task SetMonitorSourceAsync(TSource source);

        Task<TSource> GetMonitorSourceAsync();
    }
}
