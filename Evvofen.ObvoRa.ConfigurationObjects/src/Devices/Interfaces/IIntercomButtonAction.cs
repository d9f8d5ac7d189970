/*
 * Defines what an intercom button does: a button number and an action type, with an optional
 * target for each kind of action. The targets are an event to start, numbers to dial and a global
 * action, plus an optional logic state.
 */
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IIntercomButtonAction : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<global::Evvofen.ObvoRa.Model.IntercomButtonAction>
    {
        IDevice ParentDevice { get;  }

        int ButtonNumber { get; set; }

        IntercomButtonActionType ActionType { get; set; }

        /// <summary>
        /// The event and the global action are each held twice, as a nullable ID and as an object
        /// reference.
        /// </summary>
        int? EventIDToStart { get; set; }

        IEvent EventToStart { get; set; }

        string NumbersToDial { get; set; }

        int? GlobalActionID { get; set; }

        IGlobalAction GlobalAction { get;  set; }

        LogicStates? ActiveState { get; set; }

        /// <summary>
        /// Clone takes as an argument the device the copy is made for.
        /// </summary>
        IIntercomButtonAction Clone(IDevice device);
    }
}
