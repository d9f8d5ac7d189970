using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Network-sourced input. Its level is read-only as a property and can only be changed through
    /// SetNetworkInputLevelAsync.
    /// </summary>
    public interface INetworkInputChannel : IInputChannel
    {
        /// <summary>
        /// Gets the current input level for the network channel.
        /// </summary>
        /// <remarks>The returned value represents the signal strength or volume of the network input, and
        /// may vary depending on the network source. Use this property to monitor or adjust the input level as
        /// needed.</remarks>
        double NetworkInputLevel { get; }

        /// <summary>
        /// Asynchronously sets the input level for the network channel.
        /// </summary>
        /// <remarks>The valid range and interpretation of the level value may depend on the implementation
        /// of the channel. Consult the documentation for the specific channel type for details.</remarks>
        /// <param name="level">The new input level to apply to the network channel. Must be a non-negative value within the range supported
        /// by the channel.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetNetworkInputLevelAsync(double level);

        /// <summary>
        /// Reads the network input level from the device rather than returning the value held by
        /// the object.
        /// </summary>
        Task<double> GetNetworkInputLevelAsync();
    }
}
