/*
 * View model for one weekday's day and night start times, with an enabled flag. It starts at 06:00
 * and 18:00 and takes values either from constructor arguments or from a model entry through
 * ParseModel. ApplyToModel writes the values back to the model. BeginEdit snapshots the current
 * values and CancelEdit restores them through the property setters. Each setter also raises
 * notifications for the values derived from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Holds only value-type settings, so it owns no child view models.
    /// </summary>
    public class DayNightEntry : Evvofen.GUI.Tools.EvvofenViewModelBase
    {
        #region Fields
        /// <summary>
        /// Shallow copy taken by BeginEdit, read by CancelEdit and cleared by CancelEdit and
        /// EndEdit.
        /// </summary>
        private DayNightEntry beforeEdit;
        private bool enabled;
        private TimeSpan dayStart = TimeSpan.FromHours(6d);
        private TimeSpan nightStart = TimeSpan.FromHours(18d);
        #endregion

        /// <summary>
        /// Yields an empty sequence, so the base class sees no owned objects.
        /// </summary>
        protected override IEnumerable<Evvofen.GUI.Interfaces.IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        #region Constructors

        /// <summary>
        /// A null before or after keeps the 06:00 or 18:00 default. Values go through the setters,
        /// so notifications fire during construction.
        /// </summary>
        public DayNightEntry(DayOfWeek weekday, TimeSpan? before, TimeSpan? after, bool enabled)
        {
            WeekDay = weekday;
            if (before.HasValue)
                DayStart = before.Value;
            if (after.HasValue)
                NightStart = after.Value;
            Enabled = enabled;
        }

        public DayNightEntry()
        {
        }

        #endregion

        #region Properties

        public override string DisplayString
        {
            // For example, Monday with the defaults gives "Monday: 06:00:00-18:00:00".
            get { return $"{WeekDay}: {DayStart}-{NightStart}"; }
        }

        /// <summary>
        /// Set only by the constructor, CancelEdit and ParseModel.
        /// </summary>
        public DayOfWeek WeekDay { get; private set; }

        /// <summary>
        /// Gets or sets the day start.
        /// </summary>
        public TimeSpan DayStart
        {
            get { return dayStart; }
            set
            {
                dayStart = value;
                // DayStartTime and DisplayString are computed from dayStart, so they are notified
                // along with it.
                RaisePropertyChanged(() => DayStart);
                RaisePropertyChanged(() => DayStartTime);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        /// <summary>
        /// Gets or sets the day start time.
        /// </summary>
        public DateTime DayStartTime
        {
            // Puts the stored offset on today's date. Reading 06:00 gives today at 06:00, and the
            // date part changes from day to day.
            get { return DateTime.Today + DayStart; }
            // Keeps only the time of day and drops the date, so any date with 18:30 stores 18:30.
            set { DayStart = value.TimeOfDay; }
        }

        /// <summary>
        /// Gets or sets the night start.
        /// </summary>
        public TimeSpan NightStart
        {
            get { return nightStart; }
            set
            {
                nightStart = value;
                RaisePropertyChanged(() => NightStart);
                RaisePropertyChanged(() => NightStartTime);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        /// <summary>
        /// Gets or sets the night start time.
        /// </summary>
        public DateTime NightStartTime
        {
            get { return DateTime.Today + NightStart; }
            set { NightStart = value.TimeOfDay; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                RaisePropertyChanged(() => Enabled);
                // Also notifies both DateTime views, although their values do not depend on
                // enabled.
                RaisePropertyChanged(() => DayStartTime);
                RaisePropertyChanged(() => NightStartTime);
            }
        }

        #endregion

        #region Functions


        public override void BeginEdit()
        {
            base.BeginEdit();
            // MemberwiseClone copies all the value-type fields, which holds the whole editable
            // state.
            beforeEdit = this.MemberwiseClone() as DayNightEntry;
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            // Restoring through the property setters raises change notifications, so bound
            // controls show the reverted values. CancelEdit without a prior BeginEdit leaves beforeEdit
            // null and throws.
            WeekDay = beforeEdit.WeekDay;
            DayStart = beforeEdit.DayStart;
            NightStart = beforeEdit.NightStart;
            Enabled = beforeEdit.Enabled;
            // Clearing the snapshot makes a second CancelEdit throw, just as one without BeginEdit
            // does.
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }

        public void ParseModel(Evvofen.ObvoRa.Model.DayNightEntry model)
        {
            // Assigns through the setters, so bound listeners see each copied value.
            DayStart = model.DayStart;
            Enabled = model.Enabled;
            NightStart = model.NightStart;
            WeekDay = model.WeekDay;
        }

        public void ApplyToModel(Evvofen.ObvoRa.Model.DayNightEntry model)
        {
            // Writes every editable value, WeekDay included, onto the model.
            model.DayStart = DayStart;
            model.Enabled = Enabled;
            model.NightStart = NightStart;
            model.WeekDay = WeekDay;
        }

        #endregion
    }
}
