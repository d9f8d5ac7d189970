using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface representing an object that owns tones
    /// </summary>
    public interface IToneOwner
    {
        /// <summary>
        /// Gets the parent system
        /// </summary>
        IVacs ParentSystem { get; }

        /// <summary>
        /// Gets or sets the currently selected tone.
        /// </summary>
        ITone CurrentlySelectedTone { get; set; }

        /// <summary>
        /// Gets the tones.
        /// </summary>
        IList<ITone> Tones { get; }

        /// <summary>
        /// Gets the next tone id.
        /// </summary>
        /// <returns></returns>
        int NextToneId();
    }
}
