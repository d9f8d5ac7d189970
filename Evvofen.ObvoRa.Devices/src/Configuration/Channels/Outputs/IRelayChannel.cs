using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Defines a contract for relay channels that support connection and activity state
    /// information.
    /// </summary>
    /// <remarks>Use this interface to control relay channels
    /// that can be connected to other devices and to monitor
    /// the relay's current active state.</remarks>
    public interface IRelayChannel : IOutputChannel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the relay is currently connected.
        /// </summary>
        /// <remarks>Setting this property to <see langword="true"/> establishes a connection for
        /// relay operations, while setting it to <see langword="false"/> terminates the connection. Reading the
        /// property returns the current connection state.</remarks>
        bool RelayState { get; set; }

        /// <summary>
        /// Asynchronously retrieves the current state of the relay.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation. The task result contains <see langword="true"/> if the
        /// relay is active; otherwise, <see langword="false"/>.</returns>
        Task<bool> GetRelayStateAsync();

        /// <summary>
        /// Asynchronously controls the state of the relay using the specified command.
        /// </summary>
        /// <param name="command">The command that specifies the desired action for the relay, such as activation or deactivation. The command
        /// parameter must be a valid instance of RelayCommand.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task ControlRelayAsync(RelayCommand command);
    }
}
