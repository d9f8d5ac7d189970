using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Microphone input whose level is relative, added on top of the input's initial level setting.
    /// </summary>
    public interface IMicInputChannel : IInputChannel
    {
        /// <summary>
        /// Gets the current microphone input level in decibels (dB).
        ///  Range: typically -20 dB to +20 dB.
        ///  Note: The microphone level is additional to its initial input level setting.
        /// </summary>
        double MicLevel { get; set; }

        /// <summary>
        /// Asynchronously sets the microphone input level to the specified value.
        /// </summary>
        /// <param name="level">The target microphone level, specified in decibels (dB).
        ///  Range: typically -20 dB to +20 dB.
        ///  Note: The microphone level is additional to its initial input level setting.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        Task SetMicLevelAsync(double level);

        /// <summary>
        /// Reads the relative mic level from the device, in dB, typically between -20 and +20.
        /// </summary>
        Task<double> GetMicLevelAsync();
    }
}
