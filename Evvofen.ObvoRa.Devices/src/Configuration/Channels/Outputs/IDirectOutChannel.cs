using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Audio output with a Direct Out level in dB, separate from ChannelLevel.
    /// </summary>
    public interface IDirectOutChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets or sets the audio level (in decibels) applied to the Direct Out channel.
        /// </summary>
        double DirectOutLevel { get; set; }

        /// <summary>
        /// Writes the Direct Out level in dB.
        /// </summary>
        Task SetDirectOutLevelAsync(double level);

        /// <summary>
        /// Reads the Direct Out level from the device.
        /// </summary>
        Task<double> GetDirectOutLevelAsync();
    }
}
