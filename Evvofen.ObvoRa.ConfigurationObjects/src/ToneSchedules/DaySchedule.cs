/*
 * Presents one day's tone schedule for editing: a date, the day templates applied to it, and tones
 * owned by the schedule itself, flattened into one cached list of tone events. The list is built
 * on first read from the enabled template tones, adjusted by each template's tone changes, plus
 * the schedule's own enabled tones, and each event keeps its status from the previous build.
 * Rebuilding subscribes to the collections and tones involved, so later changes drop the cache and
 * the next read rebuilds. BeginEdit keeps a copy that CancelEdit restores, and ParseModel and
 * ApplyToModel convert to and from the model type.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;
    using GalaSoft.MvvmLight.Command;
    using ModelToneSchedules = global::Evvofen.ObvoRa.Model.ToneSchedules;

    public class DaySchedule : EvvofenViewModelBase, IDaySchedule, IToneOwner, IModelParser<ModelToneSchedules.DaySchedule>
    {
        #region Private Data

        /// <summary>
        /// Snapshot taken by the first BeginEdit; CancelEdit restores from it, and both CancelEdit
        /// and EndEdit clear it.
        /// </summary>
        private DaySchedule beforeEdit;
        private IDayTemplate currentlySelectedTemplate;
        private ITone currentlySelectedTone;
        private IToneEvent currentlySelectedToneEvent;
        private DateTime date;

        private ObservableCollection<ITone> tones;
        private ObservableCollection<IDayTemplate> dayTemplates;

        /// <summary>
        /// The list from the last build, used to carry each event's Status over to the matching
        /// event in the next build.
        /// </summary>
        private IList<IToneEvent> oldToneEvents;

        #endregion

        /// <summary>
        /// Returns a sequence of all objects that this view model owns
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // The schedule reports no owned view models, so any base logic driven by this
                // sequence has nothing to visit.
                yield break;
            }
        }

        public override string DisplayString
        {
            get { return string.Format("Day Schedule for {0}", Date); }
        }

        public DaySchedule(IVacs parentSystem)
        {
            // The empty lists are wrapped into observable collections by the setters, so Tones and
            // DayTemplates are never null after construction.
            this.ParentSystem = parentSystem;

            this.DayTemplates = new List<IDayTemplate>();
            this.Tones = new List<ITone>();
            this.AddToneCommand = new RelayCommand(this.DoAddTone);
            this.DeleteToneCommand = new RelayCommand(this.DoDeleteTone, this.CanExecute_DeleteTone);
        }

        public ICommand DeleteToneCommand { get; private set; }

        public ICommand AddToneCommand { get; private set; }

        public IToneEvent CurrentlySelectedToneEvent
        {
            get
            {
                return this.currentlySelectedToneEvent;
            }

            set
            {
                if (this.currentlySelectedToneEvent != value)
                {
                    this.currentlySelectedToneEvent = value;
                    this.RaisePropertyChanged(() => this.CurrentlySelectedToneEvent);
                    // The owned-event view depends on the same field, so both notifications are
                    // raised, and the delete command re-queries whether it can run.
                    this.RaisePropertyChanged(() => this.CurrentlySelectedOwnedToneEvent);
                    (this.DeleteToneCommand as RelayCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        public IToneEvent CurrentlySelectedOwnedToneEvent
        {
            get
            {
                var tEvent = this.CurrentlySelectedToneEvent;
                // Yields the selection only when its tone is owned by this schedule, not by a
                // template; a selection whose tone is null or owned elsewhere gives null, which
                // disables deletion.
                return tEvent?.Tone?.Owner == this ? tEvent : null;
            }
        }


        public IList<IToneEvent> ToneEvents
        {
            get
            {
                if (this.HasCachedValue(() => this.ToneEvents))
                {
                    return this.GetCachedValue(() => this.ToneEvents);
                }

                // No cached list: the rebuild stores one in the cache and subscribes to changes,
                // so the second read below returns it.
                this.RebuildToneEvents();

                return this.GetCachedValue(() => this.ToneEvents);
            }
        }

        public IDayTemplate CurrentlySelectedTemplate
        {
            get
            {
                return this.currentlySelectedTemplate;
            }

            set
            {
                this.currentlySelectedTemplate = value;
                this.RaisePropertyChanged(() => this.CurrentlySelectedTemplate);
            }
        }

        public IList<IDayTemplate> DayTemplates
        {
            get
            {
                return this.dayTemplates;
            }

            set
            {
                if (this.dayTemplates != value)
                {
                    // A non-observable list is copied into a new ObservableCollection so that
                    // RebuildToneEvents can subscribe to it; passing null here throws
                    // ArgumentNullException. No change notification is raised.
                    this.dayTemplates = value as ObservableCollection<IDayTemplate> ?? new ObservableCollection<IDayTemplate>(value);
                }
            }
        }
        
        public DateTime Date
        {
            get
            {
                // Only the date part is exposed, so a stored time of day never reaches the display
                // string or the model.
                return this.date.Date;
            }

            set
            {
                this.date = value;
                this.RaisePropertyChanged(() => this.Date);
            }
        }

        public IVacs ParentSystem { get; private set; }

        public ITone CurrentlySelectedTone
        {
            get
            {
                return this.currentlySelectedTone;
            }

            set
            {
                this.currentlySelectedTone = value;
                this.RaisePropertyChanged(() => this.CurrentlySelectedTone);
            }
        }

        public IList<ITone> Tones
        {
            get
            {
                return this.tones;
            }

            private set
            {
                if (this.tones != value)
                {
                    // Same wrapping as DayTemplates: a plain list is copied so collection changes
                    // can be observed.
                    this.tones = value as ObservableCollection<ITone> ?? new ObservableCollection<ITone>(value);
                }
            }
        }

        private void ObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Edit-mode changes on a tone leave the cached events alone; any other property change
            // forces a rebuild on the next read.
            if (e.PropertyName != "IsEditing")
                this.InvalidateCache(() => this.ToneEvents);
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InvalidateCache(() => this.ToneEvents);
        }

        #region Interface implementation
        
        public int NextToneId()
        {
            // When Tones is empty the default ID is used as the maximum. With IDs 3 and 7 it
            // returns 8.
            return this.Tones.Select(t => t.ID).DefaultIfEmpty().Max() + 1;
        }

        public event EventHandler ToneEventClassChanged;

        #endregion Interface implementation

        #region Building ToneEvents

        private IList<IToneEvent> BuildToneEvents()
        {
            var e = new List<IToneEvent>();

            foreach (var template in this.DayTemplates)
            {
                if (template.Template?.Tones != null)
                {
                    // Each enabled template tone gives one event tied to its template.
                    e.AddRange(template.Template.Tones.Where(t => t.IsEnabled).Select(tone => new ToneEvent(this) { DayTemplate = template, Tone = tone }));
                }

                if (template.ToneChanges == null) continue;

                foreach (var change in template.ToneChanges)
                {
                    // A change applies only to the first event with the same tone ID and template
                    // ID; a change that matches no event is ignored.
                    var e1 = e.FirstOrDefault(m => m.ToneID == change.ToneID && m.TemplateID == change.ParentDayTemplate.TemplateID);

                    if (e1 == null) continue;

                    switch (change.Action)
                    {
                        case Evvofen.ObvoRa.Types.ToneChangeActions.EnableTone:
                            e1.Change = change;
                            break;
                        case Evvofen.ObvoRa.Types.ToneChangeActions.RemoveTone:
                            // The event stays in the list with a null tone.
                            e1.Tone = null;
                            break;
                    }
                }
            }

            // Schedule-owned tones follow the template events and carry no template.
            e.AddRange(this.Tones.Where(t => t.IsEnabled).Select(tone => new ToneEvent(this) { Tone = tone }));

            // Removes events whose tone is disabled; for an event whose tone is null the
            // expression yields false, so it is kept.
            foreach (var o in e.Where(ev => !ev.Tone?.IsEnabled ?? false).ToList())
            {
                e.Remove(o);
            }

            if (this.oldToneEvents != null)
            {
                foreach (var e1 in e)
                {
                    // For example, an event with tone 4, change 2 and template 1 takes the Status
                    // of the old event with those same three IDs; events without a match keep
                    // their new default.
                    var o = this.oldToneEvents.FirstOrDefault(old => old.ToneID == e1.ToneID && old.ChangeID == e1.ChangeID && old.TemplateID == e1.TemplateID);

                    if (o != null)
                        e1.Status = o.Status;
                }
            }

            // The new list becomes the base for the next build's status carry-over.
            this.oldToneEvents = e;
            return e;
        }
        
        public void RebuildToneEvents()
        {
            var cache = this.BuildToneEvents();
            if (cache != null)
                this.SetCachedValue(() => this.ToneEvents, cache);

            if (this.dayTemplates != null)
            {
                // Handlers are attached on every call, to the template list, each template's tone
                // changes, each template's tones and each of those tones, so any later edit there
                // invalidates the cache.
                this.dayTemplates.CollectionChanged += this.CollectionChanged;

                foreach (var dayTemplate in this.dayTemplates)
                {
                    var toneChanges = dayTemplate.ToneChanges as ObservableCollection<IToneChange>;
                    if (toneChanges != null)
                        toneChanges.CollectionChanged += this.CollectionChanged;

                    var tones = dayTemplate.Template?.Tones as ObservableCollection<ITone>;
                    if (tones != null)
                    {
                        tones.CollectionChanged += this.CollectionChanged;

                        foreach (var templateTone in tones)
                        {
                            templateTone.PropertyChanged += this.ObjectPropertyChanged;
                        }
                    }
                }
            }

            if (this.tones != null)
            {
                // Schedule-owned tones are watched the same way as template tones.
                this.tones.CollectionChanged += this.CollectionChanged;

                foreach (var tone in this.tones)
                {
                    tone.PropertyChanged += this.ObjectPropertyChanged;
                }
            }
        }

        #endregion Building ToneEvents

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        public DaySchedule Clone()
        {
            // The shallow copy shares every other field; only the templates and tones are replaced
            // below with new objects owned by the clone.
            var clone = this.MemberwiseClone() as DaySchedule;

            if (clone != null) 
            {
                clone.DayTemplates = new List<IDayTemplate>();
                foreach (var dt in this.DayTemplates)
                {
                    // The new day template points at the clone but shares the same underlying
                    // template object.
                    var d = new DayTemplate(clone, dt.Template);
                    foreach (var tc in dt.ToneChanges)
                    {
                        var t = new ToneChange(d, tc.Tone){Action = tc.Action, IsEnabled = tc.IsEnabled, TakeID = tc.TakeID, Time = tc.Time, ZoneGroupID = tc.ZoneGroupID};
                        d.ToneChanges.Add(t);
                    }
                    clone.DayTemplates.Add(d);
                }
                clone.Tones = new List<ITone>();
                foreach (var tone in this.Tones)
                {
                    // Each copied tone is created with the clone as its owner.
                    var cloneTone = new Tone(clone){Name = tone.Name, IsEnabled = tone.IsEnabled, TakeID = tone.TakeID, Time = tone.Time, ZoneGroupID = tone.ZoneGroupID};
                    clone.Tones.Add(cloneTone);
                }
                return clone;
            }
            return null;
        }

        public void TonePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DateAndTime")
            {
                // Only a DateAndTime change is passed on as ToneEventClassChanged; every other
                // property is ignored.
                this.ToneEventClassChanged?.Invoke(this, new EventArgs());
            }
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // A repeated BeginEdit keeps the first snapshot, so cancelling returns to the state
            // before the outermost edit began.
            if (this.beforeEdit == null)
                this.beforeEdit = this.Clone();
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (this.beforeEdit == null)
            {
                return;
            }
            // The snapshot's own objects are moved back in and re-parented to this schedule,
            // rather than copied again.
            this.DayTemplates.Clear();
            foreach (var dt in this.beforeEdit.DayTemplates)
            {
                dt.ParentSchedule = this;
                this.DayTemplates.Add(dt);
            }

            this.Tones.Clear();
            foreach (var t in this.beforeEdit.Tones)
            {
                t.Owner = this;
                this.Tones.Add(t);
            }

            // Forces the next ToneEvents read to rebuild from the restored templates and tones.
            this.InvalidateCache(() => this.ToneEvents);

            // Clearing the snapshot lets the next BeginEdit take a fresh one.
            this.beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            this.beforeEdit = null;
        }

        public void ToneEventClassChangedHandler(object sender, EventArgs e)
        {
            // Passes the event on unconditionally, with this schedule as sender.
            this.ToneEventClassChanged?.Invoke(this, new EventArgs());
        }

        public void ApplyToModel(ModelToneSchedules.DaySchedule model)
        {
            model.Date = this.Date;

            // A null template list leaves the model's template list null.
            model.DayTemplates = this.DayTemplates?.Select(t =>
            {
                var template = new ModelToneSchedules.DayTemplate();
                t.ApplyToModel(template);
                return template;
            }).ToList();

            // Events are exported only when the schedule has its own tones or some template has
            // tone changes; otherwise the model gets an empty list, not null.
            if (this.Tones != null && this.Tones.Count > 0 || (this.DayTemplates != null && this.DayTemplates.Any(t => t.ToneChanges != null && t.ToneChanges.Count > 0)))
            {
                this.RebuildToneEvents();
                // Rebuilding first makes the export reflect current data; only events with a
                // ChangeID are written.
                model.ToneEvents = this.ToneEvents?.Where(e => e.ChangeID.HasValue).Select(e =>
                {
                    var tone = new ModelToneSchedules.ToneEvent();
                    e.ApplyToModel(tone);
                    return tone;
                }).ToList();
            }
            else
            {
                model.ToneEvents = new List<ModelToneSchedules.ToneEvent>();
            }

            model.Tones = this.Tones?.Select(t =>
            {
                var tone = new ModelToneSchedules.Tone();
                t.ApplyToModel(tone);
                return tone;
            }).ToList();
        }

        public void ParseModel(ModelToneSchedules.DaySchedule model)
        {
            this.Date = model.Date;

            // Each template and tone is created with this schedule as its parent, and a null model
            // list becomes an empty one.
            this.DayTemplates = model.DayTemplates?.Select(t =>
            {
                var template = new DayTemplate(this);
                template.ParseModel(t);
                return (IDayTemplate)template;
            }).ToList() ?? new List<IDayTemplate>();

            this.Tones = model.Tones?.Select(t =>
            {
                var tone = new Tone(this);
                tone.ParseModel(t);
                return (ITone)tone;
            }).ToList() ?? new List<ITone>();

            // The new collections are not subscribed yet; invalidating makes the next read rebuild
            // and subscribe to them.
            this.InvalidateCache(() => this.ToneEvents);
        }

        #region Commands

        #region DeleteToneCommand

        private void DoAddTone()
        {
            // The default time is five minutes past the system time, as a time of day only: at
            // 23:58 it becomes 00:03.
            var tone = new Tone(this){ Name = "New Event", Time = this.ParentSystem.CurrentSystemTime.AddMinutes(5).TimeOfDay };

            this.Tones.Add(tone);
            this.RaisePropertyChanged(() => this.ToneEvents);
            // Adding to Tones either invalidated the cache or finds it unbuilt, so this read
            // includes the new tone; if no event matches, for example because the tone is not
            // enabled, the selection is null and no edit begins.
            this.CurrentlySelectedToneEvent = this.ToneEvents.FirstOrDefault(e => e.Tone == tone);
            ((IEditableObject)this.CurrentlySelectedToneEvent)?.BeginEdit();
        }

        private void DoDeleteTone()
        {
            var evt = this.CurrentlySelectedOwnedToneEvent;
            if (evt == null) return;

            // The callback is registered before the prompt is sent, so the answer reaches it even
            // if it arrives during SendUserVerification, and it unregisters itself whatever the
            // answer.
            Messages.RegisterUserVerificationResponse(this, verify =>
            {
                if (verify)
                {
                    this.Tones.Remove(evt.Tone);
                    this.ToneEvents.Remove(evt);
                    this.RaisePropertyChanged(() => this.ToneEvents);
                    // After deletion the first remaining event, or null when none is left, becomes
                    // the selection.
                    this.CurrentlySelectedToneEvent = this.ToneEvents.FirstOrDefault();
                }
                Messages.UnregisterUserVerificationResponse(this);
            });
            Messages.SendUserVerification("Are you sure you wish to delete: " + this.CurrentlySelectedToneEvent.Name + "?");
        }

        private bool CanExecute_DeleteTone()
        {
            // Only schedule-owned tones can be deleted; events from template tones keep the
            // command disabled.
            return this.CurrentlySelectedOwnedToneEvent != null;
        }

        #endregion DeleteToneCommand

        #endregion Commands
    }
}
