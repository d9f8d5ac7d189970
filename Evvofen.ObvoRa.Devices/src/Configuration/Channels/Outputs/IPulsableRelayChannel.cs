using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Defines a contract for relay channels that support pulse operation for a specified duration.
    /// </summary>
    /// <remarks>
    /// Use this interface to control relay outputs that can be pulsed for a specific duration,
    /// which is particularly useful for timed switching operations and activation sequences.
    /// </remarks>
    public interface IPulsableRelayChannel : IRelayChannel
    {
        /// <summary>
        /// Sets the pulse duration for the relay.
        /// </summary>
        /// <param name="durationMs">The time in milliseconds.</param>
        Task SetPulseDurationAsync(int durationMs);
    }
}
