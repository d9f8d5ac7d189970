using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Logic input with a supervision flag that can be toggled alongside its state.
    /// </summary>
    public interface ISupervisedLogicInputChannel : ILogicInputChannel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the system is subject to supervision.
        /// </summary>
        /// <remarks>Set this property to <see langword="true"/> to enable supervision for the system;
        /// otherwise, set it to <see langword="false"/> to disable supervision.</remarks>
        bool IsSupervised { get; set; }

        /// <summary>
        /// Reads from the device whether supervision is on.
        /// </summary>
        Task<bool> GetIsSupervisedAsync();

        /// <summary>
        /// Writes the supervision flag to the device.
        /// </summary>
        Task SetIsSupervisedAsync(bool isSupervised);
    }
}
