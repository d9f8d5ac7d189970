using System;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface for a tone
    /// </summary>
    public interface ITone : IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.ToneSchedules.Tone>
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ITone"/> is active.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the take ID.
        /// </summary>
        int? TakeID { get; set; }

        /// <summary>
        /// Gets or sets the chime ID.
        /// </summary>
        int? ChimeID { get; set; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        TimeSpan Time { get; set; }

        /// <summary>
        /// Gets or sets the zone group ID
        /// </summary>
        int? ZoneGroupID { get; set; }

        /// <summary>
        /// Gets the take.
        /// </summary>
        IVacsTake Take { get; set; }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        IToneOwner Owner { get; set; }

        /// <summary>
        /// Gets or sets the chime file
        /// </summary>
        IVacsTake Chime { get; set; }

        /// <summary>
        /// Gets or sets the zone group.
        /// </summary>
        IZoneGroup ZoneGroup { get; set; }

        /// <summary>
        /// Gets a db display string of the time
        /// </summary>
        string TimeDisplayString { get; }

        /// <summary>
        /// Gets the DateTime of the time bell assuming this is a day bell
        /// </summary>
        DateTime DateAndTime { get; set; }
    }
}
