/*
 * Holds one microphone password entry for editing: the password, its description, phone numbers, a
 * user group and the IDs of a telephone, a 528 and a touch template, and raises a change
 * notification from each setter. Each template ID getter falls back to the first template of the
 * parent system and keeps that ID once it has found one. BeginEdit takes a snapshot, CancelEdit
 * copies it back and EndEdit drops it. ApplyToModel and ParseModel copy the same fields to and
 * from a model object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.GUI.Tools;

#region PhoneLogin

// ReSharper disable once CheckNamespace

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// DataAnnotations validation calls MicPasswordValidator.ValidatePassword on the whole object,
    /// not on one property.
    /// </summary>
    [CustomValidation(typeof(MicPasswordValidator), "ValidatePassword")]
    public class MicPassword : EvvofenViewModelBase, Interfaces.IMicPassword, IModelParser<Model.MicPassword>
    {
        #region Constructors

        /// <summary>
        /// The chained constructor runs first, so the parent and the phone list are set before the
        /// ID setter raises its notifications.
        /// </summary>
        public MicPassword(int id, IVacs parent) : this(parent)
        {
            ID = id;
        }

        public MicPassword(IVacs parent)
        {
            ParentSystem = parent;
            // The setter copies this list into an ObservableCollection, so the getter returns an
            // ObservableCollection from the start.
            PhoneNumbers = new List<string>();
        }

        #endregion

        #region Properties & related fields

        private bool _acceptPhoneLogin;
        /// <summary>
        /// Holds the edit snapshot; it is null while no edit is running and serves as the flag for
        /// one.
        /// </summary>
        private MicPassword _beforeEdit;

        private string _description;

        private int _id;

        private int? _micTemplateID528;

        private string _password;

        private ObservableCollection<string> _phoneNumbers;

        private int? _phoneTemplateID;

        private int? _touchMicTemplateID;

        private int? _userGroupID;

        public IList<string> PhoneNumbers
        {
            get => _phoneNumbers;
            set
            {
                // This compares references, so passing back the collection the getter returned
                // does nothing, but any other list replaces it even when its contents are the
                // same.
                if (_phoneNumbers != value)
                {
                    // The values are copied into a new collection, so later changes to the
                    // caller's list do not reach this object; null is stored as null.
                    _phoneNumbers = value != null ? new ObservableCollection<string>(value) : null;
                    RaisePropertyChanged(() => PhoneNumbers);
                }
            }
        }

        #endregion


        #region Overrides

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // There are no child objects, so the sequence is empty.
                yield break;
            }
        }

        /// <summary>
        /// Only null falls back: with ID 7 and a null description this gives "Password 7", but an
        /// empty description shows as empty.
        /// </summary>
        public override string DisplayString => _description ?? "Password " + ID;

        #endregion

        #region Implementation of IMicPassword

        public IVacs ParentSystem { get; }

        [Key]
        public int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public string Password
        {
            // The first read with a null field stores the default in the field, so later reads of
            // _password see it too.
            get { return _password ?? (_password = "1111"); }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public int? PhoneTemplateID
        {
            get
            {
                // If there is no parent or no template, the field stays null and the check runs
                // again on every read; no notification is raised when the default is stored.
                if (!_phoneTemplateID.HasValue)
                {
                    if (ParentSystem != null && ParentSystem.TelephoneTemplates.Any())
                    {
                        _phoneTemplateID = ParentSystem.TelephoneTemplates.First().ID;
                    }
                }
                return _phoneTemplateID;
            }
            set
            {
                _phoneTemplateID = value;
                RaisePropertyChanged(() => PhoneTemplateID);
                RaisePropertyChanged(() => PhoneTemplate);
            }
        }

        public ITelephoneTemplate PhoneTemplate
        {
            get
            {
                // This reads the PhoneTemplateID getter, so it can store the default template ID;
                // without a parent or a match it returns null.
                return ParentSystem?.TelephoneTemplates.FirstOrDefault(t => t.ID == PhoneTemplateID);
            }
            set
            {
                if (value == null)
                {
                    PhoneTemplateID = null;
                }
                else
                    PhoneTemplateID = value.ID;
            }
        }

        public int? MicTemplateID528
        {
            get
            {
                if (!_micTemplateID528.HasValue)
                {
                    if (ParentSystem != null && ParentSystem.MicTemplates528.Any())
                    {
                        _micTemplateID528 = ParentSystem.MicTemplates528.First().ID;
                    }
                }
                return _micTemplateID528;
            }
            set
            {
                _micTemplateID528 = value;
                RaisePropertyChanged(() => MicTemplate528);
                RaisePropertyChanged(() => MicTemplateID528);
            }
        }

        public IMic528Template MicTemplate528
        {
            get
            {
                // A null ID returns null at once, without searching the list.
                return MicTemplateID528.HasValue ? ParentSystem.MicTemplates528.FirstOrDefault(t => t.ID == MicTemplateID528) : null;
            }
            set { if (value != null) MicTemplateID528 = value.ID; else MicTemplateID528 = null; }
        }

        public int? TouchMicTemplateID
        {
            get
            {
                if (!_touchMicTemplateID.HasValue)
                {
                    if (ParentSystem != null && ParentSystem.TouchMicTemplates.Any())
                    {
                        _touchMicTemplateID = ParentSystem.TouchMicTemplates.First().ID;
                    }
                }
                return _touchMicTemplateID;
            }
            set
            {
                _touchMicTemplateID = value;
                RaisePropertyChanged(() => TouchMicTemplateID);
                RaisePropertyChanged(() => TouchMicTemplate);
            }
        }


        public ITouchMicTemplate TouchMicTemplate
        {
            get
            {
                return TouchMicTemplateID.HasValue ? ParentSystem.TouchMicTemplates.FirstOrDefault(t => t.ID == TouchMicTemplateID) : null;
            }
            set
            {
                if (value != null) {TouchMicTemplateID = value.ID;}
                else
                {
                    TouchMicTemplateID = null;
                }
            }
        }

        public int? UserGroupID
        {
            get { return _userGroupID; }
            set
            {
                // Unlike the other setters, this one notifies only when the value really changes.
                if (_userGroupID != value)
                {
                    _userGroupID = value;
                    RaisePropertyChanged(() => UserGroupID);
                    RaisePropertyChanged(() => UserGroup);
                }
            }
        }

        public IUserGroup UserGroup
        {
            get
            {
                // The group is found by ID in the parent's GroupList; if no group has that ID, the
                // result is null.
                return UserGroupID.HasValue ? ParentSystem.GroupList.FirstOrDefault(g => g.ID == UserGroupID) : null;
            }
            set { if (value != null) UserGroupID = value.ID; else UserGroupID = null; }
        }

        public bool AcceptPhoneLogin
        {
            get { return _acceptPhoneLogin; }
            set
            {
                _acceptPhoneLogin = value;
                RaisePropertyChanged(() => AcceptPhoneLogin);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => DisplayString);
            }
        }


        #endregion

        #region Overrides of EvvofenViewModelBase

        public override void BeginEdit()
        {
            base.BeginEdit();
            // A snapshot that already exists is kept, so a second BeginEdit call does not
            // overwrite the state the edit started from.
            if (_beforeEdit == null)
            {
                // MemberwiseClone makes a shallow copy, so the snapshot would share the live phone
                // collection; it gets its own copy below.
                _beforeEdit = this.MemberwiseClone() as MicPassword;
                if (_beforeEdit != null)
                {
                    _beforeEdit.PhoneNumbers = new ObservableCollection<string>();
                    foreach (string pn in PhoneNumbers)
                    {
                        _beforeEdit.PhoneNumbers.Add(pn);
                    }
                }
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (_beforeEdit != null)
            {
                // The editable values are restored from the snapshot.
                Description = _beforeEdit.Description;
                // The snapshot's fields are read instead of its getters, so a value still unset at
                // BeginEdit is restored as null and the lazy default is worked out again here
                // later.
                Password = _beforeEdit._password;
                AcceptPhoneLogin = _beforeEdit._acceptPhoneLogin;
                PhoneTemplateID = _beforeEdit._phoneTemplateID;
                MicTemplateID528 = _beforeEdit._micTemplateID528;
                TouchMicTemplateID = _beforeEdit._touchMicTemplateID;
                // The live collection is refilled in place rather than replaced, so anything bound
                // to it gets the collection change events.
                PhoneNumbers.Clear();
                foreach (string pn in _beforeEdit.PhoneNumbers)
                {
                    PhoneNumbers.Add(pn);
                }
                // This goes through the snapshot's group lookup and the UserGroup setter, so the
                // ID is restored by way of the matching group.
                UserGroup = _beforeEdit.UserGroup;
                // With the snapshot cleared, the next BeginEdit takes a fresh one.
                _beforeEdit = null;
            }
        }

        public override void EndEdit()
        {
            base.EndEdit();
            // The current values are kept and only the snapshot is dropped.
            _beforeEdit = null;
        }

        #endregion

        #region Implementation of IModelParser<Model.MicPassword>

        /// <summary>
        /// Values are read through the getters, so defaults are written out: with no telephone
        /// template chosen and a first template of ID 3, the model gets 3, and a null password gets
        /// the fixed default.
        /// </summary>
        public void ApplyToModel(Model.MicPassword model)
        {
            model.ID = ID;
            // TouchMicTemplateID goes to the model's Mic550TemplateID, and ParseModel reads it
            // back from the same field.
            model.Mic550TemplateID = TouchMicTemplateID;
            model.Mic528TemplateID = MicTemplateID528;
            model.Description = Description;
            model.AcceptPhoneLogin = AcceptPhoneLogin;
            model.Password = Password;
            // A null list leaves the model's list as it was; ToList gives the model its own copy.
            if (PhoneNumbers != null) model.PhoneNumbers = PhoneNumbers.ToList();
            model.PhoneTemplateID = PhoneTemplateID;
            model.UserGroupID = UserGroupID;
        }

        /// <summary>
        /// Every value goes through its setter, so each change raises its notifications.
        /// </summary>
        public void ParseModel(Model.MicPassword model)
        {
            ID = model.ID;
            TouchMicTemplateID = model.Mic550TemplateID;
            MicTemplateID528 = model.Mic528TemplateID;
            Description = model.Description;
            AcceptPhoneLogin = model.AcceptPhoneLogin;
            Password = model.Password;
            // A null list in the model keeps the current phone numbers instead of clearing them.
            if (model.PhoneNumbers != null) PhoneNumbers = new ObservableCollection<string>(model.PhoneNumbers);
            PhoneTemplateID = model.PhoneTemplateID;
            UserGroupID = model.UserGroupID;
        }

        #endregion
    }
}

#endregion
