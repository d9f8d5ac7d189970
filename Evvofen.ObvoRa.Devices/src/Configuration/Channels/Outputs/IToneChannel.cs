using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Tone generator output with a level typically between -80 and +20 dB.
    /// </summary>
    public interface IToneChannel : IOutputChannel
    {
        /// <summary>
        /// Gets or sets the volume level of the tone generator.
        /// Range: typically -80 to +20 dB.
        /// </summary>
        double ToneLevel { get; set; }

        /// <summary>
        /// Writes the tone level.
        /// </summary>
        Task SetToneLevelAsync(double level);

        /// <summary>
        /// Reads the tone level from the device.
        /// </summary>
        Task<double> GetToneLevelAsync();
    }
}
