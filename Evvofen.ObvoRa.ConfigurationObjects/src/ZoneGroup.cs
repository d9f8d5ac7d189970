/*
 * Edits one zone group of a parent system as a bindable view model: an ID, a description, a list
 * of zone numbers and a list of remote zone groups, with conversion to and from the
 * Model.ZoneGroup data object. The ID is assigned lazily by the parent system, and five reserved
 * IDs get fixed descriptions. For the all-call ID, the zone numbers are recomputed from the
 * parent's devices on every read. Both lists are held as observable copies whose change events
 * refresh the derived strings and counts. BeginEdit snapshots the state, CancelEdit restores it in
 * place, and EndEdit drops the snapshot.
 */
using Evvofen.ObvoRa.Model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    using Devices;
    using Devices.Interfaces;
    using System.Collections;
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.Validators;
    using ConfigurationObjects.Interfaces;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;
    using System.Windows;
    using Evvofen.GUI;
    using Evvofen.ObvoRa.Types;

    /// <summary>
    /// Validation of the whole group is done by ZoneGroupValidator.ValidateZoneGroup rather than by
    /// per-property attributes.
    /// </summary>
    [CustomValidation(typeof(ZoneGroupValidator), "ValidateZoneGroup")]
    public class ZoneGroup : EvvofenViewModelBase, ConfigurationObjects.Interfaces.IZoneGroup,  IModelParser<Model.ZoneGroup>
    {
        /// <summary>
        /// Zero means no ID yet; the ID getter replaces it with one from the parent system.
        /// </summary>
        private ushort id;
        private string description;
        /// <summary>
        /// The initial instance is not subscribed to zoneNumbers_CollectionChanged; the constructor
        /// replaces it through the setter, which does the subscribing.
        /// </summary>
        private ObservableCollection<int> zoneNumbers = new ObservableCollection<int>();
        private ObservableCollection<IRemoteZoneGroup> remoteZoneGroups;

        /// <summary>
        /// Reserved IDs, enumerated by SpecialIDs; each has a fixed description and is shown
        /// without its number.
        /// </summary>
        public const ushort AllCall = 12345;
        public const ushort MicLocal1 = 65535;
        public const ushort MicLocal2 = 65534;
        public const ushort MicLocal3 = 65533;
        public const ushort MicLocal4 = 65532;

        /// <summary>
        /// Assigning through the setters rather than the fields hooks the collection and item
        /// change handlers, so later edits raise the derived-property notifications.
        /// </summary>
        public ZoneGroup(IVacs parentSystem)
        {
            this.ParentSystem = parentSystem;
            this.ZoneNumbers = new List<int>();
            this.RemoteZoneGroups = new List<IRemoteZoneGroup>();
        }

        /// <summary>
        /// A zero id leaves the field at zero, since the setter ignores an unchanged value; the
        /// next read of ID then draws one from the parent system.
        /// </summary>
        public ZoneGroup(IVacs parentSystem, int id, string name = null) : this(parentSystem)
        {
            ID = (ushort)id;
            Description = name;
        }

        /// <summary>
        /// Snapshot taken by BeginEdit; non-null only while an edit is open.
        /// </summary>
        ZoneGroup beforeEdit;

        #region IEditableObject Members

        public override void BeginEdit()
        {
            base.BeginEdit();
            // The snapshot is taken only once, so a repeated BeginEdit keeps the state from the
            // first call.
            if (beforeEdit == null)
            {
                beforeEdit = this.MemberwiseClone() as ZoneGroup;
                if (beforeEdit != null)
                {
                    // MemberwiseClone shares the collection fields with this object, so both lists
                    // are replaced with copies; remote zone groups are cloned item by item so
                    // later edits to them do not reach the snapshot.
                    beforeEdit.RemoteZoneGroups = new List<IRemoteZoneGroup>();
                    foreach (IRemoteZoneGroup z in RemoteZoneGroups)
                        beforeEdit.RemoteZoneGroups.Add(z.Clone());
                    beforeEdit.ZoneNumbers = new List<int>();
                    foreach (int z in this.ZoneNumbers)
                        beforeEdit.ZoneNumbers.Add(z);
                }
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            // The snapshot is absent when no BeginEdit preceded this call; then nothing is
            // restored.
            if (beforeEdit != null)
            {
                this.Description = beforeEdit.Description;
                this.ID = beforeEdit.ID;

                // Restoring into the existing collections keeps their instances and subscriptions;
                // each Add raises CollectionChanged, which re-subscribes the restored items.
                this.RemoteZoneGroups.Clear();
                foreach (IRemoteZoneGroup rzg in beforeEdit.RemoteZoneGroups)
                {
                    this.RemoteZoneGroups.Add(rzg);
                }

                this.ZoneNumbers.Clear();
                foreach (int rzg in beforeEdit.ZoneNumbers)
                {
                    this.ZoneNumbers.Add(rzg);
                }
            }
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }
        #endregion

        /// <summary>
        /// Only added items get a PropertyChanged subscription; any other action only refreshes the
        /// two strings.
        /// </summary>
        private void remoteZoneGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object o in e.NewItems)
                {
                    IRemoteZoneGroup rzg = o as IRemoteZoneGroup;
                    if (rzg != null)
                    {
                        rzg.PropertyChanged += new PropertyChangedEventHandler(remoteZoneGroup_PropertyChanged);
                    }
                }
            }
            RaisePropertyChanged(() => RemoteZoneGroupString);
            RaisePropertyChanged(() => DisplayString);
        }

        private void remoteZoneGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => RemoteZoneGroupString);
            RaisePropertyChanged(() => DisplayString);
        }

        private void zoneNumbers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => ZoneCount);
            RaisePropertyChanged(() => DisplayString);
        }

        public IVacs ParentSystem { get; }

        /// <summary>
        /// Yields the five reserved IDs in a fixed order each time it is enumerated.
        /// </summary>
        public static IEnumerable<ushort> SpecialIDs
        {
            get
            {
                yield return AllCall;
                yield return MicLocal1;
                yield return MicLocal2;
                yield return MicLocal3;
                yield return MicLocal4;
            }
        }

        public override string DisplayString
        {
            get
            {
                // A reserved ID shows just its fixed description, e.g. "Mic Local 1"; other IDs
                // show "Paging (7)", or "Zone Group 7" when the description is empty.
                if (SpecialIDs.Contains(ID)) return Description;
                if (string.IsNullOrEmpty(Description))
                {
                    return "Zone Group " + ID.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                return Description + " (" + ID.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
            }
        }

        public string RemoteZoneGroupEditString => "Edit Remote Zone Groups (" + RemoteZoneGroupString + ")";
        public string RemoteZoneGroupString
        {
            get
            {
                // Each remote group becomes "name:id" followed by a newline; Trim drops the last
                // newline, so two entries give "A:3", a newline, then "B:5".
                if (RemoteZoneGroups == null || RemoteZoneGroups.Count == 0)
                    return "None...";
                else
                {
                    var x = RemoteZoneGroups.Aggregate(string.Empty, (current, zg) => current + zg.RemoteSystemName + ":" + zg.RemoteZoneGroupID.ToString() + Environment.NewLine);
                    x = x.Trim();
                    return x;
                }
            }
        }

        [Key]
        public ushort ID
        {
            get
            {
                // Reading the ID of a group with a parent system and no ID yet asks the parent for
                // the next free ID and keeps it, so a read can change state.
                if (ParentSystem != null)
                {
                    if (id == 0)
                    {
                        id = MicLocal1;
                        id = ParentSystem.NextZoneGroupID();
                    }
                }
                return this.id;
            }
            set
            {
                if (id != value)
                {
                    // A group without an ID may take a reserved ID, as when a loaded model carries
                    // one; a group that already has an ID may not switch to one.
                    if (id != 0 && SpecialIDs.Contains(value))
                        throw new InvalidOperationException("Cannot use Special IDs");
                    id = value;
                    RaisePropertyChanged(() => ID);
                    RaisePropertyChanged(() => DisplayString);
                }
            }
        }

        /// <summary>
        /// A null zone list counts as zero zones.
        /// </summary>
        public int ZoneCount => this.ZoneNumbers?.Count ?? 0;

        public string Description
        {
            get
            {
                // The reserved IDs ignore the stored description; the setter still stores and
                // notifies for them.
                switch (ID)
                {
                    case AllCall: return "Built-In All-Call";
                    case MicLocal1: return "Mic Local 1";
                    case MicLocal2: return "Mic Local 2";
                    case MicLocal3: return "Mic Local 3";
                    case MicLocal4: return "Mic Local 4";
                }
                return this.description;
            }
            set
            {
                description = value;
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public string ZoneString
        {
            get
            {
                // Numbers are joined with commas and the trailing comma is cut, e.g. 3, 5 and 7
                // give "3,5,7".
                if (ZoneCount > 0)
                {
                    var x = ZoneNumbers.Aggregate(string.Empty, (current, z) => current + z.ToString() + ",");
                    x = x.Substring(0, x.Length - 1);
                    return x;
                }
                else return string.Empty;
            }
        }

        public IList<IRemoteZoneGroup> RemoteZoneGroups
        {
            get => remoteZoneGroups;
            set
            {
                if (remoteZoneGroups != value)
                {
                    if (remoteZoneGroups != null)
                    {
                        foreach (IRemoteZoneGroup z in remoteZoneGroups)
                        {
                            z.PropertyChanged -= remoteZoneGroup_PropertyChanged;
                        }
                        remoteZoneGroups.CollectionChanged -= remoteZoneGroups_CollectionChanged;
                    }
                    // The given list is copied into a new observable collection, so later changes
                    // to the caller's list are not seen here; null clears the field.
                    this.remoteZoneGroups = value != null ? new ObservableCollection<IRemoteZoneGroup>(value) : null;
                    if (remoteZoneGroups != null)
                    {
                        foreach (IRemoteZoneGroup z in remoteZoneGroups)
                        {
                            z.PropertyChanged += new PropertyChangedEventHandler(remoteZoneGroup_PropertyChanged);
                        }
                        this.remoteZoneGroups.CollectionChanged += new NotifyCollectionChangedEventHandler(remoteZoneGroups_CollectionChanged);
                    }

                    RaisePropertyChanged(() => RemoteZoneGroups);
                }
            }
        }

        /// <summary>
        /// Computed ZoneNumbers
        /// </summary>
        public IList<int> ZoneNumbers
        {
            get
            {
                // For all-call the stored list is brought in line with the parent's zone owners
                // before it is returned: every non-relay zone number is added once, then stale and
                // relay numbers are removed.
                if (ID == AllCall)
                {
                    lock (zoneNumbers)
                    {
                        // Relay zones are excluded, so all-call covers only the zone owners' other
                        // zones.
                        var zones = ParentSystem?.DeviceList?.OfType<IZoneOwner>().SelectMany(d => d.Zones.Where(z => !(z is IRelayZone))).Select(z => z.ZoneNumber);
                        if (zones != null)
                        {
                            foreach (int zoneNumber in zones)
                            {
                                if (!zoneNumbers.Contains(zoneNumber))
                                    this.zoneNumbers.Add(zoneNumber);
                            }
                        }

                        // Zones whose number no longer appears on any zone owner are dropped, as
                        // are numbers that now belong to relay zones. With DeviceList null
                        // nothing is dropped, as the add step above also tolerates it.
                        List<int> now = ParentSystem?.DeviceList == null ? new List<int>() : zoneNumbers.Where(zone => !ParentSystem.DeviceList.OfType<IZoneOwner>().Any(dev => dev.Zones.Any(z => z.ZoneNumber == zone))).ToList();
                        if (ParentSystem?.DeviceList != null)
                            now.AddRange(ParentSystem.DeviceList.OfType<IZoneOwner>().SelectMany(z => z.Zones.OfType<IRelayZone>()).Where(z => zoneNumbers.Contains(z.ZoneNumber)).Select(z => z.ZoneNumber));

                        // Removal is done from a separate list built beforehand, since the
                        // collection cannot change while the queries above enumerate it.
                        foreach (int n in now)
                        {
                            zoneNumbers.Remove(n);
                        }
                    }
                }
                return this.zoneNumbers;
            }
            set
            {
                if (zoneNumbers != value)
                {
                    if (zoneNumbers != null)
                        this.zoneNumbers.CollectionChanged -= zoneNumbers_CollectionChanged;
                    // As with RemoteZoneGroups, the value is copied and only the copy raises
                    // change notifications.
                    this.zoneNumbers = value != null ? new ObservableCollection<int>(value) : null;
                    if (zoneNumbers != null)
                        this.zoneNumbers.CollectionChanged += zoneNumbers_CollectionChanged;
                    RaisePropertyChanged(() => ZoneNumbers);
                    RaisePropertyChanged(() => ZoneCount);
                    RaisePropertyChanged(() => ZoneString);
                }
            }
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            // A zone group owns no child view models.
            get { yield break; }
        }

        public void ParseModel(Model.ZoneGroup zgModel)
        {
            // Description is set before ID, so ID is still the old value while the Description
            // notifications fire.
            Description = zgModel.Description;
            ID = (ushort)zgModel.ID;
            // The existing collection is refilled in place rather than replaced, so its
            // subscription stays and each Add raises ZoneCount and DisplayString.
            zoneNumbers.Clear();
            zgModel.ZoneNumbers?.ForEach(a => zoneNumbers.Add(a));

            // A model without remote zone groups leaves the current list unchanged.
            if (zgModel.RemoteZoneGroups != null)
            {
                List<IRemoteZoneGroup> rzgs = new List<IRemoteZoneGroup>();
                foreach (Model.RemoteZoneGroup rzgModel in zgModel.RemoteZoneGroups)
                {
                    // Each remote zone group is given this group as its owner before it reads its
                    // model.
                    RemoteZoneGroup rzg = new RemoteZoneGroup(this);
                    rzg.ParseModel(rzgModel);
                    rzgs.Add(rzg);
                }
                RemoteZoneGroups = rzgs;
            }
        }

        public void ApplyToModel(Model.ZoneGroup zgModel)
        {
            zgModel.Description = Description;
            zgModel.ID = ID;
            // For all-call the getter first recomputes the list from the devices, and ToList
            // stores a copy, so the model gets the zone set current at save time.
            if (ZoneNumbers != null)
                zgModel.ZoneNumbers = ZoneNumbers.ToList();

            // With no remote zone groups here, the model's existing list is left as it is.
            if (RemoteZoneGroups != null)
            {
                List<Model.RemoteZoneGroup> rzgsModel = new List<Model.RemoteZoneGroup>();
                foreach (IRemoteZoneGroup rzg in RemoteZoneGroups)
                {
                    Model.RemoteZoneGroup rzgModel = new Model.RemoteZoneGroup();
                    rzg.ApplyToModel(rzgModel);
                    rzgsModel.Add(rzgModel);
                }
                zgModel.RemoteZoneGroups = rzgsModel;
            }
        }
}
}
