/*
 * Declares a touch panel object holding a list of action icons and one text color, with a
 * read-only brush for that color.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using Evvofen.ObvoRa.Model.MicTemplates;

    public interface IIconPanel : ITouchMicTemplateObject, ICloneable<ITouchMicTemplateObject>, IIdentifiable<int>, IModelParser<TouchMicTemplateIconPanel>
    {
        /// <summary>
        /// Settable list; each icon keeps its own IconTextColor as well.
        /// </summary>
        IList<IActionIcon> Icons { get; set; }

        Color IconTextColor { get; set; }

        Brush IconTextBrush { get; }
    }
}
