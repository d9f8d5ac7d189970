using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using GalaSoft.MvvmLight.Messaging;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.MicTemplates.MS528;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;
using Mic528ScrollItemModel = Evvofen.ObvoRa.Model.MicTemplates.Mic528ScrollItem;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
    /// <summary>
    /// The validator is applied to the item as a whole, not to each property separately.
    /// </summary>
    [CustomValidationAttribute(typeof(MicScrollItemValidator), "ValidateMicScrollItem")]
    public class Mic528ScrollItem : EvvofenViewModelBase, 
                                    IMic528ScrollItem,
                                    ICloneable<IMic528ScrollItem>,
                                    IModelParser<Mic528ScrollItemModel>
    {

        #region private fields
        private int? entryCode;
        private int? itemActionID; 
        private string text; 
        #endregion
                
        /// <summary>
        /// Constructor for <see cref="Mic528ScrollItem"/>
        /// </summary>
        /// <param name="parentScrollBox">the <see cref="IMic528ScrollBox"/> in which this <see cref="Mic528ScrollItem"/> is referenced to</param>
        public Mic528ScrollItem(IMic528ScrollBox parentScrollBox)
        {
            // The parent is required by DisplayString and ItemAction; if it is null, reading
            // either one throws.
            this.ParentScrollBox = parentScrollBox;
        }

        #region overwritten properties
        /// <summary>
        /// gets - the DisplayString of the <see cref="Mic528ScrollItem"/> - read-only
        /// </summary>
        public override string DisplayString
        {
            get
            {
                // For a parent shown as "Box 1" and Text "Fire", this gives "Box 1 - Fire".
                return this.ParentScrollBox.DisplayString + " - " + this.Text;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// gets - the parent <see cref="IMic528ScrollBox"/> in which this <see cref="Mic528ScrollItem"/> is referenced to - read-only
        /// </summary>
        public IMic528ScrollBox ParentScrollBox { get; }

        /// <summary>
        /// gets or sets a nullable integer value which references to a <see cref="VACSAction"/> object which is called after this element has been pressed - (the referenced <see cref="VACSAction"/> object has to exist in the parent <see cref="VACSSystem"/>)
        /// </summary>
        public int? ItemActionID
        {
            get
            {
                return this.itemActionID;
            }
            set
            {
                this.itemActionID = value;
                if (this.itemActionID.HasValue)
                {
                    // Setting one target clears the other, so an item holds an action or an entry
                    // code but not both; assigning null here leaves the action ID as set.
                    this.EntryCode = null;
                }
                // ItemAction has no backing field of its own, so its change has to be announced
                // whenever the ID changes.
                RaisePropertyChanged(() => this.ItemAction);
                RaisePropertyChanged(() => this.ItemActionID);
            }
        }

        /// <summary>
        /// gets or sets an instance of an <see cref="VACSAction"/> object which is called after this element has been pressed - (the referenced <see cref="VACSAction"/> object has to exist in the parent <see cref="VACSSystem"/>)
        /// </summary>
        public VACSAction ItemAction
        {
            get
            {
                // Resolves the ID through the parent chain each time it is read, so it gives null
                // when no action in the system's list has that ID, and a parent missing anywhere
                // along the chain throws.
                return (this.itemActionID == null) ? null : this.ParentScrollBox.ParentButton.ParentTemplate.ParentSystem.ActionList.FirstOrDefault(a => a.ID == this.itemActionID);
            }
            set
            {
                if (value == null) this.ItemActionID = null;
                else this.ItemActionID = value.ID;
            }
        }

        /// <summary>
        /// gets or sets a nullable integer value which references to a GeCOS entry code, which is called after this element has been pressed
        /// </summary>
        public int? EntryCode
        {
            get
            {
                return this.entryCode;
            }
            set
            {
                this.entryCode = value;
                if (this.entryCode.HasValue)
                {
                    // Clearing goes through ItemAction and then ItemActionID, which raises change
                    // notifications for both; because the value is null, it does not loop back and
                    // clear the entry code.
                    this.ItemAction = null;
                }
                RaisePropertyChanged(() => this.EntryCode);
            }
        }

        /// <summary>
        /// gets or sets the string which is displayed on this <see cref="Mic528ScrollItem"/> inside an <see cref="Mic528ScrollBox"/>
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
                RaisePropertyChanged(() => this.Text);
                // DisplayString is built from Text, so it must be raised along with it; renaming
                // the parent box does not raise it from here.
                RaisePropertyChanged(() => this.DisplayString);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Clones the <see cref="Mic528ScrollItem"/> object
        /// </summary>
        /// <returns>a shallow copy clone of the <see cref="Mic528ScrollItem"/> object</returns>
        public IMic528ScrollItem Clone()
        {
            // The copy shares the same ParentScrollBox reference, and because the parent is a
            // get-only auto-property it cannot be changed on the copy.
            var item = this.MemberwiseClone() as Mic528ScrollItem;
            return item;
        }
        #endregion

        #region MS528 Version
        #region properties
        /// <summary>
        /// return the owned <see cref="IEvvofenViewModelBase"/> objects (<see cref="IMic528ScrollItem"/> objects don't own other <see cref="IEvvofenViewModelBase"/> objects)
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // The item owns no child view models, so this yields an empty sequence.
                yield break;
            }
        }
        #endregion

        #region IModelParser methods
        /// <summary>
        /// Writes all three stored values as they are, including nulls; the model keeps whichever
        /// one of action or entry code is currently set.
        /// </summary>
        public void ApplyToModel(Mic528ScrollItemModel model)
        {                        
            model.EntryCode = this.EntryCode;
            model.ItemActionID = this.ItemActionID;
            model.Text = this.Text;            
        }

        public void ParseModel(Mic528ScrollItemModel model)
        {
            // EntryCode is set before ItemActionID, so when the model carries both values the
            // action ID wins and the entry code is cleared again; with only one set, the null
            // assignment leaves the other untouched.
            this.EntryCode = model.EntryCode;
            this.ItemActionID = model.ItemActionID;
            this.Text = model.Text;
        }
        #endregion
        #endregion
    }
}
