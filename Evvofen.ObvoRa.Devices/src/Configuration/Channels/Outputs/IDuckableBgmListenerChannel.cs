using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Background music output whose level is reduced while paging is active.
    /// </summary>
    public interface IDuckableBgmListenerChannel : IBgmListenerChannel
    {
        /// <summary>
        /// Gets or sets the audio level reduction (in dB) applied to the Bgm Out channel when paging.
        /// </summary>
        double BgmDuckLevel { get; set; }

        /// <summary>
        /// Writes the reduction applied during paging, in dB.
        /// </summary>
        Task SetBgmDuckLevelAsync(double level);

        /// <summary>
        /// Reads the paging reduction from the device.
        /// </summary>
        Task<double> GetBgmDuckLevelAsync();
    }
}
