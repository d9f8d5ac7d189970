/*
 * Lets a settings screen edit the dial-out behaviour of a parent system by reading and writing
 * straight through to objects that system owns. Its local telephone interface holds the two
 * timeouts, and three dial-out actions (intercom, live and delayed) hold the announcement class,
 * chime, tones, play count and repeat interval. The view model stores no setting itself; each
 * getter recomputes from the parent system and returns a fixed fallback or null when the target
 * object is missing. Each setter writes only if its target exists, and only then raises a change
 * notification. BeginEdit copies every current value into private fields, and CancelEdit writes
 * them back through the same setters.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Resources;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;
    using Evvofen.GUI.Tools.DataAnnotations;
    using RangeAttribute = System.ComponentModel.DataAnnotations.RangeAttribute;

    public class DialoutViewModel : EvvofenViewModelBase
    {
        /// <summary>
        /// Snapshot fields are filled only by BeginEdit and read only by CancelEdit. Between those
        /// calls they hold the values as they stood when editing began, not the live settings.
        /// </summary>
        private IAnnouncementClass _beoAnncClass;
        private IVacsTake _beoDialoutChime;
        private IVacsTake _beoDialoutTone;
        private float _beoDialoutUserInactivityTimeoutSeconds;
        private IVacsTake _beoMonitoringTone;
        private float _beoRingingTimeoutSeconds;
        private IAnnouncementClass _beoLiveAnncClass;
        private IVacsTake _beoLiveDialoutChime;
        private IAnnouncementClass _beoDelayedAnncClass;
        private IVacsTake _beoDelayedDialoutChime;
        private byte? _beoDelayedPlayCount;
        private int? _beoDelayedRepeatInterval;

        /// <summary>
        /// The parent system is kept for the object's whole life. Every property below dereferences
        /// it without a null check, so a null argument would fail on the first property access
        /// rather than here.
        /// </summary>
        public DialoutViewModel(IVacs parentSystem)
        {
            this.ParentSystem = parentSystem;
        }

        [Hidden]
        public IVacs ParentSystem { get; }

        /// <summary>
        /// The declared range is 5 to 120 seconds. The 60-second fallback used by the getter lies
        /// inside it, so a missing interface still reports a value within range.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RingingTimeoutSeconds")]
        [SmallField]
        [Range(5, 120)]
        public float DialoutRingingTimeoutSeconds
        {
            get
            {
                // With no local telephone interface the getter reports 60, but no object holds
                // that value; a later set is dropped by the null check in the setter.
                return this.ParentSystem.LocalTelephoneInterface?.DialoutRingingTimeoutSeconds ?? 60F;
            }

            set
            {
                // When the interface is absent the write is ignored and no PropertyChanged is
                // raised, so listeners get no notification and the getter keeps returning the
                // fallback.
                if (this.ParentSystem.LocalTelephoneInterface != null)
                {
                    this.ParentSystem.LocalTelephoneInterface.DialoutRingingTimeoutSeconds = value;
                    this.RaisePropertyChanged(() => this.DialoutRingingTimeoutSeconds);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DialoutUserInactivityTimeoutSeconds")]
        [SmallField]
        [Range(2, 30)]
        public float DialoutUserInactivityTimeoutSeconds
        {
            get
            {
                // Same pattern as the ringing timeout: the fallback is 5 seconds, inside the
                // declared 2 to 30 range.
                return this.ParentSystem.LocalTelephoneInterface?.DialoutUserInactivityTimeoutSeconds ?? 5F;
            }

            set
            {
                if (this.ParentSystem.LocalTelephoneInterface != null)
                {
                    this.ParentSystem.LocalTelephoneInterface.DialoutUserInactivityTimeoutSeconds = value;
                    this.RaisePropertyChanged(() => this.DialoutUserInactivityTimeoutSeconds);
                }
            }
        }

        [Hidden]
        public override string DisplayString => "Dialout";

        /// <summary>
        /// These are lookup sources named by the ItemLookupField attributes below. The chime,
        /// monitoring tone and dialout tone fields all draw their choices from Chimes, and every
        /// announcement class field draws from AnnouncementClasses.
        /// </summary>
        [Hidden]
        public IEnumerable<IVacsTake> Chimes => this.ParentSystem.Chimes;

        [Hidden]
        public IEnumerable<IVacsTake> Prompts => this.ParentSystem.TelephonePrompts;

        [Hidden]
        public IEnumerable<IAnnouncementClass> AnnouncementClasses => this.ParentSystem.AnnouncementClasses;


        /// <summary>
        /// Yields nothing, so this view model reports no child view models to the base class.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        public override void BeginEdit()
        {
            // A second BeginEdit while IsEditing is already true leaves the first snapshot
            // untouched, so CancelEdit still returns to the state before the first call.
            if (!this.IsEditing)
            {
                // These values are what CancelEdit puts back. A property added to the snapshot
                // also needs a matching line in CancelEdit.
                this._beoDialoutChime = this.IntercomDialoutChime;
                this._beoMonitoringTone = this.IntercomDialoutMonitoringTone;
                this._beoDialoutTone = this.IntercomDialoutTone;
                this._beoAnncClass = this.IntercomAnnouncementClass;
                this._beoRingingTimeoutSeconds = this.DialoutRingingTimeoutSeconds;
                this._beoDialoutUserInactivityTimeoutSeconds = this.DialoutUserInactivityTimeoutSeconds;
                this._beoLiveAnncClass = this.LiveAnnouncementClass;
                this._beoLiveDialoutChime = this.LiveDialoutChime;
                this._beoDelayedAnncClass = this.DelayedAnnouncementClass;
                this._beoDelayedDialoutChime = this.DelayedDialoutChime;
                this._beoDelayedPlayCount = this.DelayedPlayCount;
                this._beoDelayedRepeatInterval = this.DelayedRepeatInterval;
            }

            // base.BeginEdit runs after the snapshot and on every call, whatever IsEditing was.
            base.BeginEdit();
        }

        /// <summary>
        /// Restores go through the public setters, so each one raises its change notification
        /// again. A setting whose target object is missing at cancel time is silently skipped.
        /// </summary>
        public override void CancelEdit()
        {
            if (this.IsEditing)
            {
                // Values are written back in the same order they were captured; none of the
                // setters reads another property, so the order has no effect on the result.
                this.IntercomDialoutChime = this._beoDialoutChime;
                this.IntercomDialoutMonitoringTone = this._beoMonitoringTone;
                this.IntercomDialoutTone = this._beoDialoutTone;
                this.IntercomAnnouncementClass = this._beoAnncClass;
                // Example: with no telephone interface, BeginEdit stored the 60F fallback, and
                // this line then writes nothing because the setter's null check drops it.
                this.DialoutRingingTimeoutSeconds = this._beoRingingTimeoutSeconds;
                this.DialoutUserInactivityTimeoutSeconds = this._beoDialoutUserInactivityTimeoutSeconds;
                this.LiveAnnouncementClass = this._beoLiveAnncClass;
                this.LiveDialoutChime = this._beoLiveDialoutChime;
                this.DelayedAnnouncementClass = this._beoDelayedAnncClass;
                this.DelayedDialoutChime = this._beoDelayedDialoutChime;
                // Nullable values are restored as they were, so a null play count or interval
                // captured at BeginEdit is written back as null.
                this.DelayedPlayCount = this._beoDelayedPlayCount;
                this.DelayedRepeatInterval = this._beoDelayedRepeatInterval;
            }

            base.CancelEdit();
        }

        #region Intercom Action

        /// <summary>
        /// The getter returns null whenever the intercom action is missing, so Required treats the
        /// field as empty in that case too, not only when no class was chosen.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "AnnouncementClass", Description = "DialOutAnncClassDescription")]
        [ItemLookupField("AnnouncementClasses", "DisplayString")]
        [MediumField]
        [Required]
        [GroupDisplay(Name = "Intercom Action")]
        public IAnnouncementClass IntercomAnnouncementClass
        {
            get
            {
                return this.ParentSystem.DialOutIntercomAction?.AnncClass;
            }

            set
            {
                // Unlike the chime setter, this checks only the action, because the announcement
                // class sits directly on it.
                if (this.ParentSystem.DialOutIntercomAction != null)
                {
                    this.ParentSystem.DialOutIntercomAction.AnncClass = value;
                    this.RaisePropertyChanged(() => this.IntercomAnnouncementClass);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Chime", Description = "DialOutChimeDescription")]
        [ItemLookupField("Chimes", "DisplayString")]
        [MediumField]
        [GroupDisplay(Name = "Intercom Action")]
        public IVacsTake IntercomDialoutChime
        {
            get
            {
                // Reads through two optional links; a missing action and a missing chime slot both
                // give null, and the caller cannot tell which one it was.
                return this.ParentSystem.DialOutIntercomAction?.ChimeSlot?.SelectedItem;
            }

            set
            {
                if (this.ParentSystem.DialOutIntercomAction?.ChimeSlot != null)
                {
                    // Both the action and its chime slot are checked before writing.
                    this.ParentSystem.DialOutIntercomAction.ChimeSlot.SelectedItem = value;
                    this.RaisePropertyChanged(() => this.IntercomDialoutChime);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MonitoringTone", Description = "DialOutMonitorToneDescription")]
        [ItemLookupField("Chimes", "DisplayString")]
        [MediumField]
        [GroupDisplay(Name = "Intercom Action")]
        public IVacsTake IntercomDialoutMonitoringTone
        {
            get
            {
                // The monitoring tone is stored as the action's Tone, separate from DialoutTone
                // below, though both are picked from the Chimes list.
                return this.ParentSystem.DialOutIntercomAction?.Tone;
            }

            set
            {
                if (this.ParentSystem.DialOutIntercomAction != null)
                {
                    this.ParentSystem.DialOutIntercomAction.Tone = value;
                    this.RaisePropertyChanged(() => this.IntercomDialoutMonitoringTone);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DialoutTone", Description = "DialOutToneDescription")]
        [ItemLookupField("Chimes", "DisplayString")]
        [MediumField]
        [GroupDisplay(Name = "Intercom Action")]
        public IVacsTake IntercomDialoutTone
        {
            get
            {
                return this.ParentSystem.DialOutIntercomAction?.DialoutTone;
            }

            set
            {
                if (this.ParentSystem.DialOutIntercomAction != null)
                {
                    this.ParentSystem.DialOutIntercomAction.DialoutTone = value;
                    this.RaisePropertyChanged(() => this.IntercomDialoutTone);
                }
            }
        }
        #endregion

        #region Live Action

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AnnouncementClass", Description = "DialOutAnncClassDescription")]
        [ItemLookupField("AnnouncementClasses", "DisplayString")]
        [MediumField]
        [Required]
        [GroupDisplay(Name = "Live Action")]
        public IAnnouncementClass LiveAnnouncementClass
        {
            get
            {
                // The live action block mirrors the intercom block but has no tone settings, only
                // an announcement class and a chime.
                return this.ParentSystem.DialOutLiveAction?.AnncClass;
            }

            set
            {
                if (this.ParentSystem.DialOutLiveAction != null)
                {
                    this.ParentSystem.DialOutLiveAction.AnncClass = value;
                    this.RaisePropertyChanged(() => this.LiveAnnouncementClass);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Chime", Description = "DialOutChimeDescription")]
        [ItemLookupField("Chimes", "DisplayString")]
        [MediumField]
        [GroupDisplay(Name = "Live Action")]
        public IVacsTake LiveDialoutChime
        {
            get
            {
                // Same two-level null check as the intercom chime: a live action without a chime
                // slot makes this read null and drops writes.
                return this.ParentSystem.DialOutLiveAction?.ChimeSlot?.SelectedItem;
            }

            set
            {
                if (this.ParentSystem.DialOutLiveAction?.ChimeSlot != null)
                {
                    this.ParentSystem.DialOutLiveAction.ChimeSlot.SelectedItem = value;
                    this.RaisePropertyChanged(() => this.LiveDialoutChime);
                }
            }
        }
        #endregion

        #region Delayed Action

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AnnouncementClass", Description = "DialOutAnncClassDescription")]
        [ItemLookupField("AnnouncementClasses", "DisplayString")]
        [MediumField]
        [Required]
        [GroupDisplay(Name = "Delayed Action")]
        public IAnnouncementClass DelayedAnnouncementClass
        {
            get
            {
                // The delayed action adds a play count and a repeat interval to the announcement
                // class and chime.
                return this.ParentSystem.DialOutDelayedAction?.AnncClass;
            }

            set
            {
                if (this.ParentSystem.DialOutDelayedAction != null)
                {
                    this.ParentSystem.DialOutDelayedAction.AnncClass = value;
                    this.RaisePropertyChanged(() => this.DelayedAnnouncementClass);
                }
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Chime", Description = "DialOutChimeDescription")]
        [ItemLookupField("Chimes", "DisplayString")]
        [MediumField]
        [GroupDisplay(Name = "Delayed Action")]
        public IVacsTake DelayedDialoutChime
        {
            get
            {
                return this.ParentSystem.DialOutDelayedAction?.ChimeSlot?.SelectedItem;
            }

            set
            {
                if (this.ParentSystem.DialOutDelayedAction?.ChimeSlot != null)
                {
                    this.ParentSystem.DialOutDelayedAction.ChimeSlot.SelectedItem = value;
                    this.RaisePropertyChanged(() => this.DelayedDialoutChime);
                }
            }
        }

        /// <summary>
        /// The byte? type caps the count at 0 to 255. No Range attribute narrows it further, and
        /// null is passed straight to the action.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "PlayCount", Description = "ttPlayCount")]
        [SmallField]
        [GroupDisplay(Name = "Delayed Action")]
        public byte? DelayedPlayCount
        {
            get
            {
                return this.ParentSystem.DialOutDelayedAction?.PlayCount;
            }

            set
            {
                if (this.ParentSystem.DialOutDelayedAction != null)
                {
                    this.ParentSystem.DialOutDelayedAction.PlayCount = value;
                    this.RaisePropertyChanged(() => this.DelayedPlayCount);
                }
            }
        }

        /// <summary>
        /// No Range attribute applies here, so any int, or null, is written to the delayed action
        /// unchanged.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RepeatInterval", Description = "ttRepeatInterval")]
        [SmallField]
        [GroupDisplay(Name = "Delayed Action")]
        public int? DelayedRepeatInterval
        {
            get
            {
                return this.ParentSystem.DialOutDelayedAction?.RepeatInterval;
            }

            set
            {
                if (this.ParentSystem.DialOutDelayedAction != null)
                {
                    // As with every setter here, the notification follows the write, so a listener
                    // that reads the property back sees the new value.
                    this.ParentSystem.DialOutDelayedAction.RepeatInterval = value;
                    this.RaisePropertyChanged(() => this.DelayedRepeatInterval);
                }
            }
        }
        #endregion
    }
}
