/*
 * Generic BGM listener that adds a typed BGM source, settable as a property or asynchronously.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic
{
    public interface IBgmListenerChannel<TSource> : Outputs.IBgmListenerChannel
    {
        TSource BgmSource { get; set; }

        Task SetBgmSourceAsync(TSource source);

        Task<TSource> GetBgmSourceAsync();
    }
}
