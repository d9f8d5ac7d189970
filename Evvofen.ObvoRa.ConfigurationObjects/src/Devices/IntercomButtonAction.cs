/*
 * Describes what one intercom button on a parent device does: its action type and button number,
 * an event to start, a dial string, and a global action with the logic state it targets. The
 * global action ID and active state stay stored whatever the action type is, but read as null
 * unless the type is GlobalAction. For that reason a type change re-announces them. The event and
 * the global action objects are resolved by ID through the parent device's system lists.
 * ApplyToModel and ParseModel copy the values to and from the model, and ApplyToModel also copies
 * two intercom tone and class IDs from the parent device.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Text;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using IIntercomButtonAction = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IIntercomButtonAction;
using IntercomButtonActionModel = Evvofen.ObvoRa.Model.IntercomButtonAction;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class IntercomButtonAction : EvvofenViewModelBase, IIntercomButtonAction, IModelParser<IntercomButtonActionModel>
    {
        private IntercomButtonActionType _actionType;
        private int _buttonNumber;
        private string _numbersToDial;

        /// <summary>
        /// These values are kept across action-type changes, and the getters hide them while the
        /// type is not GlobalAction.
        /// </summary>
        private int? _globalActionID;
        private LogicStates? _activeState;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        /// <summary>
        /// Chains to the device constructor first, then sets the field directly, so no notification
        /// is raised.
        /// </summary>
        public IntercomButtonAction(IDevice dev, int buttonNumber) : this(dev)
        {
            this._buttonNumber = buttonNumber;
        }

        public IntercomButtonAction(IDevice device)
        {
            this.ParentDevice = device;
        }

        public IDevice ParentDevice { get; private set; }

        public int ButtonNumber
        {
            get { return this._buttonNumber; }
            set
            {
                // There is no equality check, so every assignment notifies, even an unchanged
                // value.
                this._buttonNumber = value;
                RaisePropertyChanged(() => ButtonNumber);
            }
        }

        public IntercomButtonActionType ActionType
        {
            get { return _actionType; }
            set
            {
                if (ActionType == value) return;

                _actionType = value;
                RaisePropertyChanged(() => ActionType);
                // GlobalActionID, GlobalAction and ActiveState all depend on ActionType, so
                // bindings must re-read them.
                RaisePropertyChanged(() => GlobalActionID);
                RaisePropertyChanged(() => GlobalAction);
                RaisePropertyChanged(() => ActiveState);
            }
        }

        /// <summary>
        /// For example, a device displayed as "Desk 2" with ButtonNumber 4 gives "Desk 2: Button
        /// 4".
        /// </summary>
        public override string DisplayString => string.Format("{0}: Button {1}", ParentDevice.DisplayString, ButtonNumber);

        public int? EventIDToStart { get; set; }

        public IEvent EventToStart
        {
            get
            {
                // An ID of 0 means no event and skips the lookup. FirstOrDefault yields null when
                // no event matches.
                if (EventIDToStart != 0 && ParentDevice?.ParentSystem!=null)
                {
                    return ParentDevice.ParentSystem.Events?.FirstOrDefault(a=>a.ID == EventIDToStart);
                }
                return null;
            }

            // Clearing stores 0 rather than null, which the getter treats as no event.
            set { this.EventIDToStart = value != null ? value.ID : 0; }
        }

        public string NumbersToDial
        {
            get { return this._numbersToDial; }
            set
            {
                // This compares the raw input with the stored filtered text, so an input that
                // filters to the current value still notifies.
                var b = _numbersToDial != value;
                if (b)
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (var character in value ?? string.Empty)
                    {
                        // Only digits, '*', '#', ',' and '|' survive the filter. For example,
                        // "12-34 #" becomes "1234#", and null becomes an empty string.
                        if ("1234567890*#,|".Contains(character))
                        {
                            sb.Append(character);
                        }
                    }
                    _numbersToDial = sb.ToString();
                    RaisePropertyChanged(() => NumbersToDial);
                }
            }
        }

        public int? GlobalActionID
        {
            get
            {
                if (ActionType != IntercomButtonActionType.GlobalAction) return null;
                return _globalActionID;
            }
            set
            {
                // This compares the backing field, not the getter, so a value set while another
                // action type is active is still stored.
                if (this._globalActionID != value)
                {
                    _globalActionID = value;
                    RaisePropertyChanged(() => GlobalActionID);
                }
            }
        }

        public IGlobalAction GlobalAction
        {
            // Returns null when the device, system or list is missing, or when no action has a
            // matching ID.
            get { return ParentDevice?.ParentSystem?.GlobalActions?.FirstOrDefault(a => a.ID == GlobalActionID); }

            set { GlobalActionID = value?.ID; }
        }

        public LogicStates? ActiveState
        {
            get
            {
                if (ActionType != IntercomButtonActionType.GlobalAction) return null;
                return _activeState;
            }
            set
            {
                if (_activeState != value)
                {
                    _activeState = value;
                    RaisePropertyChanged(() => ActiveState);
                }
            }
        }

        public IIntercomButtonAction Clone(IDevice newParent)
        {
            // This is a shallow copy. The backing fields, including the hidden global action
            // values, carry over without notifications, and only the parent is replaced.
            var clone = this.MemberwiseClone() as IntercomButtonAction;
            if (clone != null)
            {
                clone.ParentDevice = newParent;
                return clone;
            }
            return null;
        }

        public void ApplyToModel(IntercomButtonActionModel model)
        {
           // GlobalActionID and ActiveState go through their getters below, so the model receives
           // null for both unless the type is GlobalAction.
           model.ActionType = ActionType;
            model.ButtonNumber = ButtonNumber;
            model.EventIDToStart = EventIDToStart;
            // Without a parent device, the model keeps whatever class and tone IDs it already had.
            if (ParentDevice != null)
            {
                model.IntercomAnnouncementClassID = ParentDevice.IntercomAnnouncementClassID;
                model.IntercomRequestAcknowledgementToneID = ParentDevice.IntercomRequestAcknowledgementToneID;
            }
            model.GlobalActionID = GlobalActionID;
            model.ActiveState = ActiveState;
            model.NumbersToDial = NumbersToDial;
        }

        public void ParseModel(IntercomButtonActionModel model)
        {
            // Order is not critical: the GlobalActionID and ActiveState setters store values
            // regardless of ActionType. NumbersToDial is filtered again here.
            ActionType = model.ActionType;
            ButtonNumber = model.ButtonNumber;
            EventIDToStart = model.EventIDToStart;
            NumbersToDial = model.NumbersToDial;
            ActiveState = model.ActiveState;
            GlobalActionID = model.GlobalActionID;
        }
    }
}
