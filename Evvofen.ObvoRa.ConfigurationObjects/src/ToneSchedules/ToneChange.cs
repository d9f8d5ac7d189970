/*
 * Models one scheduled tone change inside a day template. Tone, take, chime and zone group are
 * each stored as a nullable ID, and the matching object property resolves that ID against a
 * collection reached through the parent day template or parent system. Setting an object property
 * stores only its ID. A lookup result is stored with SetCachedValue and reused when HasCachedValue
 * reports it. Each ID setter also calls Set with null for the paired object property.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using System.Linq.Expressions;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
	public partial class ToneChange
		: EvvofenViewModelBase, IToneChange
	{
		/// <summary>
		/// The parent template must not be null, because DisplayString and DateAndTime dereference
		/// it without a null check.
		/// </summary>
		public ToneChange(IDayTemplate parentDayTemplate)
		{
			ParentDayTemplate = parentDayTemplate;
		}
		public ToneChange(IDayTemplate parentDayTemplate, ITone tone) : this(parentDayTemplate)
		{
			Tone = tone;
		}

		#region IEvvofenViewModelBase

		public override string DisplayString { get { return "Tone Change for " + ParentDayTemplate.DisplayString; } }

		#endregion // IEvvofenViewModelBase

		#region Public Properties

		public IDayTemplate ParentDayTemplate { get; private set; }

		/// <summary>
		/// This is null if any link in the chain is missing, and the Take, Chime and ZoneGroup
		/// lookups then return null.
		/// </summary>
		public IVacs ParentSystem { get { return ParentDayTemplate?.ParentSchedule?.ParentSystem; } }

		/// <summary>
		/// IsEnabled and ToneID are not checked, so a change holding only a tone ID still counts as
		/// empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return (Action == ToneChangeActions.Undefined && TakeID == null && chimeID == null &&
						Time == null && ZoneGroupID == null);
			}
		}

		public DateTime? DateAndTime
		{
			get
			{
				// With no schedule, the date falls back to DateTime.MinValue, so a Time of 07:30
				// gives 07:30 on that minimum date.
				DateTime ds = ParentDayTemplate.ParentSchedule != null ? ParentDayTemplate.ParentSchedule.Date : DateTime.MinValue;
				// The change's own Time takes precedence over the tone's time, and the result is
				// null only when both are null.
				var _time = Time ?? Tone?.Time;
				return _time == null ? null : (DateTime?)(ds + _time.Value);
			}
		}

		/// <summary>
		/// The setter is private, so the ID changes only through the Tone setter or ParseModel.
		/// </summary>
		public int? ToneID { get { return toneID; } private set { Set(() => ToneID, value, ref toneID); Set(() => Tone, null); } }
		public ITone Tone { 
			get 
			{
				if (HasCachedValue(() => Tone)) return GetCachedValue(() => Tone);
				else
				{
					// FirstOrDefault gives null when ToneID is null or matches no tone, and that
					// null is also passed to SetCachedValue.
					var _val = ParentDayTemplate?.Template?.Tones?.FirstOrDefault(t => t.ID == ToneID);
					SetCachedValue(() => Tone, _val);
					return _val;
				}
			} 
			private set { ToneID = value == null ? (int?)null : value.ID; } 
		}

		public int? TakeID { get { return takeID; } set { Set(() => TakeID, value, ref takeID); Set(() => Take, null); } }
		public IVacsTake Take {
			get
			{
				if (HasCachedValue(() => Take)) return GetCachedValue(() => Take);
				else
				{
					var _val = ParentSystem?.Takes?.FirstOrDefault(t => t.ID == TakeID);
					SetCachedValue(() => Take, _val);
					return _val;
				}

			}
			set { TakeID = value == null ? (int?)null : value.ID; }
		}

		public int? ChimeID { get { return chimeID; } set { Set(() => ChimeID, value, ref chimeID); Set(() => Chime, null); } }
		/// <summary>
		/// A chime is typed as a take but is looked up in the system's Chimes collection, not its
		/// Takes.
		/// </summary>
		public IVacsTake Chime
		{
			get
			{
				if (HasCachedValue(() => Chime)) return GetCachedValue(() => Chime);
				else
				{
					var _val = ParentSystem?.Chimes?.FirstOrDefault(c => c.ID == ChimeID);
					SetCachedValue(() => Chime, _val);
					return _val;
				}
			}
			set { ChimeID = value == null ? (int?)null : value.ID; }
		}

		public int? ZoneGroupID { get { return zoneGroupID; } set { Set(() => ZoneGroupID, value, ref zoneGroupID); Set(() => ZoneGroup, null); } }
		public IZoneGroup ZoneGroup {
			get
			{
				if (HasCachedValue(() => ZoneGroup)) return GetCachedValue(() => ZoneGroup);
				else
				{
					var _val = ParentSystem?.ZoneGroups?.FirstOrDefault(zg => zg.ID == ZoneGroupID);
					SetCachedValue(() => ZoneGroup, _val);
					return _val;
				}
			}
			set { ZoneGroupID = value == null ? (int?)null : value.ID; }
		}

		public ToneChangeActions Action { get { return action; } set { Set(() => Action, value, ref action); } }
		public bool? IsEnabled { get { return isEnabled; } set { Set(() => IsEnabled, value, ref isEnabled); } }
		public TimeSpan? Time { get { return time; } set { Set(() => Time, value, ref time); } }

		#endregion // Public Properties

		#region Non-Property Members 

		/// <summary>
		/// A tone change reports no owned child view models.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get { yield break; }
		}

		#endregion // Non-Property Members
	}
}
