using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Output channel carrying audio, with an overall level typically between -80 and +20.
    /// </summary>
    public interface IAudioOutputChannel : IOutputChannel
    {
        /// <summary>
        /// Gets or sets the overall audio channel level.
        /// Range: typically -80 to +20.
        /// </summary>
        double ChannelLevel { get; set; }

        /// <summary>
        /// Writes the overall channel level to the device.
        /// </summary>
        Task SetChannelLevelAsync(double level);

        /// <summary>
        /// Reads the overall channel level from the device.
        /// </summary>
        Task<double> GetChannelLevelAsync();
    }
}
