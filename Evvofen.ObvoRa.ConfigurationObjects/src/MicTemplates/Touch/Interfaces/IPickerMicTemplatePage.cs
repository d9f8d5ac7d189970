/*
 * Declares a touch template page tied to one picker by ID and to a set of destination types.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.ObvoRa.Types;

    public interface IPickerMicTemplatePage : ITouchMicTemplatePage, ICloneable<ITouchMicTemplatePage>, IModelParser<TouchMicTemplatePage>
    {
        IEnumerable<ActionDestinationTypes> DestinationTypes { get; }

        /// <summary>
        /// Getter only, so the page's picker cannot be changed through this contract.
        /// </summary>
        int PickerId { get; }
    }
}
