using System;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface for a tone change
    /// </summary>
    public interface IToneChange : IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.ToneSchedules.ToneChange>
    {
        /// <summary>
        /// Gets the tone.
        /// </summary>
        ITone Tone { get; }

        /// <summary>
        /// Gets the parent day template.
        /// </summary>
        IDayTemplate ParentDayTemplate { get; }

        /// <summary>
        /// Gets the action.
        /// </summary>
        ToneChangeActions Action { get; }

        /// <summary>
        /// Gets the tone ID to override.
        /// </summary>
        int? ToneID { get; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        TimeSpan? Time { get; set; }

        /// <summary>
        /// Gets or sets the take ID.
        /// </summary>
        int? TakeID { get; set; }

        /// <summary>
        /// Gets or sets the take.
        /// </summary>
        IVacsTake Take { get; set; }

        /// <summary>
        /// Gets or sets the chime.
        /// </summary>
        IVacsTake Chime { get; set; }

        /// <summary>
        /// Gets or sets the chime ID.
        /// </summary>
        int? ChimeID { get; set; }

        /// <summary>
        /// Gets or sets the zone group.
        /// </summary>
        IZoneGroup ZoneGroup { get; set; }

        /// <summary>
        /// Gets or sets the zone group ID.
        /// </summary>
        int? ZoneGroupID { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IToneChange"/> is enabled.
        /// </summary>
        bool? IsEnabled { get; set; }

        /// <summary>
        /// Gets the date and time.
        /// </summary>
        DateTime? DateAndTime { get; }
    }
}
