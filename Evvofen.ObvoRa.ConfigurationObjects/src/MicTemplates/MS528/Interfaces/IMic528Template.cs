/*
 * Declares an MS528 mic template owned by an IVacs: an ID, optional lock timeout, keypad switch,
 * description, button width, default colors, its buttons and its text table. The template numbers
 * its own buttons through NextMicButtonID and tracks the selected button.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model.MicTemplates;
    using Evvofen.GUI.Interfaces;

    public interface IMic528Template : IEvvofenViewModelBase, IModelParser<Mic528Template>, ICloneable<IMic528Template>
    {
        IVacs ParentSystem { get; }

        /// <summary>
        /// Getter only, so a template's ID cannot be changed through this contract.
        /// </summary>
        int ID { get; }

        int? LockTimeout { get; set; }

        bool IsLoaded { get; set; }

        bool EnableKeypad { get; set; }

        string Description { get; set; }

        int ButtonWidth { get; set; }

        Mic528ColorRecord DefaultTextColor { get; set; }

        Mic528ColorRecord DefaultButtonColor { get; set; }

        IList<IMic528Button> ButtonList { get; set; }

        /// <summary>
        /// A template-level counter, separate from the system-wide Next... methods on IVacs.
        /// </summary>
        int NextMicButtonID();

        /// <summary>
        /// Nullable, so it may hold no ID.
        /// </summary>
        int? ButtonChangeID { get; set; }

        IMic528Button CurrentlySelectedButton { get; set; }

        IList<IMic528TextTableEntry> TextTableEntries { get; set; }
    }
}
