using Evvofen.ObvoRa.Logging;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Aux input whose level can only be changed through SetAuxLevelAsync, because the property has
    /// no setter.
    /// </summary>
    public interface IAuxInputChannel : IInputChannel
    {
        /// <summary>
        /// Gets the current auxiliary input level.
        /// </summary>
        double AuxLevel { get; }

        /// <summary>
        /// Asynchronously sets the auxiliary input level to the specified value.
        /// </summary>
        /// <param name="level">The target auxiliary input level. Must be a non-negative value representing the desired level.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetAuxLevelAsync(double level);

        /// <summary>
        /// Reads the aux level from the device, whereas AuxLevel holds the value as currently known
        /// to the object.
        /// </summary>
        Task<double> GetAuxLevelAsync();
    }
}
