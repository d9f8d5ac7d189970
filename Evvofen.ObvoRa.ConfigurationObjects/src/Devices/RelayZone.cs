/*
 * Holds the configuration of a relay zone: reversed polarity, an activation type and a list of
 * fault trigger keys on top of the base zone. The trigger keys decide whether the zone is enabled.
 * While any key resolves to a fault description, IsEnabled reads false, and the collection handler
 * updates the backing flag as keys are added or removed. ParseModel and ApplyToModel copy these
 * values to and from a model Zone, building a new trigger key object for each entry in either
 * direction. BeginEdit stores a deep clone so CancelEdit can put the trigger keys back, and
 * EndEdit drops that clone.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using System.Xml.Linq;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.GUI.Tools.DataAnnotations;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public class RelayZone : Zone, IRelayZone
    {
        /// <summary>
        /// Snapshot taken by the first BeginEdit and null when no edit is open. CancelEdit restores
        /// only the trigger keys from it.
        /// </summary>
        private RelayZone beforeEdit;

        /// <summary>
        /// Stays null until something sets it. The ActivationType getter fills in NoneSelected once
        /// trigger keys exist.
        /// </summary>
        private RelayTypes? activationType;

        private bool isReversedPolarity;

        public bool IsReversedPolarity
        {
            get
            {
                return isReversedPolarity;
            }
            set
            {
                isReversedPolarity = value;
                RaisePropertyChanged(() => IsReversedPolarity);
            }
        }

        /// <summary>
        /// The check uses Triggers, not TriggerKeys. Keys whose descriptions are null, or a zone
        /// with no FaultManager reachable, therefore do not block enabling.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // the zone can never be enabled if there are triggers!
                if (Triggers?.Any() == true)
                    return false;
                else
                    return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
                // Enabling removes every trigger key. ObservableCollection.Clear raises a Reset
                // action, which the handler does not treat as Remove, so it leaves the flag alone
                // but still raises its notifications.
                if (value)
                    TriggerKeys?.Clear();
            }
        }

        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                // TriggerString is notified as well, but only when the text really changes.
                if (base.Description != value)
                {
                    base.Description = value;
                    RaisePropertyChanged(() => TriggerString);
                }
            }
        }

        public override string DisplayString
        {
            get
            {
                // Reads the base backing field. For zone 7 with an empty description, the result
                // is "Relay Zone 7"; invariant culture keeps the digits the same in every locale.
                if (!string.IsNullOrEmpty(description))
                    return this.description;
                else
                {
                    String ret = "Relay Zone ";
                    return (ret + (this.ZoneNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
        }

        public string TriggerString
        {
            get
            {
                // The test uses TriggerKeys but the output uses Triggers. Keys that resolve to no
                // description give an empty string, not "None...". Two triggers give two display
                // strings on separate lines, trimmed at the ends; five or more give, for example,
                // "5 Triggers".
                if (TriggerKeys == null || !TriggerKeys.Any())
                    return "None...";
                else
                    // dont try and display too many!
                    if (Triggers.Count() < 5)
                        return Triggers.Aggregate(string.Empty, (current, desc) => current + desc.DisplayString + System.Environment.NewLine).Trim();
                    else
                        return string.Format("{0} Triggers", Triggers.Count());
            }
        }

        /// <summary>
        /// A Remove that empties the keys enables the zone, and any Add that leaves keys disables
        /// it. Replace, Move and Reset leave the flag alone. Every action raises all dependent
        /// notifications.
        /// </summary>
        void triggerKeys_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (TriggerKeys.Count() == 0)
                    isEnabled = true;
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (TriggerKeys.Count() > 0)
                    isEnabled = false;
            }

            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => Triggers);
            RaisePropertyChanged(() => ActivationType);
            RaisePropertyChanged(() => TriggerKeys);
            RaisePropertyChanged(() => TriggerString);
        }

        private ObservableCollection<IFaultTriggerKey> triggerKeys;

        /// <summary>
        /// The getter creates and subscribes a collection on demand, so it never returns null. The
        /// setter copies the given list into a fresh collection, so later changes to the caller's
        /// list do not reach the zone. Passing the current collection back does nothing, and the
        /// swap raises no CollectionChanged, so the enabled flag is not touched.
        /// </summary>
        public IList<IFaultTriggerKey> TriggerKeys
        {
            get
            {
                if(this.triggerKeys == null)
                {
                    this.triggerKeys = new ObservableCollection<IFaultTriggerKey>();
                    this.triggerKeys.CollectionChanged +=new NotifyCollectionChangedEventHandler(triggerKeys_CollectionChanged);

                }
                return triggerKeys;
            }
            set 
            {
                if (!object.ReferenceEquals(value, this.triggerKeys))
                {
                    if (this.triggerKeys != null)
                        this.triggerKeys.CollectionChanged -= new NotifyCollectionChangedEventHandler(triggerKeys_CollectionChanged);
                    this.triggerKeys = (value != null) ? new ObservableCollection<IFaultTriggerKey>(value) : null;
                    if (this.triggerKeys != null)
                        this.triggerKeys.CollectionChanged += new NotifyCollectionChangedEventHandler(triggerKeys_CollectionChanged);

                    RaisePropertyChanged(() => TriggerKeys);
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read as a read-only list. It stays empty unless a FaultManager is
        /// reachable through Owner and ParentSystem, and keys with null descriptions are skipped.
        /// </summary>
        [ItemLookupField("Triggers", "Triggers")]
        public IEnumerable<IFaultDescription> Triggers
        {
            get
            {
                List<IFaultDescription> triggers = new List<IFaultDescription>();
                if (this.TriggerKeys != null && this.TriggerKeys.Any())
                {
                    if (this.Owner?.ParentSystem?.FaultManager != null)
                        triggers.AddRange(this.TriggerKeys.Select(key=>(key.Description)).Where(key=>(key != null)));
                }
                return new ReadOnlyCollection<IFaultDescription>(triggers);
            }
        }

        public RelayTypes? ActivationType
        {
            get 
            {
                if(TriggerKeys != null && TriggerKeys.Any())
                {
                    // The assignment stores NoneSelected, so later reads and ApplyToModel see it.
                    // With no keys the result is null, but the stored value is kept.
                    return ((activationType).HasValue) ? activationType : activationType = RelayTypes.NoneSelected;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (activationType != value)
                {
                    activationType = value;
                    RaisePropertyChanged(() => ActivationType);
                }
            }
        }

        public RelayZone(IZoneOwner logicalParent, int zoneID, string desc)
            : base(logicalParent, zoneID, desc)
        {
        }

        public RelayZone(IZoneOwner parent)
            : base(parent)
        {
        }

        /// <summary>
        /// The base is parsed first. The activation type is set before the keys and is stored
        /// whatever the keys hold. If the model has no key list, the existing keys stay. A missing
        /// polarity value becomes false.
        /// </summary>
        public override void ParseModel(Evvofen.ObvoRa.Model.Zone model)
        {
            base.ParseModel(model);

            ActivationType = model.ActivationType;
            if (model.FaultTriggerKeys != null)
            {
                List<IFaultTriggerKey> keys = new List<IFaultTriggerKey>();
                foreach (Evvofen.ObvoRa.Model.FaultTriggerKey k in model.FaultTriggerKeys)
                {
                    Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.FaultTriggerKey parsed = new Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.FaultTriggerKey(this, null, null, null, null);
                    parsed.ParseModel(k);
                    keys.Add(parsed);
                }
                this.TriggerKeys = keys;
            }
            IsReversedPolarity = model.IsReversedPolarity.GetValueOrDefault();
        }

        /// <summary>
        /// ActivationType is written through its getter, so the model gets null when there are no
        /// keys. The TriggerKeys getter never returns null, so the model always gets a list, which
        /// may be empty.
        /// </summary>
        public override void ApplyToModel(Evvofen.ObvoRa.Model.Zone model)
        {
            base.ApplyToModel(model);

            model.ActivationType = ActivationType;
            model.IsReversedPolarity = isReversedPolarity;
            if(TriggerKeys != null)
            {
                List<Evvofen.ObvoRa.Model.FaultTriggerKey> keys = new List<Evvofen.ObvoRa.Model.FaultTriggerKey>();
                foreach (IFaultTriggerKey k in this.TriggerKeys)
                {
                    Evvofen.ObvoRa.Model.FaultTriggerKey applied = new Evvofen.ObvoRa.Model.FaultTriggerKey();
                    k.ApplyToModel(applied);
                    keys.Add(applied);
                }
                model.FaultTriggerKeys =  keys;
            }
        }

        /// <summary>
        /// MemberwiseClone shares every field. Only the trigger key collection is replaced, with
        /// each key cloned through its own Clone. A zone whose collection was never created passes
        /// null on to the clone.
        /// </summary>
        public override IZone Clone()
        {
            RelayZone clone = (this.MemberwiseClone() as RelayZone);
            if (this.triggerKeys != null)
            {
                if (clone != null)
                {
                    clone.triggerKeys = new ObservableCollection<IFaultTriggerKey>();
                    foreach (IFaultTriggerKey triggerKey in this.triggerKeys)
                    {
                        clone.triggerKeys.Add(triggerKey.Clone());
                    }
                }
            }
            return clone;
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // Only the first BeginEdit takes a snapshot, so repeated calls keep the original
            // state.
            if(this.beforeEdit == null)
            {
                beforeEdit = this.Clone() as RelayZone;
            }

        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (this.beforeEdit != null)
            {
                // The keys are cleared and re-added through the live collection, so the handler
                // updates the enabled flag and raises its notifications.
                this.TriggerKeys.Clear();
                foreach(IFaultTriggerKey k in beforeEdit.triggerKeys ?? Enumerable.Empty<IFaultTriggerKey>())
                {
                    this.triggerKeys.Add(k);
                }
                beforeEdit = null;
            }

        }

        public override void EndEdit()
        {
            base.EndEdit();
            // The snapshot is dropped so the next BeginEdit takes a fresh one.
            beforeEdit = null;
        }

    }
}
