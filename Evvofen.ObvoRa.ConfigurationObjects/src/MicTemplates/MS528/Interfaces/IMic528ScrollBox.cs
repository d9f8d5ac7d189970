/*
 * Declares the scroll box that can hang off an MS528 button: a title, optional width, and six
 * color records for title, item and selected item, each matched by a read-only brush. It holds the
 * list of IMic528ScrollItem entries, tracks which one is selected, and points back to its owning
 * button.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.GUI.Interfaces;

    public interface IMic528ScrollBox : IEvvofenViewModelBase, ICloneable<IMic528ScrollBox>, IModelParser<Mic528ScrollBox>
    {
        IMic528Button ParentButton { get; }

        string Title { get; set; }

        /// <summary>
        /// Nullable, so a scroll box may carry no width.
        /// </summary>
        int? Width { get; set; }

        Mic528ColorRecord TitleBackgroundColor { get; set; }

        Mic528ColorRecord ItemBackgroundColor { get; set; }

        Mic528ColorRecord SelectedItemBackgroundColor { get; set; }

        Mic528ColorRecord TitleTextColor { get; set; }

        Mic528ColorRecord ItemTextColor { get; set; }

        Mic528ColorRecord SelectedItemTextColor { get; set; }

        IList<IMic528ScrollItem> ScrollItems { get; set; }

        /// <summary>
        /// Read-only text for the box, with no setter here.
        /// </summary>
        string ScrollItemText { get; }

        /// <summary>
        /// Each brush is read-only and matches the color record of the same role above.
        /// </summary>
        Brush SelectedItemTextBrush { get; }

        Brush ItemTextBrush { get; }

        Brush TitleTextBrush { get; }

        Brush SelectedItemBackgroundBrush { get; }

        Brush ItemBackgroundBrush { get; }

        Brush TitleBackgroundBrush { get; }

        /// <summary>
        /// Settable, and meant to refer to an entry of ScrollItems.
        /// </summary>
        IMic528ScrollItem CurrentlySelectedScrollItem { get; set; }
    }
}
