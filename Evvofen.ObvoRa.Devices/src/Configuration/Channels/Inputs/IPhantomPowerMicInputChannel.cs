using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Microphone input that adds phantom power control. The enabled state is kept both as a
    /// property and as an async get and set pair.
    /// </summary>
    public interface IPhantomPowerMicInputChannel : IMicInputChannel
    {
        /// <summary>
        /// Gets or sets a value indicating whether phantom power is enabled
        /// </summary>
        bool PhantomPowerEnabled { get; set; }

        /// <summary>
        /// Asynchronously enables or disables phantom power for the device.
        /// </summary>
        /// <remarks>Changing phantom power settings may affect other audio signals connected to the
        /// device. Ensure that external microphones and other sensitive equipment are compatible with the desired phantom
        /// power setting before changing this property.</remarks>
        /// <param name="enabled">true to enable phantom power; otherwise, false to disable it.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetPhantomPowerEnabledAsync(bool enabled);

        /// <summary>
        /// Asynchronously retrieves a value indicating whether phantom power is currently enabled.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains <see langword="true"/> if
        /// phantom power is enabled; otherwise, <see langword="false"/>.</returns>
        Task<bool> GetPhantomPowerEnabledAsync();

        
    }
}
