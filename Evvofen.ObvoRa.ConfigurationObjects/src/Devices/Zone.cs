using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Represents a sub-device output channel/amplifier.
    /// </summary>
    public abstract class Zone : EvvofenViewModelBase, IZone
    {
        #region Private Fields

        private Zone beforeEdit;
        protected string description;
        private int id;

        #endregion Private Fields

        #region Constructors and Deconstructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// </summary>
        /// <param name="logicalParent">
        /// The parent.
        /// </param>
        /// <param name="zoneID">
        /// The zone ID.
        /// </param>
        /// <param name="desc">
        /// The desc.
        /// </param>
        protected Zone(IZoneOwner logicalParent, int zoneID, string desc)
            : this(logicalParent)
        {
            this.ID = zoneID;
            this.description = desc;
        }

        /// <summary>
        /// Allows determination of if a zone should be enabled.
        /// </summary>
        protected bool isEnabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        protected Zone(IZoneOwner parent)
        {
            this.Owner = parent;
        }
        #endregion Constructors and Deconstructors

        /// <summary>
        /// Gets and sets the integral identifier assigned to this instance.
        /// </summary>
        public int ID
        {
            get
            {
                if (this.id == 0)
                {
                    // The ID is set to -1 before calling the owner, so a read of ID made during
                    // NextZoneID does not recurse.
                    this.id = -1;
                    this.id = this.Owner.NextZoneID();
                }

                return this.id;
            }

            private set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.RaisePropertyChanged(() => this.ID);
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }

        /// <summary>
        /// Gets and sets the owner of this instance.
        /// </summary>
        public IZoneOwner Owner { get; protected set; }

        /// <summary>
        /// Sets the owner.
        /// </summary>
        /// <param name="zoneOwner">
        /// The zone Owner.
        /// </param>
        public void SetOwner(IZoneOwner zoneOwner)
        {
            this.Owner = zoneOwner;
        }

        public abstract IZone Clone();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                // When the owner exposes amp slots, enablement is derived from the card in that
                // slot and the stored isEnabled flag is ignored. Each slot serves two consecutive
                // zones.
                if (((this.Owner as IAmpSlotOwner)?.AmpSlots != null) && (this.Owner?.Zones != null))
                {
                    var ampSlotOwner = (IAmpSlotOwner)this.Owner;
                    // Example: zone index 3 maps to slot 1, channel 2. It is enabled only if slot
                    // 1 exists and its card has at least 2 channels.
                    int zoneIndex = this.Owner.Zones.IndexOf(this);
                    int slotIndex = zoneIndex / 2; // index is always zero-based
                    int channelNum = (zoneIndex % 2) + 1;
                    // (zoneIndex % 2) + 1 is always 1 or 2 for a zone found in the list, so this
                    // branch only applies when IndexOf returns -1. In that case the channel is 0
                    // and the slot is 0.
                    if (channelNum == 0) channelNum = 2; // since we need 1-2 here

                    return (ampSlotOwner.AmpSlots.Count > slotIndex) && (ampSlotOwner.AmpSlots[slotIndex].CardNumChannels >= channelNum);
                }
                else
                {
                    // Without amp slots, the value stored through the setter or ParseModel is
                    // used.
                    return isEnabled;
                }
            }

            set
            {
                // The setter changes only the stored flag. When amp slots exist, the getter keeps
                // deriving the value from them.
                if (this.isEnabled != value)
                {
                    this.isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                    Owner.RaisePropertyChanged("RepresentativeAudioZone");
                    Owner.RaisePropertyChanged("RepresentativeZone");
                }
            }
        }

        /// <summary>
        /// Gets the device display string, concatenated with this instance's display string.
        /// </summary>
        public string ZoneDisplayString
        {
            get
            {
                if (this.Owner != null)
                {
                    return Owner.DisplayString + ", " + this.DisplayString;
                }

                return this.DisplayString;
            }
        }

        /// <summary>
        /// Gets the human-readable zone number.
        /// </summary>
        public int ZoneNumber
        {
            get
            {
                if (((IDevice)this.Owner)?.OwnerDevice?.Start != null)
                {
                    // The zone number is offset by the first number of the owning device's parent
                    // when it has one, otherwise by the device's own start. Example: Start 17 with
                    // ID 3 gives zone 17 - 1 + 3 = 19.
                    return this.Owner.OwnerDevice.Start.Value - 1 + this.ID;
                }

                if (((IDevice)this.Owner)?.Start != null)
                {
                    return (this.Owner.Start.Value - 1) + this.ID;
                }

                return this.ID;
            }
        }

        /// <summary>
        /// Gets a value that is the presentation display string.
        /// </summary>
        public override string DisplayString
        {
            get
            {

                // These device types always show a fixed "<device> Output" label, even if a
                // description is set.
                if (((IDevice)this.Owner)?.Type == DeviceTypes.MicroFlex_Avb_Ap2 || ((IDevice)this.Owner)?.Type == DeviceTypes.MicroFlex_Avb_Aps4 || ((IDevice)this.Owner)?.Type == DeviceTypes.ST_AVB)
                {
                    return this.Owner.DisplayString + " Output";
                }
                else if (!string.IsNullOrEmpty(this.description))
                {
                    return this.description;
                }
                else
                {
                    string str = "Zone ";
                    // For these device types and for IP speakers, generated labels use "Node"
                    // instead of "Zone".
                    if (((IDevice)this.Owner)?.Type == DeviceTypes.MicroFlex_EPIV_Aps2
                        || ((IDevice)this.Owner)?.Type == DeviceTypes.MicroFlex_EPIV_Aps4
                        || ((IDevice)this.Owner)?.IsIpSpeaker == true
                        || ((IDevice)this.Owner)?.Type == DeviceTypes.MicroFlex_TDIF_Aps4
                        || ((IDevice)this.Owner)?.Type == DeviceTypes.MicroFlex_TDIF_Aps2)
                    {
                        str = "Node ";
                    }
                    return str + this.ZoneNumber.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets the numbered version of the display string.
        /// </summary>
        public string NumberedDisplayString
        {
            get
            {
                // Disabled zones get an empty numbered label.
                if (IsEnabled)
                {
                    return this.ZoneNumber + ": " + this.DisplayString;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the description of this instance, if applicable.
        /// </summary>
        public virtual string Description
        {
            get
            {
                // For an owner with a single zone, the description is read from and written to the
                // device, so the two stay the same.
                return this.Owner.Zones?.Count == 1 ? this.Owner.Description : this.description;
            }

            set
            {
                if (this.Owner.Zones?.Count == 1)
                {
                    this.Owner.Description = value;
                    // Writes that go to the device raise no notifications on the zone.
                    return;
                }

                if (this.description == value)
                {
                    return;
                }

                this.description = value;
                this.RaisePropertyChanged(() => this.Description);
                this.RaisePropertyChanged(() => this.DisplayString);
                this.RaisePropertyChanged(() => this.NumberedDisplayString);
            }
        }

        #region Cosmetic Stuff

        /// <summary>
        /// The row opacity.
        /// </summary>
        public double RowOpacity
        {
            get
            {
                if ((this.Owner as IAmpSlotOwner)?.AmpSlots != null)
                {
                    // Unlike IsEnabled, there is no check on the Zones list here. A zone past
                    // the last slot is shown at half opacity.
                    int zoneIndex = this.Owner.Zones.IndexOf(this);
                    int slotIndex = zoneIndex / 2; // index is always zero-based
                    int channelNum = (zoneIndex % 2) + 1;
                    if (channelNum == 0) channelNum = 2; // since we need 1-2 here
                    // Zones whose channel is not provided by the slot's card are shown at half
                    // opacity.
                    return ((IAmpSlotOwner)Owner).AmpSlots.Count > slotIndex && ((IAmpSlotOwner)Owner).AmpSlots[slotIndex].CardNumChannels >= channelNum ? 1d : 0.5d;
                }
                else
                {
                    return 1d;
                }
            }
        }

        /// <summary>
        /// The row background color.
        /// </summary>
        public Brush RowBackgroundColor
        {
            get
            {
                if (((this.Owner as IAmpSlotOwner)?.AmpSlots != null))
                {
                    int zoneIndex = this.Owner.Zones.IndexOf(this);
                    int slotIndex = zoneIndex / 2; // index is always zero-based
                    int channelNum = (zoneIndex % 2) + 1;
                    if (channelNum == 0) channelNum = 2; // since we need 1-2 here
                    // A new brush is created on every read, and channels the card does not provide
                    // get a gray background.
                    return ((IAmpSlotOwner)Owner).AmpSlots.Count > slotIndex && ((IAmpSlotOwner)Owner).AmpSlots[slotIndex].CardNumChannels >= channelNum ? new SolidColorBrush(Colors.White) : new SolidColorBrush(Colors.Gray);
                }
                else
                {
                    return new SolidColorBrush(Colors.White);
                }
            }
        }

        #endregion

        #region Overrides from EvvofenViewModelBase

        /// <summary>
        /// The owned objects.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }
        /// <summary>
        /// Overrides <see cref="IEditableObject.BeginEdit"/> to create a backup of the current state of the object.
        /// </summary>
        public override void BeginEdit()
        {
            base.BeginEdit();
            if (this.beforeEdit == null)
            {
                // Clone is abstract, so each subclass decides which state the backup holds. Only
                // Description is restored from it.
                this.beforeEdit = this.Clone() as Zone;
            }
        }

        /// <summary>
        /// Overrides <see cref="IEditableObject.CancelEdit"/> to attempt to abort the current editing session.
        /// </summary>
        public override void CancelEdit()
        {
            base.CancelEdit();
            if (this.beforeEdit != null)
            {
                this.Description = this.beforeEdit.Description;
            }

            this.beforeEdit = null;
        }

        /// <summary>
        /// Overrides <see cref="IEditableObject.EndEdit"/> to accept any pending changes.
        /// </summary>
        public override void EndEdit()
        {
            base.EndEdit();
            this.beforeEdit = null;
        }

        #endregion // Overrides from EvvofenViewModelBase

        #region Implementation of IModelParser<Zone>

        /// <summary>
        /// Applies the current state to the given model.
        /// </summary>
        /// <param name="model">
        /// The model whose values should be changed to reflect the current state.
        /// </param>
        public virtual void ApplyToModel(Model.Zone model)
        {
            model.Description = this.Description;
            model.ID = this.ID;
            // The stored Number is the computed ZoneNumber, which includes the device start
            // offset, and not the raw ID.
            model.Number = this.ZoneNumber;
            // The stored flag is the effective value, which is derived from amp slots when the
            // owner has them.
            model.IsEnabled = this.IsEnabled;
        }

        /// <summary>
        /// Parses to the current state the given model representation.
        /// </summary>
        /// <param name="model">
        /// The model whose values should be applied to this instance.
        /// </param>
        public virtual void ParseModel(Model.Zone model)
        {
            this.Description = model.Description;
            // ID is set after Description, so its change notification refreshes DisplayString with
            // the new description already in place.
            this.ID = model.ID;
            IsEnabled = model.IsEnabled;
        }

        #endregion Implementation of IModelParser<Zone>
    }
}
