/*
 * Holds the fault description lists of one parent system as editable observable collections and
 * converts them to and from Model.FaultDescriptionManager. ParseModel builds FaultDescription
 * objects from the model lists and stores them through the list setters. ApplyToModel walks the
 * same lists and writes fresh model lists back. Each description list has a CollectionChanged
 * handler that sets the matching FaultDescriptionType on items added later, so adding an item to a
 * list sets its kind. FaultDescriptions and FaultDeviceList combine the stored data with the
 * parent system's current devices each time they are read, including a pseudo-device with ID
 * int.MaxValue for the local system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision
{
    /// <summary>
    /// Exposes five description lists plus SNMP endpoints. ParentSystem comes from the constructor
    /// and must be usable before FaultDeviceList or FaultDescriptions is read, since both query its
    /// DeviceList and LocalSystem.
    /// </summary>
    public class FaultDescriptionManager : EvvofenViewModelBase, IFaultDescriptionManager, IModelParser<Model.FaultDescriptionManager>
    {
        #region Fields

        /// <summary>
        /// The five description fields start null and are created on the first read of their
        /// property, which also attaches the handler that sets each added item's Type.
        /// </summary>
        private ObservableCollection<IFaultDescription> _deviceSpecificDescriptions;
        private ObservableCollection<IFaultDescription> _deviceTypeSpecificDescriptions;
        /// <summary>
        /// Caches only the "All Faults" entry made on the first enumeration of FaultDescriptions;
        /// the other entries that property yields come from the observable lists or are built anew
        /// on each pass.
        /// </summary>
        private List<IFaultDescription> _faultDescriptions;
        /// <summary>
        /// Mirrors ParentSystem.DeviceList plus one extra Device with ID int.MaxValue, brought into
        /// step on every read of FaultDeviceList.
        /// </summary>
        private ObservableCollection<IDevice> _faultDeviceList;
        private ObservableCollection<IFaultDescription> _faultExceptions;
        private ObservableCollection<IFaultDescription> _genericDescriptions;
        private ObservableCollection<IFaultDescription> _specificDescriptions;
        /// <summary>
        /// Unlike the description lists, this one is created eagerly and has no handler, so it is
        /// empty rather than null until a setter replaces it.
        /// </summary>
        private ObservableCollection<ISNMPEndpoint> _snmpEndpoints = new ObservableCollection<ISNMPEndpoint>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only the parent is stored here; every list stays empty until ParseModel or a caller
        /// fills it.
        /// </summary>
        public FaultDescriptionManager(IVacs parent)
        {
            this.ParentSystem = parent;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Yields no children, so none of the lists are reported as owned objects of this view
        /// model.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        public override string DisplayString
        {
            get
            {
                return "Fault Description Manager";
            }
        }

        public IVacs ParentSystem { get; private set; }

        /// <summary>
        /// Each read reconciles the cached collection in place rather than rebuilding it, so
        /// bindings to the returned ObservableCollection see single add and remove events. Example:
        /// cached [local, A, B] with DeviceList [B, C] adds C and removes A, leaving [local, B, C].
        /// </summary>
        public IList<IDevice> FaultDeviceList
        {
            get
            {
                if (this._faultDeviceList == null)
                {
                    // Created once with the pseudo-device first; its description captures
                    // LocalSystem.DisplayString at this moment and is not refreshed on later
                    // reads.
                    this._faultDeviceList = new ObservableCollection<IDevice>() {new Device(this.ParentSystem){Description = "Local System ("+ParentSystem.LocalSystem.DisplayString+")",ID = Int32.MaxValue}};
                }
                // ToList fixes the set of missing devices before any of them are added.
                foreach (var d in this.ParentSystem.DeviceList.Where(d => this._faultDeviceList.Contains(d) == false).ToList())
                {
                    this._faultDeviceList.Add(d);
                }
                // The int.MaxValue test keeps the local-system entry, which never appears in
                // DeviceList. ToList is needed because the Where enumerates this same collection,
                // and removing from it during that enumeration would throw.
                var delete = this._faultDeviceList.Where(d => d.ID!=Int32.MaxValue && this.ParentSystem.DeviceList.Contains(d) == false).ToList();
                foreach (var d in delete)
                {
                    this._faultDeviceList.Remove(d);
                }
                return this._faultDeviceList;
            }
        }

        /// <summary>
        /// An iterator, so the body runs only when enumerated and runs again on every enumeration,
        /// producing new synthetic entries each time. Order: the cached "All Faults" entry, a
        /// local-system catch-all, one catch-all per device, then the generic, specific,
        /// device-type-specific and device-specific lists. FaultExceptions are not part of the
        /// sequence.
        /// </summary>
        public IEnumerable<IFaultDescription> FaultDescriptions
        {
            get
            {
                if (_faultDescriptions == null)
                {
                    _faultDescriptions = new List<IFaultDescription>{new FaultDescription(this, FaultDescriptionType.GENERIC){Description = "All Faults", DeviceFaultType = null, FaultDevice = null,FaultNumber = null, FaultType = null}};
                }
                foreach (var desc in _faultDescriptions)
                {
                    yield return desc;
                }
                // The local-system catch-all is offered only when no device-specific entry already
                // covers int.MaxValue with both FaultType and FaultNumber null.
                if (ParentSystem.LocalSystem != null)
                {
                    if (this.DeviceSpecificDescriptions.Any(desc => desc.FaultDeviceID == int.MaxValue && desc.FaultType == null && desc.FaultNumber == null) == false)
                    {
                        yield return new FaultDescription(this) {FaultDeviceID = int.MaxValue,Description = "Fault From System (" + this.ParentSystem.LocalSystem.DisplayString + ")",FaultNumber = null,FaultType = null};
                    }
                }
                // Unlike the local-system test, any device-specific description for a device
                // suppresses its catch-all, whatever its FaultType and FaultNumber. Example:
                // devices 3 and 7, with one description for device 7, yield only "Fault From
                // Device" for device 3.
                foreach (var dev in ParentSystem.DeviceList.Where(device => this.DeviceSpecificDescriptions.All(desc => desc.FaultDeviceID != device.ID)).ToList())
                {
                    yield return new FaultDescription(this){Description = "Fault From Device (" + dev.DisplayString + ")", FaultDeviceID = dev.ID, FaultType = null,FaultNumber = null};
                }
                foreach (var desc in this.GenericDescriptions)
                {
                    yield return desc;
                }
                foreach (var desc in this.SpecificDescriptions)
                {
                    yield return desc;
                }
                foreach (var desc in this.DeviceTypeSpecificDescriptions)
                {
                    yield return desc;
                }
                foreach (var desc in this.DeviceSpecificDescriptions)
                {
                    yield return desc;
                }
            }
        }

        /// <summary>
        /// The stored collection is a copy of the assigned list, so later changes to the caller's
        /// list are not seen here.
        /// </summary>
        public IList<ISNMPEndpoint> SNMPEndpoints
        {
            get { return this._snmpEndpoints; }
            set
            {
                if (this._snmpEndpoints == value)
                {
                    return;
                }

                this._snmpEndpoints = value == null ? null : new ObservableCollection<ISNMPEndpoint>(value);
            }
        }

        /// <summary>
        /// The getter never returns null: it creates an empty observable list whenever the field is
        /// null, including after null was assigned.
        /// </summary>
        public IList<IFaultDescription> GenericDescriptions
        {
            get
            {
                if (this._genericDescriptions == null)
                {
                    this._genericDescriptions = new ObservableCollection<IFaultDescription>();
                    this._genericDescriptions.CollectionChanged += this._GenericDescriptions_CollectionChanged;
                }
                return this._genericDescriptions;
            }
            // Assigning copies the items into a new ObservableCollection. That copy raises no
            // CollectionChanged, so copied items keep the Type they already have and the caller
            // must set it, as ParseModel does through the FaultDescription constructor.
            set
            {
                if (this._genericDescriptions == value)
                {
                    return;
                }
                // Detaching from the old collection stops it from retyping items if something
                // still holds it and adds to it.
                if (this._genericDescriptions != null)
                    this._genericDescriptions.CollectionChanged -= this._GenericDescriptions_CollectionChanged;

                this._genericDescriptions = value == null ? null : new ObservableCollection<IFaultDescription>(value);
                if (this._genericDescriptions != null)
                    this._genericDescriptions.CollectionChanged += this._GenericDescriptions_CollectionChanged;
                this.RaisePropertyChanged(() => this.GenericDescriptions);
            }
        }

        /// <summary>
        /// Same lazy creation and copy-on-assign rules as GenericDescriptions; items added later
        /// are set to SPECIFIC.
        /// </summary>
        public IList<IFaultDescription> SpecificDescriptions
        {
            get
            {
                if (this._specificDescriptions == null)
                {
                    this._specificDescriptions = new ObservableCollection<IFaultDescription>();
                    this._specificDescriptions.CollectionChanged += this._SpecificDescriptions_CollectionChanged;
                }
                return this._specificDescriptions;
            }
            set
            {
                if (this._specificDescriptions == value)
                {
                    return;
                }

                if (this._specificDescriptions != null)
                    this._specificDescriptions.CollectionChanged -= this._SpecificDescriptions_CollectionChanged;

                this._specificDescriptions = value == null ? null : new ObservableCollection<IFaultDescription>(value);
                if (this._specificDescriptions != null)
                    this._specificDescriptions.CollectionChanged += this._SpecificDescriptions_CollectionChanged;
                this.RaisePropertyChanged(() => this.SpecificDescriptions);
            }
        }

        /// <summary>
        /// Same pattern; items added later are set to DEVICE_TYPE_SPECIFIC.
        /// </summary>
        public IList<IFaultDescription> DeviceTypeSpecificDescriptions
        {
            get
            {
                if (this._deviceTypeSpecificDescriptions == null)
                {
                    this._deviceTypeSpecificDescriptions = new ObservableCollection<IFaultDescription>();
                    this._deviceTypeSpecificDescriptions.CollectionChanged += this._DeviceTypeSpecificDescriptions_CollectionChanged;
                }
                return this._deviceTypeSpecificDescriptions;
            }
            set
            {
                if (this._deviceTypeSpecificDescriptions == value)
                {
                    return;
                }
                if (this._deviceTypeSpecificDescriptions != null)
                    this._deviceTypeSpecificDescriptions.CollectionChanged -= this._DeviceTypeSpecificDescriptions_CollectionChanged;

                this._deviceTypeSpecificDescriptions = value == null ? null : new ObservableCollection<IFaultDescription>(value);
                if (this._deviceTypeSpecificDescriptions != null)
                    this._deviceTypeSpecificDescriptions.CollectionChanged += this._DeviceTypeSpecificDescriptions_CollectionChanged;
                this.RaisePropertyChanged(() => this.DeviceTypeSpecificDescriptions);
            }
        }

        /// <summary>
        /// Same pattern; items added later are set to DEVICE_SPECIFIC. FaultDescriptions reads this
        /// list to decide which catch-all entries to build.
        /// </summary>
        public IList<IFaultDescription> DeviceSpecificDescriptions
        {
            get
            {
                if (this._deviceSpecificDescriptions == null)
                {
                    this._deviceSpecificDescriptions = new ObservableCollection<IFaultDescription>();
                    this._deviceSpecificDescriptions.CollectionChanged += this._DeviceSpecificDescriptions_CollectionChanged;
                }
                return this._deviceSpecificDescriptions;
            }
            set
            {
                if (this._deviceSpecificDescriptions == value)
                {
                    return;
                }
                if (this._deviceSpecificDescriptions != null)
                    this._deviceSpecificDescriptions.CollectionChanged -= this._DeviceSpecificDescriptions_CollectionChanged;
                // Like the other list setters, this one raises a property change notification.
                this._deviceSpecificDescriptions = value == null ? null : new ObservableCollection<IFaultDescription>(value);
                if (this._deviceSpecificDescriptions != null)
                    this._deviceSpecificDescriptions.CollectionChanged += this._DeviceSpecificDescriptions_CollectionChanged;
                this.RaisePropertyChanged(() => this.DeviceSpecificDescriptions);
            }
        }

        /// <summary>
        /// Same pattern; items added later are set to EXCEPTION. These entries are written out by
        /// ApplyToModel but are not yielded by FaultDescriptions.
        /// </summary>
        public IList<IFaultDescription> FaultExceptions
        {
            get
            {
                if (this._faultExceptions == null)
                {
                    this._faultExceptions = new ObservableCollection<IFaultDescription>();
                    this._faultExceptions.CollectionChanged += this.faultExceptions_CollectionChanged;
                }
                return this._faultExceptions;
            }
            set
            {
                if (this._faultExceptions == value)
                {
                    return;
                }
                if (this._faultExceptions != null)
                    this._faultExceptions.CollectionChanged -= this.faultExceptions_CollectionChanged;

                this._faultExceptions = value == null ? null : new ObservableCollection<IFaultDescription>(value);
                if (this._faultExceptions != null)
                    this._faultExceptions.CollectionChanged += this.faultExceptions_CollectionChanged;
                this.RaisePropertyChanged(() => this.FaultExceptions);
            }
        }

        /// <summary>
        /// The same int.MaxValue is used as the pseudo-device ID in FaultDeviceList and as
        /// FaultDeviceID for the local-system entry in FaultDescriptions.
        /// </summary>
        public static int DEVICE_ID_LOCAL_SYSTEM { get { return int.MaxValue; } }

        #endregion

        #region Methods

        /// <summary>
        /// Reads only NewItems[0]. ObservableCollection raises one Add event per Add or Insert
        /// call, so each item added that way is covered. Replace, Move and Reset events leave Type
        /// unchanged, and an item placed in several lists keeps the type of the list it was added
        /// to last.
        /// </summary>
        private void _GenericDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var desc = e.NewItems[0] as IFaultDescription;
                if (desc != null) desc.Type = FaultDescriptionType.GENERIC;
            }
        }

        /// <summary>
        /// Same rule as the generic handler, setting SPECIFIC.
        /// </summary>
        private void _SpecificDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var desc = e.NewItems[0] as IFaultDescription;
                if (desc != null) desc.Type = FaultDescriptionType.SPECIFIC;
            }
        }

        private void _DeviceTypeSpecificDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var desc = e.NewItems[0] as IFaultDescription;
                if (desc != null) desc.Type = FaultDescriptionType.DEVICE_TYPE_SPECIFIC;
            }
        }

        /// <summary>
        /// Same rule, setting EXCEPTION on items added to FaultExceptions.
        /// </summary>
        private void faultExceptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var desc = e.NewItems[0] as IFaultDescription;
                if (desc != null) desc.Type = FaultDescriptionType.EXCEPTION;
            }
        }

        private void _DeviceSpecificDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var desc = e.NewItems[0] as IFaultDescription;
                if (desc != null) desc.Type = FaultDescriptionType.DEVICE_SPECIFIC;
            }
        }

        /// <summary>
        /// Collects the descriptions that apply to one device: every generic one, the specific ones
        /// whose DeviceFaultType equals the device's Type, and the device-specific ones whose
        /// FaultDevice has the same ID. Device-type-specific descriptions and exceptions are not
        /// included. Example: for a device with ID 5, a device-specific entry for device 5 is
        /// included and one for device 6 is not.
        /// </summary>
        public IEnumerable<IFaultDescription> DeviceTriggerDescriptions(Device d)
        {
            var list = new List<IFaultDescription>();
            list.AddRange(this.GenericDescriptions);
            list.AddRange(this.SpecificDescriptions.Where(f=>f.DeviceFaultType == d.Type));
            list.AddRange(this.DeviceSpecificDescriptions.Where(f=>f.FaultDevice.ID==d.ID));
            return list;
        }

        /// <summary>
        /// Replaces each model list with a new list of freshly built model objects, one per item,
        /// in the same order. Reading a description property creates an empty list when none
        /// exists, so the model then receives an empty list rather than keeping its previous one.
        /// </summary>
        public void ApplyToModel(Model.FaultDescriptionManager model)
        {
            if (this.DeviceSpecificDescriptions != null)
            {
                var l = new List<Model.FaultDescription>();
                foreach (var desc in this.DeviceSpecificDescriptions)
                {
                    var modelDesc = new Model.FaultDescription();
                    desc.ApplyToModel(modelDesc);
                    l.Add(modelDesc);
                }
                model.DeviceSpecificDescriptions = l;
            }
            if (this.DeviceTypeSpecificDescriptions != null)
            {
                var l = new List<Model.FaultDescription>();
                foreach (var desc in this.DeviceTypeSpecificDescriptions)
                {
                    var modelDesc = new Model.FaultDescription();
                    desc.ApplyToModel(modelDesc);
                    l.Add(modelDesc);
                }
                model.DeviceTypeSpecificDescriptions = l;
            }
            if (this.GenericDescriptions != null)
            {
                var l = new List<Model.FaultDescription>();
                foreach (var desc in this.GenericDescriptions)
                {
                    var modelDesc = new Model.FaultDescription();
                    desc.ApplyToModel(modelDesc);
                    l.Add(modelDesc);
                }
                model.GenericDescriptions = l;
            }
            if (this.SpecificDescriptions != null)
            {
                var l = new List<Model.FaultDescription>();
                foreach (var desc in this.SpecificDescriptions)
                {
                    var modelDesc = new Model.FaultDescription();
                    desc.ApplyToModel(modelDesc);
                    l.Add(modelDesc);
                }
                model.SpecificDescriptions = l;
            }
            if (this.FaultExceptions != null)
            {
                var l = new List<Model.FaultDescription>();
                foreach (var desc in this.FaultExceptions)
                {
                    var modelDesc = new Model.FaultDescription();
                    desc.ApplyToModel(modelDesc);
                    l.Add(modelDesc);
                }
                model.FaultExceptions = l;
            }
            // SNMPEndpoints can be null after a null assignment; in that case the model's endpoint
            // list is left as it was.
            if (this.SNMPEndpoints != null)
            {
                var l = new List<SnmpEndpoint>();
                foreach (var desc in this.SNMPEndpoints)
                {
                    var modelDesc = new SnmpEndpoint();
                    desc.ApplyToModel(modelDesc);
                    l.Add(modelDesc);
                }
                model.SnmpEndpoints = l;
            }
        }

        /// <summary>
        /// Reverses ApplyToModel. A null model list leaves the matching view-model list unchanged,
        /// while a non-null one, even an empty one, replaces it. Each FaultDescription gets this
        /// manager as its parent and its kind through the constructor, because the setters copy
        /// items without raising the Add events that would otherwise set Type.
        /// </summary>
        public void ParseModel(Model.FaultDescriptionManager model)
        {
            if (model.DeviceSpecificDescriptions != null)
            {
                var l = new List<IFaultDescription>();
                foreach (var desc in model.DeviceSpecificDescriptions)
                {
                    var fd = new FaultDescription(this, FaultDescriptionType.DEVICE_SPECIFIC);
                    fd.ParseModel(desc);
                    l.Add(fd);
                }
                // The setter copies l into a new observable collection, attaches the handler and
                // raises a change notification for the list.
                this.DeviceSpecificDescriptions = l;
            }
            if (model.DeviceTypeSpecificDescriptions != null)
            {
                var l = new List<IFaultDescription>();
                foreach (var desc in model.DeviceTypeSpecificDescriptions)
                {
                    var fd = new FaultDescription(this, FaultDescriptionType.DEVICE_TYPE_SPECIFIC);
                    fd.ParseModel(desc);
                    l.Add(fd);
                }
                this.DeviceTypeSpecificDescriptions = l;
            }
            if (model.GenericDescriptions != null)
            {
                var l = new List<IFaultDescription>();
                foreach (var desc in model.GenericDescriptions)
                {
                    var fd = new FaultDescription(this, FaultDescriptionType.GENERIC);
                    fd.ParseModel(desc);
                    l.Add(fd);
                }
                this.GenericDescriptions = l;
            }
            if (model.SpecificDescriptions != null)
            {
                var l = new List<IFaultDescription>();
                foreach (var desc in model.SpecificDescriptions)
                {
                    var fd = new FaultDescription(this, FaultDescriptionType.SPECIFIC);
                    fd.ParseModel(desc);
                    l.Add(fd);
                }
                this.SpecificDescriptions = l;
            }
            if (model.FaultExceptions != null)
            {
                var l = new List<IFaultDescription>();
                foreach (var desc in model.FaultExceptions)
                {
                    var fd = new FaultDescription(this, FaultDescriptionType.EXCEPTION);
                    fd.ParseModel(desc);
                    l.Add(fd);
                }
                this.FaultExceptions = l;
            }
            if (model.SnmpEndpoints != null)
            {
                var l = new List<ISNMPEndpoint>();
                foreach (var desc in model.SnmpEndpoints)
                {
                    // Endpoints are built without a parent reference, unlike the fault
                    // descriptions above.
                    var fd = new SNMPEndpoint();
                    fd.ParseModel(desc);
                    l.Add(fd);
                }
                this.SNMPEndpoints = l;
            }
        }

        #endregion
    }
}
