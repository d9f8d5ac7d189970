/*
 * Declares one page of a touch mic template: its parent template, page number, size, the objects
 * on it, and a way to number new objects.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.Model.MicTemplates;

    public interface ITouchMicTemplatePage : ICloneable<ITouchMicTemplatePage>, IModelParser<TouchMicTemplatePage>
    {
        /// <summary>
        /// Settable, so a page can be moved to another template.
        /// </summary>
        ITouchMicTemplate Parent { get; set; }

        int PageNumber { get; set; }

        string PageTypeName { get; }

        uint Width { get; }

        uint Height { get; }

        IList<ITouchMicTemplateObject> Objects { get; set; }

        int NextObjectID();

        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        void CleanupReferences();
    }
}
