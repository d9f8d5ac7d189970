/*
 * A configuration view model for an alert image category with a name and an ID that is allocated
 * lazily from the parent system. It is shown as "ID: Name" and copied to and from the data model.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class AlertImageCategory : EvvofenViewModelBase, IAlertImageCategory, IModelParser<ObvoRa.Model.AlertImageCategory>
    {
        public const int SafeAlertCategoryId = 999;

        public AlertImageCategory(IVacs parentSystem)
        {
            ParentSystem = parentSystem;
        }

        /// <summary>
        /// Must be non-null when ID is first read while still unassigned.
        /// </summary>
        public IVacs ParentSystem { get; set; }

        private int id = -1;

        [Key]
        public int ID
        {
            get
            {
                if (id == -1)
                {
                    // -2 is stored first, so a read of this ID during NextAlertImageCategoryID
                    // returns -2 instead of recursing.
                    id = -2;
                    id = ParentSystem.NextAlertImageCategoryID();
                }
                return id;
            }
                
            set 
            {
                id = value; 
                RaisePropertyChanged(() => ID);
                // DisplayString includes the ID, so it is announced as well.
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public override string DisplayString
        {
            // Example: ID 3 and Name "Fire" give "3: Fire"; a null Name gives "3: ".
            get { return string.Format("{0}: {1}", ID, Name); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set 
            { 
                name = value; 
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get 
            { 
                yield break; 
            }
        }

        public void ParseModel(ObvoRa.Model.AlertImageCategory model)
        {
            ID = model.ID;
            Name = model.Name;
        }

        public void ApplyToModel(ObvoRa.Model.AlertImageCategory model)
        {
            model.Name = Name;
            // Reading ID allocates one if the category never had one.
            model.ID = ID;
        }
    }
}
