using System.Windows.Input;
using System.Windows.Media;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface for a tone template
    /// </summary>
    public interface IToneTemplate : IEvvofenViewModelBase, IToneOwner, IModelParser<global::Evvofen.ObvoRa.Model.ToneSchedules.ToneTemplate>, ICloneable<IToneTemplate>
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Gets the tag brush.
        /// </summary>
        Brush TagBrush { get; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the color of the tag.
        /// </summary>
        Color TagColor { get; set; }

        /// <summary>
        /// Gets the command to add a tone
        /// </summary>
        ICommand AddToneCommand { get; }

        /// <summary>
        /// Gets the command to delete a tone
        /// </summary>
        ICommand DeleteToneCommand { get; }
    }
}
