using System;
using System.Windows.Input;
using System.Windows.Media;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface for an event
    /// </summary>
    public interface IToneEvent : IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.ToneSchedules.ToneEvent>
    {
        /// <summary>
        /// Gets or sets the tone.
        /// </summary>
        /// <value>
        /// The tone.
        /// </value>
        ITone Tone { get; set; }


        /// <summary>
        /// Gets or sets whether this event is enabled. Unlike the nullable IsEnabled on
        /// IToneChange, where null leaves the value unset, an event always holds a definite true or
        /// false.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the day template.
        /// </summary>
        /// <value>
        /// The day template.
        /// </value>
        IDayTemplate DayTemplate { get; set; }

        /// <summary>
        /// Gets or sets the change.
        /// </summary>
        /// <value>
        /// The change.
        /// </value>
        IToneChange Change { get; set; }

        /// <summary>
        /// Gets or sets the change ID.
        /// </summary>
        /// <value>
        /// The change ID.
        /// </value>
        int? ChangeID { get; set; }

        /// <summary>
        /// Gets or sets the template ID.
        /// </summary>
        /// <value>
        /// The template ID.
        /// </value>
        int? TemplateID { get; set; }

        /// <summary>
        /// Gets or sets the tone ID.
        /// </summary>
        /// <value>
        /// The tone ID.
        /// </value>
        int? ToneID { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        BellStatus? Status { get; set; }

        /// <summary>
        /// Gets the day.
        /// </summary>
        /// <value>
        /// The day.
        /// </value>
        IDaySchedule Day { get; }

        /// <summary>
        /// Gets the time display string.
        /// </summary>
        /// <value>
        /// The time display string.
        /// </value>
        string TimeDisplayString { get; }

        /// <summary>
        /// Gets or sets the date and time.
        /// </summary>
        /// <value>
        /// The date and time.
        /// </value>
        DateTime DateAndTime { get; set; }

        /// <summary>
        /// Gets the status icon.
        /// </summary>
        /// <value>
        /// The status icon.
        /// </value>
        ImageSource StatusIcon { get; }

        /// <summary>
        /// Gets the default time command.
        /// </summary>
        /// <value>
        /// The default time command.
        /// </value>
        ICommand DefaultTimeCommand { get; }

        /// <summary>
        /// Gets the tag brush.
        /// </summary>
        /// <value>
        /// The tag brush.
        /// </value>
        Brush TagBrush { get; }

        /// <summary>
        /// Gets or sets the chime.
        /// </summary>
        /// <value>
        /// The chime.
        /// </value>
        IVacsTake Chime { get; set; }
        
        /// <summary>
        /// Gets the set chime to null command.
        /// </summary>
        /// <value>
        /// The set chime to null command.
        /// </value>
        ICommand ClearChimeCommand { get; }

        /// <summary>
        /// Gets the copy chime from tone command.
        /// </summary>
        /// <value>
        /// The copy chime from tone command.
        /// </value>
        ICommand DefaultChimeCommand { get; }

        /// <summary>
        /// Gets or sets the take.
        /// </summary>
        /// <value>
        /// The take.
        /// </value>
        IVacsTake Take { get; set; }

        /// <summary>
        /// Gets the set take to null command.
        /// </summary>
        /// <value>
        /// The set take to null command.
        /// </value>
        ICommand ClearTakeCommand { get; }

        /// <summary>
        /// Gets the copy take from tone command.
        /// </summary>
        /// <value>
        /// The copy take from tone command.
        /// </value>
        ICommand DefaultTakeCommand { get; }

        /// <summary>
        /// Gets the zone group.
        /// </summary>
        /// <value>
        /// The zone group.
        /// </value>
        IZoneGroup ZoneGroup { get; }

        /// <summary>
        /// Gets the set zone group to null command.
        /// </summary>
        /// <value>
        /// The set zone group to null command.
        /// </value>
        ICommand DefaultZoneGroupCommand { get; }

        /// <summary>
        /// Gets a value indicating whether [overrides chime].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [overrides chime]; otherwise, <c>false</c>.
        /// </value>
        bool OverridesChime { get; }

        /// <summary>
        /// Gets a value indicating whether [overrides take].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [overrides take]; otherwise, <c>false</c>.
        /// </value>
        bool OverridesTake { get; }
    }
}
