using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Audio output that adds a separate level for video audio.
    /// </summary>
    public interface IAudioVisualOutputChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets or sets the audio volume level for a video output channel.
        /// Range: typically -80 to +20 dB.
        /// </summary>
        double VideoLevel { get; set; }

        /// <summary>
        /// Writes the video audio level, typically between -80 and +20 dB.
        /// </summary>
        Task SetVideoLevelAsync(double level);

        /// <summary>
        /// Reads the video audio level from the device.
        /// </summary>
        Task<double> GetVideoLevelAsync();
    }
}
