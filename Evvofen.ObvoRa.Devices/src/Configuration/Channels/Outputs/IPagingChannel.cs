using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Output channel for paging audio, with a level typically between -80 and +20 dB.
    /// </summary>
    public interface IPagingChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets or sets the audio volume level for paging output.
        /// Range: typically -80 to +20 dB.
        /// </summary>
        double PagingLevel { get; set; }

        /// <summary>
        /// Writes the paging level.
        /// </summary>
        Task SetPagingLevelAsync(double level);

        /// <summary>
        /// Reads the paging level from the device.
        /// </summary>
        Task<double> GetPagingLevelAsync();
    }
}
