/*
 * Holds the settings of one configurable action and exposes them for editing and data binding.
 * Most getters return a value only when the current Type uses it; setters store the value
 * regardless, so a value survives a change of Type and comes back when the Type returns. ID
 * numbers are turned into objects by looking them up in the lists of ParentSystem, so a Parent
 * with a ParentSystem is needed before those lookups or the lazy ID and entry-code allocation can
 * run. Entry codes and destination choices depend on the type of the parent device. ParseModel
 * loads the values from the persistence model and ApplyToModel writes them back.
 * BeginEdit/CancelEdit/EndEdit keep a snapshot made by Clone and restore it through MergeFrom.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Tools;
using ActionButton = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects.ActionButton;
using ButtonPage4ZoneGroupPicker = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages.ButtonPage4ZoneGroupPicker;
using ButtonPageIntercomMonitor = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages.ButtonPageIntercomMonitor;
using Evvofen.GUI.Converters;
using Device = Evvofen.ObvoRa.ConfigurationObjects.Devices.Device;
using IDevice = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.IDevice;
using ISIPExtension = Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces.ISIPExtension;
using ITouchMicTemplate = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces.ITouchMicTemplate;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using GalaSoft.MvvmLight.Command;
using GCModel = Evvofen.ObvoRa.Model;
using System.Windows.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	/// <summary>
	/// Validation of the whole action is handled by ActionValidator.ValidateAction.
	/// </summary>
	[CustomValidation(typeof(ActionValidator), "ValidateAction")]
	public class VACSAction : EvvofenViewModelBase
	{
		/// <summary>
		/// Reports no owned child view-models; the iterator ends at once.
		/// </summary>
		protected override IEnumerable<Evvofen.GUI.Interfaces.IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				yield break;
			}
		}

		// Made on first use and held as object, so that the class loads where WPF is absent (tests under Mono).
		private static object nameConverter;
		/// <summary>
		/// The converter is created on the first read and cast back to its real type on every read.
		/// </summary>
		private static EnumToFriendlyNameConverter NameConverter => (EnumToFriendlyNameConverter)(nameConverter ?? (nameConverter = new EnumToFriendlyNameConverter()));

		/// <summary>
		/// Returns the converter's friendly name for the current culture; the "as string" cast
		/// gives null if the converter returns anything other than a string. ExtraInfo uses it to
		/// show Type.
		/// </summary>
		private static string ConvertEnum(object e)
		{
			return NameConverter.Convert(e, typeof(string), null, CultureInfo.CurrentCulture) as string;
		}

		public bool CanChangeDestination { get; set; } = true;
		/// <summary>
		/// Marker count for endless playback. The PlayCount setter turns 0 into this value, and
		/// IsPlayCountIndefinite compares against it.
		/// </summary>
		public const byte IndefinitePlayCount = 255;
		// 0xFFFE = Default Communication Microphone (65534 dec) = Microphone Input
		public const int MicLocalInput = 0xfffe;

		/// <summary>
		/// Zero means no ID has been assigned yet; the ID getter then allocates one from
		/// ParentSystem.
		/// </summary>
		private int _id;
		private bool _promptForEvent;
		/// <summary>
		/// Snapshot taken by BeginEdit and restored by CancelEdit; null when no edit is open.
		/// </summary>
		private VACSAction _beforeEdit;
		/// <summary>
		/// Starts at 1, and the PlayCount getter sets it back to 1 whenever it is null, so
		/// announcement types always show at least one play.
		/// </summary>
		private byte? _playCount = 1;
		/// <summary>
		/// Assigning EmailListIDs and ZoneGroupIDs through their setters hooks their change
		/// handlers. The ZoneNumbers setter does not leave its handler attached, so the handler is
		/// attached here, after the assignment.
		/// </summary>
		private VACSAction()
		{
			Type = ActionTypes.NotSet;
			EmailListIDs = new ObservableCollection<int>();
			ZoneGroupIDs = new ObservableCollection<ushort>();
			ZoneNumbers = new ObservableCollection<int>();
			ZoneNumbers.CollectionChanged += ZoneNumbers_CollectionChanged;
		}

		/// <summary>
		/// When the parent is a default (template) device, InputType is set to the device type, so
		/// the action is tied to a device type rather than to one device. Any other Device parent
		/// gets its DeviceID instead. Parents that are not devices leave both null.
		/// </summary>
		public VACSAction(Interfaces.IActionOwner parent)
			: this()
		{
			Parent = parent;
			var dev = Parent as Device; if (dev == null) return;
			if (dev.IsDefault)
				InputType = dev.Type;
			else
				DeviceID = dev.ID;
		}

		/// <summary>
		/// Sets EntryCode through its setter, which also raises change notifications for
		/// ButtonNumber and the destination properties.
		/// </summary>
		public VACSAction(Interfaces.IActionOwner parent, int? ec)
			: this(parent)
		{
			EntryCode = ec;
		}

		/// <summary>
		/// True only when the parent is a Device flagged IsDefault. Event, scheduled and
		/// global-action parents always give false.
		/// </summary>
		public bool IsDefaultAction => Parent is Device dev ? dev.IsDefault : false;
		public DeviceTypes? InputType { get; set; }
		public int? DeviceID { get; set; }
		/// <summary>The number of the action's type, as CleanupReferences compares it.</summary>
		public int ActionType => (int)Type;
		/// <summary>A console-paging action that plays its tone by itself; the model holds no such flag, so it stays false.</summary>
		public bool AutoPlayTone { get; set; }
		/// <summary>The zone preset of a paging device this action selects; the model holds none.</summary>
		public int? ZonePreset { get; set; }

		/// <summary>
		/// Set only by the constructor or by SetParent. A change notification is raised only when
		/// the owner really changes.
		/// </summary>
		private Interfaces.IActionOwner _parent;
		public Interfaces.IActionOwner Parent {
			get { return _parent; }
			private set {
				if (_parent != value) {
					_parent = value;
					RaisePropertyChanged(() => Parent);
				}
			}
		}

		/// <summary>
		/// Null when there is no Parent. ID, ChimeSlot, Takes, ZoneGroups, EmailLists and
		/// StopActionList dereference it without a null check.
		/// </summary>
		public Interfaces.IVacs ParentSystem => Parent?.ParentSystem;

		/// <summary>
		/// Conference types take only one zone. ZoneNumbers_CollectionChanged uses this to cut the
		/// zone list down to a single entry.
		/// </summary>
		bool SingleZoneSelection => Type == ActionTypes.AddConference || Type == ActionTypes.SilentConference;

		/// <summary>
		/// This property serves to describe the object in various contexts.
		/// </summary>
		public override string DisplayString {
			// Builds a prefix for default touchscreen or 5450CS template actions with a nonzero
			// entry code, then adds Description (or Type when Description is empty), then a
			// parenthesised summary. Example: a device action with Description "Lobby", EntryCode
			// 12 and ZoneGroupIDs [1,2] gives "Lobby (EC:12 ZG:1,2)". Reading EntryCode here can
			// allocate an entry code.
			get {
				var dev = Parent as Device;
				var sb = new StringBuilder();

				if (dev != null)
					if (dev.Type == DeviceTypes.IDstcTopologyDSTC && dev.IsDefault && EntryCode != 0) sb.Append("Touchscreen Template Button: ");
				
				if (dev != null)
					if (dev.Type == DeviceTypes.CS5450 && dev.IsDefault && EntryCode != 0)
						sb.Append("5450CS Action: ");

				if (string.IsNullOrEmpty(Description))
					sb.Append(Type);
				else
					sb.Append(Description);

				var sbExtra = new StringBuilder();
				if (dev != null)
				{
					if (dev.IsLogicDevice)
					{
						sbExtra.Append("Logic #:");
						sbExtra.Append(LogicID);
						sbExtra.Append(" ");
						sbExtra.Append(LogicState);
						sbExtra.Append(" ");
					}
					else
					{
						if (EntryCode != null)
						{
							sbExtra.Append("EC:");
							sbExtra.Append(EntryCode);
							sbExtra.Append(" ");
						}

					}
				}
				// Zone groups take precedence over zone numbers. Fewer than five are listed in
				// full; five or more are shown as a count, e.g. six groups give "ZG: 6".
				if (ZoneGroupIDs.Any())
				{
					if (ZoneGroupIDs.Count < 5)
					{
						sbExtra.Append("ZG:");
						sbExtra.Append(string.Join(",", ZoneGroupIDs));
					}
					else
					{
						sbExtra.Append("ZG: ");
						sbExtra.Append(ZoneGroupIDs.Count.ToString());
					}
					sbExtra.Append(" ");
				}
				else if (ZoneNumbers.Any())
				{
					if (ZoneNumbers.Count < 5)
					{
						sbExtra.Append("Zones:");
						sbExtra.Append(string.Join(",", ZoneNumbers));
					}
					else
					{
						sbExtra.Append("NumZones: ");
						sbExtra.Append(ZoneNumbers.Count.ToString());
					}
					sbExtra.Append(" ");
				}

				if (Event != null)
				{
					sbExtra.Append("Evt:");
					sbExtra.Append(Event.DisplayString);
					sbExtra.Append(" ");
				}

				// The parentheses are added only when there are extras. Trim removes the trailing
				// space that each part appends.
				if (sbExtra.Length > 0)
				{
					sb.Append(" (");
					sb.Append(sbExtra.ToString().Trim());
					sb.Append(")");
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Different from DisplayString... This is targetted solely for the ZoneGroupPicker.
		/// </summary>
		public string ExtraInfo
		{
			// Returns an empty string for NotSet. Otherwise each line is added only when its
			// getter, which checks Type, returns a value, so the list shows only what the current
			// Type uses. AnncClass adds two entries: its priority and its display string.
			get
			{
				/* 
				 * Type
				 * Priority
				 * IP Address
				 * Logic State
				 * Annc Class
				 * Play Count
				 * Repeat Interval
				 * Email List (show count of email lists if any items are selected)
				 * Stop Mic
				 * Stop Action
				 * Recorded Message
				 * AV
				 * Fault Type
				 * Fault Number
				 * Event
				 */

				var extra = new List<string>();

				if (Type != ActionTypes.NotSet)
				{
					extra.Add("Type: " + ConvertEnum(Type));
					if (AnncClass != null) extra.Add(string.Format("Pri: {0}", AnncClass.Priority));
					if (!string.IsNullOrWhiteSpace(Ip)) extra.Add("IP: " + Ip);
					if (LogicState != null) extra.Add(string.Format("Logic State: {0}", LogicState));
					if (AnncClass != null) extra.Add("AC: " + AnncClass.DisplayString);
					if (PlayCount != null) extra.Add("Play Count: " + ((PlayCount > 0) ? PlayCount.ToString() : "Indefinite"));
					if (RepeatInterval != null) extra.Add(string.Format("Repeat Interval: {0}", RepeatInterval));
					// Counts only slots that have a selection. Reading EmailLists can add an empty
					// slot first.
					if (EmailLists.TypedSlots.Count(e => e.SelectedItem != null) > 0) extra.Add(string.Format("E-Mail Lists: {0}", EmailLists.TypedSlots.Count(e => e.SelectedItem != null)));
					if (StopMic != null) extra.Add("Stop Mic: " + StopMic.DisplayString);
					if (StopAction != null) extra.Add("Stop Action: " + StopAction.DisplayString);
					// Takes is never null after its getter runs. Empty slots are skipped and the
					// names of the selected takes are joined with "-".
					if (Takes != null && Takes.Where(t => t != null).Any()) extra.Add("Recorded Message: " + string.Join("-", Takes.Where(t => t != null).Select(t => t.DisplayString)));
					if (AvFlag != null) extra.Add(string.Format("AV: {0}", AvFlag));
					if (FaultType != null) extra.Add(string.Format("Fault Type: {0}", FaultType));
					if (FaultNumber != null) extra.Add(string.Format("Fault Number: {0}", FaultNumber));
					if (Event != null) extra.Add("Event: " + Event.DisplayString);
				}
				return string.Join(", ", extra);
			}
		}

		[Key]
		public int ID {
			// The field is set to -1 before NextActionID is called, so a read that re-enters
			// during the allocation gets -1 instead of starting a second allocation. A cloned
			// action has its ID reset to 0 and therefore gets a fresh ID on its first read.
			get { if (_id == 0) { _id = -1; _id = ParentSystem.NextActionID(); } return _id; }
			// DisplayString is refreshed as well, because ToString and the display text show the
			// ID.
			set { _id = value; RaisePropertyChanged(() => ID); RaisePropertyChanged(() => DisplayString); }
		}

		public string Description
		{
			get {
				return _description;
			}
			set {
				_description = value;
				RaisePropertyChanged(() => Description);
				RaisePropertyChanged(() => DisplayString);
			}
		}

		/// <summary>
		/// Evaluated again on every enumeration, in a fixed order: ZoneGroups, Zones,
		/// PromptForZoneGroup, PromptForZones, IndividualStations. DestinationType takes the first
		/// entry as its default.
		/// </summary>
		public IEnumerable<ActionDestinationTypes> AvailableDestinationTypes {
			get {
				if (CanHaveZoneGroups()) yield return ActionDestinationTypes.ZoneGroups;
				if (CanHaveZones()) yield return ActionDestinationTypes.Zones;
				if (CanPromptForZoneGroup()) yield return ActionDestinationTypes.PromptForZoneGroup;
				if (CanPromptForZone()) yield return ActionDestinationTypes.PromptForZones;
				if (CanPromptForAccessCode()) yield return ActionDestinationTypes.IndividualStations;
			}
		}

		/// <summary>
		/// Conference types drop their zone groups, because they allow only zones. Types without
		/// destinations drop both lists. Values stored in the other backing fields are kept. The
		/// long list of notifications exists because many getters depend on Type.
		/// </summary>
		public ActionTypes Type {
			get { return _type; }
			set {
				if (_type != value) {
					_type = value;
					if (_type == ActionTypes.SilentConference || _type == ActionTypes.AddConference) {
						ZoneGroupIDs.Clear();
					}

					if (!HasDestinations) {
						ZoneGroupIDs.Clear();
						ZoneNumbers.Clear();
					}

					RaisePropertyChanged(() => AvailableDestinationTypes);
					RaisePropertyChanged(() => DisplayString);
					RaisePropertyChanged(() => Type);
					RaisePropertyChanged(() => ExtraInfo);
					RaisePropertyChanged(() => ZoneNumbers);
					RaisePropertyChanged(() => SingleZoneSelection);
					RaisePropertyChanged(() => Takes);
					RaisePropertyChanged(() => DestinationType);
				}
			}
		}

		public int? FaultNumber {
			// Returns a value only for Fault and MAS; FaultType below follows the same rule.
			get { return Type == ActionTypes.Fault || Type == ActionTypes.MAS ? _faultNumber : null; }
			set { _faultNumber = value; RaisePropertyChanged(() => FaultNumber); }
		}

		public int? FaultType {
			get { return Type == ActionTypes.Fault || Type == ActionTypes.MAS ? _faultType : null; }
			set { _faultType = value; RaisePropertyChanged(() => FaultType); }
		}

		/// <summary>
		/// False for the listed types, including NotSet. The Type setter clears both destination
		/// lists when this is false.
		/// </summary>
		public bool HasDestinations {
			get {
				return !(Type == ActionTypes.RunEvent || Type == ActionTypes.MAS ||
				       Type == ActionTypes.Fault || Type == ActionTypes.DialToStation ||
				       Type == ActionTypes.Record || Type == ActionTypes.SecondaryArbitratedMicrophone || Type == ActionTypes.NotSet);
			}
		}

		public byte? PlayCount {
			// Only the four announcement types have a play count; every other type reads null.
			// Reading also writes 1 into an empty backing field.
			get { return (Type == ActionTypes.RecordedMessageAnnouncement || Type == ActionTypes.LiveMessageAnnouncement || Type == ActionTypes.GlobalAllCall || Type == ActionTypes.TTSMessageAnnouncement) ? _playCount = _playCount ?? 1 : default(byte?); }
			set
			{
				// Stores the value whatever the Type is. Example: PlayCount = 0 stores 255, so
				// IsPlayCountIndefinite then reads true.
				_playCount = value;
				if (_playCount == 0)
				{
					_playCount = IndefinitePlayCount;
				}
				RaisePropertyChanged(() => PlayCount);
				RaisePropertyChanged(() => IsPlayCountIndefinite);
			}
		}

		/// <summary>
		/// Setting true stores 255 unless that is already the value. Setting false turns 255 back
		/// into 1. Any other count is left alone when false is set.
		/// </summary>
		public bool IsPlayCountIndefinite {
			get { return PlayCount == IndefinitePlayCount; }
			set 
			{ 
                if (value && PlayCount != IndefinitePlayCount)
				{
					PlayCount = IndefinitePlayCount;
				}
				else if (!value && PlayCount == IndefinitePlayCount)
                {
					PlayCount = 1;
                }
			}
		}

		public int? RepeatInterval {
			// Same four announcement types as PlayCount.
			get { return (Type == ActionTypes.RecordedMessageAnnouncement || Type == ActionTypes.LiveMessageAnnouncement || Type == ActionTypes.GlobalAllCall || Type == ActionTypes.TTSMessageAnnouncement) ? _repeatInterval : default(int?); }
			set { _repeatInterval = value; RaisePropertyChanged(() => RepeatInterval); }
		}

		/// <summary>
		/// The slot's ItemID wins over the field once ChimeSlot has been created, and 0 reads as no
		/// chime. The setter pushes the value into the slot, turning null into 0.
		/// </summary>
		int? ChimeId { get { var id = _chimeSlot?.ItemID ?? _chimeId; return id == 0 ? null : id; } set { _chimeId = value; if (_chimeSlot != null) _chimeSlot.ItemID = value.GetValueOrDefault(); } }

		/// <summary>
		/// The slot is created on first read from ParentSystem.Chimes, preselecting the current
		/// chime. For any Type outside the listed paging and announcement types, every read clears
		/// the slot's selection.
		/// </summary>
		public SlotWrapper<IVacsTake, int> ChimeSlot {
			get {
				if (_chimeSlot == null)
				{
					_chimeSlot = new SlotWrapper<IVacsTake, int>(ParentSystem.Chimes, ParentSystem.Chimes.FirstOrDefault(c => c.ID == ChimeId));
				}

				if (Type != ActionTypes.AddConference && Type != ActionTypes.SpeakerPage && Type != ActionTypes.LiveSpeakerPageByStation &&
					Type != ActionTypes.GlobalAllCall && Type != ActionTypes.SilentConference &&
					Type != ActionTypes.RecordedMessageAnnouncement && Type != ActionTypes.LiveMessageAnnouncement &&
					Type != ActionTypes.MusicPage && !(Type == ActionTypes.TTSMessageAnnouncement))
				{
					_chimeSlot.SelectedItem = null;
				}

				return _chimeSlot;
			}
		}
		/// <summary>
		/// Used only by LogicStateGroupCallActivation.
		/// </summary>
		public int? ActivatedEntryCode {
			get { return Type == ActionTypes.LogicStateGroupCallActivation ? _activatedEntryCode : default(int?); }
			set { _activatedEntryCode = value; RaisePropertyChanged(() => ActivatedEntryCode); }
		}

		/// <summary>
		/// Conference types only. Tone looks the ID up in the chimes list, so the setter also
		/// refreshes Tone.
		/// </summary>
		public int? ToneID
		{
			get { return (Type == ActionTypes.AddConference || Type == ActionTypes.SilentConference) ? _toneID : default(int?); }
			set
			{ _toneID = value; RaisePropertyChanged(() => ToneID); RaisePropertyChanged(() => Tone); }
		}

		public IVacsTake Tone
		{
			get { return ParentSystem?.Chimes?.FirstOrDefault(c => c.ID == ToneID); }
			set { ToneID = (value == null ? default(int?) : value.ID); }
		}

		/// <summary>
		/// Same conference-only rule and chimes lookup as ToneID.
		/// </summary>
		public int? DialoutToneID
		{
			get { return (Type == ActionTypes.AddConference || Type == ActionTypes.SilentConference) ? _dialoutToneID : default(int?); }
			set
			{ _dialoutToneID = value; RaisePropertyChanged(() => DialoutToneID); RaisePropertyChanged(() => DialoutTone); }
		}

		public IVacsTake DialoutTone
		{
			get { return ParentSystem?.Chimes?.FirstOrDefault(c => c.ID == DialoutToneID); }
			set { DialoutToneID = (value == null ? default(int?) : value.ID); }
		}

		/// <summary>
		/// Only LiveSpeakerPageByStation and GlobalAllCall expose this. The setter notifies only on
		/// a real change and also refreshes AlternateSource.
		/// </summary>
		public int? AlternateMicNumber {
			get
			{
				return (Type != ActionTypes.LiveSpeakerPageByStation && Type != ActionTypes.GlobalAllCall) ? default(int?) : _alternateMicNumber;
			}
			set
			{
				if (_alternateMicNumber != value) {
					_alternateMicNumber = value;
					RaisePropertyChanged(() => AlternateMicNumber);
					RaisePropertyChanged(() => AlternateSource);
				}
			}
		}

		/// <summary>
		/// Looks up the input device whose MicNumber matches. Null when there is no number, no
		/// ParentSystem, or no matching input.
		/// </summary>
		public IDevice AlternateSource
		{
			get { return AlternateMicNumber.HasValue && ParentSystem != null ? ParentSystem.Inputs.FirstOrDefault(d => AlternateMicNumber.Value == d.MicNumber) : null; }
			set { AlternateMicNumber = value == null ? default(int?) : value.MicNumber; }
		}

		/// <summary>
		/// Only RunEvent exposes the event. Event resolves the ID among ParentSystem.Events.
		/// </summary>
		public int? EventID {
			get { return Type == ActionTypes.RunEvent ? _eventID : default(int?); }
			set { _eventID = value; RaisePropertyChanged(() => EventID); RaisePropertyChanged(() => Event); }
		}

		public IEvent Event {
			get { return Type == ActionTypes.RunEvent ? ParentSystem?.Events.FirstOrDefault(e => e.ID == EventID) : null; }
			set { if (value != null) EventID = value.ID; else EventID = default(int?); }
		}

		/// <summary>
		/// A null backing field is turned into an empty string first, so listed types never read
		/// null. AvFlag is refreshed because non-blank sign text counts as sound there.
		/// </summary>
		public string SignText {
			get
			{
				if (_signText == null) _signText = string.Empty;

				return (Type == ActionTypes.SpeakerPage || Type == ActionTypes.LiveSpeakerPageByStation || Type == ActionTypes.GlobalAllCall || Type == ActionTypes.OneAudioVisual || Type == ActionTypes.DialToStation || Type == ActionTypes.RecordedMessageAnnouncement || Type == ActionTypes.LiveMessageAnnouncement || Type == ActionTypes.TTSMessageAnnouncement)
					? _signText : null;
			}
			set { _signText = value; RaisePropertyChanged(() => SignText); RaisePropertyChanged(() => AvFlag); }
		}

		/// <summary>
		/// TTS announcements only. Non-blank text also makes AvFlag report sound.
		/// </summary>
		public string TTSText {
			get { return Type == ActionTypes.TTSMessageAnnouncement ? _TTSText : null; }
			set { _TTSText = value; RaisePropertyChanged(() => TTSText); RaisePropertyChanged(() => AvFlag); }
		}

		public Genders? TTSGender
		{
			get
			{
				return (Type == ActionTypes.TTSMessageAnnouncement) ? _TTSGender : default(Genders?);
			}
			set
			{
				if (_TTSGender != value)
				{
					_TTSGender = value;
					RaisePropertyChanged(() => TTSGender);
				}
			}
		}

		public string TTSLanguageCode
		{
			get
			{
				return Type == ActionTypes.TTSMessageAnnouncement ? _TTSLanguageCode : null;
			}
			set
			{
				if (_TTSLanguageCode != value)
				{
					_TTSLanguageCode = value;
					RaisePropertyChanged(() => TTSLanguageCode);
				}
			}
		}

		/// <summary>
		/// Finds the pair whose gender and language match the current TTS settings. Pairs with a
		/// blank language never match. The setter stores only the first two items of the pair.
		/// </summary>
		public Tuple<Genders, String, String> TtsLanguageAndGender
		{
			get
			{
				return ParentSystem?.GenderLanguagePairs?.FirstOrDefault(pairing => (!String.IsNullOrWhiteSpace(pairing.Item2) && pairing.Item1 == TTSGender && pairing.Item2 == TTSLanguageCode));
			}
			set
			{
				if (value == null)
				{
					TTSGender = null;
					TTSLanguageCode = null;
				}
				else
				{
					TTSGender = value.Item1;
					TTSLanguageCode = value.Item2;
				}
			}
		}

		/// <summary>
		/// Only for the paging and announcement types listed. The setter does nothing when the
		/// value is unchanged.
		/// </summary>
		public int? BlankingZGID
		{
			get
			{
				return (Type == ActionTypes.SpeakerPage || Type == ActionTypes.LiveSpeakerPageByStation || Type == ActionTypes.MusicPage || Type == ActionTypes.RecordedMessageAnnouncement || Type == ActionTypes.LiveMessageAnnouncement || Type == ActionTypes.GlobalAllCall || Type == ActionTypes.TTSMessageAnnouncement) ? _BlankingZGid : default(int?);
			}
			set
			{
				if (_BlankingZGid == value) return;
				_BlankingZGid = value;
				RaisePropertyChanged(() => BlankingZGID);
				RaisePropertyChanged(() => BlankingZG);
			}
		}

		public IZoneGroup BlankingZG
		{
			get
			{
				// A missing ID short-circuits here, so the zone-group list is not searched.
				if (!BlankingZGID.HasValue) return null;

				return ParentSystem?.ZoneGroups.FirstOrDefault(zg => zg.ID == BlankingZGID);
			}
			set
			{
				if (value == null) BlankingZGID = null;
				else BlankingZGID = value.ID;
			}
		}

		/// <summary>
		/// Conference types only.
		/// </summary>
		public int? ToneInterval
		{
			get { return (Type == ActionTypes.AddConference || Type == ActionTypes.SilentConference) ? _toneInterval : default(int?); }
			set { _toneInterval = value; RaisePropertyChanged(() => ToneInterval); }
		}

		/// <summary>
		/// Stored for every Type, but DefaultZoneGroup resolves it only for
		/// RecordedMessageAnnouncement.
		/// </summary>
		public int? DefaultZoneGroupID {
			get { return _defaultZoneGroupID; }
			set { _defaultZoneGroupID = value; RaisePropertyChanged(() => DefaultZoneGroup); RaisePropertyChanged(() => DefaultZoneGroupID); }
		}

		public IZoneGroup DefaultZoneGroup
		{
			get { return Type == ActionTypes.RecordedMessageAnnouncement ? ParentSystem?.ZoneGroups.FirstOrDefault(zg => zg.ID == DefaultZoneGroupID) : null; }
			set { if (value != null) DefaultZoneGroupID = value.ID; else DefaultZoneGroupID = default(int?); }
		}

		/// <summary>
		/// QueryCode behaves like this:
		/// device.IsDefaultLogic == false, all models and LogicState created besides the S100  and the Area A/B Alarms:
		///  		- VM05 LogicStates: 1=on,0=off
		/// device.IsDefaultLogic == true, the S100 and the Area A/B Alarms:
		/// 		- S100 LogicStates: 0=on,1=off
		///  		- Area A/B Alarms LogicStates: 1=on,0=off
		///  model.Type = Amd200:
		///  		- Amd200 LogicStates: 0=off, 1=on
		/// </summary>
		int? QC { get; set; }

		/// <summary>
		/// Reads the raw QC code with a polarity that depends on the device type, and writes a
		/// default into QC when it is empty. Amd200/VM05Multi: default 1, and 1 reads NO. Logic
		/// devices: default 0, and 0 reads NO. S100: default 1, and 0 reads NO, so a new S100
		/// action reads NC. Amd200/VM05Multi are checked before IsLogicDevice, so their polarity
		/// wins.
		/// </summary>
		public LogicStates? LogicState
		{
			get
			{
				if (Parent is Device dev)
				{
					if (dev.Type == DeviceTypes.Amd200 || dev.Type == DeviceTypes.VM05Multi)
					{
						if (QC == null) QC = 1;
						return QC == 1 ? LogicStates.NO : LogicStates.NC;
					}
					else if (dev.IsLogicDevice)
					{
						if (QC == null) QC = 0;
						return QC == 0 ? LogicStates.NO : LogicStates.NC;
					}
					else if (dev.Type == DeviceTypes.S100)
					{
						if (QC == null) QC = 1;
						return QC == 0 ? LogicStates.NO : LogicStates.NC;
					}
				}
				if (QC != null) return QC == 0 ? LogicStates.NO : LogicStates.NC;
				return null;

			}
			// Inverse of the getter. Amd200/VM05Multi store NC as 0 and NO as 1; every other
			// parent stores NC as 1 and NO as 0. Null clears QC.
			set
			{
				if (value != null)
				{
					var dev = Parent as Device;
					if (dev != null)
					{
						if (dev.Type == DeviceTypes.Amd200 || dev.Type == DeviceTypes.VM05Multi)
						{
							QC = value.Value == LogicStates.NC ? 0 : 1;
						}
						else if (dev.IsLogicDevice)
						{
							QC = value.Value == LogicStates.NC ? 1 : 0;
						}
						else if (dev.Type == DeviceTypes.S100)
						{
							QC = value.Value == LogicStates.NC ? 1 : 0;
						}
						else
						{
							QC = value.Value == LogicStates.NC ? 1 : 0;
						}
					}
					else
					{
						QC = value.Value == LogicStates.NC ? 1 : 0;
					}
				}
				else
				{
					QC = null;
				}
				RaisePropertyChanged(() => LogicState);
			}
		}

		/// <summary>
		/// On logic devices the EntryCode getter copies this value, so it doubles as the entry code
		/// there.
		/// </summary>
		public int? LogicID {
			get { return _logicID; }
			set { _logicID = value; RaisePropertyChanged(() => LogicID); }
		}

		/// <summary>
		/// Derived from Type and content rather than read back. Example: a SpeakerPage with sign
		/// text "Exit" has both sound and visual and returns Both; the same page with no text and
		/// no alert category returns VisualOnly.
		/// </summary>
		public AudioVisual? AvFlag {
			get {
				// RecordedMessageAnnouncement is the only type whose stored flag matters, and an
				// unset flag defaults to Both.
				if (Type == ActionTypes.RecordedMessageAnnouncement && !_avFlag.HasValue) _avFlag = AudioVisual.Both;

				bool hasSound = (Type == ActionTypes.Alert ||
								 !string.IsNullOrWhiteSpace(TTSText) ||
								 !string.IsNullOrWhiteSpace(SignText) ||
								 AlertCategory != null ||
								 (Type == ActionTypes.RecordedMessageAnnouncement && (_avFlag == AudioVisual.Both || _avFlag == AudioVisual.Sound)));

				bool hasVisual = (Type == ActionTypes.SpeakerPage ||
								  Type == ActionTypes.LiveSpeakerPageByStation ||
								  Type == ActionTypes.GlobalAllCall ||
								  Type == ActionTypes.LiveMessageAnnouncement ||
								  Type == ActionTypes.MusicPage ||
								  Type == ActionTypes.TTSMessageAnnouncement ||
								  Type == ActionTypes.OneAudioVisual ||
								  Type == ActionTypes.DialToStation ||
								  (Type == ActionTypes.RecordedMessageAnnouncement && (_avFlag == AudioVisual.Both || _avFlag == AudioVisual.VisualOnly)));

				if (hasVisual && hasSound)
					return AudioVisual.Both;
				if (hasSound)
					return AudioVisual.Sound;
				if (hasVisual)
					return AudioVisual.VisualOnly;
				return null;
			}
			// Stores only the raw flag; the getter uses it only for RecordedMessageAnnouncement.
			set { _avFlag = value; RaisePropertyChanged(() => AvFlag); }
		}

		/// <summary>
		/// Only SecondaryArbitratedMicrophone exposes a stop mic. StopActionList is refreshed
		/// because its contents depend on the mic.
		/// </summary>
		public int? StopMicNumber {
			get { return (Type != ActionTypes.SecondaryArbitratedMicrophone) ? default(int?) : _stopMicNumber; }
			set {
				if (_stopMicNumber != value)
				{
					_stopMicNumber = value;
					RaisePropertyChanged(() => StopMicNumber);
					RaisePropertyChanged(() => StopActionList);
				}
			}
		}

		public IDevice StopMic
		{
			get
			{
				return StopMicNumber.HasValue ? ParentSystem?.Inputs.FirstOrDefault(d => d.MicNumber == StopMicNumber) : null;
			}
			set
			{
				// A device without a MicNumber is stored as no stop mic.
				StopMicNumber = (value == null || !value.MicNumber.HasValue) ? default(int?) : value.MicNumber.Value;
				RaisePropertyChanged(() => StopMic);
			}
		}

		/// <summary>
		/// Lists the effective actions of the stop mic, or every system action when there is no
		/// stop mic, leaving out NotSet. For touchscreen or 5450CS mics it adds the default
		/// template's actions with nonzero entry codes. Single expects exactly one default device
		/// of that type and throws otherwise.
		/// </summary>
		public IEnumerable<VACSAction> StopActionList
		{
			get
			{
				var list = StopMic?.EffectiveActions.Where(a => a.Type != ActionTypes.NotSet).ToList() ??
						   ParentSystem.ActionList.Where(a => a.Type != ActionTypes.NotSet).ToList();
				if (StopMic?.Type == DeviceTypes.IDstcTopologyDSTC || StopMic?.Type == DeviceTypes.CS5450)
				{
					var parent = (IActionOwner)ParentSystem.DefaultDeviceList.Single(d => d.Type == StopMic.Type);
					list.AddRange(parent.Actions.Where(d => (d.EntryCode != 0) && (d.Type != ActionTypes.NotSet)));
				}
				return list;
			}
		}

		public int? StopActionID
		{
			get { return Type == ActionTypes.SecondaryArbitratedMicrophone ? _stopActionID : default(int?); }
			// Written only through StopAction or ParseModel.
			private set
			{
				if (_stopActionID == value) return;
				_stopActionID = value;
				RaisePropertyChanged(() => StopActionID);
				RaisePropertyChanged(() => StopAction);
				RaisePropertyChanged(() => ExtraInfo);
			}
		}

		public VACSAction StopAction
		{
			// Searches only the current StopActionList, so a stored ID that is not in that list
			// reads null.
			get { return StopActionList.FirstOrDefault(a => a.ID == StopActionID); }
			set
			{
				if (value != null)
				{
					StopActionID = value.ID;
				}
				else
				{
					StopActionID = default(int?);
				}
			}
		}

		public bool PromptForEvent {
			// The stored flag counts only while CanPromptForEvent holds.
			get { return CanPromptForEvent && _promptForEvent; }
			set { if (_promptForEvent != value) { _promptForEvent = value; RaisePropertyChanged(() => PromptForEvent); } }
		}

		/// <summary>
		/// True only for a RunEvent action on the default SIP station template that no SIP
		/// extension uses as its defined action. Reading ID here can allocate an ID.
		/// </summary>
		public bool CanPromptForEvent => Parent is Device dev &&
				dev.Type == DeviceTypes.SIPStation &&
				dev.SIPExtensions.FirstOrDefault(x => x.DefinedActionID == ID) == null
				&& (dev.IsDefault && dev.Type == DeviceTypes.SIPStation && Type == ActionTypes.RunEvent);

		public int? Login {
			get { return _login; }
			set { _login = value; RaisePropertyChanged(() => Login); }
		}

		public int? LoginPromptID {
			get { return _loginPromptID; }
			set { _loginPromptID = value; RaisePropertyChanged(() => LoginPromptID); }
		}

		/// <summary>
		/// For an action on a non-default device, finds the default template device of the same
		/// type and matches its actions by EntryCode, LogicID and LogicState. If none matches, a
		/// NotSet placeholder is created and added to the template, so reading this property can
		/// change the template's action list.
		/// </summary>
		public VACSAction OverriddenAction {
			get {
				if (!IsDefaultAction) {
					var parentDevice = Parent as Device;
					if (parentDevice != null) {
						// Parent was a device that has a default template
						if (ParentSystem.DefaultDeviceList.FirstOrDefault(d => d.Type == parentDevice.Type) is IActionOwner defaults && defaults != parentDevice) {
							// Found the matching default template that should contain the overridden action
							defaults.BuildActionSlots();
							var overridden = defaults.Actions.FirstOrDefault(a => a.EntryCode == EntryCode && a.LogicID == LogicID && a.LogicState == LogicState);
							if (overridden == null) {
								overridden = new VACSAction(defaults, EntryCode) { Type = ActionTypes.NotSet, LogicID = LogicID, LogicState = LogicState };
								defaults.AddAction(overridden);
							}

							return overridden;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// A NotSet placeholder does not count as an override.
		/// </summary>
		public bool OverridesDefaultAction => OverriddenAction != null && OverriddenAction.Type != ActionTypes.NotSet;

		public string Ip {
			// Never null to callers; an unset address reads as an empty string.
			get { return _ip ?? ""; }
			set { _ip = value; RaisePropertyChanged(() => Ip); }
		}

		public int? StartDelay {
			// An unset delay reads 0.
			get { return _startDelay ?? 0; }
			set { _startDelay = value; RaisePropertyChanged(() => StartDelay); }
		}

		/// <summary>
		/// When unassigned, the field holds -1 while UpdateEntryCodeForZoneGroups runs. Reads that
		/// re-enter during that call see -1 instead of starting another allocation. If nothing was
		/// allocated, the field goes back to null. Logic devices always overwrite it with LogicID,
		/// e.g. LogicID 7 gives EntryCode 7.
		/// </summary>
		public int? EntryCode {
			get
			{
				if (_entryCode == null)
				{
					_entryCode = -1;
					UpdateEntryCodeForZoneGroups();
					if (_entryCode == -1) _entryCode = null;
				}

				var device = Parent as Device;
				if (device != null)
				{
					if (device.IsLogicDevice)
					{
						_entryCode = LogicID;
					}
				}

				return _entryCode;
			}
			set
			{
				if (_entryCode != value)
				{
					_entryCode = value;
					// ButtonNumber and the destination properties depend on the entry code, so
					// they are refreshed as well.
					RaisePropertyChanged(() => EntryCode);
					RaisePropertyChanged(() => ButtonNumber);
					RaisePropertyChanged(() => DestinationType);
					RaisePropertyChanged(() => AvailableDestinationTypes);
				}
			}
		}

		public int? EndEntryCode {
			get { return _endEntryCode; }
			set { if (_endEntryCode != value) { _endEntryCode = value; RaisePropertyChanged(() => EndEntryCode); } }
		}

		public int? AnncClassID {
			get
			{
				// A SIP station action without a class takes the system's telephone announcement
				// class and keeps it in the field, even when the current Type hides it.
				var dev = Parent as Device;
				if (dev != null && dev.Type == DeviceTypes.SIPStation && !_anncClassID.HasValue)
				{
					// Default AC for SIPStation
					if (ParentSystem?.TelephoneAnnouncementClass != null)
					{
						_anncClassID = ParentSystem.TelephoneAnnouncementClass.ID;
					}
				}

				return (Type == ActionTypes.AddConference ||
						Type == ActionTypes.SpeakerPage ||
						Type == ActionTypes.LiveSpeakerPageByStation ||
						Type == ActionTypes.GlobalAllCall ||
						Type == ActionTypes.SilentConference ||
						Type == ActionTypes.OneAudioVisual ||
						Type == ActionTypes.DialToStation ||
						Type == ActionTypes.RecordedMessageAnnouncement ||
						Type == ActionTypes.Record ||
						Type == ActionTypes.LiveMessageAnnouncement ||
						Type == ActionTypes.MusicPage ||
						Type == ActionTypes.TTSMessageAnnouncement) ? _anncClassID : default(int?);
			}
			set { _anncClassID = value; RaisePropertyChanged(() => AnncClassID); RaisePropertyChanged(() => AnncClass); }
		}

		public IAnnouncementClass AnncClass
		{
			get
			{
				return
					ParentSystem?.AnnouncementClasses.FirstOrDefault(
						a => a.ID == AnncClassID);
			}
			set { if (value != null) AnncClassID = value.ID; else AnncClassID = default(int?); }
		}

		public int? ActionGroupID {
			get { return _actionGroup; }
			set { _actionGroup = value; RaisePropertyChanged(() => ActionGroupID); }
		}

		public int? AlertCategoryID {
			get { return _alertCategoryID; }
			set { _alertCategoryID = value; RaisePropertyChanged(() => AlertCategoryID); RaisePropertyChanged(() => AlertCategory); }
		}

		public IAlertImageCategory AlertCategory
		{
			get { return ParentSystem?.AllAlertImageCategories.FirstOrDefault(c => c.ID == AlertCategoryID); }
			set { if (value != null) AlertCategoryID = value.ID; else AlertCategoryID = default(int?); }
		}

		public string EmailBody {
			get { return Type == ActionTypes.RecordedMessageAnnouncement || Type == ActionTypes.Email || Type == ActionTypes.LiveMessageAnnouncement || Type == ActionTypes.GlobalAllCall || Type == ActionTypes.SpeakerPage || Type == ActionTypes.LiveSpeakerPageByStation || Type == ActionTypes.MusicPage || Type == ActionTypes.OneAudioVisual || Type == ActionTypes.DialToStation || Type == ActionTypes.RecordedMessageAnnouncement || Type == ActionTypes.TTSMessageAnnouncement ? _emailBody : null; }
			set { _emailBody = value; RaisePropertyChanged(() => EmailBody); }
		}

		/// <summary>
		/// Built on first read over ParentSystem.Takes and bound to TakeIDs. RemoveCleared is set
		/// on it. When there are no slots, a blank slot is added so the editor always shows an
		/// entry row; that raises a Takes change from inside the getter.
		/// </summary>
		public SlotCollection<IVacsTake, int> Takes {
			get {
				if (_takes == null) {
					_takes = new SlotCollection<IVacsTake, int>(ParentSystem.Takes, TakeIDs) { RemoveCleared = true };
				}
				if (!_takes.TypedSlots.Any())
				{
					_takes.AddSlot(new SlotWrapper<IVacsTake, int>(ParentSystem.Takes), autoAddIfLast: true);
					RaisePropertyChanged(() => Takes);
				}

				return _takes;
			}
		}

		public ObservableCollection<int> TakeIDs {
			// Created through the setter so that the change handler is attached.
			get { return _takeIds ?? (TakeIDs = new ObservableCollection<int>()); }
			private set
			{
				// Moves the handler to the new list and drops the cached Takes view, so the next
				// read rebuilds it over the new IDs.
				if (_takeIds == value) return;
				if (_takeIds != null) { _takeIds.CollectionChanged -= TakeIds_CollectionChanged; }
				_takeIds = value;
				if (_takeIds != null) { _takeIds.CollectionChanged += TakeIds_CollectionChanged; }
				_takes = null;
				RaisePropertyChanged(() => Takes);
				RaisePropertyChanged(() => TakeIDs);
			}
		}

		public ICommand AddTakeCommand {
			// Created on first read. The setter keeps only RelayCommand instances; any other
			// command becomes null and is recreated on the next read.
			get { return _addTakeCommand ?? (_addTakeCommand = new RelayCommand(AddTake_Execute, AddTake_CanExecute)); }
			set { _addTakeCommand = value as RelayCommand; }
		}

		public ICommand AddZoneGroupCommand {
			get { return _addZoneGroupCommand ?? (_addZoneGroupCommand = new RelayCommand(AddZoneGroup_Execute, AddZoneGroup_CanExecute)); }
			set { _addZoneGroupCommand = value as RelayCommand; }
		}

		public ICommand AddEmailListCommand {
			get { return _addEmailListCommand ?? (_addEmailListCommand = new RelayCommand(AddEmailList_Execute, AddEmailList_CanExecute)); }
			set { _addEmailListCommand = value as RelayCommand; }
		}

		/// <summary>
		/// Record actions keep their one take here. ParseModel fills it from the first model take
		/// ID, and ApplyToModel writes it back as a one-item list.
		/// </summary>
		public int? RecordTakeID {
			get { return Type == ActionTypes.Record ? _recordTakeID : default(int?); }
			set { _recordTakeID = value; RaisePropertyChanged(() => RecordTakeID); RaisePropertyChanged(() => RecordTake); }
		}

		public IVacsTake RecordTake
		{
			get { return ParentSystem?.Takes.FirstOrDefault(t => t.ID == RecordTakeID); }
			set
			{
				if (value != null)
				{
					RecordTakeID = value.ID;
				}
				else
				{
					RecordTakeID = default(int?);
				}
			}
		}

		/// <summary>
		/// Master stations map 32756 to 32767 to A, B, C, D in turn (e.g. 32761 gives "B") and 0 to
		/// "PTT". Touchscreen and 5450CS devices map only 0. Speaker, intercom and call stations
		/// map 0 to 4 to PTT, A, B, C, D. Anything else is the number as text, and a null code
		/// gives an empty string.
		/// </summary>
		public String ButtonNumber {
			get {
				var device = Parent as Device;
				if (device != null) {
					if (device.Type == DeviceTypes.MasterStation) {
						switch (EntryCode) {
							case 32756:
							case 32760:
							case 32764:
								return "A";
							case 32757:
							case 32761:
							case 32765:
								return "B";
							case 32758:
							case 32762:
							case 32766:
								return "C";
							case 32759:
							case 32763:
							case 32767:
								return "D";
							case 0:
								return "PTT";
						}
					}
					if (device.Type == DeviceTypes.IDstcTopologyDSTC || device.Type == DeviceTypes.CS5450)
					{
						if (EntryCode == 0) return "PTT";
					}
					if (device.Type == DeviceTypes.AmplifierSpeaker || device.Type == DeviceTypes.IntercomStation || device.Type == DeviceTypes.CallStation) {
						switch (EntryCode) {
							case 0:
								return "PTT";
							case 1:
								return "A";
							case 2:
								return "B";
							case 3:
								return "C";
							case 4:
								return "D";
						}
					}
				}
				return EntryCode.ToString();
			}
			// Numeric text sets the code directly. Other text is compared in upper case. Master
			// stations and touchscreen devices accept only "PTT", while speaker, intercom and call
			// stations also accept A to D. Unmatched text is ignored.
			set {
				int tmp;
				if (int.TryParse(value, out tmp))
				{
					EntryCode = tmp;
				}
				else {
					var device = Parent as Device;
					if (device != null) {
						if (device.Type == DeviceTypes.MasterStation) {
							if (value.ToUpper() == "PTT") EntryCode = 0;
						} else if (device.Type == DeviceTypes.IDstcTopologyDSTC || device.Type == DeviceTypes.CS5450) {
							if (value.ToUpper() == "PTT") EntryCode = 0;
						} else if (device.Type == DeviceTypes.AmplifierSpeaker || device.Type == DeviceTypes.IntercomStation || device.Type == DeviceTypes.CallStation) {
							switch (value.ToUpper()) {
								case "PTT":
									EntryCode = 0;
									break;
								case "A":
									EntryCode = 1;
									break;
								case "B":
									EntryCode = 2;
									break;
								case "C":
									EntryCode = 3;
									break;
								case "D":
									EntryCode = 4;
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only touchscreen or 5450CS parents qualify. Every template's zone-group picker pages are
		/// scanned for an ActionButton whose ButtonAction is this action.
		/// </summary>
		public bool OwnedByZoneGroupPickerButton
		{
			get
			{
				var dev = Parent as Device;
				if (dev == null || (dev.Type != DeviceTypes.IDstcTopologyDSTC && dev.Type != DeviceTypes.CS5450)) return false;
				return ParentSystem.TouchMicTemplates.Any(t => t.Pages.OfType<ButtonPage4ZoneGroupPicker>()
					.Any(p => p.Objects.OfType<ActionButton>().Any(b => b.ButtonAction == this)));
			}
		}

		/// <summary>
		/// Same scan as above, over intercom monitor pages and their fixed action buttons.
		/// </summary>
		public bool OwnedByAccessCodePickerButton
		{
			get
			{
				var dev = Parent as Device;
				if (dev == null || (dev.Type != DeviceTypes.IDstcTopologyDSTC && dev.Type != DeviceTypes.CS5450)) return false;
				return ParentSystem.TouchMicTemplates.Any(t => t.Pages.OfType<ButtonPageIntercomMonitor>()
					.Any(p => p.Objects.OfType<FixedActionButton>().Any(b => b.ButtonAction == this)));
			}
		}

		/// <summary>
		/// NotSet has no destination. Picker buttons force and store their own destination. A
		/// stored value the Type no longer allows reads null but is kept. An empty value takes the
		/// first available type, e.g. a SpeakerPage becomes ZoneGroups.
		/// </summary>
		public ActionDestinationTypes? DestinationType {
			get {
				if (Type == ActionTypes.NotSet) return null;
				else if (OwnedByZoneGroupPickerButton)
				{
					_destinationType = ActionDestinationTypes.PromptForZoneGroup;
					return _destinationType;
				}
				else if (OwnedByAccessCodePickerButton)
				{
					_destinationType = ActionDestinationTypes.IndividualStations;
					return _destinationType;
				}

				if (_destinationType != null && !AvailableDestinationTypes.Contains(_destinationType.Value)) 
					return null;

				if (_destinationType == null && AvailableDestinationTypes.Any())
					_destinationType = AvailableDestinationTypes.First();
	
				return _destinationType;
			}

			// On digital mic stations other than SIP stations, moving between a prompting
			// destination and a non-prompting one clears EntryCode. The next read then allocates a
			// code from the matching range. Nothing is cleared when the previous destination was
			// null.
			set {
				if (_destinationType != value) {
					var emptyDestination = _destinationType == null;
					var selectsIndStaStation = _destinationType == ActionDestinationTypes.IndividualStations || _destinationType == ActionDestinationTypes.PromptForZones || _destinationType == ActionDestinationTypes.PromptForZoneGroup;
					_destinationType = value;
					var selectsIndSTa = _destinationType == ActionDestinationTypes.IndividualStations || _destinationType == ActionDestinationTypes.PromptForZones || _destinationType == ActionDestinationTypes.PromptForZoneGroup;
					if ((selectsIndStaStation != selectsIndSTa) && (emptyDestination==false) && ((Parent as IDevice)?.IsDigitalMicStation ?? false) && ((IDevice)Parent).Type!= DeviceTypes.SIPStation)
					{
						EntryCode = null;
					}
					RaisePropertyChanged(() => DestinationType);
					RaisePropertyChanged(() => DefaultZoneGroup);
					RaisePropertyChanged(() => DisplayString);
				}
			}
		}

		public ObservableCollection<ushort> ZoneGroupIDs {
			get { return _zoneGroupIDs ?? (ZoneGroupIDs = new ObservableCollection<ushort>()); }
			// Moves the change handler to the new list and drops the cached ZoneGroups view so it
			// is rebuilt over the new IDs.
			set { if (_zoneGroupIDs != null) { _zoneGroupIDs.CollectionChanged -= ZoneGroups_CollectionChanged; } _zoneGroupIDs = value; if (_zoneGroupIDs != null) { _zoneGroupIDs.CollectionChanged += ZoneGroups_CollectionChanged; } _zoneGroups = null; RaisePropertyChanged(() => ZoneGroupIDs); RaisePropertyChanged(() => ZoneGroups); }
		}

		public SlotCollection<IZoneGroup, ushort> ZoneGroups {
			get
			{
				if (_zoneGroups == null)
				{
					_zoneGroups = new SlotCollection<IZoneGroup, ushort>(ParentSystem.ZoneGroups, ZoneGroupIDs) { RemoveCleared = true };
				}
				// A blank slot is added only when the destination is ZoneGroups, so other
				// destinations show no empty row.
				if (_zoneGroups != null && !_zoneGroups.TypedSlots.Any() && DestinationType == ActionDestinationTypes.ZoneGroups)
				{
					_zoneGroups.AddSlot(new SlotWrapper<IZoneGroup, ushort>(ParentSystem.ZoneGroups), autoAddIfLast: true);
				}
				return _zoneGroups;
			}
		}

		public ObservableCollection<int> EmailListIDs {
			get { return _emailListIDs ?? (EmailListIDs = new ObservableCollection<int>()); }
			// Same rewiring as ZoneGroupIDs, for the email lists.
			set { if (_emailListIDs != null) { _emailListIDs.CollectionChanged -= _EmailListIDs_CollectionChanged; } _emailListIDs = value; if (_emailListIDs != null) { _emailListIDs.CollectionChanged += _EmailListIDs_CollectionChanged; } _emailLists = null; RaisePropertyChanged(() => EmailListIDs); RaisePropertyChanged(() => EmailLists); }
		}

		public SlotCollection<IEmailList, int> EmailLists {
			get
			{
				if (_emailLists == null)
				{
					_emailLists = new SlotCollection<IEmailList, int>(ParentSystem.EmailLists, EmailListIDs) { RemoveCleared = true };
				}
				// Unlike ZoneGroups, a blank email-list slot is added whatever the destination is.
				if (_emailLists != null && !_emailLists.TypedSlots.Any())
				{
					_emailLists.AddSlot(new SlotWrapper<IEmailList, int>(ParentSystem.EmailLists), autoAddIfLast: true);
				}
				return _emailLists;
			}
		}

		public SlotWrapper<IEmailList, int> CurrentlySelectedEmailSlot {
			get { return _currentlySelectedEmailSlot; }
			set { _currentlySelectedEmailSlot = value; RaisePropertyChanged(() => CurrentlySelectedEmailSlot); }
		}

		public ObservableCollection<int> ZoneNumbers {
			get {
				// Created on first read with the change handler attached.
				if (_zoneNumbers == null) 
				{
					_zoneNumbers = new ObservableCollection<int>();
					_zoneNumbers.CollectionChanged += ZoneNumbers_CollectionChanged;
				}

				//The following hack prevents infinite loop changing SingleZoneSelection when members of zone numbers are changed
				if ((Type == ActionTypes.AddConference || Type == ActionTypes.SilentConference) && _zoneNumbers.Count > 1)
				{
					// The trim is queued on the dispatcher when ZoneNumbers is read for a conference
					// type with more than one zone, keeping only the last element. It removes from the
					// front until one zone remains, e.g. [3,7,9] becomes [9].
					var zones = _zoneNumbers;
					// The local copy makes the queued trim act on the list that was read, even if
					// the field is replaced before the dispatcher runs it. This needs a running
					// WPF Application.
					Application.Current.Dispatcher.InvokeAsync(() => { while (zones.Count > 1) { zones.RemoveAt(0); }});
				}

				return _zoneNumbers;
			}
		    private set
		    {
				if (_zoneNumbers == value)
					return;

				if (_zoneNumbers != null) { _zoneNumbers.CollectionChanged -= ZoneNumbers_CollectionChanged; }
				// A null assignment is replaced by a new empty list.
				_zoneNumbers = value ?? new ObservableCollection<int>();
				_zoneNumbers.CollectionChanged -= ZoneNumbers_CollectionChanged;
				RaisePropertyChanged(() => ZoneNumbers);
			}
		}
		/// <summary>
		/// For conference types, when an addition leaves more than one zone, the list is reset to
		/// the first newly added item. Example: [4] and then an add of 8 becomes [8]. The work is
		/// queued on the dispatcher so the collection is not changed while it is still raising this
		/// event. The queued Clear sends no new items and the Add leaves one zone, so the handler
		/// does not queue again.
		/// </summary>
		private void ZoneNumbers_CollectionChanged(object sender,
			System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Single zone selection types won't allow any more than one zone in these lists.
			if (!SingleZoneSelection)
				return;
			lock (_zoneNumbers)
			{
				if (e.NewItems != null &&
				    e.NewItems.Count > 0 &&
				    _zoneNumbers != null &&
				    _zoneNumbers.Count > 1)
				{
					var val = (int) e.NewItems[0];
					Application.Current.Dispatcher.InvokeAsync(() =>
					{
						_zoneNumbers.Clear();
						_zoneNumbers.Add(val);
					});
				}
			}
		}

		public string OverriddenActionInfo
		{
			get
			{
				if (OverridesDefaultAction)
				{
					// Calls OverriddenAction several times; each call repeats the template lookup.
					return "(" + OverriddenAction.Type + ") " + OverriddenAction.DisplayString + ": " + OverriddenAction.ExtraInfo;
				}
				else
					return "";
			}
		}

		/// <summary>
		/// Reading ID here can allocate one. Example: a template action with ID 5 for a device type
		/// prints "5: Default Action for" followed by that type.
		/// </summary>
		public override string ToString()
		{
			if (InputType.HasValue)
				return string.Format("{0}: Default Action for {1}", ID, InputType);
			else if (Parent != null)
				return string.Format("{0}: Owned by {1}", ID, Parent.DisplayString);
			else
				return ID.ToString();
		}

		/// <summary>
		/// Refreshes AddTakeCommand so it can re-enable once every slot has a take.
		/// </summary>
		private void TakeIds_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			if (_addTakeCommand != null) _addTakeCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// The command is enabled only when every slot has a selection, so only one blank row can
		/// exist at a time.
		/// </summary>
		private bool AddTake_CanExecute() {
			return Takes.Slots.Cast<SlotWrapper<IVacsTake, int>>().All(s => s.SelectedItem != null);
		}

		private void AddTake_Execute() {
			Takes.AddSlot(new SlotWrapper<IVacsTake, int>(ParentSystem.Takes), autoAddIfLast: true);
		}

		private bool AddZoneGroup_CanExecute()
		{
			// Same rule as AddTake_CanExecute, for zone-group slots.
			return ZoneGroups.Slots.Cast<SlotWrapper<IZoneGroup, ushort>>().All(s => s.SelectedItem != null);
		}

		private void AddZoneGroup_Execute()
		{
			ZoneGroups.AddSlot(new SlotWrapper<IZoneGroup, ushort>(ParentSystem.ZoneGroups), autoAddIfLast: true);
		}

		private bool AddEmailList_CanExecute()
		{
			// Same rule as AddTake_CanExecute, for email-list slots.
			return EmailLists.Slots.Cast<SlotWrapper<IEmailList, int>>().All(s => s.SelectedItem != null);
		}

		private void _EmailListIDs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (_addEmailListCommand != null) _addEmailListCommand.RaiseCanExecuteChanged();
		}

		private void AddEmailList_Execute()
		{
			EmailLists.AddSlot(new SlotWrapper<IEmailList, int>(ParentSystem.EmailLists), autoAddIfLast: true);
		}

		/// <summary>
		/// Lets code in the same assembly re-home an action; a change notification is raised only
		/// if the owner differs.
		/// </summary>
		internal void SetParent(Interfaces.IActionOwner p)
		{
			Parent = p;
		}

		private void _SparkEntityIDs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (_addSparkEntityCommand != null) _addSparkEntityCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Refreshes AddZoneGroupCommand when the zone-group ID list changes.
		/// </summary>
		private void ZoneGroups_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (_addZoneGroupCommand != null) _addZoneGroupCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Only the first BeginEdit of an open edit takes a snapshot, so nested calls keep the
		/// original state. Clone clears EntryCode, so it is copied into the snapshot afterwards.
		/// </summary>
		public override void BeginEdit()
		{
			if (_beforeEdit == null) {
				_beforeEdit = Clone();
				_beforeEdit.EntryCode = EntryCode;
			}

			base.BeginEdit();
		}

		public override void CancelEdit()
		{
			if (_beforeEdit != null) {
				// Restores every copied field before the base class cancels, and the snapshot is
				// then discarded.
				MergeFrom(_beforeEdit);
			}

			base.CancelEdit();
			_beforeEdit = null;
		}

		/// <summary>
		/// Copies through the public properties, so values the source's Type hides arrive as null.
		/// Type is assigned after most fields and before the lists, so the clearing done by the
		/// Type setter cannot wipe the copied lists. If a step throws, the error is reported, the
		/// remaining steps are skipped, and the values already copied stay in place.
		/// </summary>
		public void MergeFrom(VACSAction source)
		{
			try
			{
				ActionGroupID = source.ActionGroupID;
				ActivatedEntryCode = source.ActivatedEntryCode;
				AlternateMicNumber = source.AlternateMicNumber;
				AnncClass = source.AnncClass;
				AlertCategoryID = source.AlertCategoryID;
				AlternateMicNumber = source.AlternateMicNumber;
				ActionGroupID = source.ActionGroupID;
				BlankingZG = source.BlankingZG;
				ChimeId = source.ChimeId;
				if (ChimeSlot != null && source.ChimeSlot != null)
					ChimeSlot.SelectedItem = source.ChimeSlot.SelectedItem;
				DefaultZoneGroup = source.DefaultZoneGroup;
				Description = source.Description;
				DestinationType = source.DestinationType;
				EntryCode = source.EntryCode;
				EndEntryCode = source.EndEntryCode;
				Event = source.Event;
				PromptForEvent = source.PromptForEvent;
				FaultNumber = source.FaultNumber;
				FaultType = source.FaultType;
				Ip = source.Ip;
				Login = source.Login;
				LoginPromptID = source.LoginPromptID;
				PlayCount = source.PlayCount;
				RecordTakeID = source.RecordTakeID;
				RepeatInterval = source.RepeatInterval;
				SignText = source.SignText;
				StartDelay = source.StartDelay;
				EmailBody = source.EmailBody;
				StopAction = source.StopAction;
				StopMic = source.StopMic;
				TTSGender = source.TTSGender;
				TTSLanguageCode = source.TTSLanguageCode;
				TTSText = source.TTSText;
				ToneID = source.ToneID;
				DialoutToneID = source.DialoutToneID;
				ToneInterval = source.ToneInterval;
				Type = source.Type;
				ZoneGroupIDs.Clear();
				foreach (var zgid in source.ZoneGroupIDs) { ZoneGroupIDs.Add(zgid); }
				EmailListIDs.Clear();
				foreach (var elid in source.EmailListIDs) { EmailListIDs.Add(elid); }
				TakeIDs = new ObservableCollection<int>();
				if (source.TakeIDs != null) { foreach (var tid in source.TakeIDs) { TakeIDs.Add(tid); } }
				ZoneNumbers.Clear();
				foreach (var id in source.ZoneNumbers) { ZoneNumbers.Add(id); }
			}
			catch (Exception ex)
			{
				Messages.SendError("Error merging action: " + ex.Message);
			}
		}

		/// <summary>
		/// MemberwiseClone shares all references. The ID is reset so the clone gets a new one on
		/// its first read, entry codes are cleared, and the four ID lists become copies. Their
		/// setters drop the cached Takes, ZoneGroups and EmailLists views, but the chime slot and
		/// the command objects stay shared with the original.
		/// </summary>
		public VACSAction Clone()
		{
			var clone = MemberwiseClone() as VACSAction;
			if (clone != null) {
				clone.ID = 0;
				clone.EntryCode = null;
				clone.EndEntryCode = null;
				clone.ZoneGroupIDs = new ObservableCollection<ushort>();
				foreach (var zgid in ZoneGroupIDs) { clone.ZoneGroupIDs.Add(zgid); }
				clone.EmailListIDs = new ObservableCollection<int>();
				foreach (var elid in EmailListIDs) { clone.EmailListIDs.Add(elid); }
				clone.ZoneNumbers = new ObservableCollection<int>();
				foreach (var id in ZoneNumbers) { clone.ZoneNumbers.Add(id); }
				clone.TakeIDs = new ObservableCollection<int>();
				foreach (var tid in TakeIDs) { clone.TakeIDs.Add(tid); }
			}
			return clone;
		}

		public override void EndEdit()
		{
			// Keeps the edited values and discards the snapshot.
			base.EndEdit();
			_beforeEdit = null;
		}

		/// <summary>
		/// Called only from the EntryCode getter while the field holds -1. A master station parent
		/// counts as a touchscreen. There, prompting destinations (including PromptForEvent) need a
		/// code from 1701 to 1800 from NextPromptEntryCode, and other actions need a code outside
		/// that range. Because -1 is below 0, a new code is always drawn in both cases. Reading
		/// DestinationType here can store a default destination.
		/// </summary>
		private void UpdateEntryCodeForZoneGroups()
		{
			bool isTouchscreen = false;

			if (ParentSystem != null)
			{
				if (Parent is Device dev)
				{
					if (dev.Type == DeviceTypes.MasterStation)
						isTouchscreen = true;

					if (DestinationType == ActionDestinationTypes.PromptForZones ||
						DestinationType == ActionDestinationTypes.PromptForZoneGroup ||
						PromptForEvent == true ||
						DestinationType == ActionDestinationTypes.IndividualStations)
					{
						if (isTouchscreen)
						{
							// Prompting actions use entry codes from 1701 to 1800.
							try
							{
								if (_entryCode<1701 || _entryCode > 1800 || _entryCode < 0)
									EntryCode = ParentSystem.NextPromptEntryCode();
							}
							catch 
							{
								// Any exception from the first allocation leads to exactly one
								// more call.
								EntryCode = ParentSystem.NextPromptEntryCode();
							}
						}
						else
						{
							if (_entryCode == -1) EntryCode = ParentSystem.NextEntryCode();
						}
					}
					else
					{
						if (isTouchscreen)
						{
							// Non-prompting actions must stay outside the range 1701 to 1800.
							try
							{
								if (_entryCode >= 1701 && _entryCode <= 1800 || _entryCode < 0)
									EntryCode = ParentSystem.NextEntryCode();
							}
							catch 
							{
								EntryCode = ParentSystem.NextEntryCode();
							}
						}
						else
						{
							if (EntryCode == -1) EntryCode = ParentSystem.NextEntryCode();
						}
					}
				}
				else
				{
					// Parents that are not devices read EntryCode, which returns the -1 marker
					// here, so a code is always drawn for them.
					if (EntryCode == -1) EntryCode = ParentSystem.NextEntryCode();
				}
			}
			else
			{
				// ParentSystem is null on this path, so nothing is allocated and the getter turns
				// the marker back into null.
				if (EntryCode == -1 && ParentSystem != null) EntryCode = ParentSystem.NextEntryCode();
			}
		}

		/// <summary>
		/// Global-action parents never qualify, and intercom monitor buttons always do. A SIP
		/// station action used as an extension's defined action is excluded. Otherwise only
		/// conference types on SIP or master stations allow individual stations.
		/// </summary>
		private bool CanPromptForAccessCode()
		{
			if (Parent is IGlobalAction)
				return false;
			var dev = Parent as Device;
			if (dev != null)
			{
				if (OwnedByAccessCodePickerButton) return true;
				if (dev.Type == DeviceTypes.SIPStation)
				{
					var sipex = dev.SIPExtensions.FirstOrDefault(x => x.DefinedActionID == ID);
					if (sipex != null) // Don't allow EC entered settings for definedactions.
					{
						return false;
					}
				}

				if (dev.Type == DeviceTypes.SIPStation || dev.Type == DeviceTypes.MasterStation)
				{
					switch (Type)
					{
						case ActionTypes.AddConference:
						case ActionTypes.SilentConference:
							return true;
						default:
							return false;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Same list as CanHaveZoneGroups plus the two conference types, which take zones but not
		/// zone groups.
		/// </summary>
		private bool CanHaveZones()
		{
			if (Parent is IGlobalAction)
				return false;
			switch (Type)
			{
				case ActionTypes.LiveMessageAnnouncement:
				case ActionTypes.AddConference:
				case ActionTypes.SpeakerPage:
				case ActionTypes.LiveSpeakerPageByStation:
				case ActionTypes.GlobalAllCall:
				case ActionTypes.MusicPage:
				case ActionTypes.SilentConference:
				case ActionTypes.OneAudioVisual:
				case ActionTypes.RecordedMessageAnnouncement:
				case ActionTypes.TTSMessageAnnouncement:
				case ActionTypes.Alert:
				case ActionTypes.MusicOff:
				case ActionTypes.StartGlobalAction:
				case ActionTypes.StopGlobalAction:
					return true;
			}
			return false;
		}
		private bool CanHaveZoneGroups()
		{
			if (Parent is IGlobalAction)
				return false;
			switch (Type)
			{
				case ActionTypes.LiveMessageAnnouncement:
				case ActionTypes.SpeakerPage:
				case ActionTypes.LiveSpeakerPageByStation:
				case ActionTypes.GlobalAllCall:
				case ActionTypes.MusicPage:
				case ActionTypes.OneAudioVisual:
				case ActionTypes.RecordedMessageAnnouncement:
				case ActionTypes.TTSMessageAnnouncement:
				case ActionTypes.Alert:
				case ActionTypes.MusicOff:
				case ActionTypes.StartGlobalAction:
				case ActionTypes.StopGlobalAction:
					return true;
			}
			return false;
		}
		/// <summary>
		/// Excludes global, scheduled and event parents, SIP defined actions, logic devices,
		/// SideKick entry codes and PTT code 0 on digital mic stations. Of the remaining parents,
		/// only SIP and master stations qualify, and only for types that allow zones. It reads the
		/// raw _entryCode, so checking does not start entry-code allocation.
		/// </summary>
		private bool CanPromptForZone()
		{
			if (Parent is IGlobalAction)
				return false;

			if (Parent is IScheduledAction || Parent is IEvent)
				return false;

			var dev = Parent as Device;
			if (dev != null)
			{
				if (dev.Type == DeviceTypes.SIPStation)
				{
					var sipex = dev.SIPExtensions.FirstOrDefault(x => x.DefinedActionID == ID);
					if (sipex != null) // Don't allow EC entered settings for definedactions.
					{
						return false;
					}
				}

				bool forbidden = (dev != null && dev.IsLogicDevice) || Device.SideKick1EntryCodes.Any(ec => ec == _entryCode) ||
								 Device.SideKick2EntryCodes.Any(ec => ec == _entryCode) ||
								 Device.SideKick3EntryCodes.Any(ec => ec == _entryCode) || dev != null && dev.IsDigitalMicStation && _entryCode == 0;

				if (forbidden)
				{
					return false;
				}
				else
				{
					DeviceTypes[] list = { DeviceTypes.SIPStation, DeviceTypes.MasterStation };
					if (dev != null && dev.Type.HasValue && list.Contains(dev.Type.Value))
					{
						return CanHaveZones();
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Same exclusions as CanPromptForZone, except that zone-group picker ownership succeeds
		/// first. Default touchscreen or 5450CS template actions placed on a picker page also
		/// qualify; otherwise only SIP and master stations with types that allow zone groups do.
		/// </summary>
		private bool CanPromptForZoneGroup()
		{
			if (Parent is IGlobalAction)
				return false;

			if (Parent is IScheduledAction || Parent is IEvent)
				return false;

			if(OwnedByZoneGroupPickerButton)
			{
				//always return true if we are owned by a zone group picker button
				return true;
			}

			var dev = Parent as Device;
			if (dev != null)
			{
				if (dev.Type == DeviceTypes.SIPStation)
				{
					var sipex = dev.SIPExtensions.FirstOrDefault(x => x.DefinedActionID == ID);
					if (sipex != null) // Don't allow EC entered settings for definedactions.
					{
						return false;
					}
				}

				bool forbidden = (dev.IsDigitalMicStation && _entryCode == 0) ||
								 Device.SideKick1EntryCodes.Any(ec => ec == _entryCode) ||
								 Device.SideKick2EntryCodes.Any(ec => ec == _entryCode) ||
								 Device.SideKick3EntryCodes.Any(ec => ec == _entryCode) ||
								 (dev != null && dev.IsLogicDevice);
				if (forbidden)
				{
					return false;
				}
				else
				{
					if(dev != null && (dev.Type == DeviceTypes.IDstcTopologyDSTC || dev.Type == DeviceTypes.CS5450) && dev.IsDefault)
					{
						if (ParentSystem?.TouchMicTemplates != null)
						{
							if (ParentSystem.TouchMicTemplates.SelectMany(t => t.Pages.OfType<ButtonPage4ZoneGroupPicker>()).
								SelectMany(p => p.Objects.OfType<ActionButton>())
								.Any(b => b.ButtonAction == this))
							{
								return true;
							}
						}
					}
					DeviceTypes[] list = { DeviceTypes.SIPStation, DeviceTypes.MasterStation };
					if (dev != null && dev.Type.HasValue && list.Contains(dev.Type.Value))
					{
						return CanHaveZoneGroups();
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Loads every persisted value. Type is written to the field directly, which skips the list
		/// clearing and notifications of its setter; it still has to come before the take IDs,
		/// because Record actions keep their first take in RecordTakeID instead. A model PlayCount
		/// of 0 becomes 255 through the setter.
		/// </summary>
		public void ParseModel(GCModel.VacsAction model) {
			ID = model.ID;
			DeviceID = model.DeviceID;
			InputType = model.InputType;

			EntryCode = model.EntryCode;
			EndEntryCode = model.EndEntryCode;

			_type = model.Type;

			Description = model.Description;
			AvFlag = model.AVFlag;
			ActionGroupID = model.ActionGroupID;
			ActivatedEntryCode = model.ActivatedEntryCode;
			AlertCategoryID = model.AlertCategoryID;
			AlternateMicNumber = model.AlternateMicNumber;
			AnncClassID = model.AnncClassID;
			BlankingZGID = model.BlankingZoneGroupID;
			ChimeId = model.ChimeID;
			DefaultZoneGroupID = model.DefaultZoneGroupID;
			DestinationType = model.DestinationType;
			DialoutToneID = model.DialoutToneID;
			EmailBody = model.EmailBody;
			if (model.EmailListIDs != null)
				EmailListIDs = new ObservableCollection<int>(model.EmailListIDs.ToList());

			GlobalActionID = model.GlobalActionID;
			EventID = model.EventID;
			FaultType = model.FaultType;
			FaultNumber = model.FaultNumber;
			Ip = model.IP;
			LogicID = model.LogicID;
			Login = model.Login;
			LoginPromptID = model.LoginPromptID;
			PromptForEvent = model.PromptForEvent;
			PlayCount = model.PlayCount;
			QC = model.QueryCode;
			RepeatInterval = model.RepeatInterval;
			SignText = model.SignText;
			StartDelay = model.StartDelay;
			StopActionID = model.StopActionID;
			StopMicNumber = model.StopMicNumber;
			TTSGender = model.TTSGender;
			TTSLanguageCode = model.TTSLanguageCode;
			TTSText = model.TTSText;
			if (model.TakeIDs != null)
			{
				if (Type == ActionTypes.Record) RecordTakeID = model.TakeIDs.FirstOrDefault();
				else TakeIDs = new ObservableCollection<int>(model.TakeIDs);
			}
			ToneID = model.ToneID;
			ToneInterval = model.ToneInterval;
			if (model.ZoneGroupIDs != null)
				ZoneGroupIDs = new ObservableCollection<ushort>(model.ZoneGroupIDs.Select(z => (ushort)z));
			if (model.ZoneNumbers != null)
				ZoneNumbers = new ObservableCollection<int>(model.ZoneNumbers);
		}

		/// <summary>
		/// Reads through the getters that check Type, so values the current Type hides are written
		/// as null. Reading EntryCode can allocate a code. Email-list IDs of 0 are dropped.
		/// StopEntryCode is written only when the stop action resolves. Take IDs are written only
		/// for Record, as a single take, and for RecordedMessageAnnouncement.
		/// </summary>
		public void ApplyToModel(GCModel.VacsAction model) {
			model.Description = Description;
			model.AVFlag = AvFlag;
			model.ActionGroupID = ActionGroupID;
			model.ActivatedEntryCode = ActivatedEntryCode;
			model.AlertCategoryID = AlertCategoryID;
			model.AlternateMicNumber = AlternateMicNumber;
			model.AnncClassID = AnncClassID;
			model.BlankingZoneGroupID = BlankingZGID;
			model.ChimeID = ChimeId;
			model.DefaultZoneGroupID = DefaultZoneGroupID;
			model.DestinationType = DestinationType;
			model.DeviceID = DeviceID;
			model.DialoutToneID = DialoutToneID;
			model.EmailBody = EmailBody;
			if (EmailListIDs != null)
				model.EmailListIDs = EmailListIDs.Where(e => e != 0).ToList();
			model.EntryCode = EntryCode;
			model.EndEntryCode = EndEntryCode;
			model.EventID = EventID;
			model.FaultType = FaultType;
			model.FaultNumber = FaultNumber;
			model.GlobalActionID = GlobalActionID;
			model.ID = ID;
			model.IP = Ip;
			model.InputType = InputType;
			model.LogicID = LogicID;
			model.Login = Login;
			model.LoginPromptID = LoginPromptID;
			model.PromptForEvent = PromptForEvent;
			model.PlayCount = PlayCount;
			model.QueryCode = QC;
			model.RepeatInterval = RepeatInterval;
			model.SignText = SignText;
			model.StartDelay = StartDelay;
			model.StopActionID = StopActionID;
			if (StopAction != null)
				model.StopEntryCode = StopAction.EntryCode;
			model.StopMicNumber = StopMicNumber;
			model.Type = Type;
			model.TTSGender = TTSGender;
			model.TTSLanguageCode = TTSLanguageCode;
			model.TTSText = TTSText;
			if (Type == Types.ActionTypes.Record && RecordTakeID.HasValue) model.TakeIDs = new List<int> { RecordTakeID.Value };
			else if (Type == Types.ActionTypes.RecordedMessageAnnouncement) model.TakeIDs = TakeIDs.ToList();
			else model.TakeIDs = null;
			model.ToneID = ToneID;
			model.ToneInterval = ToneInterval;
			if (ZoneGroupIDs != null)
				model.ZoneGroupIDs = ZoneGroupIDs.Select(z => (int)z).ToList();
			if (ZoneNumbers != null)
				model.ZoneNumbers = ZoneNumbers.ToList();
		}

		/// <summary>
		/// Describes where the action belongs: a device type's template, one device, an event or a
		/// scheduled action. Any other parent gives an empty string.
		/// </summary>
		public String ActionSlotString {
			get {
				var device = Parent as Device;
				if (device != null) {
					if (IsDefaultAction) {
						if (device.Type != null) return "Default action for all " + device.DeviceTypeName + "s";
					}
					return "Action specific to device: " + device.DisplayString;
				}
				var ev = Parent as IEvent;
				if (ev != null) {
					return "Action belonging to event: " + ev.DisplayString;
				}
				var sch = Parent as IScheduledAction;
				if (sch != null)
				{
					return "Action for scheduled action: " + sch.DisplayString;
				}
				return "";
			}
		}

		public String OverriddenActionSlotString {
			get {
				// Reading OverriddenAction can add a placeholder action to the default template.
				if (OverriddenAction != null)
					return "Overrides default action: " + OverriddenAction.DisplayString;
				return "";
			}
		}

		/// <summary>
		/// Template actions are shown in italics.
		/// </summary>
		public FontStyle IsDefaultFontStyle {
			get {
				if (IsDefaultAction)
					return FontStyles.Italic;
				return FontStyles.Normal;
			}
		}

		/// <summary>
		/// The override icon appears only when a real, non-NotSet default action is overridden.
		/// </summary>
		public Visibility OverrideIconVisibility {
			get {
				if (OverridesDefaultAction)
					return Visibility.Visible;
				return Visibility.Collapsed;
			}
		}

		public int? GlobalActionID
		{
			// Only StartGlobalAction and StopGlobalAction expose this. The setter notifies only on
			// a change and refreshes GlobalAction.
			get { return (Type == ActionTypes.StartGlobalAction || Type == ActionTypes.StopGlobalAction) ? _globalActionID : default(int?); }
			set
			{
				if (_globalActionID == value) return;
				_globalActionID = value;
				RaisePropertyChanged(() => GlobalActionID);
				RaisePropertyChanged(() => GlobalAction);
			}
		}

		public IGlobalAction GlobalAction
		{
			get { return ParentSystem?.GlobalActions?.FirstOrDefault(a => a.ID == GlobalActionID); }
			set { GlobalActionID = value == null ? default(int?) : value.ID; }
		}

		private int? _actionGroup;
		private int? _activatedEntryCode;
		private RelayCommand _addTakeCommand;
		private int? _alertCategoryID;
		private int? _alternateMicNumber;
		private int? _anncClassID;
		private AudioVisual? _avFlag;
		private int? _BlankingZGid;
		private SlotWrapper<IVacsTake, int> _chimeSlot;
		private SlotWrapper<IEmailList, int> _currentlySelectedEmailSlot;
		private int? _defaultZoneGroupID;
		private string _description;
		private ActionDestinationTypes? _destinationType;
		private int? _dialoutToneID;
		private string _emailBody;
		private ObservableCollection<int> _emailListIDs;
		private SlotCollection<IEmailList, int> _emailLists;
		/// <summary>
		/// Null means not yet assigned; -1 appears only while the EntryCode getter is allocating a
		/// code.
		/// </summary>
		private int? _entryCode;
		private int? _eventID;
		private int? _faultNumber;
		private int? _faultType;
		private string _ip;
		private int? _logicID;
		private int? _login;
		private int? _loginPromptID;
		private int? _recordTakeID;
		private int? _repeatInterval;
		private string _signText;
		private int? _startDelay;
		private int? _stopActionID;
		private int? _stopMicNumber;
		private ObservableCollection<int> _takeIds;
		private SlotCollection<IVacsTake, int> _takes;
		private int? _toneID;
		private int? _toneInterval;
		private Genders? _TTSGender;
		private String _TTSLanguageCode;
		private String _TTSText;
		/// <summary>
		/// ParseModel writes this field directly, so its value can change without Type
		/// notifications.
		/// </summary>
		private ActionTypes _type;
		private ObservableCollection<ushort> _zoneGroupIDs;
		private SlotCollection<IZoneGroup, ushort> _zoneGroups;
		private ObservableCollection<int> _zoneNumbers;

		private RelayCommand _addZoneGroupCommand;
		private RelayCommand _addEmailListCommand;
		private RelayCommand _addSparkEntityCommand;
		/// <summary>
		/// Used by ChimeId only until ChimeSlot has been created; after that the slot's ItemID is
		/// the value that counts.
		/// </summary>
		private int? _chimeId;

		private int? _endEntryCode;

		private int? _globalActionID;
	}
}
