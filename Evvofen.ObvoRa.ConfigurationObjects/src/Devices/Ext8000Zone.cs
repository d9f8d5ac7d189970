namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using System.Collections;
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
    using Evvofen.ObvoRa.Model;
    using Interfaces;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    /// <summary>
    /// Class represents Touch 8000 Ext interface zone
    /// </summary>
    [CustomValidation(typeof(Ext8000ZoneValidator), "ValidateExt8000Zone")]
    public class Ext8000Zone : EvvofenViewModelBase, IExt8000Zone, IModelParser<External8000Zone>
    {           
        private Ext8000Zone backup;
        private string description;
        private int? entryCode;
        /// <summary>
        /// Zero marks an ID not yet assigned, so a zone with ID 0 is never kept at 0.
        /// </summary>
        private int id = 0;
        private int? nodeID;

        /// <summary>
        /// Initializes new instance of the Ext8000Zone with given parent <c>Device</c>
        /// </summary>
        /// <param name="parent"><c>Device</c></param>
        public Ext8000Zone(Device parent)
        {            
            this.ParentDevice = parent;
        }

        /// <summary>
        /// Initializes new instance of the Ext8000 with given parent <c>Device</c>, ID and description
        /// </summary>
        /// <param name="parent"><c>Device</c> to present parent device</param>
        /// <param name="zoneID">Zone ID</param>
        /// <param name="desc">Ext zone description</param>
        public Ext8000Zone(Device parent, int zoneID, string desc) : this(parent)
        {
            this.ID = zoneID;
            this.Description = desc;
        }
          
        /// <summary>
        /// Gets parent <c>Device</c>
        /// </summary>
        public Device ParentDevice { get; private set; }
        
        /// <summary>
        /// Gets or sets unique id number
        /// </summary>
        [Key]
        public int ID 
        { 
            get
            {
                // Setting -1 before asking the parent means a re-entrant read of ID during
                // NextExt8000ZoneID sees -1 instead of starting a second assignment. This requires
                // a non-null ParentDevice.
                if (this.id == 0)
                {
                    this.id = -1;
                    this.id = this.ParentDevice.NextExt8000ZoneID();
                }

                return this.id;
            }

            set 
            {
                this.id = value;
                this.RaisePropertyChanged(() => this.ID);
                this.RaisePropertyChanged(() => this.DisplayString);
                this.RaisePropertyChanged(() => this.Number);
            }
        }

        /// <summary>
        /// Gets extended Touch8000 ID
        /// </summary>
        public int Number
        {
            get
            {
                // Maps the zone's ID into the parent's numbering range. With Start 101, ID 1 gives
                // 101 and ID 3 gives 103. Without a parent or Start, Number equals ID.
                return this.ParentDevice?.Start != null ? this.ID + this.ParentDevice.Start.Value - 1 : this.ID;
            }
        }

        /// <summary>
        /// Gets or sets node id in radio network
        /// </summary>
        public int? NodeID 
        {
            get 
            {
                // A null node ID is replaced by 0 and stored, so reads never return null even
                // though the property is nullable.
                return this.nodeID ?? (this.nodeID = 0);
            }

            set 
            {
                this.nodeID = value;
                this.RaisePropertyChanged(() => this.NodeID);
            }
        }

        /// <summary>
        /// Gets or sets number for phone call
        /// </summary>        
        public int? EntryCode 
        {
            get 
            {
                // Same rule as NodeID: a null entry code reads as 0 and is stored as 0.
                return this.entryCode ?? (this.entryCode = 0);
            }

            set 
            {
                this.entryCode = value;
                this.RaisePropertyChanged(() => this.EntryCode);
            }
        }

        /// <summary>
        /// Gets or sets zone description
        /// </summary>        
        public string Description 
        {
            get
            {
                return this.description;
            }

            set 
            {
                this.description = value;
                this.RaisePropertyChanged(() => this.Description);
                this.RaisePropertyChanged(() => this.DisplayString);
            }
        }

        /// <summary>
        /// Gets the Touch 8000 interface zone description
        /// </summary>
        public string ZoneDisplayString
        {
            get 
            {
                if(this.ParentDevice != null)
                {
                    return this.ParentDevice.DisplayString + ", " + this.DisplayString; 
                }
             
                return this.DisplayString; 
            }
        }

        /// <inheritdoc/>
        public override string DisplayString
        {
            get 
            {
                // Checks the field, so an empty description is shown as it is. Only null falls
                // back to the ID-based text, which may assign an ID through the ID getter.
                if(this.description != null)
                {
                    return this.description;
                }              

                return "Zone " + this.ID.ToString();
            }
        }

        /// <summary>
        /// Clone the <c>ExtZone</c> and return clone as <c>IExtZone</c> interface
        /// </summary>        
        /// <returns><c>ExtZone</c> instance</returns>
        public IExt8000Zone Clone()
        {
            // Shallow copy: the clone shares ParentDevice and copies the backup reference as it
            // stands.
            var clone = this.MemberwiseClone() as Ext8000Zone;
            return clone;
        }
       
        /// <inheritdoc/>
        public override void BeginEdit()
        {
            base.BeginEdit();

            // Only the first BeginEdit takes a snapshot, so nested or repeated calls keep the
            // state from the start of the edit.
            if (this.backup == null)
            {
                // Cloning while backup is still null keeps the snapshot from pointing to an
                // earlier backup.
                this.backup = this.Clone() as Ext8000Zone;
            }
        }       

        /// <inheritdoc/>
        public override void CancelEdit()
        {          
            base.CancelEdit();  
            
            if (this.backup != null)
            {
               // Restoring through the setters raises change notifications for each field.
               // ParentDevice is not restored.
               this.ID = this.backup.ID;
               this.NodeID = this.backup.NodeID;
               this.Description = this.backup.Description;
               this.EntryCode = this.backup.EntryCode;
            }

            // Cleared even without a backup, so the next BeginEdit takes a fresh snapshot.
            this.backup = null;
        }       

        /// <inheritdoc/>
        public override void EndEdit()
        {           
            base.EndEdit();
            // Dropping the snapshot commits the edit; a later CancelEdit will not revert it.
            this.backup = null;
        }

        #region Import/Export

        /// <summary>
        /// applies Ext8000 zone from the view model to the model
        /// </summary>
        /// <param name="model">model as <c>External8000Zone</c> class</param>
        public void ApplyToModel(External8000Zone model)
        {              
            model.Description = this.Description;
            // Reads through the getters, so null node IDs and entry codes are exported as 0.
            model.EntryCode = this.EntryCode;
            model.ID = this.ID;
            model.NodeID = this.NodeID;
        }

        /// <summary>
        /// parses Ext8000 zone from the model to the view model
        /// </summary>
        /// <param name="model">model as <c>External8000Zone</c> class</param>
        public void ParseModel(External8000Zone model)
        {            
            this.Description = model.Description;
            this.EntryCode = model.EntryCode;
            // A model ID of 0 leaves the zone unassigned, and the next read asks the parent for a
            // new ID.
            this.ID = model.ID;
            this.NodeID = model.NodeID;         
        }
        #endregion

        /// <inheritdoc/>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }
    }
}
