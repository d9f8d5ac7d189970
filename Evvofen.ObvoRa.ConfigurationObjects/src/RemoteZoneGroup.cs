/*
 * Holds one editable reference to a zone group on another system: a remote system ID, a remote
 * zone group ID and an optional description. Only the IDs are stored. The remote controller object
 * is looked up on each read through the parent zone group's system, so it reflects whatever
 * controllers exist at that moment. Each setter raises change notifications for the properties
 * derived from it. ParseModel and ApplyToModel copy the three values from and to the serialized
 * model.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class RemoteZoneGroup : EvvofenViewModelBase, IRemoteZoneGroup, IModelParser<Evvofen.ObvoRa.Model.RemoteZoneGroup>
    {
        private string description;
        private int? remoteSystemID;

        private int? remoteZoneGroupID;

        public RemoteZoneGroup(IZoneGroup parentZoneGroup)
        {
            this.ParentZoneGroup = parentZoneGroup;
        }

        public IZoneGroup ParentZoneGroup { get; }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        public IController RemoteSystem
        {
            get
            {
                if (this.ParentZoneGroup != null)
                    return this.ParentZoneGroup.ParentSystem.Controllers.FirstOrDefault(s => s.ID == RemoteSystemID);
                return null;
            }
            // Only the ID is kept: assigning a controller records its ID, and assigning null
            // clears it.
            set
            {
                if (value == null)
                {
                    this.RemoteSystemID = null;
                }
                else
                {
                    this.RemoteSystemID = value.ID;
                }
            }
        }

        public int? RemoteSystemID
        {
            get { return this.remoteSystemID; }
            set
            {
                if (this.remoteSystemID != value)
                {
                    this.remoteSystemID = value;
                    // RemoteSystem and DisplayString are computed from the ID, so bindings to them
                    // are told to re-read as well.
                    this.RaisePropertyChanged(() => this.RemoteSystem);
                    this.RaisePropertyChanged(() => this.RemoteSystemID);
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }
        public string RemoteSystemName => this.RemoteSystem == null ? "None..." : this.RemoteSystem.DisplayString;

        public int? RemoteZoneGroupID
        {
            get { return this.remoteZoneGroupID; }
            set
            {
                if (this.remoteZoneGroupID != value)
                {
                    this.remoteZoneGroupID = value;
                    this.RaisePropertyChanged(() => this.RemoteZoneGroupID);
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (this.description != value)
                {
                    this.description = value;
                    this.RaisePropertyChanged(() => this.Description);
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }

        /// <summary>
        /// Display string for the Remote Zone Group.
        /// </summary>
        public override string DisplayString
        {
            get
            {
                // Take a resolved system shown as "Main" with RemoteZoneGroupID 4: Description
                // "Lobby" gives "Main: Lobby", while a blank or whitespace Description gives
                // "Main: 4".
                if (this.RemoteSystem != null && !string.IsNullOrWhiteSpace(this.Description))
                {
                    return this.RemoteSystem.DisplayString + ": " + this.Description;
                }
                else if(this.RemoteSystem != null)
                {
                    return string.Format("{0}: {1}", this.RemoteSystem.DisplayString, this.RemoteZoneGroupID);
                }
                // Reached when no controller matches. With RemoteSystemID 3 and no zone group ID
                // this gives "3: ", because a null argument formats as empty.
                return string.Format("{0}: {1}", this.RemoteSystemID, this.RemoteZoneGroupID);
            }
        }

        public IRemoteZoneGroup Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone shares the same ParentZoneGroup
            // reference.
            return this.MemberwiseClone() as IRemoteZoneGroup;
        }

        public void ParseModel(Evvofen.ObvoRa.Model.RemoteZoneGroup model)
        {
            // Goes through the property setters, so each value that differs from the current one
            // raises its notifications.
            this.Description = model.Name;
            this.RemoteSystemID = model.SystemNumber;
            this.RemoteZoneGroupID = model.ZoneGroupID;
        }

        public void ApplyToModel(Evvofen.ObvoRa.Model.RemoteZoneGroup model)
        {
            model.Name = this.Description;
            model.SystemNumber = this.RemoteSystemID;
            model.ZoneGroupID = this.RemoteZoneGroupID;
        }
    }
}
