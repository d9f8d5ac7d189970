/*
 * Holds one editable schedule entry that runs a single action: the days, dates, time window and
 * repeat interval for one of five schedule modes. It copies values to and from a persisted model
 * object through ParseModel and ApplyToModel, and keeps an IEditableObject snapshot so an edit can
 * be rolled back. The action itself is not stored here; only its ID is kept, and the action is
 * looked up in, and registered with, the parent system's shared action list. Several getters fill
 * in defaults the first time they are read, so reading a property can change the stored state.
 * ScheduleDescription builds readable text from all of these values and is re-announced whenever
 * any of them changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Model = Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	/// <summary>
	/// View model for a scheduled action; validation of the whole object is delegated to
	/// ScheduledActionValidator through this attribute.
	/// </summary>
	[CustomValidation(typeof(ScheduledActionValidator), "ValidateScheduledAction")]
	public class ScheduledAction : EvvofenViewModelBase, Interfaces.IScheduledAction, IActionOwner, IModelParser<Model.ScheduledAction>
	{
		/// <summary>
		/// Shallow copy taken by BeginEdit and read back by CancelEdit; null when no edit is open.
		/// </summary>
		private ScheduledAction _beforeEdit;

		#region Data Fields
		private string _description;
		private bool _friday;
		private int _id;
		private float? _interval;
		private bool _monday;
		private int? _monthlyDayNumber;
		private int? _monthlyWeek;
		private bool _saturday;
		private DateTime? _startDate;
		private DateTime? _startTime;
		private DateTime? _stopDate;
		private DateTime? _stopTime;
		private bool _sunday;
		private bool _thursday;
		private bool _tuesday;
		private bool _wednesday;
		private int? _actionID;
		#endregion Data Fields

		/// <summary>
		/// A scheduled action owns no child view models, so this sequence is always empty.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				yield break;
			}
		}

		private bool _enabled = true;
		private ScheduleMode _mode = new ScheduleMode();
		/// <summary>
		/// Assigning a new OnOff action through the Action setter stores its ID and adds it to the
		/// parent system's action list, so parentSystem must be set first.
		/// </summary>
		public ScheduledAction(IVacs parentSystem)
		{
			ParentSystem = parentSystem;
			Action = new VACSAction(this) {Type = ActionTypes.OnOff};
		}
		[Key]
		public int ID
		{
			get
			{
				// Zero means no ID yet, so one is taken from the parent system on first read; the
				// value is written to the field directly and raises no change notification.
				if (_id == 0)
				{
					// While NextScheduledActionID runs, a read of ID sees -1 and returns it
					// instead of requesting a second ID.
					_id = -1;	//Indicate that it's being set
					_id = ParentSystem.NextScheduledActionID();
				}
				return _id;
			}
			set
			{
				if (_id != value)
				{
					_id = value;
					RaisePropertyChanged(()=>ID);
					RaisePropertyChanged(() => DisplayString);
				}
			}
		}
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (_description != value)
				{
					_description = value;
					RaisePropertyChanged(()=>Description);
					RaisePropertyChanged(() => DisplayString);
				}
			}
		}

		public ScheduleMode Mode
		{
			get { return _mode; }
			set
			{
				if (_mode != value)
				{
					_mode = value;
					RaisePropertyChanged(()=>Mode);
					RaisePropertyChanged(()=>ScheduleDescription);
					RaisePropertyChanged(()=>MonthlyDayNumber);
					RaisePropertyChanged(()=>MonthlyWeek);
				}
			}
		}
		public bool Enabled
		{
			get { return _enabled; }
			set 
			{
				if (_enabled != value)
				{
					_enabled = value;
					RaisePropertyChanged(()=>Enabled);
				}
			}
		}

		public DateTime? StartTime
		{
			get
			{
				// A null start time reads as midnight; the getter stores that default.
				if (_startTime == null) _startTime = DateTime.MinValue;
				return _startTime;
			}
			set
			{
				if (value != _startTime)
				{
					// Only the time of day is kept, rebased onto DateTime.MinValue, so any date
					// part of the incoming value is dropped.
					_startTime = (value == null) ? (DateTime?)null : DateTime.MinValue + value.Value.TimeOfDay;
					RaisePropertyChanged(()=>StartTime);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public DateTime? StopTime
		{
			get
			{
				// A null stop time reads as 23:59 on DateTime.MinValue, so the default window
				// covers the whole day.
				if (_stopTime == null) _stopTime = DateTime.MinValue + TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59);
				return _stopTime;
			}
			set
			{
				if (_stopTime != value)
				{
					if (value == null)
					{
						_stopTime = null;
					}
					else
					{
						_stopTime = DateTime.MinValue + value.Value.TimeOfDay;
					}
					RaisePropertyChanged(()=>StopTime);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public DateTime? StartDate
		{
			get
			{
				// Reading needs ParentSystem: a missing start date defaults to January 1 of the
				// system's current year.
				if (_startDate == null) _startDate = new DateTime(ParentSystem.CurrentSystemTime.Year, 1, 1);
				return _startDate;
			}
			set
			{
				if (_startDate != value)
				{
					_startDate = value;
					// In Yearly mode the schedule covers a single day, so the stop date follows
					// the start date; ParseModel sets StopDate after StartDate, so a loaded stop
					// date still overrides this.
					if (Mode == ScheduleMode.Yearly) StopDate = _startDate;
					RaisePropertyChanged(()=>StartDate);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public DateTime? StopDate
		{
			get
			{
				// A missing stop date defaults to December 31 of the system's current year.
				if (_stopDate == null) _stopDate = new DateTime(ParentSystem.CurrentSystemTime.Year, 12, 31);
				return _stopDate;
			}
			set
			{
				if (_stopDate != value)
				{
					_stopDate = value;
					RaisePropertyChanged(() => StopDate);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public float? Interval
		{
			get
			{
				// Interval is in minutes and defaults to 5.
				if (_interval == null) _interval = 5;
				return _interval;
			}
			set
			{
				// Null assignments are ignored, so once set the interval cannot be cleared.
				if (value.HasValue && value != _interval)
				{
					_interval = value;
					if (_interval < 0)
					{
						// A negative value is read as seconds and turned into positive minutes,
						// e.g. -30 becomes 30 / 60 = 0.5.
						_interval = ((-1f) * _interval) / 60;
					}
					RaisePropertyChanged(()=>Interval);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public int? MonthlyDayNumber
		{
			get 
			{
				// A default day of 1 is supplied only in Monthly mode; in other modes the value
				// stays null unless set.
				if (Mode == ScheduleMode.Monthly)
				{
					if (!_monthlyDayNumber.HasValue) _monthlyDayNumber = 1;
				}
				return _monthlyDayNumber; 
			}
			set 
			{
				if (_monthlyDayNumber != value)
				{
					_monthlyDayNumber = value;
					// Clamped to 1..31, e.g. 40 is stored as 31.
					if (_monthlyDayNumber < 1) _monthlyDayNumber = 1;
					if (_monthlyDayNumber > 31) _monthlyDayNumber = 31;
					RaisePropertyChanged(()=>MonthlyDayNumber);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public int? MonthlyWeek
		{
			get 
			{
				// A default week of 1 is supplied only in Relative mode.
				if (Mode == ScheduleMode.Relative)
				{
					if (!_monthlyWeek.HasValue) _monthlyWeek = 1;
				}
				return _monthlyWeek; 
			}
			set 
			{
				if (_monthlyWeek != value)
				{
					_monthlyWeek = value;
					// Clamped to 1..5, the week within the month.
					if (_monthlyWeek < 1) _monthlyWeek = 1;
					if (_monthlyWeek > 5) _monthlyWeek = 5;
					RaisePropertyChanged(()=>MonthlyWeek);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Sunday
		{
			get { return _sunday; }
			set
			{
				if (_sunday != value)
				{
					_sunday = value;
					RaisePropertyChanged(()=>Sunday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Monday
		{
			get { return _monday; }
			set
			{
				if (_monday != value)
				{
					_monday = value;
					RaisePropertyChanged(()=>Monday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Tuesday
		{
			get { return _tuesday; }
			set
			{
				if (_tuesday != value)
				{
					_tuesday = value;
					RaisePropertyChanged(()=>Tuesday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Wednesday
		{
			get { return _wednesday; }
			set
			{
				if (_wednesday != value)
				{
					_wednesday = value;
					RaisePropertyChanged(()=>Wednesday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Thursday
		{
			get { return _thursday; }
			set
			{
				if (_thursday != value)
				{
					_thursday = value;
					RaisePropertyChanged(()=>Thursday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Friday
		{
			get { return _friday; }
			set
			{
				if (_friday != value)
				{
					_friday = value;
					RaisePropertyChanged(()=>Friday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}
		public bool Saturday
		{
			get { return _saturday; }
			set
			{
				if (_saturday != value)
				{
					_saturday = value;
					RaisePropertyChanged(()=>Saturday);
					RaisePropertyChanged(()=>ScheduleDescription);
				}
			}
		}

		public VACSAction Action
		{
			get
			{
				// The action is looked up by ActionID in the parent's list on every read; null if
				// no parent or no match.
				if (ParentSystem == null)
					return null;
				return ParentSystem.ActionList.FirstOrDefault(a => a.ID == ActionID);
			}
			set
			{
				// The ID is stored first, then the action is added to the parent's list only if no
				// entry there already has that ID.
				ActionID = (value != null) ? value.ID : (int?)null;
				if (value != null)
				{
					if (ParentSystem != null)
					{
						if (ParentSystem.ActionList.All(a => a.ID != ActionID))
						{
							AddAction(value);
						}
					}
				}
			}
		}

		public int? ActionID
		{
			get { return _actionID; }
			set
			{
				if (_actionID != value)
				{
					_actionID = value;
					RaisePropertyChanged(()=>ActionID);
					// Actions and Action both derive from ActionID, so they are re-announced with
					// it.
					RaisePropertyChanged(()=>Actions);
					RaisePropertyChanged(()=>Action);
				}
			}
		}
		public void BuildActionSlots()
		{
		}
		/// <summary>
		/// Yields exactly one element, the current Action, which may be null.
		/// </summary>
		public IEnumerable<VACSAction> Actions
		{
			get
			{
				yield return Action;
			}
		}
		public void AddAction(VACSAction action)
		{
			if (!ParentSystem.ActionList.Contains(action))
			{
				ParentSystem.AddAction(action);
			}
		}
		public void RemoveAction(VACSAction action)
		{
			if (ParentSystem.ActionList.Contains(action))
			{
				ParentSystem.RemoveAction(action);
			}
		}
		/// <summary>
		/// Builds the schedule text by filling a mode-specific resource format. Each field starts
		/// as an angle-bracket placeholder and is replaced when a value exists. The date, time and
		/// interval getters supply defaults, so in practice only the days, week and day-number
		/// placeholders can remain.
		/// </summary>
		public string ScheduleDescription
		{
			get
			{
				try
				{
					string startDate = "<Start Date>";
					string stopDate = "<Stop Date>";
					string startTime = "<Start Time>";
					string stopTime = "<Stop Time>";
					string interval = "<Interval>";
					List<string> daysOfWeek = new List<string>();
					string weekNumber = "<Week Number>";
					string dayNumber = "<Day Number>";
					if (StartDate != null)
					{
						startDate = StartDate.Value.ToString("MMMM dd");
					}
					if (StopDate != null)
					{
						stopDate = StopDate.Value.ToString("MMMM dd");
					}
					if (StartTime != null)
					{
						startTime = StartTime.Value.ToLongTimeString();
					}
					if (StopTime != null)
					{
						stopTime = StopTime.Value.ToLongTimeString();
					}
					if (Sunday)
					{
						daysOfWeek.Add(ApplicationStrings.Sunday);
					}
					if (Monday)
					{
						daysOfWeek.Add(ApplicationStrings.Monday);
					}
					if (Tuesday)
					{
						daysOfWeek.Add(ApplicationStrings.Tuesday);
					}
					if (Wednesday)
					{
						daysOfWeek.Add(ApplicationStrings.Wednesday);
					}
					if (Thursday)
					{
						daysOfWeek.Add(ApplicationStrings.Thursday);
					}
					if (Friday)
					{
						daysOfWeek.Add(ApplicationStrings.Friday);
					}
					if (Saturday)
					{
						daysOfWeek.Add(ApplicationStrings.Saturday);
					}
					// The placeholder stays when no weekday is selected; otherwise the days are
					// joined in Sunday-to-Saturday order.
					string days = "<Days of Week>";
					if (daysOfWeek.Any())
					{
						days = string.Join(", ", daysOfWeek);
					}
					if (MonthlyWeek != null)
					{
						switch (MonthlyWeek)
						{
							case 1:
								weekNumber = "1st";
								break;

							case 2:
								weekNumber = "2nd";
								break;

							case 3:
								weekNumber = "3rd";
								break;

							case 4:
								weekNumber = "4th";
								break;

							case 5:
								weekNumber = "5th";
								break;
							default:
								weekNumber = "Invalid";
								break;
						}
					}

					if (MonthlyDayNumber != null)
					{
						// The ordinal suffix comes from the last digit, except 11 to 13 which
						// always take "th": 22 gives "22nd", 12 gives "12th", 31 gives "31st".
						int? lastDigit = MonthlyDayNumber % 10;
						if (MonthlyDayNumber >= 11 && MonthlyDayNumber <= 13) lastDigit = 0;
						switch (lastDigit)
						{
							case 1:
								dayNumber = string.Format("{0}st", MonthlyDayNumber);
								break;
							case 2:
								dayNumber = string.Format("{0}nd", MonthlyDayNumber);
								break;
							case 3:
								dayNumber = string.Format("{0}rd", MonthlyDayNumber);
								break;
							default:
								dayNumber = string.Format("{0}th", MonthlyDayNumber);
								break;
						}
					}

					if (Interval != null)
					{
						// The fractional minutes become whole seconds: 0.5 gives 0 minutes and 30
						// seconds, shown in seconds only; 1.25 gives 1 minute and 15 seconds; 5
						// gives minutes only.
						var minutes = (int) Interval.Value;
						var seconds = (int) ((Interval.Value - (float) minutes)*60);
						if (minutes == 0 && seconds != 0)
						{
							interval = string.Format("{0} {1}", seconds, ApplicationStrings.Seconds);
						}
						else if (seconds != 0)
						{
							interval = string.Format("{0} {1}, {2} {3}", minutes, ApplicationStrings.Minutes, seconds,
								ApplicationStrings.Seconds);
						}
						else
						{
							interval = string.Format("{0} {1}", minutes, ApplicationStrings.Minutes);
						}
					}

					// The argument order differs per mode and must match the placeholders in each
					// resource string; Yearly has no stop date.
					switch (Mode)
					{
						case ScheduleMode.Daily:
							return string.Format(ApplicationStrings.Params_ScheduledActionDescription_Daily, startDate, stopDate, startTime, interval, stopTime);
						case ScheduleMode.Weekly:
							return string.Format(ApplicationStrings.Params_ScheduledActionDescription_Weekly, days, startDate, stopDate, startTime, interval, stopTime);
						case ScheduleMode.Monthly:
							return string.Format(ApplicationStrings.Params_ScheduledActionDescription_Monthly, dayNumber, startDate, stopDate, startTime, interval, stopTime);
						case ScheduleMode.Relative:
							return string.Format(ApplicationStrings.Params_ScheduleDescription_Relative, weekNumber, days, startDate, stopDate, startTime, interval, stopTime);
						case ScheduleMode.Yearly:
							return string.Format(ApplicationStrings.Params_ScheduledActionDescription_Yearly, startDate, startTime, interval, stopTime);
					}
				}
				catch (Exception e)
				{
					// Any exception while building the text is reported and the text falls back to
					// empty, as it does for a mode not listed above.
					Messages.SendError("Error in sched description: " + e.Message);
				}
				return string.Empty;
			}
		}
		public IVacs ParentSystem { get; private set; }

		public override string DisplayString
		{
			get 
			{
				var rtn = "";
				// Falls back to the mode name when no description is given.
				if (string.IsNullOrEmpty(Description))
				{
					rtn += Mode.ToString();
				}
				else
				{
					rtn += Description;
				}
				return rtn;
			}
		}

		#region IEditableObject Members

		public override void BeginEdit()
		{
			base.BeginEdit();

			// Only the first BeginEdit takes a snapshot, so nested calls keep the state from
			// before the outermost edit.
			if (_beforeEdit == null)
			{
				_beforeEdit = MemberwiseClone() as ScheduledAction;
			}
		}

		public override void CancelEdit()
		{
			base.CancelEdit();

			// Values are restored through the setters so change notifications fire; the ID is
			// written to the field to avoid the getter's ID allocation.
			if (_beforeEdit != null)
			{
				this.Description = _beforeEdit.Description;
				this.Friday = _beforeEdit.Friday;
				this._id = _beforeEdit._id;
				this.Interval = _beforeEdit.Interval;
				this.Mode = _beforeEdit.Mode;
				this.Monday = _beforeEdit.Monday;
				this.MonthlyDayNumber = _beforeEdit.MonthlyDayNumber;
				this.MonthlyWeek = _beforeEdit.MonthlyWeek;
				this.Saturday = _beforeEdit.Saturday;
				this.StartDate = _beforeEdit.StartDate;
				this.StartTime = _beforeEdit.StartTime;
				this.StopDate = _beforeEdit.StopDate;
				this.StopTime = _beforeEdit.StopTime;
				this.Sunday = _beforeEdit.Sunday;
				this.Monday = _beforeEdit.Monday;
				this.Tuesday = _beforeEdit.Tuesday;
				this.Wednesday = _beforeEdit.Wednesday;
				this.Thursday = _beforeEdit.Thursday;
				this.Friday = _beforeEdit.Friday;
				this.Saturday = _beforeEdit.Saturday;
				this.Enabled = _beforeEdit.Enabled;
			}
			// Clearing the snapshot lets the next BeginEdit take a fresh one.
			_beforeEdit = null;
		}

		public override void EndEdit()
		{
			base.EndEdit();
			_beforeEdit = null;
		}

		#endregion IEditableObject Members


		/// <summary>
		/// Copies the model through the setters, so clamping, time rebasing and negative-interval
		/// conversion apply to loaded values. Mode is assigned before the dates so the Yearly rule
		/// in StartDate is applied before StopDate is loaded.
		/// </summary>
		public void ParseModel(Model.ScheduledAction model)
		{
			this.Description = model.Description;
			this.ActionID = model.ActionID;
			this.Enabled = model.Enabled;
			this.Sunday = model.Sunday;
			this.Monday = model.Monday;
			this.Tuesday = model.Tuesday;
			this.Wednesday = model.Wednesday;
			this.Thursday = model.Thursday;
			this.Friday = model.Friday;
			this.Saturday = model.Saturday;
			this.ID = model.ID;
			this.Interval = model.Interval;
			this.Mode = model.Mode;
			this.MonthlyDayNumber = model.MonthlyDayNumber;
			this.MonthlyWeek = model.MonthlyWeek;
			this.StartTime = model.StartTime;
			this.StartDate = model.StartDate;
			this.StopTime = model.StopTime;
			this.StopDate = model.StopDate;
		}

		/// <summary>
		/// Reads through the getters, so defaults such as the 5-minute interval, the whole-year
		/// date range and the day or week of 1 are written into the model even if they were never
		/// set.
		/// </summary>
		public void ApplyToModel(Model.ScheduledAction model)
		{
			model.Description = this.Description;
			model.ActionID = this.ActionID;
			model.Enabled = this.Enabled;
			model.Sunday = this.Sunday;
			model.Monday = this.Monday;
			model.Tuesday = this.Tuesday;
			model.Wednesday = this.Wednesday;
			model.Thursday = this.Thursday;
			model.Friday = this.Friday;
			model.Saturday = this.Saturday;
			model.ID = this.ID;
			model.Interval = this.Interval;
			model.Mode = this.Mode;
			model.MonthlyDayNumber = this.MonthlyDayNumber;
			model.MonthlyWeek = this.MonthlyWeek;
			model.StartTime = this.StartTime;
			model.StartDate = this.StartDate;
			model.StopTime = this.StopTime;
			model.StopDate = this.StopDate;
		}
	}
}
