using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic
{
    /// <summary>
    /// Typed version of the monitorable channel, which adds routing of a source into the monitor.
    /// </summary>
    public interface IMonitorableChannel<in TSource> : IAudioOutputChannel
    {
        /// <summary>
        /// Sets the monitor routing point for this antenna.
        /// </summary>
        /// <param name="point">
        /// MICROPHONE → feed raw mic into monitor mix  
        /// EQ → feed EQ-only output  
        /// POST → feed fully processed output
        /// </param>
        Task SetMonitorPointAsync(MonitorPoint? point);

        /// <summary>
        /// Routes the given source into this channel's monitor.
        /// </summary>
        Task SourceMonitorAudioAsync(TSource destination);
    }
}
