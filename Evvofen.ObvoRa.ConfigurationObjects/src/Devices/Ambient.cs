/*
 * Holds one zone's ambient monitoring settings as a view model that raises change notifications as
 * values are set. Each tunable value is nullable and gets its default stored on its first read. In
 * CloneExisting mode, once a slave device and zone are found by ID, those reads come from the
 * slave zone's own Ambient instead. Devices and zones are kept only as IDs and looked up on demand
 * through the owner's ParentSystem.DeviceList. ApplyToModel writes the settings into a
 * serialization model, ParseModel reads one back through the setters, and Merge copies another
 * IAmbient straight into the fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Class containing the user settings for system ambient monitoring.
    /// </summary>
    public class Ambient : EvvofenViewModelBase, IAmbient, IModelParser<Model.Devices.Ambient>
    {
        // ------- Default constants -------
        private const double DefaultScalingConstant = 1.4;
        /// <summary>
        /// These bounds clamp values passed to the ScalingConstant setter; for example, setting 5.0
        /// stores 3.0 and setting 0.5 stores 1.0.
        /// </summary>
        private const double MinimumScalingConstant = 1.0;
        private const double MaximumScalingConstant = 3.0;

        /// <summary>
        /// The calibration constant has a default but no clamp range in its setter.
        /// </summary>
        private const ushort DefaultCalibrationConstant = 0;

        /// <summary>
        /// Attack and release have defaults, but neither setter clamps the value.
        /// </summary>
        private const ushort DefaultAttackSeconds = 3;
        private const ushort DefaultReleaseSeconds = 4;

        /// <summary>
        /// The SensorThreshold setter clamps to 50..100, so 40 becomes 50 and 120 becomes 100.
        /// </summary>
        private const ushort DefaultSensorThreshold = 65;
        private const ushort MinimumSensorThreshold = 50;
        private const ushort MaximumSensorThreshold = 100;

        /// <summary>
        /// These bounds clamp values passed to the LimitGainRange setter; for example, 25 becomes
        /// 20.
        /// </summary>
        private const ushort DefaultLimitGainRange = 10;
        private const ushort MinimumLimitGainRange = 0;
        private const ushort MaximumLimitGainRange = 20;
        // ---------------------------------
        private ObservableCollection<int> noiseSensorIDs;
        /// <summary>
        /// A null field means no value has been set yet, and the matching getter stores its default
        /// on the first read that finds no slave zone.
        /// </summary>
        private ushort? attackSeconds;
        private ushort? calibrationConstant;
        private ushort? limitGainRange;
        private AmbientMode mode;
        /// <summary>
        /// References are kept as IDs, and NoiseSensorDevice, SlaveDevice and SlaveZone look them
        /// up on every read.
        /// </summary>
        private int? noiseSensorDeviceID;
        private ushort? releaseSeconds;
        private double? scalingConstant;
        private ushort? sensorThreshold;
        private int? slaveDeviceID;
        private int? slaveZoneID;

        /// <summary>
        /// This object has no child view models, so the base class gets an empty sequence.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// ParentZone must be set first because Owner and DisplayString read through it.
        /// </summary>
        public Ambient(IAmbientOwner zone)
        {
            ParentZone = zone;
            // The setter wraps this list in a new ObservableCollection, so the field is not null
            // when Merge and ParseModel call Clear on it.
            NoiseSensorIDs = new List<int>();
        }

        /// <summary>
        /// The zone the ambient object resides in.
        /// </summary>
        public IAmbientOwner ParentZone { get; }

        /// <summary>
        /// The device that owns the zone the ambient object resides in.
        /// </summary>
        public IZoneOwner Owner => ParentZone.Owner;

        public override string DisplayString => $"{ParentZone.DisplayString} - Ambient";

        public int? NoiseSensorDeviceID
        {
            get
            {
                return noiseSensorDeviceID;
            }
            set
            {
                // Setting the same value returns early and raises no notifications.
                if (noiseSensorDeviceID == value)
                {
                    return;
                }

                // If there was a previous sensor device...
                if (noiseSensorDeviceID.HasValue )
                {
                    // Sensor IDs belong to the previous device, so switching to another device or
                    // to null empties them, while setting a device from null keeps the list.
                    noiseSensorIDs.Clear();
                }

                noiseSensorDeviceID = value;
                RaisePropertyChanged(() => NoiseSensorDeviceID);
                // NoiseSensorDevice is derived from the ID, so its bindings are notified too.
                RaisePropertyChanged(() => NoiseSensorDevice);
            }
        }

        public IDevice NoiseSensorDevice
        {
            get
            {
                // This returns null when the owner, system or device list is missing, or when no
                // device has a matching ID.
                return Owner?.ParentSystem?.DeviceList?.FirstOrDefault( d => d.ID == NoiseSensorDeviceID);
            }
            set
            {
                // Assigning null clears the ID, and through NoiseSensorDeviceID that also empties
                // the sensor ID list.
                NoiseSensorDeviceID = value?.ID;
            }

        }

        public IList<int> NoiseSensorIDs
        {
            get {

                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    // Last-resort clear out the sensor IDs.
                    noiseSensorIDs?.Clear();
                }

                // While a slave zone resolves, every read empties the stored collection before
                // returning it, so callers see an empty list.
                return noiseSensorIDs;
            }
            set
            {
                if( noiseSensorIDs == value ) return;
                // The setter copies the list into a new collection, so later changes to the
                // caller's list do not show up here, and null is stored as null; only passing the
                // same instance returns early.
                noiseSensorIDs = value != null ? new ObservableCollection<int>(value) : null;
                RaisePropertyChanged(() => NoiseSensorIDs);
            }
        }

        /// <summary>
        /// The list of INoiseSensors belonging to the device
        /// </summary>
        public IEnumerable<INoiseSensor> NoiseSensors
        {
            get
            {
                // Nothing is yielded when the noise sensor device cannot be resolved.
                if( NoiseSensorDevice != null )
                {
                    // Each stored ID is paired with every sensor in every group of the device, and
                    // sensors with a matching ID are yielded. The output follows the order of
                    // NoiseSensorIDs, so IDs [3, 1] yield sensor 3 and then sensor 1, and a sensor
                    // found in two groups is yielded twice.
                    foreach (var group in NoiseSensorIDs.SelectMany(noiseSensorID => NoiseSensorDevice.NoiseSensorGroups, (noiseSensorID, grp) => new {noiseSensorID, grp})
                                                        .SelectMany(a => a.grp.NoiseSensors, (a, ns) => new {a, ns})
                                                        .Where(a => a.ns.ID == a.a.noiseSensorID)
                                                        .Select(a => a.ns))
                    {
                        yield return group;
                    }
                }
            }
        }

        public AmbientMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                if (mode == value)
                {
                    return;
                }

                // A mode change turns slave lookup on or off, which changes what every tunable
                // getter returns, so all of them are notified.
                mode = value;
                RaisePropertyChanged(() => Mode);
                RaisePropertyChanged(() => ScalingConstant);
                RaisePropertyChanged(() => CalibrationConstant);
                RaisePropertyChanged(() => SensorThreshold);
                RaisePropertyChanged(() => AttackSeconds);
                RaisePropertyChanged(() => ReleaseSeconds);
                RaisePropertyChanged(() => LimitGainRange);
            }
        }

        public int? SlaveDeviceID
        {
            get
            {
                return slaveDeviceID;
            }
            set
            {
                if (slaveDeviceID == value)
                {
                    return;
                }

                slaveDeviceID = value;
                RaisePropertyChanged(() => SlaveDeviceID);
                RaisePropertyChanged(() => SlaveDevice);
            }
        }

        public IZoneOwner SlaveDevice
        {
            get
            {
                // A device is only resolved in CloneExisting mode with an ID set. In other modes
                // the result is null while SlaveDeviceID keeps its value across mode changes.
                return Mode != AmbientMode.CloneExisting
                    ? null
                    : SlaveDeviceID.HasValue
                        ? Owner?.ParentSystem?.DeviceList?
                                .OfType<IZoneOwner>()
                                .ToList()
                                .FirstOrDefault(dev => dev.ID == SlaveDeviceID.Value)
                        : null;
            }
            set
            {
                SlaveDeviceID = value?.ID;
            }

        }

        public IAmbientOwner SlaveZone
        {
            get
            {
                // A zone is returned only when the mode, the resolved slave device and a zone ID
                // are all present; the ID is matched against that device's zones that are
                // IAmbientOwner.
                if (Mode == AmbientMode.CloneExisting)
                {
                    var device = SlaveDevice;
                    if (device != null)
                    {
                        if (SlaveZoneID.HasValue)
                        {
                            return device.Zones.OfType<IAmbientOwner>()
                                         .ToList()
                                         .FirstOrDefault(zone => zone.ID == SlaveZoneID.Value);
                        }
                    }
                }
                return null;
            }
            set
            {
                SlaveZoneID = value?.ID;
            }
        }

        public int? SlaveZoneID
        {
            get
            {
                return slaveZoneID;
            }
            set
            {
                if (slaveZoneID != value)
                {
                    slaveZoneID = value;
                    RaisePropertyChanged(() => SlaveZoneID);
                    RaisePropertyChanged(() => SlaveZone);
                }
            }
        }

        public double? ScalingConstant
        {
            get
            {
                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    // With a slave zone, the value comes from that zone's Ambient and the local
                    // field is neither read nor defaulted. If the slave's Ambient has its own
                    // slave, the read follows the chain.
                    return SlaveZone.Ambient.ScalingConstant;
                }

                // A null field is replaced with the default and stored, so the first read returns
                // 1.4 and keeps it.
                return scalingConstant ?? (scalingConstant = DefaultScalingConstant);
            }
            set
            {
                // Equals compares the boxed nullable values, so null equals null and a repeated
                // null returns early.
                if (Equals(scalingConstant, value))
                {
                    return;
                }

                scalingConstant = value;

                // Comparisons with null are false, so setting null stores null and the next read
                // stores the default again.
                if (scalingConstant < MinimumScalingConstant)
                    scalingConstant = MinimumScalingConstant;

                if (scalingConstant > MaximumScalingConstant)
                    scalingConstant = MaximumScalingConstant;

                RaisePropertyChanged(() => ScalingConstant);
            }
        }

        public ushort? CalibrationConstant
        {
            get
            {
                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    return SlaveZone.Ambient.CalibrationConstant;
                }

                // With no slave zone, the first read stores and returns 0.
                return calibrationConstant ?? (calibrationConstant = DefaultCalibrationConstant);
            }
            set
            {
                if (calibrationConstant == value)
                {
                    return;
                }
                calibrationConstant = value;
                RaisePropertyChanged(() => CalibrationConstant);
            }
        }


        public ushort? AttackSeconds
        {
            get
            {
                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    // Only the read goes to the slave; the setter still writes the local field,
                    // and that value shows again once the slave link no longer resolves.
                    return SlaveZone.Ambient.AttackSeconds;
                }

                return attackSeconds ?? (attackSeconds = DefaultAttackSeconds);
            }
            set
            {
                if (attackSeconds == value)
                {
                    return;
                }
                attackSeconds = value;
                RaisePropertyChanged(() => AttackSeconds);
            }
        }

        public ushort? ReleaseSeconds
        {
            get
            {
                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    return SlaveZone.Ambient.ReleaseSeconds;
                }

                // With no slave zone, the first read stores and returns 4.
                return releaseSeconds ?? (releaseSeconds = DefaultReleaseSeconds);
            }
            set
            {
                if (releaseSeconds == value)
                {
                    return;
                }
                releaseSeconds = value;
                RaisePropertyChanged(() => ReleaseSeconds);
            }
        }

        public ushort? SensorThreshold
        {
            get
            {
                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    return SlaveZone.Ambient.SensorThreshold;
                }

                return sensorThreshold ?? (sensorThreshold = DefaultSensorThreshold);
            }
            set
            {
                if (sensorThreshold == value)
                {
                    return;
                }
                sensorThreshold = value;
                // The value is clamped after it is stored, so setting 30 leaves 50 and raises one
                // notification.
                if (sensorThreshold < MinimumSensorThreshold)
                    sensorThreshold = MinimumSensorThreshold;

                if (sensorThreshold > MaximumSensorThreshold)
                    sensorThreshold = MaximumSensorThreshold;

                RaisePropertyChanged(() => SensorThreshold);
            }
        }

        public ushort? LimitGainRange
        {
            get
            {
                // If there is a slave zone...
                if (SlaveZone != null)
                {
                    return SlaveZone.Ambient.LimitGainRange;
                }

                // With no slave zone, the first read stores and returns 10.
                return limitGainRange ?? (limitGainRange = DefaultLimitGainRange);
            }
            set
            {
                if (limitGainRange == value)
                {
                    return;
                }
                limitGainRange = value;

                // The value is clamped into 0..20 before one notification is raised.
                if (limitGainRange < MinimumLimitGainRange)
                    limitGainRange = MinimumLimitGainRange;

                if (limitGainRange > MaximumLimitGainRange)
                    limitGainRange = MaximumLimitGainRange;

                RaisePropertyChanged(() => LimitGainRange);
            }
        }

        /// <summary>
        /// Merge writes the fields directly, which skips the setter clamps and raises no
        /// notifications. Values are read through the other object's getters, so its defaults or
        /// slave values are copied rather than its raw nulls.
        /// </summary>
        public void Merge(IAmbient obj)
        {
            attackSeconds = obj.AttackSeconds;
            calibrationConstant = obj.CalibrationConstant;
            limitGainRange = obj.LimitGainRange;
            mode = obj.Mode;
            noiseSensorDeviceID = obj.NoiseSensorDeviceID;
            // The existing collection is cleared and refilled rather than replaced, so anything
            // bound to it sees the new IDs.
            noiseSensorIDs.Clear();
            foreach (var noiseSensorID in obj.NoiseSensorIDs)
                noiseSensorIDs.Add(noiseSensorID);

            releaseSeconds = obj.ReleaseSeconds;
            scalingConstant = obj.ScalingConstant;
            sensorThreshold = obj.SensorThreshold;
            slaveDeviceID = obj.SlaveDeviceID;
            slaveZoneID = obj.SlaveZoneID;
        }

        /// <summary>
        /// Determines if the zone this ambient object lives within is eligible for slaving
        /// </summary>
        public bool CanSlave => Owner?.Type != DeviceTypes.PageCode && Owner?.Type != DeviceTypes.SubscribeCode;

    #region Cloning
        /// <summary>
        /// Fills in the cloneable information in the model specified, based on the settings in this configuration object
        /// </summary>
        /// <param name="model">The model instance to configure</param>
        public void ApplyToModel(Model.Devices.Ambient model)
        {
            // Values are read through the getters, so the model receives defaults or slave-zone
            // values rather than raw nulls.
            model.AttackSeconds = AttackSeconds;
            model.CalibrationConstant = CalibrationConstant;
            model.LimitGainRange = LimitGainRange;
            model.Mode = Mode;
            // Device handle and addressing come from the owning device and are left unset when
            // there is no owner.
            if (Owner != null)
            {
                model.DeviceHandle = Owner.DeviceHandle;
                model.IpAddress = Owner.IP;
                model.MacAddress = Owner.MACAddress;
            }
            // The model's NoiseSensorDeviceID keeps its current value when no device ID is set
            // here.
            if (NoiseSensorDeviceID != null)
            {
                model.NoiseSensorDeviceID = NoiseSensorDeviceID;
            }

            if (NoiseSensorDevice != null)
            {
                model.NoiseSensorDeviceHandle = NoiseSensorDevice.DeviceHandle;
                model.NoiseSensorIpAddress = NoiseSensorDevice.IP;
                // The group number is taken from the first matched sensor, so it is left unset
                // when none of the stored IDs match.
                if( NoiseSensors.Any() )
                {
                    model.NoiseSensorGroupNumber = NoiseSensors.First().ParentGroup.GroupNumber;
                }
            }

            // The IDs are copied into a new list, so the model does not share this object's
            // collection, and a resolved slave zone makes the list empty.
            model.NoiseSensorIDs = NoiseSensorIDs.ToList();
            if (Owner != null)
                model.ParentDeviceID = Owner.ID;
            if (ParentZone != null)
            {
                model.ParentZoneID = ParentZone.ID;
                model.ParentZoneNumber = ParentZone.ZoneNumber;
            }
            // Raw IDs are copied rather than resolved objects, so they are kept even when the mode
            // is not CloneExisting.
            model.SlaveDeviceID = SlaveDeviceID;
            model.SlaveZoneID = SlaveZoneID;
            model.ReleaseSeconds = ReleaseSeconds;
            model.ScalingConstant = ScalingConstant;
            model.SensorThreshold = SensorThreshold;
        }

        /// <summary>
        /// Configures this configuration objects based on a cloned model.
        /// </summary>
        public void ParseModel(Model.Devices.Ambient model)
        {
            // Values go through the setters, so clamps and notifications apply, and a null from
            // the model leads to the default on the next read.
            AttackSeconds = (ushort?)model.AttackSeconds;
            CalibrationConstant = (ushort?)model.CalibrationConstant;
            LimitGainRange = (ushort?)model.LimitGainRange;
            Mode = model.Mode;
            // The device ID is set before the list is filled, because changing it from a previous
            // device empties the list and would discard the loaded IDs.
            NoiseSensorDeviceID = model.NoiseSensorDeviceID;
            // The list is cleared whether or not the model carries IDs, so a model with null IDs
            // leaves it empty.
            NoiseSensorIDs.Clear();
            if (model.NoiseSensorIDs != null)
            {
                foreach (var noiseSensorID in model.NoiseSensorIDs)
                {
                    NoiseSensorIDs.Add(noiseSensorID);
                }
            }
            // The slave IDs are set after Mode, and SlaveDevice and SlaveZone resolve only while
            // the mode is CloneExisting.
            SlaveDeviceID = model.SlaveDeviceID;
            SlaveZoneID = model.SlaveZoneID;
            ReleaseSeconds = (ushort?)model.ReleaseSeconds;
            ScalingConstant = model.ScalingConstant;
            // SensorThreshold is clamped by its setter, so an out-of-range value from the model is
            // stored within 50..100.
            SensorThreshold = (ushort?)model.SensorThreshold;
        }
    }
    #endregion
}
