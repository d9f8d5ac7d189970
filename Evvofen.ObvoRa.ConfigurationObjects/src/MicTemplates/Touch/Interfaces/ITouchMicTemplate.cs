/*
 * Declares a touch mic template owned by an IVacs: size, colors with their brushes, a background
 * image, pages, alternate templates and a name. Pages and objects get numbers from NextObjectID,
 * and the ImageAltered flag works with ImageSaved and ResetImageAltered to track changes to the
 * background image.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;

    public interface ITouchMicTemplate : Evvofen.GUI.Interfaces.IEvvofenViewModelBase, ICloneable<ITouchMicTemplate>, IIdentifiable<int>, IModelParser<TouchMicTemplate>
    {
        uint Width { get; set; }

        uint Height { get; set; }

        /// <summary>
        /// Typed as object, so any page element may be the one being edited.
        /// </summary>
        object CurrentlyEditingObject { get; set; }

        Brush HeaderBackgroundBrush { get; }

        Brush HeaderTextBrush { get; }

        Brush BackgroundBrush { get; }

        IVacs ParentSystem { get; }

        IList<ITouchMicTemplatePage> Pages { get; set; }

        ITouchMicTemplatePage CurrentlySelectedPage { get; set; }

        /// <summary>
        /// Settable IDs, beside the read-only AlternateTemplates sequence.
        /// </summary>
        IList<int> AlternateTemplateIds { get; set; }

        IEnumerable<ITouchMicTemplate> AlternateTemplates { get; }

        Color HeaderBackgroundColor { get; set; }

        Color HeaderTextColor { get; set; }

        Color BackgroundColor { get; set; }

        /// <summary>
        /// The background image is exposed both as a BitmapSource and as raw bytes.
        /// </summary>
        BitmapSource BackgroundImage { get; set; }

        byte[] BackgroundImageBytes { get; set; }

        /// <summary>
        /// Settable directly, and also through ImageSaved and ResetImageAltered below.
        /// </summary>
        bool ImageAltered { get; set; }

        /// <summary>
        /// Pages declare their own NextObjectID too.
        /// </summary>
        int NextObjectID();

        string Name { get; set; }

        uint ButtonMargins { get; }

        void ImageSaved();

        void ResetImageAltered();
    }
}
