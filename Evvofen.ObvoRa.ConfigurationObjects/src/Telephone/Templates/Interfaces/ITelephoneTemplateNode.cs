using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces
{
    /// <summary>
    /// Interface in which to model objects to build a tree for the creation of a telephone template
    /// </summary>
    public interface ITelephoneTemplateNode : IModelParser<global::Evvofen.ObvoRa.Model.TelephoneTemplateNode>, ITelephoneTemplateNodeOwner, ICloneable<ITelephoneTemplateNode>
    {
        /// <summary>
        /// Gets or sets the keypress. Also mapped to the position constraint
        /// </summary>
        new ushort? KeyPress { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        String Description { get; set; }

        /// <summary>
        /// Gets or sets the prompt.
        /// </summary>
        IVacsTake Prompt { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ITelephoneTemplateNode" /> is leaf.
        /// </summary>
        Boolean IsLeaf { get; }

        /// <summary>
        /// Gets or sets the action ID.
        /// </summary>
        Nullable<Int32> ActionID { get; set; }

        /// <summary>
        /// Gets a value indicating whether [prompt for zone group].
        /// </summary>
        Boolean PromptForZoneGroup { get; }

        /// <summary>
        /// Gets a value indicating whether [prompt for zone].
        /// </summary>
        Boolean PromptForZone { get; }

        /// <summary>
        /// Gets a value indicating whether [prompt for event].
        /// </summary>
        Boolean PromptForEvent { get; }

        /// <summary>
        /// Gets a value indicating whether [prompt for access code].
        /// </summary>
        Boolean PromptForAccessCode { get; }

        /// <summary>
        /// Gets or sets the associated action
        /// </summary>
        VACSAction SlotAction { get; set; }

        /// <summary>
        /// Generates the model.
        /// </summary>
        /// <returns>TelephoneTemplateNode.</returns>
        global::Evvofen.ObvoRa.Model.TelephoneTemplateNode GenerateModel();

        /// <summary>
        /// Reevaluates the commands.
        /// </summary>
        void ReevaluateCommands();

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        ICommand MoveUpCommand { get; }

        /// <summary>
        /// Gets the move down command.
        /// </summary>
        ICommand MoveDownCommand { get; }
    }

    /// <summary>
    /// Interface for the parent of the tree 
    /// </summary>
    public interface ITelephoneTemplateNodeOwner : IEvvofenViewModelBase
    {
        /// <summary>
        /// Gets the owner/parent of the telephone template node tree
        /// </summary>
        ITelephoneTemplateNodeOwner Owner { get; }

        /// <summary>
        /// Gets or sets the template nodes.
        /// </summary>
        IList<ITelephoneTemplateNode> TemplateNodes { get; set; }

        /// <summary>
        /// Gets the parent system.
        /// </summary>
        IVacs ParentSystem { get; }
    }
}
