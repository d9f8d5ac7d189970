/*
 * Wraps one scheduled tone as an editable, change-notifying view model and converts it to and from
 * the serializable Model.ToneSchedules.Tone. The tone stores only the IDs of its take, chime and
 * zone group, and resolves the objects on demand through Owner.ParentSystem, caching each lookup.
 * BeginEdit, CancelEdit and EndEdit form an edit session: BeginEdit snapshots the state into a
 * clone, and CancelEdit copies it back. ParseModel loads the fields from a model and ApplyToModel
 * writes them back, and both need Owner to be set because ID may be allocated through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;


namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
    public class Tone : EvvofenViewModelBase, ITone, IModelParser<Model.ToneSchedules.Tone>
    {
        /// <summary>
        /// A new tone starts enabled, scheduled and at midnight (a zero TimeSpan).
        /// </summary>
        private bool isEnabled = true;
        private BellStatus status = BellStatus.Scheduled;
        private TimeSpan time = TimeSpan.FromSeconds(0);
        #region Backing Vars
        /// <summary>
        /// Holds the snapshot taken by BeginEdit. It is null outside an edit session.
        /// </summary>
        private Tone beforeEdit;
        private int? chimeID;
        private int? id;
        private string name;
        private int? takeID;
        private int? zoneGroupID;
        #endregion

        /// <summary>
        /// Owner must not be null before ID, Take, Chime or ZoneGroup is read, because each getter
        /// dereferences it.
        /// </summary>
        public Tone(IToneOwner owner)
        {
            Owner = owner;
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            // This tone owns no child view models.
            get { yield break; }
        }

        public override string DisplayString
        {
            // TakeID is shown, not the take's name, so a tone with no take renders as "time - ".
            get { return string.Format("{0} - {1}", Time, TakeID); }
        }

        public IToneOwner Owner { get; set; }

        #region notifyPRops
        public int ID
        {
            get
            {
                if (!id.HasValue)
                {
                    // Setting 0 first makes id.HasValue true, so a read of ID on this tone while
                    // Owner.NextToneId runs returns 0 instead of entering this branch again.
                    id = 0;
                    id = Owner.NextToneId();
                }
                // Once allocated or set from a model, the ID stays fixed for the life of the
                // object, and 0 counts as a set value.
                return id.GetValueOrDefault();
            }
            private set
            {
                id = value;
                RaisePropertyChanged(() => ID);
            }
        }
        public int? TakeID
        {
            get { return takeID; }
            set
            {
                takeID = value;
                RaisePropertyChanged(() => TakeID);
                RaisePropertyChanged(() => Take);
            }
        }
        public IVacsTake Take
        {
            get
            {
                // The first read searches the parent system's take list by TakeID and stores the
                // result, which may be null when nothing matches.
                if (HasCachedValue(() => Take)) return GetCachedValue(() => Take);
                var take = Owner.ParentSystem.Takes.FirstOrDefault(t => t.ID == TakeID);
                SetCachedValue(() => Take, take);
                return take;
            }
            set
            {
                if (value == null)
                    TakeID = null;
                else if (value.ID <= 0)
                {
                    // For a take whose ID is zero or negative, the current TakeID is captured.
                    // After half a second on a background task it is assigned again, which raises
                    // TakeID and Take notifications so bindings show the previous take.
                    var refresh = TakeID;
                    Task.Factory.StartNew(() =>
                        {
                            System.Threading.Thread.Sleep(500);
                            TakeID = refresh;
                        });
                }
                else
                    TakeID = value.ID;
            }
        }
        public int? ChimeID
        {
            get { return chimeID; }
            set
            {
                chimeID = value;
                RaisePropertyChanged(() => ChimeID);
                RaisePropertyChanged(() => Chime);
            }
        }
        public IVacsTake Chime
        { 
            get
            {
                if (HasCachedValue(() => Chime)) return GetCachedValue(() => Chime);
                var chime = Owner.ParentSystem.Chimes.FirstOrDefault(c => c.ID == ChimeID);
                SetCachedValue(() => Chime, chime);
                return chime; 
            }
            set
            {
                if (value == null)
                    ChimeID = null;
                else
                    ChimeID = value.ID;
            }
        }
        public int? ZoneGroupID
        {
            get { return zoneGroupID; }
            set
            {
                zoneGroupID = value;
                RaisePropertyChanged(() => ZoneGroupID);
                RaisePropertyChanged(() => ZoneGroup);
            }
        }
        public IZoneGroup ZoneGroup
        {
            get
            {
                if (HasCachedValue(() => ZoneGroup)) return GetCachedValue(() => ZoneGroup);
                var zoneGroup = Owner.ParentSystem.ZoneGroups.FirstOrDefault(zg => zg.ID == ZoneGroupID);
                SetCachedValue(() => ZoneGroup, zoneGroup);
                return zoneGroup;
            }
            set
            {
                // Assigning null clears the ID. Otherwise only the group's ID is stored, and the
                // object is found again through the lookup.
                if (value == null) ZoneGroupID = null;
                else
                {
                    ZoneGroupID = value.ID;
                }
            }
        }
        
        public string Name
        {
            get { return name; }
            set 
            { 
                name = value;
                RaisePropertyChanged(() => Name);
            }
        }
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }
        public BellStatus Status
        { 
            get { return status; }
            set
            {
                status = value;
                RaisePropertyChanged(() => Status);
            }
        }
        public TimeSpan Time
        {
            get { return time; }
            set
            {
                time = value;
                RaisePropertyChanged(() => Time);
                RaisePropertyChanged(() => TimeDisplayString);
            }
        }
        public DateTime DateAndTime
        {
            // Time is added to DateTime.MinValue so time pickers can bind to it. The setter keeps
            // only TimeOfDay, so any date part is discarded.
            get { return DateTime.MinValue + Time; }
            set
            {
                Time = value.TimeOfDay;
            } 
        }
        public string TimeDisplayString
        {
            get
            {
                string am = "AM";
                var hours = Time.Hours;
                // Converts the 0–23 hour of the TimeSpan to 12-hour form. 0:30 gives "12:30 AM",
                // 12:05 gives "12:05 PM" and 13:05 gives "1:05 PM". Hours is not zero-padded and
                // minutes are.
                if (hours == 0)
                {
                    am = "AM";
                    hours = 12;
                }
                else if (hours == 12)
                {
                    am = "PM";
                    hours = 12;
                }
                else if (hours < 12)
                    am = "AM";
                else
                {
                    hours -= 12;
                    am = "PM";
                }
                return hours + ":" + Time.Minutes.ToString("00") + " " + am;
            }
        }
        #endregion

        /// <summary>
        /// Per-column validation messages. It returns null when the column is valid and falls back
        /// to the base indexer for other columns.
        /// </summary>
        public new string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Take":
                    case "Chime":
                        // Take and Chime share one rule: either one being set makes both columns
                        // valid.
                        return Take == null && Chime == null ? "No Take or Chime selected" : null;
                    case "ZoneGroup":
                        return this.ZoneGroup == null ? "No Zone Group selected" : null;
                }

                return base[columnName];
            }
        }  
        public Tone Clone()
        {
            // ID and Status are not copied. Chime is copied through its object, so the clone's
            // ChimeID comes from the looked-up chime, and an ID that matches nothing in Chimes
            // becomes null.
            var t = new Tone(Owner) 
            {
                Name = Name,
                IsEnabled = IsEnabled,
                TakeID = TakeID,
                Time = Time,
                Chime = Chime,
                ZoneGroupID = ZoneGroupID
            };
            return t;
        }
        public override void BeginEdit()
        {
            base.BeginEdit();
            // Only the first BeginEdit takes a snapshot, so repeated calls keep the state from the
            // start of the session. Status is copied separately because Clone skips it.
            if (beforeEdit == null)
            {
                beforeEdit = Clone();
                beforeEdit.Status = Status;
            }
        }
        public override void CancelEdit()
        {
            base.CancelEdit();
            // Restores every edited field except ID, which is never part of the edit session.
            if (beforeEdit != null)
            {
                Name = beforeEdit.Name;
                TakeID = beforeEdit.TakeID;
                ChimeID = beforeEdit.ChimeID;
                ZoneGroupID = beforeEdit.ZoneGroupID;
                Time = beforeEdit.Time;
                IsEnabled = beforeEdit.IsEnabled;
                Status = beforeEdit.Status;
            }
            // Cleared in every case so the next BeginEdit takes a fresh snapshot.
            beforeEdit = null;
        }
        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }
        public void ApplyToModel(Model.ToneSchedules.Tone model)
        {
            model.Name = Name;
            model.ChimeID = ChimeID;
            // Reading ID here allocates one through the owner if the tone has none yet, so a new
            // tone leaves with a real ID.
            model.ID = ID;
            model.IsEnabled = IsEnabled;
            model.TakeID = TakeID;
            model.Time = Time;
            model.ZoneGroupID = ZoneGroupID;
        }
        public void ParseModel(Model.ToneSchedules.Tone model)
        {
            Name = model.Name;
            ChimeID = model.ChimeID;
            // The model's ID goes through the private setter and replaces any lazily allocated
            // value, so no later allocation happens.
            ID = model.ID;
            IsEnabled = model.IsEnabled;
            TakeID = model.TakeID;
            Time = model.Time;
            ZoneGroupID = model.ZoneGroupID;
        }
    }
}
