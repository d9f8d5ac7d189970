/*
 * Declares a touch picker with a header, a selected object and a list of identifiers for the
 * objects it offers.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.Model.MicTemplates;

    /// <summary>
    /// Whatever the type arguments, the model is always TouchMicTemplateZonePicker.
    /// </summary>
    public interface IPicker<TIdentifier, TObject> : ITouchMicTemplateObject, ICloneable<ITouchMicTemplateObject>, IIdentifiable<int>, IModelParser<TouchMicTemplateZonePicker>
    {
        TObject CurrentlySelectedObject { get; set; }

        /// <summary>
        /// Settable identifiers, beside the read-only Objects sequence.
        /// </summary>
        IList<TIdentifier> ObjectIDs { get; set; }

        IEnumerable<TObject> Objects { get; }

        string HeaderText { get; set; }

        bool MultiSelect { get; }
    }

}
