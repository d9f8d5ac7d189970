/*
 * Declares one button of an MS528 mic template: its action, entry code, optional scroll box, two
 * color records and two captions, plus read-only brushes and text for display. A button points up
 * to its IMic528Template, and its scroll box points back through ParentButton.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces
{
    using System.Windows.Media;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.GUI.Interfaces;

    public interface IMic528Button : IEvvofenViewModelBase, ICloneable<IMic528Button>, IModelParser<Mic528Button>
    {
        IMic528Template ParentTemplate { get; }

        int ID { get; set; }

        /// <summary>
        /// Only a getter, unlike ButtonAction, so the ID cannot be set through this contract.
        /// </summary>
        int? ButtonActionID { get; }

        VACSAction ButtonAction { get; set; }

        int? EntryCode { get; set; }

        string ScrollBoxText { get; }

        IMic528ScrollBox ScrollBox { get; set; }

        Mic528ColorRecord BackgroundColor { get; set; }

        Mic528ColorRecord TextColor { get; set; }

        /// <summary>
        /// Read-only brushes stand beside the settable color records, so there is no setter for a
        /// brush.
        /// </summary>
        Brush BackgroundBrush { get; }

        Brush TextBrush { get; }

        string Caption1 { get; set; }

        string Caption2 { get; set; }

        string ButtonText { get; }

        bool IsLogout { get; set; }
    }
}
