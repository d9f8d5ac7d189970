using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Audio output whose monitor feed can be taken before processing, after EQ only, or after full
    /// processing. The tap point is nullable, and the monitor level is reported in the range 0.0 to
    /// 1.0.
    /// </summary>
    public interface IMonitorableChannel : IAudioOutputChannel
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
        /// Returns the monitor level (0.0–1.0) for the specified monitor point.
        /// </summary>
        Task<double> GetMonitorLevelAsync(MonitorPoint point);
    }
}
