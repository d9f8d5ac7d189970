using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Emergency output; it is a plain output channel rather than an audio output channel.
    /// </summary>
    public interface IEmergencyChannel : IOutputChannel
    {
        /// <summary>
        /// Gets or sets the emergency audio level.
        /// </summary>
        double EmergencyLevel { get; set; }

        /// <summary>
        /// Writes the emergency level.
        /// </summary>
        Task SetEmergencyLevelAsync(double level);

        /// <summary>
        /// Reads the emergency level from the device.
        /// </summary>
        Task<double> GetEmergencyLevelAsync();
    }
}
