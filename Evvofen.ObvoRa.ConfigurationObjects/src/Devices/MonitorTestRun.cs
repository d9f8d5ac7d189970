/*
 * Holds the editable settings of one monitor test run (name, sequence number, test frequency and
 * level, schedule window, interval, set of weekdays and per-zone sub-entries) as change-notifying
 * properties for the GUI. Many getters look at Parent.Owner's device type or IsDnaAmp flag and
 * then either return fixed values or default and clamp the stored field. When they correct a
 * stored field, they write the result back without raising a notification. ParseModel loads the
 * object from a model MonitorTestRun, ApplyToModel writes the effective values back, and MergeFrom
 * copies settings and sub-entries from another run. The seven weekday flags are views over the
 * DaysOfWeek digit string, and that string's setter notifies all of them.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using System;
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using GUI.Interfaces;
    using GUI.Tools;
    using Model.Devices;
    using System.Linq;
    using Evvofen.ObvoRa.Model;
    using System.ComponentModel.DataAnnotations;
    using System.Collections.ObjectModel;
    using Evvofen.ObvoRa.Types;

    /// <summary>
    /// View model for a single run of a monitor test; implementing IModelParser lets it be filled
    /// from, and written back to, the model type of the same name.
    /// </summary>
    public class MonitorTestRun : EvvofenViewModelBase, IMonitorTestRun, IModelParser<Evvofen.ObvoRa.Model.Devices.MonitorTestRun>
    {
        /// <summary>
        /// Sequence numbers that pick the audible and inaudible cases in Frequency for the
        /// fixed-value amplifier group: sequence 2 yields 1000 and sequence 1 yields 20000 there.
        /// </summary>
        internal const byte DnaMonTestSequenceAudible = 2;

        internal const byte DnaMonTestSequenceInaudible = 1;

        private TimeSpan? _endTime;

        private TimeSpan? _startTime;

        private string _daysOfWeek = string.Empty;

        private uint? _frequency;

        private string _name = string.Empty;

        private int? _testLevel;

        private bool _show;

        private uint _interval;

        private bool _scheduleEnabled;

        private byte _sequence;

        /// <summary>
        /// Starts as an empty ObservableCollection, so a new run always has a non-null SubEntries;
        /// the setter likewise turns null into an empty collection.
        /// </summary>
        private IList<IMonitorTestSubEntry> _subEntries = new ObservableCollection<IMonitorTestSubEntry>();

        /// <summary>
        /// Chains to the parent-only constructor, so the schedule defaults are in place before the
        /// name and sequence are assigned.
        /// </summary>
        public MonitorTestRun(IMonitorTest parent, string name, byte sequence)
            : this(parent)
        {
            Name = name;
            Sequence = sequence;
        }

        /// <summary>
        /// Defaults to a visible run with scheduling off, a window from 00:00 to 23:59 and all
        /// seven day digits. Each assignment goes through a setter and so raises its change
        /// notification.
        /// </summary>
        public MonitorTestRun(IMonitorTest parent)
        {
            Show = true;
            Parent = parent;
            ScheduleEnabled = false;
            StartTime = TimeSpan.FromMinutes(0);
            EndTime = TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59);
            DaysOfWeek = "1234567";
        }

        /// <summary>
        /// Yields nothing, so the base class treats this run as owning no child view models, and
        /// the sub-entries are not reported through this path.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Returns Name when it has visible text; otherwise it builds a label from the parent, e.g.
        /// parent "Test A" with sequence 2 gives "Test A Sequence 2". That fallback needs Parent to
        /// be non-null.
        /// </summary>
        public override string DisplayString
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    return this.Name;
                }

                return string.Format("{0} Sequence {1}", Parent.DisplayString, this.Sequence);
            }
        }

        public IMonitorTest Parent { get; private set; }

        public bool Show
        {
            get
            {
                return _show;
            }
            set
            {
                if (_show == value)
                {
                    return;
                }

                _show = value;
                RaisePropertyChanged(() => Show);
            }
        }

        public byte Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                if (_sequence == value)
                {
                    return;
                }

                _sequence = value;
                RaisePropertyChanged(() => Sequence);
            }
        }

        /// <summary>
        /// True only when an owner exists and is a DNA amp; the Frequency getter does not consult
        /// this flag.
        /// </summary>
        public bool FrequencyAdjustible
        {
            get
            {
                return Parent?.Owner != null && Parent.Owner.IsDnaAmp;
            }
        }

        /// <summary>
        /// The branches are tested in order, so an owner that matches the first type list never
        /// reaches the BosDnaAmp, DnaInputModule or IsDnaAmp branches below. An owner matching none
        /// of them gets the stored value unchanged.
        /// </summary>
        public uint? Frequency
        {
            get
            {
                if (Parent?.Owner?.IsTitanPowerAmpUnit == true ||
                    Parent?.Owner?.Type == DeviceTypes.TransLora600N ||
                    Parent?.Owner?.Type == DeviceTypes.PowerAmplifierUnit ||
                    Parent?.Owner?.Type == DeviceTypes.CtsuAmplifier600NUnit ||
                    Parent?.Owner?.Type == DeviceTypes.RoDnaAmp ||
                    Parent?.Owner?.Type == DeviceTypes.FiberAudioAmplifier ||
                    Parent?.Owner?.Type == DeviceTypes.TitanAmCxx)
                {
                    // For these owners sequences 1 to 3 map to fixed values and ignore the stored
                    // field, so a set value only shows for other sequences. Sequence 3 returns
                    // 400.
                    switch (Sequence)
                    {
                        case DnaMonTestSequenceAudible:
                            return 1000;
                        case DnaMonTestSequenceInaudible:
                            return 20000;
                        case 3:
                            return 400;
                        default:
                            return _frequency;
                    }
                }

                // Sequence 1 defaults to 20000 and is held within 14000 to 20000; sequence 2
                // defaults to 1000 and is held within 20 to 10000; other sequences pass through.
                // For example, a stored 25000 at sequence 2 is rewritten to 10000 and returned.
                if(Parent?.Owner?.Type == DeviceTypes.BosDnaAmp)
                {
                    if(Sequence == 1)
                    {
                        if (_frequency == null) _frequency = 20000;
                        if (_frequency < 14000) _frequency = 14000;
                        if (_frequency > 20000) _frequency = 20000;
                    } 
                    else if (Sequence == 2)
                    {
                        if (_frequency == null) _frequency = 1000;
                        if (_frequency < 20) _frequency = 20;
                        if (_frequency > 10000) _frequency = 10000;
                    }
                    return _frequency;
                }

                // Every sequence here defaults to 400 and is held within 20 to 20000, e.g. a
                // stored 5 reads back as 20. The null check runs first because lifted comparisons
                // against null are false.
                if (Parent?.Owner?.Type == DeviceTypes.DnaInputModule)
                {
                    if (_frequency == null) _frequency = 400;
                    if (_frequency > 20000) _frequency = 20000;
                    if (_frequency < 20) _frequency = 20;
                    return _frequency;
                }

                // For any other DNA amp, sequence 1 follows the same 14000 to 20000 rule. Sequence
                // 2 defaults to 400 and has only the 20000 upper bound. Any other sequence keeps
                // the stored value.
                if (Parent?.Owner?.IsDnaAmp == true)
                {
                    switch (Sequence)
                    {
                        case 1: //Inaudible
                            if (_frequency == null) _frequency = 20000;
                            if (_frequency < 14000) _frequency = 14000;
                            if (_frequency > 20000) _frequency = 20000;
                        break;
                        case 2: //Audible
                            if (_frequency == null) _frequency = 400;
                            if (_frequency > 20000) _frequency = 20000;
                        break;
                    }
                }
                return _frequency;
            }

            // Stores the raw value only; defaulting and clamping happen on the next read, so
            // setting 30000 on a DnaInputModule reads back as 20000.
            set
            {
                if (_frequency == value)
                {
                    return;
                }

                _frequency = value;
                RaisePropertyChanged(() => Frequency);
            }
        }

        /// <summary>
        /// For DNA amps and the listed amplifier types, a null level becomes -20 and is stored.
        /// Without an owner, or for other types, the stored value is returned and may be null.
        /// </summary>
        public int? TestLevel
        {
            get
            {
                if (Parent?.Owner != null)
                {
                    if (Parent.Owner.IsDnaAmp)
                    {
                        return _testLevel ?? (_testLevel = -20);
                    }

                    if (Parent.Owner.IsTitanPowerAmpUnit
                        || Parent.Owner.Type == DeviceTypes.PowerAmplifierUnit
                        || Parent.Owner.Type == DeviceTypes.RoDnaAmp
                        || Parent.Owner.Type == DeviceTypes.TitanAmCxx
                        || Parent.Owner.Type == DeviceTypes.TransLora600N
                        || Parent.Owner.Type == DeviceTypes.CtsuAmplifier600NUnit
                        || Parent.Owner.Type == DeviceTypes.FiberAudioAmplifier
                        || Parent.Owner.Type == DeviceTypes.BosDnaAmp
                        || Parent.Owner.Type == DeviceTypes.DnaTestSignalInjectionAdapter)
                    {
                        return _testLevel ?? (_testLevel = -20);
                    }
                }

                return _testLevel;
            }

            // Has no equality guard, so every assignment raises a notification, even when the
            // level is unchanged.
            set
            {
                this._testLevel = value;
                RaisePropertyChanged(() => this.TestLevel);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// DNA amps and BosDnaAmp allow a schedule only on sequence 1; every other owner, and a run
        /// with no owner, allows it on any sequence. ScheduleEnabled does not check this flag.
        /// </summary>
        public bool CanHaveSchedule
        {
            get
            {
                if (Parent?.Owner != null && Parent.Owner.IsDnaAmp)
                {
                    return Sequence == 1;
                }

                if (Parent?.Owner?.Type == DeviceTypes.BosDnaAmp)
                {
                    return Sequence == 1;
                }

                return true;
            }
        }
        
        /// <summary>
        /// Follows ScheduleEnabled; the ScheduleEnabled setter raises its notification.
        /// </summary>
        public bool ShowInterval
        {
            get { return ScheduleEnabled; }
        }

        /// <summary>
        /// Hidden for DNA amps because DaysOfWeek returns a fixed value for them. Unlike the other
        /// getters, this one reads Parent.Owner directly, so Parent and Owner must be non-null.
        /// </summary>
        public bool ShowDaysOfWeek
        {
            get { return ScheduleEnabled && !Parent.Owner.IsDnaAmp; }
        }

        /// <summary>
        /// Hidden for DNA amps because StartTime and EndTime return a fixed full-day window for
        /// them; it also requires Parent and Owner to be non-null.
        /// </summary>
        public bool ShowStartEndTime
        {
            get { return ScheduleEnabled && !Parent.Owner.IsDnaAmp; }
        }

        public bool ScheduleEnabled
        {
            get
            {
                // On a DNA amp, sequence 2 never reports a schedule, whatever is stored.
                if (Parent?.Owner != null && Parent.Owner.IsDnaAmp)
                {
                    if (Sequence == 2)
                    {
                        return false;
                    }
                }
                return _scheduleEnabled;
            }
            set
            {
                // Compares against the raw field, not the getter, so a stored flag still changes
                // while the getter forces false.
                if (_scheduleEnabled == value)
                {
                    return;
                }

                // The three Show flags derive from this value, so each gets its own notification
                // to keep bound controls in step.
                _scheduleEnabled = value;
                RaisePropertyChanged(() => ScheduleEnabled);
                RaisePropertyChanged(() => ShowInterval);
                RaisePropertyChanged(() => ShowDaysOfWeek);
                RaisePropertyChanged(() => ShowStartEndTime);
            }
        }

        /// <summary>
        /// The getter formats the nullable time; a null time gives an empty string. The setter
        /// parses the text as a DateTime and keeps only its time of day, e.g. "14:30" becomes
        /// 14:30:00. Text that fails to parse is dropped without any change.
        /// </summary>
        public string StartTimeString
        {
            get
            {
                return this.StartTime.ToString();
            }
            set
            {
                DateTime result;
                if (DateTime.TryParse(value, out result))
                {
                    this.StartTime = result.TimeOfDay;
                }
            }
        }

        /// <summary>
        /// A stored value above 23:59 is rewritten to 23:59, and a negative one to zero; null stays
        /// null because both comparisons are false. DNA amps always see 00:00, whatever is stored.
        /// </summary>
        public TimeSpan? StartTime
        {
            get
            {
                if (_startTime > TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59))
                {
                    _startTime = new TimeSpan(23, 59, 0);
                }
                if (_startTime < TimeSpan.FromHours(0))
                {
                    _startTime = new TimeSpan(0, 0, 0);
                }
                if (Parent?.Owner != null && Parent.Owner.IsDnaAmp)
                    return new TimeSpan(0, 0, 0);
                return this._startTime;
            }
            set
            {
                if (this._startTime == value)
                {
                    return;
                }

                // StartTimeString derives from this value, so both notifications are raised.
                this._startTime = value;
                this.RaisePropertyChanged(() => this.StartTime);
                this.RaisePropertyChanged(() => this.StartTimeString);
            }
        }

        /// <summary>
        /// Works like StartTimeString, but for the end of the window.
        /// </summary>
        public string EndTimeString
        {
            get
            {
                return this.EndTime.ToString();
            }
            set
            {
                DateTime result;
                if (DateTime.TryParse(value, out result))
                {
                    this.EndTime = result.TimeOfDay;
                }
            }
        }

        /// <summary>
        /// Applies the same clamping as StartTime, e.g. a stored 1.00:00 becomes 23:59. DNA amps
        /// always see 23:59, so their window covers the whole day.
        /// </summary>
        public TimeSpan? EndTime
        {
            get 
            {
                if (_endTime > TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59))
                {
                    _endTime = new TimeSpan(23, 59, 0);
                }
                if (_endTime < TimeSpan.FromHours(0))
                {
                    _endTime = new TimeSpan(0, 0, 0);
                }
                if (Parent?.Owner != null && Parent.Owner.IsDnaAmp)
                    return new TimeSpan(23, 59, 0);
                return this._endTime;
            }
            set
            {
                if (this._endTime == value)
                {
                    return;
                }

                this._endTime = value;
                this.RaisePropertyChanged(() => this.EndTime);
                this.RaisePropertyChanged(() => this.EndTimeString);
            }
        }

        public uint Interval 
        {
            // Zero counts as unset: for any owner, or no owner, a zero interval is replaced by 5
            // and stored. Setting 0 therefore reads back as 5.
            get 
            {
                if (Parent?.Owner != null && Parent.Owner.IsDnaAmp)
                {
                    return _interval != 0 ? _interval : _interval = 5;
                }
                return _interval != 0 ? _interval : _interval = 5;
            }
            set
            {
                if (_interval == value)
                {
                    return;
                }

                _interval = value;
                RaisePropertyChanged(() => Interval);
            }
        }

        /// <summary>
        /// One digit per enabled day, 1 for Sunday through 7 for Saturday, with no fixed order. DNA
        /// amps always get all seven.
        /// </summary>
        public string DaysOfWeek 
        {
            get
            {
                if (Parent?.Owner != null && Parent.Owner.IsDnaAmp)
                    return "1234567";
                return _daysOfWeek;
            }
            internal set 
            {
                if (_daysOfWeek == value)
                {
                    return;
                }

                // The seven day flags are computed from this string, so each one is notified as
                // well.
                _daysOfWeek = value;
                RaisePropertyChanged(() => DaysOfWeek);
                RaisePropertyChanged(() => Sunday);
                RaisePropertyChanged(() => Monday);
                RaisePropertyChanged(() => Tuesday);
                RaisePropertyChanged(() => Wednesday);
                RaisePropertyChanged(() => Thursday);
                RaisePropertyChanged(() => Friday);
                RaisePropertyChanged(() => Saturday);
            }
        }

        /// <summary>
        /// The setter appends the digit when it is missing and removes every copy otherwise, so the
        /// order is not kept: "2345" plus Sunday gives "23451". It starts from the getter's value,
        /// so for DNA amps it works on "1234567".
        /// </summary>
        public bool Sunday
        {
            get
            {
                return DaysOfWeek.Contains('1');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('1'))
                    {
                        DaysOfWeek += "1";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("1", string.Empty);
                }
            }
        }

        public bool Monday
        {
            get
            {
                return DaysOfWeek.Contains('2');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('2'))
                    {
                        DaysOfWeek += "2";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("2", string.Empty);
                }
            }
        }

        public bool Tuesday
        {
            get
            {
                return DaysOfWeek.Contains('3');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('3'))
                    {
                        DaysOfWeek += "3";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("3", string.Empty);
                }
            }
        }

        public bool Wednesday
        {
            get
            {
                return DaysOfWeek.Contains('4');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('4'))
                    {
                        DaysOfWeek += "4";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("4", string.Empty);
                }
            }
        }

        public bool Thursday
        {
            get
            {
                return DaysOfWeek.Contains('5');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('5'))
                    {
                        DaysOfWeek += "5";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("5", string.Empty);
                }
            }
        }

        public bool Friday
        {
            get
            {
                return DaysOfWeek.Contains('6');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('6'))
                    {
                        DaysOfWeek += "6";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("6", string.Empty);
                }
            }
        }

        /// <summary>
        /// Works the same way as Sunday, using digit 7.
        /// </summary>
        public bool Saturday
        {
            get
            {
                return DaysOfWeek.Contains('7');
            }
            set
            {
                if (value)
                {
                    if (!DaysOfWeek.Contains('7'))
                    {
                        DaysOfWeek += "7";
                    }
                }
                else
                {
                    DaysOfWeek = DaysOfWeek.Replace("7", string.Empty);
                }
            }
        }

        public IList<IMonitorTestSubEntry> SubEntries 
        { 
            get
            {
                return _subEntries;
            }
            // Only reference equality is checked. Any other list is copied into a new
            // ObservableCollection, so later changes to the caller's list are not seen here.
            set
            {
                if (_subEntries == value)
                {
                    return;
                }

                _subEntries = value != null ? new ObservableCollection<IMonitorTestSubEntry>(value) : new ObservableCollection<IMonitorTestSubEntry>();
                RaisePropertyChanged(() => SubEntries);
            }
        }

        /// <summary>
        /// Name and Sequence are not copied. Sub-entries in this run with no counterpart in run are
        /// kept, so the merge only adds or updates.
        /// </summary>
        public void MergeFrom(IMonitorTestRun run)
        {
            if (SubEntries == null) SubEntries = new List<IMonitorTestSubEntry>();

            // Each value is read through run's getters, so the owner-adjusted results for run are
            // copied, e.g. its fixed frequency or its default interval of 5. This run's own
            // getters then apply their rules again on read.
            DaysOfWeek = run.DaysOfWeek;
            ScheduleEnabled = run.ScheduleEnabled;
            Interval = run.Interval;
            EndTime = run.EndTime;
            StartTime = run.StartTime;
            Frequency = run.Frequency;
            TestLevel = run.TestLevel;

            foreach (var entry in run.SubEntries)
            {
                // An existing entry matches only when the zone, run sequence, point name and point
                // id are all equal; otherwise a new entry is created.
                var sub = SubEntries.FirstOrDefault(e => e.ZoneId == entry.ZoneId
                          && e.Run.Sequence == entry.Run.Sequence
                          && e.PointName == entry.PointName
                          && e.PointId == entry.PointId);
                if (sub != null)
                {
                    sub.MergeFrom(entry);
                }
                else
                {
                    // Built with this run as owner and the entry's zone and point name, then
                    // merged from the entry before being appended.
                    sub = new MonitorTestSubEntry(this, entry.ZoneId, entry.PointName);
                    sub.MergeFrom(entry);
                    SubEntries.Add(sub);
                }
            }
        }

        /// <summary>
        /// Writes the effective getter values, not the raw fields, so the model gets the fixed or
        /// clamped frequency, the default level and interval and the DNA amp full-day window. A
        /// null SubEntries leaves Measurements null.
        /// </summary>
        public void ApplyToModel(Model.Devices.MonitorTestRun model)
        {
            model.Frequency = this.Frequency;
            model.Sequence = this.Sequence;
            model.Name = this.Name;
            model.DaysOfWeek = this.DaysOfWeek;
            model.EndTime = this.EndTime;
            model.Interval = this.Interval;
            model.ScheduleEnabled = this.ScheduleEnabled;
            model.StartTime = this.StartTime;
            model.TestLevel = this.TestLevel;
            model.Measurements = this.SubEntries?.Select(subEntry => new Model.Devices.MonitorTestMeasurement
            {
                ZoneId = subEntry.ZoneId, 
                IsEnabled = subEntry.IsEnabled,
                IsLineDriver = subEntry.IsLineDriver,
                PointId = subEntry.PointId,
                PointName = subEntry.PointName,
                SetValue = subEntry.SetValue,
                TestValue = subEntry.TestValue
            }).ToList();
        }

        /// <summary>
        /// Assigns through the setters, which store raw values. Clamping happens lazily in the
        /// getters, so assigning Frequency before Sequence does not change what is later read.
        /// </summary>
        public void ParseModel(Evvofen.ObvoRa.Model.Devices.MonitorTestRun model)
        {
            this.Frequency = model.Frequency;
            this.Sequence = model.Sequence;
            this.Name = model.Name;
            this.DaysOfWeek = model.DaysOfWeek;
            this.EndTime = model.EndTime;
            this.Interval = model.Interval;
            this.ScheduleEnabled = model.ScheduleEnabled;
            this.StartTime = model.StartTime;
            this.TestLevel = model.TestLevel;
            // Null Measurements reach the setter as null and become an empty collection; otherwise
            // the new list is copied again by the SubEntries setter.
            this.SubEntries = model.Measurements?.Select(measurement => new MonitorTestSubEntry(this, measurement.ZoneId, measurement.PointName)
                {
                    PointId = measurement.PointId,
                    SetValue = measurement.SetValue,
                    TestValue = measurement.TestValue,
                    IsEnabled = measurement.IsEnabled
                }).Cast<IMonitorTestSubEntry>().ToList();
        }
    }
}
