/*
 * Declares one entry of an MS528 scroll box: its text, an optional action and entry code, and a
 * link back to the owning scroll box.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces
{
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.GUI.Interfaces;

    public interface IMic528ScrollItem : IEvvofenViewModelBase, ICloneable<IMic528ScrollItem>, IModelParser<Mic528ScrollItem>
    {
        IMic528ScrollBox ParentScrollBox { get; }

        /// <summary>
        /// Settable here, while a button's ButtonActionID is read-only.
        /// </summary>
        int? ItemActionID { get; set; }

        VACSAction ItemAction { get; set; }

        int? EntryCode { get; set; }

        string Text { get; set; }
    }
}
