using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Handset output channel with its own level.
    /// </summary>
    public interface IHandsetChannel : IOutputChannel
    {
        /// <summary>
        /// Gets or sets the current output level for the handset audio channel.
        /// </summary>
        double HandsetLevel { get; set; }


        /// <summary>
        /// Writes the handset level.
        /// </summary>
        Task SetHandsetLevelAsync(double level);

        /// <summary>
        /// Reads the handset level from the device.
        /// </summary>
        Task<double> GetHandsetLevelAsync();
    }
}
