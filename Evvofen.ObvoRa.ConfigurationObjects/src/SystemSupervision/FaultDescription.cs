/*
 * Holds one fault description entry for editing: a fault type and number, an optional device type,
 * a device ID and free text, each setter raising a property-change notification. ParseModel and
 * ApplyToModel move these values to and from a Model.FaultDescription. Editing runs BeginEdit,
 * then CancelEdit or EndEdit, with a shallow snapshot from the first BeginEdit used to restore
 * values on cancel. The device is not stored; it is looked up by ID in the parent manager's
 * FaultDeviceList. CompareTo orders entries by device type, device, fault type, fault number and
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
namespace Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision
{
    [System.ComponentModel.DataAnnotations.CustomValidation(typeof(FaultDescriptionValidator), "ValidateFaultDescription")]
    public class FaultDescription : EvvofenViewModelBase, IFaultDescription, IModelParser<Model.FaultDescription>, IComparable
    {
        private FaultDescriptionType type;
        private int? faultType;
        private int? faultNumber;
        private DeviceTypes? deviceFaultType;
        private int? faultDeviceID;
        private string description;
        /// <summary>
        /// Snapshot taken by the first BeginEdit; null while no edit is open, and cleared by both
        /// CancelEdit and EndEdit.
        /// </summary>
        private FaultDescription beforeEdit;

        /// <summary>
        /// Порождает объекты-свойства.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Yields nothing, so this object reports no owned child objects.
                yield break;
            }
        }

        #region Constructors & destructors

        public FaultDescription(IFaultDescriptionManager parent, FaultDescriptionType type) : this(parent)
        {
            // Set through the field, so construction raises no change notification.
            this.type = type;
        }

        public FaultDescription(IFaultDescriptionManager parent)
        {
            ParentManager = parent;
        }

        #endregion

        #region Public properties

        public FaultDescriptionType Type
        {
            get { return type; }
            set
            {
                type = value;
                RaisePropertyChanged(() => Type);
            }
        }

        public IFaultDescriptionManager ParentManager { get; }

        public override string DisplayString
        {
            get
            {
                return DeviceFaultType != null ? $"[{DeviceFaultType}]({convertToStar(FaultType)}/{convertToStar(FaultNumber)}) {Description}" : "(" + convertToStar(FaultType) + "/" + convertToStar(FaultNumber) + "): "+Description;
            }
        }

        [System.ComponentModel.DataAnnotations.Key]
        public int? FaultType
        {
            get { return faultType; }
            set
            {
                faultType = value;
                RaisePropertyChanged(() => FaultType);
            }
        }

        [System.ComponentModel.DataAnnotations.Key]
        public int? FaultNumber
        {
            get { return faultNumber; }
            set
            {
                faultNumber = value;
                RaisePropertyChanged(() => FaultNumber);
            }
        }

        [System.ComponentModel.DataAnnotations.Key]
        public DeviceTypes? DeviceFaultType
        {
            get { return deviceFaultType; }
            set
            {
                deviceFaultType = value;
                RaisePropertyChanged(() => DeviceFaultType);
            }
        }

        [System.ComponentModel.DataAnnotations.Key]
        public int? FaultDeviceID
        {
            get { return faultDeviceID; }
            set
            {
                faultDeviceID = value;
                RaisePropertyChanged(() => FaultDeviceID);
                // FaultDevice is derived from this ID, so its bindings are notified too.
                RaisePropertyChanged(() => FaultDevice);
            }
        }

        public string DeviceTypeName
        {
            get
            {
                return DeviceFaultType != null ? DeviceFaultType.ToString() : "None...";
            }
        }

        public IDevice FaultDevice
        {
            get
            {
                // Returns null when there is no parent manager or no listed device has a matching
                // ID.
                return ParentManager ?.FaultDeviceList.FirstOrDefault(d => d.ID == FaultDeviceID);
                
            }
            // Only the ID is kept, so later reads return whichever listed device carries that ID;
            // null clears the ID.
            set { FaultDeviceID = value != null ? (int?)value.ID : null; }
        }

        public string FaultDeviceName
        {
            get
            {
                return FaultDevice == null ? "None..." : FaultDevice.DisplayString;
            }
        }

        public string Description
        {
            // Replaces null with an empty string so reads never return null; this bypasses the
            // setter and raises no notification.
            get { return description ?? (description = String.Empty); }
            set
            {
                description = value;
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        #endregion

        #region Implementation editable




        public override void BeginEdit()
        {
            base.BeginEdit();

            // Only the first call snapshots, so repeated BeginEdit calls keep the values from
            // before the first one.
            if (beforeEdit == null)
            {
                beforeEdit = MemberwiseClone() as FaultDescription;
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (beforeEdit != null)
            {
                Description = beforeEdit.Description;
                DeviceFaultType = beforeEdit.DeviceFaultType;
                // Reads the snapshot's device by looking its ID up in the shared parent list; if
                // that device is no longer listed, the result is null and the ID is cleared.
                FaultDevice = beforeEdit.FaultDevice;
                FaultNumber = beforeEdit.FaultNumber;
                FaultType = beforeEdit.FaultType;
                // Restored through the field, so no Type change notification is raised.
                type = beforeEdit.Type;
            }
            // Cleared even without a snapshot, so the next BeginEdit takes a fresh one.
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }

        public FaultDescription Clone()
        {
            // Shallow copy: ParentManager and the current snapshot reference are shared with the
            // original.
            return MemberwiseClone() as FaultDescription;
        }
        #endregion
        #region Internal and private methods

        private string convertToStar(int? value)
        {
            return value != null ? value.ToString() : "*";
        }

        #endregion

        #region Implememtation of IModelParser<FaultDescription>

        public void ApplyToModel(Model.FaultDescription model)
        {
            // Type is not transferred in either direction; only these five values are.
            model.Description = Description;
            model.DeviceFaultType = DeviceFaultType;
            model.FaultDeviceID = FaultDeviceID;
            model.FaultNumber = FaultNumber;
            model.FaultType = FaultType;
        }

        public void ParseModel(Model.FaultDescription model)
        {
            Description = model.Description;
            DeviceFaultType = model.DeviceFaultType;
            // Assigned through FaultDeviceID so the FaultDevice notification fires as well.
            FaultDeviceID = model.FaultDeviceID;
            FaultNumber = model.FaultNumber;
            FaultType = model.FaultType;
        }
        #endregion

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            // Anything that is not a FaultDescription, including null, compares as equal.
            if (!(obj is FaultDescription right))
                return 0;

            if (DeviceFaultType != right.DeviceFaultType)
                return String.CompareOrdinal(DeviceFaultType?.ToString(), right.DeviceFaultType?.ToString());

            // When the devices differ, names are compared, with a missing device shown as
            // "None...".
            if ((FaultDevice)?.DisplayString != (right.FaultDevice)?.DisplayString)
                return String.CompareOrdinal(FaultDeviceName, right.FaultDeviceName);

            // Lifted comparisons with null are false both ways, so a null FaultType on either
            // side, such as null against 5, falls through to FaultNumber.
            if (FaultType < right.FaultType)
                return -1;

            if (FaultType > right.FaultType)
                return 1;

            if (FaultNumber < right.FaultNumber)
                return -1;

            if (FaultNumber > right.FaultNumber)
                return 1;

            // Final tie-break on the description text, which is never null.
            return String.CompareOrdinal(Description, right.Description);
        }
    }
}
