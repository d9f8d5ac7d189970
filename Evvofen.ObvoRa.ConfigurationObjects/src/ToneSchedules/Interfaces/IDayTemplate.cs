using System.Collections.Generic;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface for a DayTemplate
    /// </summary>
    public interface IDayTemplate : IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.ToneSchedules.DayTemplate>
    {
        /// <summary>
        /// Gets the template ID.
        /// </summary>
        int TemplateID { get; }

        /// <summary>
        /// Gets the template.
        /// </summary>
        IToneTemplate Template { get; }

        /// <summary>
        /// Gets or sets the tone changes.
        /// </summary>
        IList<IToneChange> ToneChanges { get; set; }

        /// <summary>
        /// Gets or sets a reference to the parent schedule.
        /// </summary>
        IDaySchedule ParentSchedule { get; set; }
    }
}
