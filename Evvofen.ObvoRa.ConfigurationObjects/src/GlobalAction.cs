/*
 * Represents a global action that owns one VACSAction kept in the parent system's action list and
 * linked only by ActionID. The constructor calls BuildActionSlots, which creates and registers a
 * new action whenever ActionID is 0 or names no listed action. ParseModel switches to the model's
 * action, removes the one built earlier if it was replaced, then rebuilds if the link is still
 * missing. ID is drawn lazily from the parent system on first read.
 */
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using COMIM = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using GUITools = Evvofen.GUI.Tools;
using Evvofen.ObvoRa.Types;
using ConfigObjects = Evvofen.ObvoRa.ConfigurationObjects;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.GUI.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class GlobalAction : GUITools.EvvofenViewModelBase, IGlobalAction, IActionOwner, IModelParser<Model.GlobalAction>
    {
        #region CTOR
        /// <summary>
        /// ParentSystem must be assigned before BuildActionSlots, which calls AddAction on it while
        /// ActionID is still 0.
        /// </summary>
        public GlobalAction(IVacs parentSystem)
        {
            this.ParentSystem = parentSystem;
            BuildActionSlots();
        }
        #endregion

        #region Overrides of EvvofenViewModelBase
        public override string DisplayString
        {
            get
            {
                // Description "Lights" gives "GA - Lights"; null, empty or blank gives "GA -
                // Unnamed".
                return string.IsNullOrWhiteSpace(Description) ? "GA - Unnamed" : $"GA - {Description}";
            }
        }
        #endregion

        #region ImplementationOfIGlobalAction
        public IVacs ParentSystem { get; }

        public void BuildActionSlots()
        {
            // With ActionID 7 but only actions 1 and 2 in the list, the second test is true and a
            // new action replaces the link.
            if (this.ActionID == 0 || this.ParentSystem?.ActionList.All(a => a.ID != this.ActionID) == true)
            {
                var newA = new VACSAction(this);
                this.ParentSystem.AddAction(newA);
                // The link is the new action's ID, read after it has been added to the parent
                // list.
                this.ActionID = newA.ID;
            }
        }

        /// <summary>
        /// Always yields exactly one element, which is null when ActionID names no listed action.
        /// </summary>
        public IEnumerable<VACSAction> Actions { get { yield return OwnedAction; } }
        public void AddAction(VACSAction action)
        { this.OwnedAction = action; }
        public void RemoveAction(VACSAction action)
        {
            // Clears the link only when the removed action is the owned one; a null action leaves
            // ActionID as it is.
            if (this.ActionID == action?.ID) this.ActionID = 0;
        }
 
        #endregion

        #region PrivateData
        // private data storage for automatically generated properties
        private int _actionID;
        private string _description;
        private int _id;
        #endregion

        #region AutoProperties

        public int ID
        {
            get
            {
                if (_id==0)
                {
                    // Set to -1 before the call so any read of ID during NextGlobalActionID
                    // returns -1 instead of allocating again.
                    _id = -1;
                    _id = this.ParentSystem.NextGlobalActionID();
                }
                return _id;
            }
            set
            {
                if( ! (_id == value  ) ){
                    _id = value;
                    
                    RaisePropertyChanged(()=>ID);
                    }
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if( _description != value  ){
                    _description = value;
                    
                    RaisePropertyChanged(()=>Description);
                    
                    RaisePropertyChanged(()=>this.DisplayString);
                    }
            }
        }
        #endregion

        #region Implementation of IGlobalAction

        public int ActionID
        {
            get
            {
                return _actionID;
            }
            set
            {
                if( ! (_actionID == value  )){
                    _actionID = value;
                    
                    RaisePropertyChanged(()=>ActionID);
                    
                    // OwnedAction is derived from ActionID, so both are raised.
                    RaisePropertyChanged(()=>OwnedAction);
                    }
            }
        }

        public VACSAction OwnedAction
        {
            // Looked up on every read; null when there is no parent system, no list or no matching
            // ID.
            get { return this.ParentSystem?.ActionList?.FirstOrDefault(a => a.ID == this.ActionID); }
            set
            {
                // Assigning null sets ActionID to 0.
                this.ActionID = value?.ID ?? 0;
            }
        }
        #endregion

        #region Implementation of IModelParser

        public void ParseModel(Model.GlobalAction model)
        {
            // The action built before the model named one leaves the list when the model's action
            // replaces it; a model ActionID that names no action gets a new one.
            var builtAction = this.OwnedAction;
            this.ActionID = model.ActionID;
            // Trace: the constructor built action 5. If the model names 9 and 9 is listed, 5 is
            // removed and BuildActionSlots does nothing; if the model names 5, nothing is removed.
            if (builtAction != null && builtAction != this.OwnedAction) this.ParentSystem.RemoveAction(builtAction);
            BuildActionSlots();
            this.ID = model.ID;
            this.Description = model.Description;
        }

        #endregion

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        #region Implementation of IModelParser

        public void ApplyToModel(Model.GlobalAction model)
        {
            // Reading ID here allocates one from the parent system if it is still 0.
            model.ActionID = this.ActionID;
            model.ID = this.ID;
            model.Description = this.Description;
        }
        #endregion

    }
}
