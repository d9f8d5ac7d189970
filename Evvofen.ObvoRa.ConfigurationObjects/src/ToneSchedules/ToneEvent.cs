/*
 * Presents one scheduled tone on one day for editing in the UI, merging a tone definition with an
 * optional per-template change that overrides some of its settings. Each displayed value is read
 * from the change first and falls back to the tone. Edits go straight to the tone when it belongs
 * to a day schedule (ad-hoc). Otherwise they go into a change, which is created on demand in the
 * day template and dropped again once it is empty. The owning day listens to both the property
 * notifications and a separate class-changed event wired up in the constructor. Edit sessions
 * snapshot the object and restore it through the same setters.
 */
#region Using Directives
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using models = Evvofen.ObvoRa.Model.ToneSchedules;
using System.Windows.Media.Imaging;
#endregion Using Directives

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
    /// <summary>
    /// Only the template, tone, change and status IDs are stored here. The template, tone and
    /// change objects are looked up from the owning day by those IDs when read.
    /// </summary>
    public class ToneEvent : EvvofenViewModelBase, IToneEvent, IModelParser<models.ToneEvent>
    {
        /// <summary>
        /// Raised when the change ID, the status or the presence of a change differs, so the day
        /// can regroup or restyle this event.
        /// </summary>
        public event EventHandler ToneEventClassChanged;
        /// <summary>
        /// Shallow snapshot taken at the first BeginEdit. While it is non-null, further BeginEdit
        /// calls take no new snapshot.
        /// </summary>
        private ToneEvent beginEditSelf;
        /// <summary>
        /// The change's own time at BeginEdit. It is null when there was no change or the change
        /// had no time.
        /// </summary>
        private TimeSpan? beginEditTime;
        private int? changeID;
        private BellStatus? status;
        private int? templateID;
        private int? toneID;

        /// <summary>
        /// Subscribes the day's handlers before anything else, so the day sees every later property
        /// change and class change of this event.
        /// </summary>
        public ToneEvent(IDaySchedule day)
        {
            Day = day;
            ToneEventClassChanged += day.ToneEventClassChangedHandler;
            PropertyChanged += day.TonePropertyChanged;

            DefaultTimeCommand = new RelayCommand(DefaultTime_Execute, DefaultTime_CanExecute, false);
            DefaultChimeCommand = new RelayCommand(DefaultChime_Execute, DefaultChime_CanExecute, false);
            ClearChimeCommand = new RelayCommand(ClearChime_Execute, ClearChime_CanExecute, false);
            DefaultTakeCommand = new RelayCommand(DefaultTake_Execute, DefaultTake_CanExecute, false);
            ClearTakeCommand = new RelayCommand(ClearTake_Execute, ClearTake_CanExecute, false);
            DefaultZoneGroupCommand = new RelayCommand(DefaultZoneGroup_Execute, DefaultZoneGroup_CanExecute, false);
            RevertCommand = new RelayCommand(Revert_Execute, false);
            DeleteCommand = new RelayCommand(Delete_Execute, false);
        }

        public override string DisplayString { get { return "Tone Event for " + Day.DisplayString; } }

        public IDaySchedule Day { get; }

        /// <summary>
        /// A tone event owns no child view models.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        #region Commands
        public ICommand RevertCommand { get; }
        public ICommand DefaultZoneGroupCommand { get; }
        public ICommand DefaultTakeCommand { get; }
        public ICommand ClearTakeCommand { get; }
        public ICommand DefaultChimeCommand { get; }
        public ICommand ClearChimeCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand DefaultTimeCommand { get; }
        #endregion Commands

        #region Visual Properties
        /// <summary>
        /// Null when the event has no day template or the template has no brush.
        /// </summary>
        public Brush TagBrush { get { return DayTemplate?.Template?.TagBrush; } }
        public bool IsEnabled
        {
            // Uses the change's value when there is a change, otherwise the tone's, and false when
            // neither exists.
            get { return Change?.IsEnabled ?? Tone?.IsEnabled ?? false; }
            set
            {
                // An ad-hoc tone is edited in place. A template tone gets a change instead, which
                // stays null when there is no day template.
                if (Tone?.Owner is DaySchedule)
                    Tone.IsEnabled = value;
                else
                {
                    AddChangeIfNotPresent();
                    if (Change != null)
                        Change.IsEnabled = value;
                }
                RaisePropertyChanged(() => this.IsEnabled);
            }
        }
        #endregion Visual Properties

        #region Data Binding Source Properties

        /// <summary>
        /// Also notifies DayTemplate, since that is resolved from this ID.
        /// </summary>
        public int? TemplateID { get { return templateID; } set { if (templateID != value) { templateID = value; RaisePropertyChanged(() => this.TemplateID); RaisePropertyChanged(() => this.DayTemplate); } } }
        /// <summary>
        /// Example: template "Weekday" with tone "Lunch" that has a take gives "Weekday - Lunch". A
        /// day-owned tone gives "Ad-hoc - Lunch". Anything else gives an empty string.
        /// </summary>
        public string SourceString { get { return (DayTemplate?.Template != null && Tone?.Take != null) ? DayTemplate.Template.Name + " - " + Tone.Name : (Tone?.Owner is IDaySchedule) ? "Ad-hoc - " + Tone.Name : string.Empty; } }
        public IDayTemplate DayTemplate
        {
            // Resolves the first template of the day whose TemplateID matches and stores it with
            // the base class cache helpers.
            get { return HasCachedValue(() => this.DayTemplate) ? GetCachedValue(() => this.DayTemplate) : SetCachedValue(() => this.DayTemplate, Day.DayTemplates.FirstOrDefault(t => t.TemplateID == TemplateID)); }
            set { TemplateID = value == null ? (int?)null : value.TemplateID; }
        }
        /// <summary>
        /// Unlike the other ID setters, this one notifies even when the value is unchanged.
        /// </summary>
        public int? ToneID { get { return toneID; } set { toneID = value; RaisePropertyChanged(() => this.ToneID); RaisePropertyChanged(() => this.Tone); } }
        public ITone Tone
        {
            get
            {
                if (HasCachedValue(() => this.Tone))
                    return GetCachedValue(() => this.Tone);
                // With no template, the tone is searched among the day's own tones. Otherwise it
                // is searched among the template's tones.
                ITone tone = (DayTemplate?.Template == null ? Day?.Tones?.FirstOrDefault(t => t.ID == ToneID) : DayTemplate.Template.Tones.FirstOrDefault(t => t.ID == ToneID));
                // Only a found tone is cached, so a failed lookup is retried on the next read.
                if (tone != null)
                    SetCachedValue(() => this.Tone, tone);
                return tone;
            }
            set { ToneID = value == null ? (int?)null : value.ID; }
        }
        public int? ChangeID
        {
            get { return changeID; }
            set
            {
                if (changeID != value)
                {
                    this.changeID = value;
                    RaisePropertyChanged(() => this.ChangeID);
                    RaisePropertyChanged(() => this.Change);
                    // Lets the day react to this event moving between template-driven and changed.
                    this.ToneEventClassChanged?.Invoke(this, new EventArgs());
                }
            }
        }
        public IToneChange Change
        {
            // The change is found by the tone ID within the current day template, not by ChangeID.
            // Without a template there is never a change.
            get { return HasCachedValue(() => this.Change) ? GetCachedValue(() => Change) : SetCachedValue(() => this.Change, (DayTemplate?.ToneChanges.FirstOrDefault(c => c.ToneID == ToneID))); }
            // Assigning a change stores that change's ToneID as ChangeID. Assigning null clears
            // ChangeID and raises its events.
            set { this.ChangeID = value?.ToneID; }
        }
        #endregion Data Binding Source Properties

        #region Data Binding Properties

        /// <summary>
        /// Renames only tones owned by this day, but notifies in every case.
        /// </summary>
        public string Name { get { return Tone?.Name; } set { if (Tone != null && Tone.Owner == Day) Tone.Name = value; RaisePropertyChanged(() => this.Name); RaisePropertyChanged(() => this.SourceString); } }
        /// <summary>
        /// Reads the change's time if it has one, else the tone's, else midnight. The setter does
        /// nothing when the value is unchanged, and it may remove a change that ends up empty.
        /// </summary>
        public TimeSpan Time { get { return (Change?.Time != null) ? (TimeSpan)Change.Time : (Tone != null) ? Tone.Time : TimeSpan.FromSeconds(0); } set { if (value != this.Time) { if (Tone?.Owner is DaySchedule) Tone.Time = value; else { AddChangeIfNotPresent(); if (Change != null) Change.Time = value; } RemoveChangeIfEmpty(); RaisePropertyChanged(() => this.Time); RaisePropertyChanged(() => this.DateAndTime); RaisePropertyChanged(() => this.TimeDisplayString); } } }
        public string TimeDisplayString
        {
            get
            {
                // A change that deletes the tone shows no time.
                if (Change != null && Change.Action == ToneChangeActions.Delete)
                    return null;
                string noon;
                // Example: 00:30 gives "12:30 AM", 12:05 gives "12:05 PM", 13:05 gives "1:05 PM"
                // and 09:00 gives "9:00 AM".
                int hours = Time.Hours;
                if (hours == 0)
                {
                    noon = "AM";
                    hours = 12;
                }
                else if (hours == 12)
                {
                    noon = "PM";
                }
                else if (hours > 12)
                {
                    hours -= 12;
                    noon = "PM";
                }
                else
                {
                    noon = "AM";
                }
                return hours.ToString() + ":" + Time.Minutes.ToString("00") + " " + noon;
            }
        }
        public DateTime DateAndTime
        {
            // Combines the day's date with the effective time. Without a day, the time is added to
            // DateTime.MinValue.
            get { return Day != null ? Day.Date + Time : DateTime.MinValue + Time; }
            // Only the time of day is kept. The date part of the value is dropped.
            set { this.Time = value.TimeOfDay; }
        }
        public BellStatus? Status
        {
            get { return status; }
            set
            {
                if (status != value)
                {
                    status = value;
                    RaisePropertyChanged(() => this.Status);
                    RaisePropertyChanged(() => this.StatusIcon);
                    this.ToneEventClassChanged?.Invoke(this, new EventArgs());
                }
            }
        }
        public ImageSource StatusIcon
        {
            get
            {
                // Builds a new bitmap from a packed application resource on each read. An unknown
                // or null status, or any failure while building, yields no icon.
                try
                {
                    var image = new BitmapImage { CreateOptions = BitmapCreateOptions.None };
                    switch (Status)
                    {
                        case BellStatus.Skipped: image.UriSource = new Uri("/Evvofen.ObvoRa.SMC;component/Assets/Resources/tone_skipped.png", UriKind.Relative); break;
                        case BellStatus.Scheduled: image.UriSource = new Uri("/Evvofen.ObvoRa.SMC;component/Assets/Resources/tone_scheduled.png", UriKind.Relative); break;
                        case BellStatus.Played: image.UriSource = new Uri("/Evvofen.ObvoRa.SMC;component/Assets/Resources/tone_played.png", UriKind.Relative); break;
                        case BellStatus.Error: image.UriSource = new Uri("/Evvofen.ObvoRa.SMC;component/Assets/Resources/tone_error.png", UriKind.Relative); break;
                        case BellStatus.Waiting: image.UriSource = new Uri("/Evvofen.ObvoRa.SMC;component/Assets/Resources/tone_waiting.png", UriKind.Relative); break;
                        default: return null;
                    }

                    return image;
                }
                catch { return null; }
            }
        }
        /// <summary>
        /// Set once a template tone's take is edited, and cleared by revert or reset. While set,
        /// the tone's take is hidden.
        /// </summary>
        public bool OverridesTake { get; private set; }
        public int? TakeID
        {
            get
            {
                // Overriding with no change left means the take was cleared and the emptied change
                // was removed, so the event has no take.
                if (Change == null && OverridesTake)
                    return null;
                if (Change != null && OverridesTake)
                    return Change.TakeID;

                return Tone?.TakeID;
            }
            set
            {
                if (value != TakeID)
                {
                    // Ad-hoc tones take the new value directly. Template tones mark the override
                    // and store the value in a change.
                    if (Tone?.Owner is DaySchedule)
                        Tone.TakeID = value;
                    else
                    {
                        OverridesTake = true;
                        AddChangeIfNotPresent();
                        if (Change != null)
                            Change.TakeID = value;
                    }
                    // If the change ends up empty it is removed. OverridesTake stays set, so a
                    // cleared take still reads as null.
                    RemoveChangeIfEmpty();
                    (ClearTakeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    (DefaultTakeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => this.TakeID);
                }
            }
        }
        public IVacsTake Take
        {
            get
            {
                if (Change == null && OverridesTake)
                    return null;
                if (Change != null && OverridesTake)
                    return Change.Take;
                return Tone?.Take;
            }
            set
            {
                if (value != Take)
                {
                    if (Tone?.Owner is DaySchedule)
                        Tone.Take = value;
                    else
                    {
                        OverridesTake = true;
                        AddChangeIfNotPresent();
                        Change.Take = value;
                    }
                    RemoveChangeIfEmpty();
                    (ClearTakeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    (DefaultTakeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => this.Take);
                }
            }
        }
        /// <summary>
        /// Same role as OverridesTake, but for the chime.
        /// </summary>
        public bool OverridesChime { get; private set; }
        public int? ChimeID
        {
            get
            {
                if (Change == null && OverridesChime)
                    return null;
                if (Change != null && OverridesChime)
                    return Change.ChimeID;

                return Tone?.ChimeID;
            }
            set
            {
                if (value != ChimeID)
                {
                    if (Tone?.Owner is IDaySchedule)
                        Tone.ChimeID = value;
                    else
                    {
                        // Marking the override before writing keeps a null chime effective even if
                        // the emptied change is removed below.
                        OverridesChime = true;
                        AddChangeIfNotPresent();
                        if (Change != null)
                            Change.ChimeID = value;
                    }
                    RemoveChangeIfEmpty();
                    (DefaultChimeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    (ClearChimeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => this.Chime);
                }
            }
        }
        public IVacsTake Chime
        {
            get
            {
                if (Change == null && OverridesChime)
                    return null;
                // Unlike TakeID, a change is also used when it holds a chime without the
                // override flag.
                if (Change != null && (OverridesChime || Change.Chime != null))
                    return Change.Chime;
                return Tone?.Chime;
            }
            set
            {
                if (value != Chime)
                {
                    if (Tone?.Owner is IDaySchedule)
                        Tone.Chime = value;
                    else
                    {
                        OverridesChime = true;
                        AddChangeIfNotPresent();
                        Change.Chime = value;
                    }
                    RemoveChangeIfEmpty();
                    (DefaultChimeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    (ClearChimeCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => this.Chime);
                }
            }
        }
        public int? ZoneGroupID
        {
            // The change's zone group ID is used only when the change actually holds a zone group.
            // Otherwise it comes from the tone.
            get { return (Change?.ZoneGroup != null) ? Change.ZoneGroupID : Tone?.ZoneGroupID; }
            set
            {
                if (value != ZoneGroupID)
                {
                    if (Tone?.Owner is DaySchedule)
                        Tone.ZoneGroupID = value;
                    else
                    {
                        AddChangeIfNotPresent();
                        if (Change != null)
                            Change.ZoneGroupID = value;
                    }
                    RemoveChangeIfEmpty();
                    RaisePropertyChanged(() => this.ZoneGroupID);
                }
            }
        }
        public IZoneGroup ZoneGroup
        {
            get
            {
                // A null zone group in the change means "use the tone's zone group". There is no
                // override flag for it.
                IZoneGroup zg = Change?.ZoneGroup;
                if (zg == null)
                {
                    zg = Tone?.ZoneGroup;
                }

                return zg;
            }
            set
            {
                if (value != this.ZoneGroup)
                {
                    if (Tone?.Owner is DaySchedule)
                        Tone.ZoneGroup = value;
                    else
                    {
                        AddChangeIfNotPresent();
                        Change.ZoneGroup = value;
                    }
                    RemoveChangeIfEmpty();
                    RaisePropertyChanged(() => this.ZoneGroup);
                }
            }
        }

        #endregion Data Binding Properties

        #region Validation
        public string Error
        {
            // The object counts as incomplete when any of the three field checks reports a
            // message. Otherwise the base error is used.
            get { return (this["Take"] != null || this["Chime"] != null || this["ZoneGroup"] != null) ? "Is not fully defined" : base.Error; }
        }

        public new string this[string columnName]
        {
            get
            {
                // An empty column name asks for the whole object's error.
                if (String.IsNullOrEmpty(columnName)) // Entire Object update
                    return Error;
                else
                    switch (columnName)
                    {
                        case "Take":
                        case "Chime":
                            // Take and chime share one rule: either one is enough, so both report
                            // the same message.
                            return (this.Take == null && this.Chime == null) ? "No Take or Chime selected" : null;
                        case "ZoneGroup":
                            return (this.ZoneGroup == null) ? "No Zone Group selected" : null;
                        default: return base[columnName];
                    }
            }
        }
        #endregion Validation

        #region Command Delegates
        /// <summary>
        /// Only ad-hoc tones can be deleted. The tone is taken out of its owner and this event is
        /// taken out of the day, while template tones are left untouched.
        /// </summary>
        private void Delete_Execute()
        {
            if (Tone?.Owner is IDaySchedule)
            {
                var toneToDelete = Tone;
                toneToDelete.Owner.Tones.Remove(toneToDelete);
                Day.ToneEvents.Remove(this);
            }
        }

        /// <summary>
        /// Discards every override at once by removing the change from its template and clearing
        /// both override flags.
        /// </summary>
        private void Revert_Execute()
        {
            if (Change != null)
            {
                Change.ParentDayTemplate.ToneChanges.Remove(Change);
                // Clearing the change also clears ChangeID, which raises the class-changed event.
                Change = null;
                OverridesTake = false;
                OverridesChime = false;
                (RevertCommand as RelayCommand)?.RaiseCanExecuteChanged();
            }
        }

        private bool DefaultZoneGroup_CanExecute()
        {
            return (Change?.ZoneGroup != null);
        }

        /// <summary>
        /// May create a change only to clear its zone group. The removal step then drops it again
        /// if nothing else is in it.
        /// </summary>
        private void DefaultZoneGroup_Execute()
        {
            AddChangeIfNotPresent();
            Change.ZoneGroup = null;
            RemoveChangeIfEmpty();
            RaisePropertyChanged(() => this.ZoneGroup);
        }

        private bool ClearTake_CanExecute()
        {
            return (this.Take != null);
        }

        /// <summary>
        /// Goes through the Take setter, so a template tone gets an overriding null take rather
        /// than losing its own take.
        /// </summary>
        private void ClearTake_Execute()
        {
            this.Take = null;
            RemoveChangeIfEmpty();
        }

        private bool ClearChime_CanExecute()
        {
            return (this.Chime != null);
        }

        private void ClearChime_Execute()
        {
            this.Chime = null;
            RemoveChangeIfEmpty();
        }

        /// <summary>
        /// Enabled while the take is overridden or a change holds a take.
        /// </summary>
        private bool DefaultTake_CanExecute()
        {
            return (OverridesTake || Change?.Take != null);
        }

        /// <summary>
        /// Clears the change's take and the override flag, so the tone's take shows again.
        /// </summary>
        private void DefaultTake_Execute()
        {
            AddChangeIfNotPresent();
            Change.Take = null;
            OverridesTake = false;
            RemoveChangeIfEmpty();
            RaisePropertyChanged(() => this.Take);
        }

        private bool DefaultChime_CanExecute()
        {
            return (OverridesChime || Change?.Chime != null);
        }

        /// <summary>
        /// Resets the chime to the tone's value and refreshes the command's enabled state.
        /// </summary>
        private void DefaultChime_Execute()
        {
            // With no change there is nothing to reset in it, but the override flag is still cleared.
            if (Change != null)
            {
                Change.Chime = null;
                RemoveChangeIfEmpty();
            }
            OverridesChime = false;
            RaisePropertyChanged(() => this.Chime);
            (DefaultChimeCommand as RelayCommand)?.RaiseCanExecuteChanged();
        }

        private bool DefaultTime_CanExecute()
        {
            return (Change?.Time != null);
        }

        /// <summary>
        /// Clearing the change's time makes Time fall back to the tone's time. The change is then
        /// removed if nothing else is in it.
        /// </summary>
        private void DefaultTime_Execute()
        {
            if (Change != null)
            {
                Change.Time = null;
                RemoveChangeIfEmpty();
                RaisePropertyChanged(() => this.DateAndTime);
                RaisePropertyChanged(() => this.Time);
                RaisePropertyChanged(() => this.TimeDisplayString);
                (DefaultTimeCommand as RelayCommand)?.RaiseCanExecuteChanged();
            }
        }
        #endregion Command Delegates

        #region Utility Methods
        /// <summary>
        /// Creates a change only for template tones, since an ad-hoc event has no day template. The
        /// new change is added to the template before it is assigned here.
        /// </summary>
        private void AddChangeIfNotPresent()
        {
            if (Change == null && this.DayTemplate != null)
            {
                var toneChange = new ToneChange(this.DayTemplate, this.Tone);
                this.DayTemplate.ToneChanges.Add(toneChange);
                Change = toneChange;
                // Raised explicitly because the ChangeID setter stays silent when the new change
                // carries the same ID as before.
                ToneEventClassChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Removes the change from the template that owns it and clears the reference.
        /// </summary>
        private void RemoveChangeIfEmpty()
        {
            if (Change != null && Change.IsEmpty)
            {
                IToneChange toneChange = Change;
                Change.ParentDayTemplate.ToneChanges.Remove(toneChange);
                Change = null;
                ToneEventClassChanged?.Invoke(this, new EventArgs());
            }
        }

        #endregion Utility Methods

        #region Serialization Support

        #region Edit Operations

        /// <summary>
        /// Also starts an edit on the tone when the tone supports editing.
        /// </summary>
        public override void BeginEdit()
        {
            base.BeginEdit();
            if (beginEditSelf == null)
            {
                // A shallow copy: it keeps the IDs, flags and Day reference as they were at this
                // point.
                beginEditSelf = base.MemberwiseClone() as ToneEvent;
                // The copy would read the time from the live change, so the change's own time is
                // kept apart.
                beginEditTime = Change?.Time;
                (this.Tone as IEditableObject)?.BeginEdit();
            }
        }

        /// <summary>
        /// Restores the snapshot through the public setters, so values are routed to the tone or to
        /// a change just as a user edit would be. The tone's edit is cancelled afterwards and the
        /// snapshot is discarded.
        /// </summary>
        public override void CancelEdit()
        {
            base.CancelEdit();
            if (beginEditSelf != null)
            {
                // Chime is restored before Take and ZoneGroup, and Time last, so the time is
                // settled after any change the earlier setters may create or remove.
                this.IsEnabled = beginEditSelf.IsEnabled;
                this.Chime = beginEditSelf.Chime;
                this.Take = beginEditSelf.Take;
                this.ZoneGroup = beginEditSelf.ZoneGroup;
                this.Name = beginEditSelf.Name;
                // A change that had no time of its own goes back to the tone's time.
                if (beginEditTime != null)
                    this.Time = (TimeSpan)beginEditTime;
                else if (Change?.Time != null)
                    DefaultTime_Execute();
            }
            (this.Tone as IEditableObject)?.CancelEdit();
            beginEditSelf = null;
        }

        /// <summary>
        /// Keeps the current values and drops the snapshot, so the next BeginEdit takes a new one.
        /// </summary>
        public override void EndEdit()
        {
            base.EndEdit();
            this.beginEditSelf = null;
            (this.Tone as IEditableObject)?.EndEdit();
        }
        #endregion Edit Operations

        /// <summary>
        /// Writes the effective values after the change and tone fallbacks, not only the values
        /// stored on the change.
        /// </summary>
        public void ApplyToModel(models.ToneEvent model)
        {
            model.ChangeID = this.ChangeID;
            model.ChimeID = this.ChimeID;
            model.DateAndTime = this.DateAndTime;
            model.IsEnabled = this.IsEnabled;
            model.TakeID = this.TakeID;
            model.TemplateID = this.TemplateID;
            model.ToneID = this.ToneID;
            model.ZoneGroupID = this.ZoneGroupID;
        }

        /// <summary>
        /// Take and chime are not read from the model. They resolve through the tone and the change
        /// once the IDs are set.
        /// </summary>
        public void ParseModel(models.ToneEvent model)
        {
            this.ChangeID = model.ChangeID;
            this.DateAndTime = model.DateAndTime;
            this.IsEnabled = model.IsEnabled;
            this.TemplateID = model.TemplateID;
            this.ToneID = model.ToneID;
            this.ZoneGroupID = model.ZoneGroupID;
        }

        #endregion Serialization Support
    }
}
