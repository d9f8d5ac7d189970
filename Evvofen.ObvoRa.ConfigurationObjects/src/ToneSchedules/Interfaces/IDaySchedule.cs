using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface for a DaySchedule
    /// </summary>
    public interface IDaySchedule : IEvvofenViewModelBase, IToneOwner, IModelParser<global::Evvofen.ObvoRa.Model.ToneSchedules.DaySchedule>
    {
        /// <summary>
        /// Unsubscribes and resubscribes to the tone event class changed handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        void ToneEventClassChangedHandler(object sender, EventArgs e);
        
        /// <summary>
        /// Event handler that is called when the tone property is changed for one of the tones in the schedule
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Args of the event</param>
        void TonePropertyChanged(object sender, PropertyChangedEventArgs e);

        /// <summary>
        /// Gets or sets the day templates.
        /// </summary>
        IList<IDayTemplate> DayTemplates { get; set; }

        /// <summary>
        /// Gets the date.
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// Gets the tones.
        /// </summary>
        IList<IToneEvent> ToneEvents { get; }

        /// <summary>
        /// Gets the Command to add a tone event
        /// </summary>
        ICommand AddToneCommand { get; }

        /// <summary>
        /// Gets the Command to delete a tone event
        /// </summary>
        ICommand DeleteToneCommand { get; }

        /// <summary>
        /// Gets or sets the currently selected tone event.
        /// </summary>
        IToneEvent CurrentlySelectedToneEvent { get; set; }

        /// <summary>
        /// Occurs when [tone event class changed].
        /// </summary>
        event EventHandler ToneEventClassChanged;
    }
}
