using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Audio output whose signal polarity can be inverted. IsInverted is read-only as a property,
    /// so changes go through SetIsInvertedAsync and are read back through GetIsInvertedAsync. The
    /// property holds the value known to the object, not a fresh device read.
    /// </summary>
    public interface IInvertibleOutputChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets a value indicating whether the output signal is inverted.
        /// </summary>
        bool IsInverted { get; }

        /// <summary>
        /// Asynchronously sets whether the output should be inverted.
        /// </summary>
        /// <param name="invert">A value indicating whether the output should be inverted.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetIsInvertedAsync(bool invert);

        /// <summary>
        /// Asynchronously retrieves whether the output is currently inverted.
        /// </summary>
        /// <remarks>The returned value reflects the current inversion state of the output, which may
        /// affect how the output signal is interpreted or processed.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains <see langword="true"/> if the
        /// output is inverted; otherwise, <see langword="false"/>.</returns>
        Task<bool> GetIsInvertedAsync();
    }
}
