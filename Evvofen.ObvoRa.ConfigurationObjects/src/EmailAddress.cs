/*
 * Wraps a single e-mail address for editing and copies it to and from Model.EmailAddress, keeping
 * a shallow snapshot during an edit so CancelEdit can restore the address.
 */
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class EmailAddress : EvvofenViewModelBase, IEmailAddress, IModelParser<Model.EmailAddress>
    {
        #region Implementation of EvvofenViewModelBase
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }
        #endregion
        /// <summary>
        /// Snapshot held from the first BeginEdit until EndEdit or CancelEdit; null otherwise.
        /// </summary>
        EmailAddress beforeEdit;
        string address;
        public string Address
        {
            get { return address; }
            set
            {
                if (address != value)
                {
                    address = value;
                    RaisePropertyChanged(() => Address);
                    // DisplayString returns the address itself, so it changes whenever the address
                    // does.
                    RaisePropertyChanged(() => DisplayString);
                }
            }
        }

        public override string DisplayString
        {
            get
            {
                return Address;
            }
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // The snapshot is taken once per edit, so a second BeginEdit keeps the earlier value.
            if (beforeEdit == null) beforeEdit = this.MemberwiseClone() as EmailAddress;
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (beforeEdit != null)
            {
                // Restored through the setter, which raises notifications only if the address
                // actually differs.
                this.Address = beforeEdit.Address;
            }
            // Cleared in all cases so a later edit starts with a new snapshot.
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }

        public void ApplyToModel(Model.EmailAddress model)
        {
            model.Address = this.Address;
        }

        public void ParseModel(Model.EmailAddress model)
        {
            this.Address = model.Address;
        }
    }
}
