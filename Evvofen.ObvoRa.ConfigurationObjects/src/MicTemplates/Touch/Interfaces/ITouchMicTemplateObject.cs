/*
 * Declares the shared shape of every object placed on a touch page: ID, index, position, size,
 * selection and the page it sits on.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using Evvofen.ObvoRa.Model.MicTemplates;

    public interface ITouchMicTemplateObject : ICloneable<ITouchMicTemplateObject>, IIdentifiable<int>
    {
        /// <summary>
        /// Position, size and index are getters only here.
        /// </summary>
        ushort Index { get; }

        string ActionDescription { get; }

        bool IsSelected { get; set; }

        int Width { get; }

        int Height { get; }

        int Left { get; }

        int Top { get; }

        ITouchMicTemplatePage Page { get; }

        /// <summary>
        /// Returns a TouchMicTemplateObject model built from this object.
        /// </summary>
        TouchMicTemplateObject GenerateModel();
    }
}
