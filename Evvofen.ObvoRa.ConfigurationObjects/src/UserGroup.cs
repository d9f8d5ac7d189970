/*
 * View model for a user group with an ID, a name and an abbreviation, each of which raises its own
 * change plus DisplayString. It also supports edit transactions through IEditableObject. BeginEdit
 * takes a shallow snapshot, CancelEdit restores the name and abbreviation from it, and EndEdit
 * discards it. ParseModel and ApplyToModel copy the three values from and to the model type, and
 * group-level validation is attached through a class attribute.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.ComponentModel;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// DataAnnotations passes the whole object to GroupValidator.ValidateGroup, so the rule can
    /// check the fields together.
    /// </summary>
    [CustomValidation(typeof (GroupValidator), "ValidateGroup")]
    public class UserGroup : EvvofenViewModelBase, IUserGroup, IModelParser<Evvofen.ObvoRa.Model.UserGroup>, IEditableObject
    {
        /// <summary>
        /// The snapshot taken by BeginEdit; null means no edit is in progress.
        /// </summary>
        private UserGroup beforeEdit;
        private string abbreviation = "";
        private int id;
        private string name = "";

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        public UserGroup(Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IVacs parent)
        {
            ParentSystem = parent;
        }

        public UserGroup(int id, Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IVacs parent)
            : this(parent)
        {
            ID = id;
        }

        public IVacs ParentSystem { get; private set; }

        [Key]
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                // There is no equality check, so every assignment raises both notifications.
                id = value;
                RaisePropertyChanged(() => ID);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public override string DisplayString
        {
            get
            {
                // The name starts as "", so this branch applies unless Name is set to null. For
                // example, abbreviation "OPS" and name "Operations" give "OPS: Operations", while
                // a null name with ID 5 gives "Group 5".
                if (name != null)
                    return Abbreviation + ": " + name;
                else return "Group " + ID;
            }

        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public string Abbreviation
        {
            get
            {
                return abbreviation;
            }
            set
            {
                abbreviation = value;
                RaisePropertyChanged(() => Abbreviation);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // With nested BeginEdit calls, only the first snapshot is kept, so CancelEdit returns
            // to the state before the outermost edit.
            if (null == beforeEdit)
            {
                beforeEdit = MemberwiseClone() as UserGroup;
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (beforeEdit != null)
            {
                // Only Name and Abbreviation are rolled back; an ID changed during the edit stays.
                Name = beforeEdit.Name;
                Abbreviation = beforeEdit.Abbreviation;
            }
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }

        public void ApplyToModel(Evvofen.ObvoRa.Model.UserGroup model)
        {
            model.Name = Name;
            model.Abbreviation = Abbreviation;
            model.ID = ID;
        }

        public void ParseModel(Evvofen.ObvoRa.Model.UserGroup model)
        {
            // Each assignment raises DisplayString, so it is refreshed three times while parsing.
            ID = model.ID;
            Abbreviation = model.Abbreviation;
            Name = model.Name;
        }

        // no DeepCopy
        public UserGroup Clone()
        {
            // The copy shares ParentSystem and any pending beforeEdit snapshot with the original.
            return MemberwiseClone() as UserGroup;
        }
    }
}
