using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic
{
    /// <summary>
    /// Duckable background music listener with a typed source; it inherits the base listener
    /// contract through both parents.
    /// </summary>
    public interface IDuckableBgmListenerChannel<TSource> : IBgmListenerChannel<TSource>, Outputs.IBgmListenerChannel
    {
        /// <summary>
        /// Gets or sets the BGM duck level applied to the output channel.
        /// </summary>
        double BgmDuckLevel { get; set; }

        /// <summary>
        /// Writes the reduction applied to background music during paging.
        /// </summary>
        Task SetBgmDuckLevelAsync(double level);

        /// <summary>
        /// Reads the paging reduction from the device.
        /// </summary>
        Task<double> GetBgmDuckLevelAsync();
    }
}
