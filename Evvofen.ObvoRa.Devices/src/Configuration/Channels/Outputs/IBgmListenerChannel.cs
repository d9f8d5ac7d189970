using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Output that plays background music with its own level, independent of ChannelLevel.
    /// </summary>
    public interface IBgmListenerChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets or sets the audio volume level for background music output.
        /// </summary>
        /// <remarks>The value is typically expressed in decibels (dB) and may range from -80 dB to +20
        /// dB, with -80 dB representing the quietest possible volume and +20 dB representing +20dBu. </remarks>
        double BgmLevel { get; set; }

        /// <summary>
        /// Writes the background music level in dB.
        /// </summary>
        Task SetBgmLevelAsync(double level);

        /// <summary>
        /// Reads the background music level from the device.
        /// </summary>
        Task<double> GetBgmLevelAsync();
    }
}
