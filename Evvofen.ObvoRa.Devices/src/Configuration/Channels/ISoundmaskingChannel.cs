using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels
{
    /// <summary>
    /// Output channel with sound masking. It exposes both cached properties and async device calls
    /// for enable, noise level and noise type, and adds load and save steps on top of the ones
    /// inherited from IAudioOutputChannel.
    /// </summary>
    public interface ISoundmaskingChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets the equalization curve bands associated with soundmasking, if applicable.
        /// </summary>
        /// <remarks>This collection can be used to inspect or configure the frequency response applied
        /// to the soundmasking audio output. The returned bands reflect the current equalization settings for this
        /// channel.</remarks>
        IEnumerable<IEQCurveBand> SoundmaskBands { get; }

        /// <summary>
        /// Gets or sets a value indicating whether soundmasking is currently enabled.
        /// </summary>
        bool SoundmaskingEnabled { get; set; }

        /// <summary>
        /// Asynchronously sets the soundmasking state for the device.
        /// </summary>
        /// <param name="enabled">A value indicating whether soundmasking should be enabled. Specify <see langword="true"/> to enable
        /// soundmasking; otherwise, <see langword="false"/> to disable it.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSoundmaskingEnabledAsync(bool enabled);

        /// <summary>
        /// Asynchronously retrieves the current state of soundmasking.
        /// </summary>
        /// <returns>The task result contains a value indicating whether soundmasking is enabled. Returns <see
        /// langword="true"/> if soundmasking is enabled; otherwise, <see langword="false"/>.</returns>
        Task<bool> GetSoundmaskingEnabledAsync();

        /// <summary>
        /// Cached soundmasking noise level. According to SetSoundmaskingNoiseLevelAsync, valid
        /// values run from 0 to 10 inclusive.
        /// </summary>
        double NoiseLevel { get; set; }

        /// <summary>
        /// Asynchronously sets the soundmasking noise level for the device.
        /// </summary>
        /// <param name="level">The target noise level, specified as a non-negative decibel value. The value must be in the range 0 to 10,
        /// inclusive.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSoundmaskingNoiseLevelAsync(double level);

        /// <summary>
        /// Asynchronously retrieves the current soundmasking noise level for the device.
        /// </summary>
        /// <remarks>This method communicates with the device to obtain the most recent noise level
        /// value.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains the current soundmasking noise
        /// level.</returns>
        Task<double> GetSoundmaskingNoiseLevelAsync();


        /// <summary>
        /// Cached noise type. Use the async get and set pair to read from or write to the device.
        /// </summary>
        NoiseTypes SoundmaskingNoiseType { get; set; }

        /// <summary>
        /// Asynchronously sets the type of noise used for soundmasking in the audio environment.
        /// </summary>
        /// <remarks>Changing the soundmasking noise type can affect the overall listening experience.</remarks>
        /// <param name="noiseTypeValue">The type of noise to apply for soundmasking. Specify a value that corresponds to the desired noise
        /// profile.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetSoundmaskingNoiseTypeAsync(NoiseTypes noiseTypeValue);

        /// <summary>
        /// Asynchronously retrieves the current soundmasking noise type from the device.
        /// </summary>
        /// <remarks>Use this method to obtain the device's active soundmasking noise configuration for
        /// processing or display purposes.</remarks>
        /// <returns>A task that represents the asynchronous operation. The task result contains the current soundmasking noise
        /// type as a value from the NoiseTypes enumeration.</returns>
        Task<NoiseTypes> GetSoundmaskingNoiseTypeAsync();

        /// <summary>
        /// Asynchronously loads the soundmasking configuration for the device.
        /// </summary>
        /// <returns>A task that represents the asynchronous load operation.</returns>
        Task LoadSoundmaskingAsync();

       
        /// <summary>
        /// Asynchronously saves the current soundmasking settings to the device.
        /// </summary>
        /// <remarks>Use this method to ensure that any changes to soundmasking configuration are
        /// persisted on the device. If the operation fails, an exception may be thrown.</remarks>
        /// <returns>A task that represents the asynchronous save operation.</returns>
        Task SaveSoundmaskingAsync();

    }
}
