using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    /// <summary>
    /// Audio output with an EQ gain, typically -10 to +10 dB, and a set of curve bands that are
    /// saved and loaded as a unit.
    /// </summary>
    public interface IEQChannel : IAudioOutputChannel
    {
        /// <summary>
        /// Gets or sets the EQ value for signal shaping.
        /// Range: typically -10 dB to +10dB.
        /// </summary>
        double EqGain { get; set; }

        /// <summary>
        /// Curve bands whose values SaveEQAsync and LoadEQAsync move to and from the device.
        /// </summary>
        IEnumerable<IEQCurveBand> EQBands { get; }

        /// <summary>
        /// Persists the EQ settings.
        /// </summary>
        Task SaveEQAsync();

        /// <summary>
        /// Reloads the EQ settings, which refreshes EQBands.
        /// </summary>
        Task LoadEQAsync();
    }
}
