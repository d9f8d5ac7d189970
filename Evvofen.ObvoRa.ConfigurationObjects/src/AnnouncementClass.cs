/*
 * Holds one announcement class's settings as a bindable view model, with each setter raising
 * change notifications for the fields it affects. ParseModel loads values from a
 * Model.AnnouncementClass and ApplyToModel writes them back, turning the strobe color to and from
 * a string. BeginEdit takes a snapshot, CancelEdit replays it through the setters and EndEdit
 * drops it. The ID is assigned lazily by ParentSystem on its first read, so ParentSystem must be
 * non-null whenever an unassigned ID is read.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	[CustomValidation(typeof(AnnouncementClassValidator), "ValidateAnnouncementClass")]
	public class AnnouncementClass : EvvofenViewModelBase, IAnnouncementClass, IModelParser<Model.AnnouncementClass>
	{
		#region Fields
		/// <summary>
		/// The initial values below hold for a new instance until ParseModel or a setter replaces
		/// them.
		/// </summary>
		private string _description;
		private int? _gainAdj = 0;
		/// <summary>
		/// Null means no ID has been assigned yet, and the ID getter fills it on demand.
		/// </summary>
		private byte? _id;
		private int? _priority = 1;
		private int? _readyTime = 5;
		private int? _warnTime = 5;
		private int? _maxTime = 60;
		private bool? _partialAct = false;
		private bool? _partialCont = true;
		private bool? _preemptAll = false;
		private bool? _preemptKill = false;
		private bool? _recoverZones = false;
		private bool? _requirePtt = false;
		private bool? _duck = true;
		private int? _muteFlag = 7;
		private bool? _emergencyFlag = false;
		private Color _strobeColor;
		#endregion //Fields

		#region Constructors
		public AnnouncementClass(IVacs parentSystem)
		{
			ParentSystem = parentSystem;
		}
		#endregion //Constructors

		#region Properties
		public IVacs ParentSystem { get; set; }

		public override string DisplayString
		{
			get
			{
				if (string.IsNullOrEmpty(Description))
				{
					// Reading ID here can trigger ID assignment; for example, ID 3 and Priority 1
					// give "Announcement Class 3 (Pri:1)".
					return string.Format("Announcement Class {0} (Pri:{1})", ID, Priority);
				}
				else return string.Format("{0} (Pri:{1})", Description, Priority);
			}
		}

		[Key]
		public byte ID
		{
			get
			{
				if (!_id.HasValue)
				{
					// Setting 0 first means a read of ID made during NextAnnouncementClassID
					// returns 0 instead of recursing into the parent again.
					_id = 0;
					_id = ParentSystem.NextAnnouncementClassID(this);
				}
				return _id.GetValueOrDefault();
			}
			set
			{
				if (_id != value)
				{
					// Once the stored ID is 255 it no longer changes, yet the notifications below
					// still fire, so bound controls re-read the unchanged value.
					if (_id != 255)
					{
						_id = value;
					}
					RaisePropertyChanged(() => ID);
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
					RaisePropertyChanged(() => Description);
					// DisplayString is built from Description, so its binding must refresh too.
					RaisePropertyChanged(() => DisplayString);
				}
			}
		}

		public int? GainAdj
		{
			get
			{
				return _gainAdj;
			}
			set
			{
				if (_gainAdj != value)
				{
					_gainAdj = value;
					RaisePropertyChanged(() => GainAdj);
				}
			}
		}

		public int? Priority
		{
			get
			{
				return _priority;
			}
			set
			{
				if (_priority != value)
				{
					_priority = value;
					RaisePropertyChanged(() => Priority);
				}
			}
		}

		public int? ReadyTime
		{
			get
			{
				return _readyTime;
			}
			set
			{
				if (_readyTime != value)
				{
					_readyTime = value;
					RaisePropertyChanged(() => ReadyTime);
				}
			}
		}

		public int? WarnTime
		{
			get
			{
				return _warnTime;
			}
			set
			{
				if (_warnTime != value)
				{
					_warnTime = value;
					RaisePropertyChanged(() => WarnTime);
				}
			}
		}

		public int? MaxTime
		{
			get
			{
				return _maxTime;
			}
			set
			{
				if (_maxTime != value)
				{
					_maxTime = value;
					RaisePropertyChanged(() => MaxTime);
				}
			}
		}

		public bool? PartialAct
		{
			get
			{
				return _partialAct;
			}
			set
			{
				if (_partialAct != value)
				{
					_partialAct = value;
					RaisePropertyChanged(() => PartialAct);
				}
			}
		}

		public bool? PreemptAll
		{
			get
			{
				return _preemptAll;
			}
			set
			{
				if (_preemptAll != value)
				{
					_preemptAll = value;
					RaisePropertyChanged(() => PreemptAll);
				}
			}
		}

		public bool? PreemptKill
		{
			get
			{
				return _preemptKill;
			}
			set
			{
				if (_preemptKill != value)
				{
					_preemptKill = value;
					RaisePropertyChanged(() => PreemptKill);
				}
			}
		}

		public bool? RecoverZones
		{
			get
			{
				return _recoverZones;
			}
			set
			{
				if (_recoverZones != value)
				{
					_recoverZones = value;
					RaisePropertyChanged(() => RecoverZones);
				}
			}
		}

		public bool? RequirePTT
		{
			get
			{
				return _requirePtt;
			}
			set
			{
				if (_requirePtt != value)
				{
					_requirePtt = value;
					RaisePropertyChanged(() => RequirePTT);
				}
			}
		}

		public bool? Duck
		{
			get
			{
				return _duck;
			}
			set
			{
				if (_duck != value)
				{
					_duck = value;
					RaisePropertyChanged(() => Duck);
				}
			}
		}

		public bool? PartialCont
		{
			get
			{
				return _partialCont;
			}
			set
			{
				if (_partialCont != value)
				{
					_partialCont = value;
					RaisePropertyChanged(() => PartialCont);
				}
			}
		}

		public int? MuteFlag
		{
			get
			{
				// A stored null is replaced with 7 when read, so this getter never returns null
				// even after the setter stores one.
				if (!_muteFlag.HasValue) _muteFlag = 7;
				return _muteFlag;
			}
			set
			{
				if (_muteFlag != value)
				{
					_muteFlag = value;
					RaisePropertyChanged(() => MuteFlag);
				}
			}
		}

		public bool? EmergencyFlag
		{
			get
			{
				// As with MuteFlag, a stored null reads back as false.
				if (!_emergencyFlag.HasValue) _emergencyFlag = false;
				return _emergencyFlag;
			}
			set
			{
				if (_emergencyFlag != value)
				{
					_emergencyFlag = value;
					RaisePropertyChanged(() => EmergencyFlag);
					// The StrobeColor getter depends on EmergencyFlag, so it has to be re-read
					// too.
					RaisePropertyChanged(() => StrobeColor);
				}
			}
		}

		public Color StrobeColor
		{
			get
			{
				// Transparent with the emergency flag on reads as White; in every other case the
				// stored color is returned as it is, Transparent included.
				if (_strobeColor == Colors.Transparent && EmergencyFlag.GetValueOrDefault())
				{
					return Colors.White;
				}
				else return _strobeColor;
			}
			set
			{
				if (_strobeColor != value)
				{
					// Any color other than Transparent is made fully opaque, for example #80FF0000
					// is stored as #FFFF0000; the check at the top compares the value before this
					// change.
					if (value != Colors.Transparent)
					{
						value.A = 255;
					}
					_strobeColor = value;
					RaisePropertyChanged(() => StrobeColor);
				}
			}
		}

		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				// This object has no child view models.
				yield break;
			}
		}

		#endregion //Properties

		#region Methods
		/// <summary>
		/// Snapshot taken by BeginEdit and cleared by CancelEdit or EndEdit.
		/// </summary>
		private AnnouncementClass _beforeEdit;

		public override void BeginEdit()
		{
			base.BeginEdit();
			// A shallow clone is enough because the copied fields are value types or strings;
			// ParentSystem is the same reference in both objects.
			_beforeEdit = MemberwiseClone() as AnnouncementClass;
		}

		public override void CancelEdit()
		{
			base.CancelEdit();
			// Without a prior BeginEdit only the base cancel runs.
			if (_beforeEdit == null) return;
			// Each value is restored through its setter so change notifications fire; reading the
			// snapshot's ID may ask the parent system for an ID if none had been assigned.
			ID = _beforeEdit.ID;
			Description = _beforeEdit.Description;
			Duck = _beforeEdit.Duck;
			EmergencyFlag = _beforeEdit.EmergencyFlag;
			GainAdj = _beforeEdit.GainAdj;
			MaxTime = _beforeEdit.MaxTime;
			MuteFlag = _beforeEdit.MuteFlag;
			PartialAct = _beforeEdit.PartialAct;
			PartialCont = _beforeEdit.PartialCont;
			PreemptAll = _beforeEdit.PreemptAll;
			PreemptKill = _beforeEdit.PreemptKill;
			Priority = _beforeEdit.Priority;
			ReadyTime = _beforeEdit.ReadyTime;
			RecoverZones = _beforeEdit.RecoverZones;
			RequirePTT = _beforeEdit.RequirePTT;
			WarnTime = _beforeEdit.WarnTime;
			StrobeColor = _beforeEdit.StrobeColor;
			// Clearing the snapshot makes a second CancelEdit a no-op.
			_beforeEdit = null;
		}

		public override void EndEdit()
		{
			base.EndEdit();
			_beforeEdit = null;
		}

		public void ParseModel(Model.AnnouncementClass model)
		{
			Description = model.Description;
			Duck = model.Duck;
			EmergencyFlag = model.EmergencyFlag;
			GainAdj = model.GainAdj;
			// The model's ID is narrowed to byte, and the 255 rule in the ID setter still applies.
			ID = (byte)model.ID;
			MaxTime = model.MaxTime;
			MuteFlag = model.MuteFlag;
			PartialAct = model.PartialAct;
			PartialCont = model.PartialCont;
			PreemptAll = model.PreemptAll;
			PreemptKill = model.PreemptKill;
			Priority = model.Priority;
			ReadyTime = model.ReadyTime;
			RecoverZones = model.RecoverZones;
			RequirePTT = model.RequirePTT;
			WarnTime = model.WarnTime;
			// A null, empty or whitespace string becomes Transparent; otherwise the string is
			// parsed by ColorSerializer.
			StrobeColor = !string.IsNullOrWhiteSpace(model.StrobeColor) ? ColorSerializer.DeserializeColor(model.StrobeColor) : Colors.Transparent;
		}

		public void ApplyToModel(Model.AnnouncementClass model)
		{
			model.Description = Description;
			model.Duck = Duck;
			model.EmergencyFlag = EmergencyFlag;
			model.GainAdj = GainAdj;
			// Reading ID can assign one through ParentSystem if the object never had one.
			model.ID = ID;
			model.MaxTime = MaxTime;
			model.MuteFlag = MuteFlag;
			model.PartialAct = PartialAct;
			model.PartialCont = PartialCont;
			model.PreemptAll = PreemptAll;
			model.PreemptKill = PreemptKill;
			model.Priority = Priority;
			model.ReadyTime = ReadyTime;
			model.RecoverZones = RecoverZones;
			model.RequirePTT = RequirePTT;
			model.WarnTime = WarnTime;
			// The getter's value is written, so Transparent with the emergency flag on is saved as
			// White.
			model.StrobeColor = ColorSerializer.SerializeColor(StrobeColor);
		}
		#endregion //Methods
	}
}
