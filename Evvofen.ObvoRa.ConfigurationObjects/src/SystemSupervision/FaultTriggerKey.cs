/*
 * Identifies one fault by device type, device ID, fault type and fault number, within a parent
 * zone. ApplyToModel and ParseModel copy these four values to and from the serialization model,
 * converting device type between int and DeviceTypes. Description is looked up on each read, not
 * stored.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.Linq;

namespace Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision
{
    public class FaultTriggerKey : EvvofenViewModelBase, IFaultTriggerKey, IModelParser<Model.FaultTriggerKey>
    {
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects { get {  yield break; } }

        public IZone ParentZone { get; private set; }
        public FaultTriggerKey(IZone parentZone, int? faulttype, int? faultnumber, int? deviceid, int? devicetypeid)
        {
            ParentZone = parentZone;
            FaultType = faulttype;
            FaultNumber = faultnumber;
            DeviceID = deviceid;
            DeviceTypeID = devicetypeid;
        }

        [Key]
        public int? FaultType { get; set; }

        [Key]
        public int? FaultNumber { get; set; }

        [Key]
        public int? DeviceID { get; set; }

        [Key]
        public int? DeviceTypeID { get; set; }

        public IFaultDescription Description
        {
            get
            {
                // Null zone, owner or system gives null. The cast throws if the owner is not an
                // IDevice. Lifted == treats two nulls as equal, so unset key fields match
                // descriptions with the same fields unset.
                return ((IDevice)ParentZone?.Owner)
                    ?.ParentSystem
                    ?.FaultManager
                    .FaultDescriptions
                    .FirstOrDefault(f =>
                        f.FaultDeviceID == DeviceID &&
                        (int?)f.DeviceFaultType == DeviceTypeID &&
                        f.FaultType == FaultType &&
                        f.FaultNumber == FaultNumber);
            }
        }
        /// <summary>
        /// Shallow copy: the clone shares the same ParentZone reference.
        /// </summary>
        public IFaultTriggerKey Clone() => MemberwiseClone() as IFaultTriggerKey;

        public void ApplyToModel(Model.FaultTriggerKey model)
        {
            // The cast does no range check, so any integer passes through as a DeviceTypes value.
            model.DeviceFaultType = (DeviceTypes?)DeviceTypeID;
            model.DeviceID = DeviceID;
            model.FaultType = FaultType;
            model.FaultNumber = FaultNumber;
        }

        public void ParseModel(Model.FaultTriggerKey model)
        {
            DeviceTypeID = (int?)model.DeviceFaultType;
            DeviceID = model.DeviceID;
            FaultType = model.FaultType;
            FaultNumber = model.FaultNumber;
        }

        /// <summary>
        /// Null key fields and a null Description render as empty text.
        /// </summary>
        public override string DisplayString 
            => $"Trigger Key: {DeviceTypeID}/{DeviceID}/{FaultType}/{FaultNumber}: {Description}";
    }
}
