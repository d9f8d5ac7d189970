/*
 * Wraps one e-mail list as an editable view model: an ordered collection of address view models, a
 * description, a fault-notification flag and a numeric ID drawn from the parent system. Changes to
 * the address collection raise change notification for the newline-joined address string. The view
 * model is converted to and from the persisted model through ParseModel and ApplyToModel.
 * BeginEdit takes a snapshot that CancelEdit restores and EndEdit discards. ApplyToModel also
 * copies the shared SMTP settings of the parent system's local system into each model.
 */
using Model = Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using System.ComponentModel.DataAnnotations;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    [CustomValidation(typeof(EmailListValidator), "ValidateEmailList")]
    public class EmailList : EvvofenViewModelBase, IEmailList, ISlottable<int>, IModelParser<Model.EmailList>
    {
        EmailList beforeEdit;

        /// <summary>
        /// Exposes every address in the list, in collection order, as an object owned by this view
        /// model.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                foreach (var address in this.EmailAddresses)
                    yield return address;
            }
        }

        public EmailList(IVacs parentSystem)
        {
            this.ParentSystem = parentSystem;
            // Goes through the setter, so the stored collection gets the CollectionChanged handler
            // attached; the collection created by the field initializer has no handler.
            this.EmailAddresses = new ObservableCollection<IEmailAddress>();
        }

        public IVacs ParentSystem { get; }

        /// <summary>
        /// List of email addresses that will receive email messages
        /// by this list.
        /// </summary>
        public IList<IEmailAddress> EmailAddresses
        {
            get 
            {
                if (this.emailAddresses == null)
                    this.emailAddresses = new ObservableCollection<IEmailAddress>();

                return this.emailAddresses; 
            }
            set 
            {
                if (this.emailAddresses != value)
                {
                    if (this.emailAddresses != null)
                        this.emailAddresses.CollectionChanged -= this.EmailList_CollectionChanged;

                    // The stored collection is always a new copy of the assigned list. Later
                    // changes to the caller's list are not seen here. When null is assigned, the
                    // getter builds an empty collection on its next read.
                    this.emailAddresses = value != null ? new ObservableCollection<IEmailAddress>(value) : null;

                    if (this.emailAddresses != null)
                        this.emailAddresses.CollectionChanged += this.EmailList_CollectionChanged;

                    RaisePropertyChanged(() => this.EmailListString);
                    RaisePropertyChanged(() => this.EmailAddresses);
                }
            }
        }
        IEmailAddress currentlySelectedEmailAddress;
        public IEmailAddress CurrentlySelectedEmailAddress
        {
            get { return this.currentlySelectedEmailAddress; }
            set 
            { 
                currentlySelectedEmailAddress = value;
                RaisePropertyChanged(() => this.CurrentlySelectedEmailAddress);
            }
        }


        /// <summary>
        /// Surfacing the list as one large string.
        /// </summary>
        public string EmailListString
        {
            get 
            {
                if (this.EmailAddresses == null)
                    return string.Empty;

                // Two addresses give two lines with no trailing newline. An empty list gives an
                // empty string.
                return string.Join(System.Environment.NewLine, 
                    System.Linq.Enumerable.Select(EmailAddresses, s => s.Address));
            }
        }


        bool notifyOnFault;
        public bool NotifyOnFault
        {
            get { return this.notifyOnFault; }
            set 
            { 
                this.notifyOnFault = value;
                RaisePropertyChanged(() => this.NotifyOnFault);
            }
        }

        string description = "New E-Mail List";
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                RaisePropertyChanged(() => this.Description);
                RaisePropertyChanged(() => this.DisplayString);
            }
        }

        int id;
        /// <summary>
        /// Gets or sets the number of the e-mail list
        /// </summary>
        public int ID
        {
            get
            {
                // An ID of zero means none has been assigned yet. The first read asks the parent
                // system for the next number and stores it without raising a change notification.
                if (this.id == 0)
                {
                    // Setting -1 first means any read of ID made while NextEmailListID runs
                    // returns -1 rather than asking for another number.
                    this.id = -1;
                    this.id = this.ParentSystem.NextEmailListID();
                }

                return this.id;
            }
            set
            {
                id = value;
                RaisePropertyChanged(() => this.ID);
            }
        }

        public override string DisplayString
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.description))
                    return this.description;
                else
                    return "Unknown Email List";
            }
        }
        ObservableCollection<IEmailAddress> emailAddresses = new ObservableCollection<IEmailAddress>();

        /// <summary>
        /// Adding, removing or clearing addresses changes the joined string, so its binding is
        /// refreshed.
        /// </summary>
        private void EmailList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => this.EmailListString);
        }
        public override void BeginEdit()
        {
            base.BeginEdit();

            // A second BeginEdit call keeps the first snapshot, so CancelEdit goes back to the
            // state before the outermost edit.
            if(this.beforeEdit == null)
            { 
                // MemberwiseClone would leave the snapshot sharing this list's collection. The
                // snapshot is therefore given its own collection, filled with the same address
                // objects, which are shared rather than copied.
                this.beforeEdit = this.MemberwiseClone() as EmailList;

                if(this.beforeEdit != null)
                { 
                    this.beforeEdit.EmailAddresses = new ObservableCollection<IEmailAddress>();
                    foreach (var em in this.EmailAddresses)
                    {
                        this.beforeEdit.EmailAddresses.Add(em);
                    }
                }
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (this.beforeEdit != null)
            {
                // Only the description, NotifyOnFault and the addresses are rolled back; ID keeps
                // its edited value.
                this.Description = this.beforeEdit.Description;
                this.NotifyOnFault = this.beforeEdit.NotifyOnFault;
                // The current collection is refilled in place rather than replaced, so its change
                // handler stays attached. Each Clear and Add raises a refresh of EmailListString.
                this.EmailAddresses.Clear();
                foreach (var em in this.beforeEdit.EmailAddresses)
                {
                    this.EmailAddresses.Add(em);
                }
            }
            // The snapshot is cleared even when none was taken, so the next BeginEdit starts a new
            // one.
            this.beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            this.beforeEdit = null;
        }

        public EmailList Clone()
        {
            var result = this.MemberwiseClone() as EmailList;

            if (result != null)
            {
                // The clone gets its own collection, so adding or removing addresses on it does
                // not touch this list. The address objects themselves are still shared.
                result.EmailAddresses = new ObservableCollection<IEmailAddress>();

                foreach (var email in this.EmailAddresses)
                    result.EmailAddresses.Add(email);
            }

            return result;
        }

        public void ParseModel(Model.EmailList model)
        {
            this.Description = model.Description;

            // A model with no address list leaves the current addresses unchanged rather than
            // emptying them.
            if (model.EmailAddresses != null)
            {
                var emails = new List<IEmailAddress>();

                foreach (var email in model.EmailAddresses)
                {
                    var email2 = new EmailAddress();
                    email2.ParseModel(email);
                    emails.Add(email2);
                }

                this.EmailAddresses = emails;
            }

            // A model ID of 0 stores 0, so the next read of ID draws a new number from the parent
            // system.
            this.ID = model.ID;
            this.NotifyOnFault = model.NotifyOnFault;
        }

        public void ApplyToModel(Model.EmailList model)
        {
            model.Description = this.Description;

            if (this.EmailAddresses != null)
            {
                var emails = new List<Model.EmailAddress>();

                foreach (var email in this.EmailAddresses)
                {
                    var email2 = new Model.EmailAddress();
                    email.ApplyToModel(email2);
                    emails.Add(email2);
                }

                model.EmailAddresses = emails;
            }

            // Reading ID here may allocate a new number from the parent system if none was set
            // yet.
            model.ID = this.ID;
            model.NotifyOnFault = this.NotifyOnFault;

            // These elements are now globally defined in the vacs object
            // much the same way as the snmp allert client info is now defined
            if (this.ParentSystem?.LocalSystem != null)
            { 
                model.FromEmailAddress = this.ParentSystem.LocalSystem.FromEmailAddress;
                model.SmtpPassword = this.ParentSystem.LocalSystem.SmtpPassword;
                model.SmtpPort = this.ParentSystem.LocalSystem.SmtpPort;
                model.SmtpServer = this.ParentSystem.LocalSystem.SmtpServer;
                model.SmtpUserName = this.ParentSystem.LocalSystem.SmtpUserName;
            }
        }
    }
}
