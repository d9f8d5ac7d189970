/*
 * Holds one device zone's audio settings: delay, background-music routing, night and emergency
 * offsets, and a set of named levels, with the owner's type deciding which of these exist. Some
 * getters normalize state as they read it. DelayMS clamps and stores the delay, and
 * LevelsDictionary adds or removes entries to match the owner's capabilities. ParseModel copies
 * values in from a Zone model and ApplyToModel writes them back, both through these properties.
 * BeginEdit snapshots the zone into _beforeEdit, CancelEdit restores it and EndEdit drops it,
 * cloning the levels each time so the snapshot holds its own level objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using AZC = Evvofen.ObvoRa.Model.Zone;
using ZC = Evvofen.ObvoRa.Model.Zone;
using ModelLevel = Evvofen.ObvoRa.Model.Level;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class AudioZone : Zone, IAudioZone, ISoundMaskEQOwner, ILineoutEQOwner, IAmbientOwner, ILevelOwner

	{

		/// <summary>
		/// Upper bounds applied by DelayMS. 40*100 evaluates to 4000 and is used for AmplifierB140
		/// and G15. The Zop bound of 36 covers Nova4, Nova2 and Zonara250U.
		/// </summary>
		private const int MaxDelayTitan = 2000;
		private const int MaxDelayT112 = 40*100;
		private const int MaxDelayDna = 40;
		private const int MaxDelayZop = 36;
		private const int MaxDelayDnaD = 36;



		/// <summary>
		/// Keys of the levels dictionary. ApplyToModel writes them to the model, ParseModel matches
		/// on them, and GetLevelName maps each to a display name.
		/// </summary>
		public const string LevelBgm = "BGMLevel";
		public const string LevelPaging = "PagingLevel";
		public const string LevelOverall = "OverallLevel";
		public const string LevelTone = "ToneLevel";
		public const string LevelHandset = "HandsetLevel";
		public const string LevelEmergency="EmergencyLevel";
		public const string LevelLineout = "LineoutLevel";
		public const string LevelDuck = "DuckLevel";

		/// <summary>
		/// Capability tests read Owner.Type and its flags with no null check, so they need an owner
		/// of type IAudioZoneOwner.
		/// </summary>
		private bool HasBgmLevel=>!Device.SingleDanteModuleDevices.Contains(Owner.Type??DeviceTypes.None);
		private bool HasOverallLevel => !Device.SingleDanteModuleDevices.Contains(Owner.Type??DeviceTypes.None) && Owner.Type != DeviceTypes.DigitalMediaOutputExpansionPort && !Owner.IsIpSpeaker;
		private bool HasPagingLevel => Owner.Type == DeviceTypes.WirelessSlaveReceiver || Owner.Type == DeviceTypes.WirelessMasterTransmitter || Owner.IsIpSpeaker || Owner.Type == DeviceTypes.CM9eReceiver || Owner.Type == DeviceTypes.CM9eTransmitter;
		private bool HasEmergencyLevel=> Owner.Type == DeviceTypes.WirelessSlaveReceiver || Owner.Type == DeviceTypes.WirelessMasterTransmitter || Owner.IsIpSpeaker || Owner.Type == DeviceTypes.CM9eReceiver || Owner.Type == DeviceTypes.Nova4Amplifier || Owner.Type == DeviceTypes.Nova2Amplifier || Owner.Type == DeviceTypes.CM9eTransmitter;
		private bool HasDuckLevel=>Owner.IsTitanPowerAmpUnit || Owner.Type == DeviceTypes.SurgeProtector || Owner.Type == DeviceTypes.WirelessSlaveReceiver || Owner.Type == DeviceTypes.WirelessMasterTransmitter || Owner.Type == DeviceTypes.FireMic || Owner.Type == DeviceTypes.FireMic2 || Owner.Type == DeviceTypes.Speaker;
		/// <summary>
		/// The emergency offset exists only where there is an overall level but no dedicated
		/// emergency level, so a zone never reports both.
		/// </summary>
		private bool HasEmergencyOffset=>HasOverallLevel && !HasEmergencyLevel;
		private bool HasSoundMasking=>Owner.Type==DeviceTypes.SurgeProtector;
		private bool HasAmbient=>Owner.IsTitanPowerAmpUnit
		                         || Owner.IsDnaAmp
		                         || Owner.Type == DeviceTypes.AmplifierB140
		                         || Owner.Type == DeviceTypes.AmplifierG15
		                         || Owner.Type == DeviceTypes.Nova4Amplifier
		                         || Owner.Type == DeviceTypes.Nova2Amplifier;

		public AudioZone(IAudioZoneOwner parent) : base(parent)
		{
		}

		public AudioZone(IAudioZoneOwner parent, int id, string desc) : base(parent, id, desc)
		{
		}

		public int? BGMBundleIndex
		{
			get
			{
				// Resolves the zone owner's BGM source. A Multiconnection with OwnerDeviceID -1 is
				// replaced by the first NA2I or NA2IPD in the local system's device list. A
				// non-Cobranet source gives null. A Nova2Amplifier source always gives 1, and any
				// other source gives BGMChannelIndex.
				var device = Owner.BGMDevice as ICobranetTransmitterOwner;
				if (device == null)
					return null;

				if (Owner.BGMDevice == null)
					return null;

				if (device.Type == DeviceTypes.Multiconnection && device.OwnerDeviceID == -1)
					device = Owner.ParentSystem?.LocalSystem?.DeviceList?.OfType<ICobranetTransmitterOwner>()
						.FirstOrDefault(d => d.Type == DeviceTypes.NA2I || d.Type == DeviceTypes.NA2IPD);

				if (device == null)
					return null;

				if (!Device.CobranetDeviceTypes.Contains(device.Type ?? DeviceTypes.None)) // the device is not cobranet; it must use bgm bus
					return null;


				return device.Type == DeviceTypes.Nova2Amplifier ? 1 : BGMChannelIndex; // by definition
			}
		}

		public IEnumerable<string> MonitorPointTypes
		{
			get
			{
				// SplitCamelCase turns each key into display text, e.g. "AmpOut" into "Amp Out".
				// An owner type matching no branch yields an empty sequence.
				if (Owner.Type == DeviceTypes.Nova600UAmplifier)
				{
					yield return SplitCamelCase("AmpOut");

					// External points come from the first test run only. They are limited to
					// entries for this zone ID, de-duplicated and sorted by Id. Any null link in
					// the chain gives an empty list.
					var entries = (Owner as IMonitorTestOwner)?.MonTest?.TestRuns?.FirstOrDefault()
						?.SubEntries?.Where(z => z.ZoneId == ID && z.Point != null)
						.Select(e => e.Point)
						.Distinct()
						.OrderBy(p => p.Id)
						.ToList();

					var points = entries ?? new List<ITitanMonitorPoint>();

					foreach (var point in points)
					{
						// Point 3 with no description shows as "External Point 3". With a
						// description it shows as, e.g., "Rack (Ext. Point 3)".
						yield return string.IsNullOrWhiteSpace(point.Description)
							? $"External Point {point.Id}"
							: $"{point.Description} (Ext. Point {point.Id})";
					}
				}
				else if (Owner.Type == DeviceTypes.ChannelAmplifier)
					yield return SplitCamelCase("ChannelOut");
				else if (Owner.IsTitanPowerAmpUnit)
				{
					yield return SplitCamelCase("AmpIn");
					yield return SplitCamelCase("AmpOut");
					yield return SplitCamelCase("SpeakerCurrent");
				}
				else if (Owner.Type == DeviceTypes.AmplifierB140 || Owner.Type == DeviceTypes.AmplifierG15)
				{
					yield return SplitCamelCase("AmplifierInput");
					yield return SplitCamelCase("AmplifierVoltage");
                    yield return SplitCamelCase("SpeakerCurrent");
				}
				else if (Owner.IsDnaAmp)
				{
					yield return SplitCamelCase("SpeakerCurrent");
					yield return SplitCamelCase("AmpIn");
				}
				else if (Owner.Type == DeviceTypes.Nova4Amplifier || Owner.Type == DeviceTypes.Nova2Amplifier)
					yield return SplitCamelCase("ChannelOut");
				else if (Owner.IsOutboxDerivative)
					yield return SplitCamelCase("AmpIn");
				else if (Owner.Type == DeviceTypes.TitanAmplifier2000 || Owner.Type == DeviceTypes.CelesteCA || Owner.Type == DeviceTypes.CelesteNA || Owner.Type == DeviceTypes.EwirsCa)
					yield return SplitCamelCase("ChannelOut");
			}
		}

		public IEnumerable<ILevel> Levels
		{
			get
			{
				var lvls=LevelsDictionary;
				// Reading LevelsDictionary reconciles the entries first. Null values are skipped.
				foreach (var level in lvls.Keys.Select(k => lvls[k]).Where(v => v != null))
				{
					yield return level;
				}
			}
		}

		public IDictionary<string, ILevel> LevelsDictionary
		{
			get
			{
				if (Owner!=null)
				{
					// These types share levels with the first zone of the same ID in the owner's
					// Zones. If that zone is another object, its dictionary is returned and this
					// zone's own dictionary is left untouched.
					if (Owner.Type==DeviceTypes.CM9eReceiver || Owner.Type==DeviceTypes.CM9eTransmitter || Owner.Type==DeviceTypes.BeoLink2)
					{
						IAudioZone az = Owner?.Zones.OfType<IAudioZone>().FirstOrDefault(z => z.ID == ID);
						if (az!=null && az!=this) 
							return az.LevelsDictionary;
					}

                    // Each optional level is reconciled in turn. An existing Level is kept, so its
                    // edited values survive. A missing one is created by CreateLevel, and one the
                    // owner no longer supports is removed.
                    if (HasBgmLevel)
						_levels[LevelBgm] = _levels.Get(LevelBgm) ?? CreateLevel(LevelBgm);
					else if(_levels.ContainsKey(LevelBgm))
					    _levels.Remove(LevelBgm);
					if (HasOverallLevel)
						_levels[LevelOverall] = _levels.Get(LevelOverall) ?? CreateLevel(LevelOverall);
					else if(_levels.ContainsKey(LevelOverall))
						_levels.Remove(LevelOverall);
					if (HasPagingLevel)
						_levels[LevelPaging] = _levels.Get(LevelPaging) ?? CreateLevel(LevelPaging);
					else
						_levels.Remove(LevelPaging);

					if (HasEmergencyLevel)
						_levels[LevelEmergency] = _levels.Get(LevelEmergency) ?? CreateLevel(LevelEmergency);
					else
						_levels.Remove(LevelEmergency);

					if (HasDuckLevel)
						_levels[LevelDuck] = _levels.Get(LevelDuck) ?? CreateLevel(LevelDuck);
					else
						_levels.Remove(LevelDuck);

					// No branch here removes the Tone, Handset or Lineout entries once added.
					if (Owner.Type == DeviceTypes.WirelessMasterTransmitter || Owner.Type == DeviceTypes.WirelessSlaveReceiver || Owner.Type == DeviceTypes.CM9eReceiver)
					{
						_levels[LevelTone] = _levels.Get(LevelTone) ?? CreateLevel(LevelTone);
						_levels[LevelHandset] = _levels.Get(LevelHandset) ?? CreateLevel(LevelHandset);
						if (Owner.Type == DeviceTypes.WirelessMasterTransmitter)
							_levels[LevelLineout] = _levels.Get(LevelLineout) ?? CreateLevel(LevelLineout);
					}
                    // IP speakers and CM9eTransmitter always get these four levels, whatever the
                    // capability checks above decided.
                    if (Owner.IsIpSpeaker || Owner.Type==DeviceTypes.CM9eTransmitter)
                    {
                        _levels[LevelPaging] = _levels.Get(LevelPaging) ?? CreateLevel(LevelPaging);
                        _levels[LevelTone] = _levels.Get(LevelTone) ?? CreateLevel(LevelTone);
                        _levels[LevelEmergency] = _levels.Get(LevelEmergency) ?? CreateLevel(LevelEmergency);
                        _levels[LevelBgm] = _levels.Get(LevelBgm) ?? CreateLevel(LevelBgm);
                    }
					
				}
				
				// The live dictionary is returned, so callers that change it change the zone's
				// state directly.
				return _levels;
			}
			set
			{
				// Reference comparison only. Assigning a different dictionary with equal contents
				// still raises both notifications.
				if (_levels == value) 
					return;
				
				_levels = value;
				RaisePropertyChanged(() => LevelsDictionary);
				RaisePropertyChanged(() => Levels);
			}
		}

		#region Implementation of IAudioZone
		public int? DelayMS
		{
			get
			{
				
				// Reading clamps the stored value and writes it back. For example, 50 stored on a
				// Nova amplifier becomes 36. DNA and outbox owners also get a minimum of 1.
				// Unlisted owner types return null but keep _delayMs as stored.
				if (_delayMs<0)
					_delayMs = 0;

				if (Owner.IsTitanPowerAmpUnit || Owner.IsTitanDsp)
				{
					if (_delayMs > MaxDelayTitan)
						_delayMs = MaxDelayTitan;
					return _delayMs;
				}
				else if (Owner.Type == DeviceTypes.Nova4Amplifier || Owner.Type == DeviceTypes.Nova2Amplifier)
				{
					if (_delayMs > MaxDelayZop)
						_delayMs = MaxDelayZop;
					return _delayMs;
				}
				else if (Owner.Type == DeviceTypes.Zonara250U)
				{
					if (_delayMs > MaxDelayZop)
						_delayMs = MaxDelayZop;
					return _delayMs;
				}
				else if (Owner.IsDnaAmp || Owner.IsOutboxDerivative)
				{
					if (_delayMs < 1)
						_delayMs = 1;
					if (_delayMs > MaxDelayDna)
						_delayMs = MaxDelayDna;
					return _delayMs;
				}
				else if (Owner.Type == DeviceTypes.AmplifierB140 || Owner.Type == DeviceTypes.AmplifierG15)
				{
					if (_delayMs > MaxDelayT112)
						_delayMs = MaxDelayT112;
					return _delayMs;
				}
				else
				{ 
					return null;
				}
			}
			set
			{
				if (_delayMs != value)
				{
					// A null value is stored as 0.
					_delayMs = value ?? 0;
					RaisePropertyChanged(() => DelayMS);
				}
			}
		}

		public int? BGMChannelIndex
		{
			get
			{
				// Null while the zone is disabled or the owner doesn't listen to BGM. The system's
				// bus router always uses channel 0. Otherwise an unset channel is defaulted to 0
				// and stored.
				if (!IsEnabled || !Owner.ListensToBgm) 
					return null;

				if (Owner.ParentSystem?.LocalSystem!=null && Owner.ParentSystem.LocalSystem.BusRouter == Owner)
					return 0;

				return _bgmChannel ?? (_bgmChannel = 0);
			}
			set
			{
				
				_bgmChannel = value;
				RaisePropertyChanged(() => BGMChannelIndex);
				RaisePropertyChanged(() => BGMChannel);
			}
		}

		public IAudioSource BGMChannel
		{
			get
			{
				// A positive index selects a BGM feed of the BGM device by BgmIndex. An index of 0
				// looks instead among the owner's own BGM feeds for DeviceIndex 0.
				if (BGMChannelIndex>0)
					return (Owner as IDevice)?.BGMDevice?.AudioFeeds?.FirstOrDefault(c =>
						c.FeedType.HasFlag(AudioFeedType.Bgm) && c.BgmIndex == BGMChannelIndex);

				var src = Owner as IAudioSourceDevice;
				return src?.AudioFeeds?.FirstOrDefault(c =>
					c.FeedType.HasFlag(AudioFeedType.Bgm) && c.DeviceIndex == BGMChannelIndex);
			}
			set
			{
				// BgmIndex is preferred. A feed with no BgmIndex uses its DeviceIndex, and null
				// maps to channel 0.
				if (value!=null && value.BgmIndex.HasValue)
					BGMChannelIndex = value.BgmIndex;
				else
					BGMChannelIndex = value?.DeviceIndex ?? 0;
			}
		}

		
		public int? BGMBundle
		{
			get
			{
                // Follows the same source resolution as BGMBundleIndex, but only for a positive
                // channel.
                if (BGMChannelIndex<=0)
                    return null;

                var device = Owner.BGMDevice as ICobranetTransmitterOwner;
				if (device == null)
					return null;

				if (Owner.BGMDevice == null)
					return null;

				if (device.Type == DeviceTypes.Multiconnection && device.OwnerDeviceID == -1)
					device = Owner.ParentSystem?.LocalSystem?.DeviceList?.OfType<ICobranetTransmitterOwner>()
						.FirstOrDefault(d => d.Type == DeviceTypes.NA2I || d.Type==DeviceTypes.NA2IPD);

				if (device == null)
					return null;

				if (!Device.CobranetDeviceTypes.Contains(device.Type ?? DeviceTypes.None)) // the device is not cobranet; it must use bgm bus
					return null;
				// Non-Nova2 sources use the bundle of their first BGM-type transmitter. A Nova2
				// picks the transmitter whose ID equals the channel index.
				if (device.Type != DeviceTypes.Nova2Amplifier)
					return
						device.Transmitters?.FirstOrDefault(t=>t.Type==CobranetTransmitterTypes.Bgm)?.Bundle;
				
                    return
                        device.Transmitters?.FirstOrDefault(t =>t.ID==BGMChannelIndex)?.Bundle;
            }
		}
		
		public int? BGMDeviceID
		{
			get => _bgmDeviceId;
			set
			{
				
				// BGMDevice, BGMBundle and BGMBundleIndex all depend on this ID, so they are
				// notified with it.
				if (_bgmDeviceId!=value)
				{
					_bgmDeviceId = value;
					RaisePropertyChanged(() => BGMDeviceID);
					RaisePropertyChanged(() => BGMDevice);
					RaisePropertyChanged(() => BGMBundle);
					RaisePropertyChanged(() => BGMBundleIndex);
				}
			}
		}

		public IDevice BGMDevice
		{
			get
			{
				// Looked up by ID in ParentSystem's device list, not the local system's.
				return BGMDeviceID.HasValue
					? Owner?.ParentSystem?.DeviceList?.FirstOrDefault(d => d.ID == BGMDeviceID)
					: null;
			}
			set => BGMDeviceID = value?.ID;
		}

		public bool? BGMEnable
		{
			// A disabled zone reports null. The setter stores null as true.
			get => IsEnabled ? _bgmEnable : (bool?) null;
			set
			{
				if (value != _bgmEnable)
				{
					_bgmEnable = value ?? true;
					RaisePropertyChanged(() => BGMEnable);
				}
			}
		}

		public int? NightTimeOffset
		{
			get => HasOverallLevel ? _nightTimeOffset ?? (_nightTimeOffset = 0) : (int?) null;
			set
			{
				if (_nightTimeOffset != value)
				{
					// The offset is stored as zero or negative, e.g. 5 becomes -5 and -3 stays -3.
					// The getter turns a null into 0 when the owner has an overall level.
					_nightTimeOffset = value > 0 ? -(value ?? 0) : value;
					RaisePropertyChanged(() => NightTimeOffset);
				}
			}
		}

		public int? EmergencyOffset
		{
			// Defaults to 6 on first read where the offset applies.
			get => HasEmergencyOffset ? _emergencyOffset ?? (_emergencyOffset = 6) : (int?) null;

			set
			{
				if (_emergencyOffset != value)
				{
					_emergencyOffset = value;
					RaisePropertyChanged(() => EmergencyOffset);
				}
			}
		}

		/// <summary>
		/// Created on first read for qualifying owners and cached.
		/// </summary>
		public IAmbient Ambient => HasAmbient ? _ambient ?? (_ambient = new Ambient(this)) : null;

		public int? MonitorBundle => Owner?.MonitorBundle;
		#endregion

		#region Overrides of IClonable<IZone>

		public override IZone Clone()
		{
			// MemberwiseClone is a shallow copy, so the levels are replaced with a dictionary of
			// cloned levels. The copy is taken through the getter, which reconciles the entries
			// first.
			var result = MemberwiseClone() as AudioZone;
			if (result!=null)
			{
				result.LevelsDictionary = LevelsDictionary?.ToDictionary(p=>p.Key, p=>p.Value?.Clone());
			}

			return result;
		}

		#endregion

		#region Overrides of Zone

		public override void ParseModel(ZC model)
		{
			base.ParseModel(model);
			// The BGM channel and enable flag are applied through their setters, so notifications
			// fire and a null enable flag becomes true.
			BGMChannelIndex=model.BGMChannelIndex;
			BGMEnable = model.BGMEnable;
			
			DelayMS = model.DelayMS;
			EmergencyOffset = model.EmergencyOffset;
			NightTimeOffset = model.NightTimeOffset;
			
			if (model.LevelsDictionary!=null)
			{
				
				// Only model levels whose key the reconciled dictionary already has are applied.
				// Keys the current owner doesn't support are dropped, and the existing Level
				// objects are updated in place.
				var lvls = LevelsDictionary ?? new Dictionary<string, ILevel>();
				
				foreach (var k in model.LevelsDictionary.Keys)
				{
					if (!lvls.ContainsKey(k))
						continue;
					var l = model.LevelsDictionary[k];
					var lvl = lvls[k];
					lvl.ParseModel(l);
					
					lvls[k]=lvl;
				}
				LevelsDictionary = lvls;
			}
			
		}
		#endregion

		#region Overrides of Zone

		public override void ApplyToModel(ZC model)
		{
			base.ApplyToModel(model);
			// A null channel index, e.g. on a disabled zone, is written as 0. The levels are
			// reconciled by the getter before export, and null entries are skipped.
			model.BGMChannelIndex=BGMChannelIndex??0;
			model.BGMEnable = BGMEnable;
			
			model.DelayMS = DelayMS;
			model.EmergencyOffset = EmergencyOffset;
			model.NightTimeOffset = NightTimeOffset;
			var lvls = LevelsDictionary;
			if (lvls!=null)
			{
				var levels = new Dictionary<string, ModelLevel>();
				foreach (var k in lvls.Keys.ToList())
				{
					var l = lvls[k];
					if (l!=null)
					{
						var lvl = new ModelLevel();
						l.ApplyToModel(lvl);
						levels.Add(k, lvl);
					}
				}
				
				model.LevelsDictionary = levels;
			}
			
		}
		#endregion

		#region Private Methods
		private string SplitCamelCase(string source)
		{
			// Puts a space before every capital letter, then Trim removes the one added before the
			// first letter.
			return Regex.Replace(
				source,
				"([A-Z])",
				" $1",
				RegexOptions.CultureInvariant).Trim();
		}

		private Level CreateLevel(string levelName)
		{
			

			// Duck levels use the same numbers for every owner type: -60 and -6, with a current
			// value of -20.
			if (levelName == LevelDuck)
				return new Level(this, GetLevelName(levelName), -60, -6)
				{
					CurrentValue = -20,
				};
			switch (Owner.Type)
			{
				case DeviceTypes.TouchMicrophone:
				case DeviceTypes.CM9eTransmitter:
				case DeviceTypes.UniversalPanel:
					return new Level(this, GetLevelName(levelName), 0, 9)
					{
						CurrentValue = 7
					};
				case DeviceTypes.BeoLink:
					return new Level(this, GetLevelName(levelName), -100, 20)
					{
						CurrentValue = 0
					}; 
				default:
				{
					var result = new Level(this, GetLevelName(levelName), -60, 10)
					{
						CurrentValue = -20
					}; 
					// Emergency levels in the default branch start at 6 instead of -20.
					if (levelName == LevelEmergency)
						result.CurrentValue = 6;
					return result;
				}
			}

			
		}
		/// <summary>
		/// Keys not listed map to "Unknown Level".
		/// </summary>
		private static string GetLevelName(string levelKey)
		{

			var result = string.Empty;

			switch (levelKey)
			{
				case LevelBgm:
					result = "BGM";
					break;
				case LevelPaging:
					result = "Paging/Intercom";
					break;
				case LevelOverall:
					result = "Overall";
					break;
				case LevelTone:
					result = "Tone";
					break;
				case LevelHandset:
					result = "Handset";
					break;
				case LevelEmergency:
					result = "Emergency";
					break;
				case LevelLineout:
					result = "Line Out";
					break;
				case LevelDuck:
					result = "Duck";
					break;
				default:
					result = "Unknown Level";
					break;
			}

			return result;
		}

		#endregion

		#region Fields

		private int _delayMs;

		private IAmbient _ambient;

		/// <summary>
		/// Snapshot used by the edit methods. It is non-null only between BeginEdit and the
		/// following EndEdit or CancelEdit.
		/// </summary>
		private AudioZone _beforeEdit;

		private int? _bgmChannel;


		private IEQObject _eq;
		private IEQObject _lineoutEq;

		private int? _bgmDeviceId;

		private bool _bgmEnable = true;

		/// <summary>
		/// Starts empty. The LevelsDictionary getter fills it and its setter replaces it.
		/// </summary>
		private IDictionary<string, ILevel> _levels = new Dictionary<string, ILevel>();


		private int? _nightTimeOffset;

		private int? _emergencyOffset;



		private ISoundMaskEQObject _soundMaskingEq;
		#endregion

		#region Overrides of Zone

		public override void BeginEdit()
		{
			base.BeginEdit();
			
			// A nested BeginEdit keeps the first snapshot, so a cancel returns to the state before
			// the outermost edit.
			if (_beforeEdit==null)
			{
				_beforeEdit = MemberwiseClone() as AudioZone;
				if (_beforeEdit!=null)
				{
					_beforeEdit.LevelsDictionary = LevelsDictionary?.ToDictionary(p=>p.Key, p=>p.Value.Clone());
				}
			}
			
		}

		public override void CancelEdit()
		{
			base.CancelEdit();
			
			if (_beforeEdit==null)
				return;
			
			// Values are restored through the setters, so notifications fire. If the snapshot's
			// channel resolves to no feed, BGMChannel is null and the channel index is set to 0.
			BGMDeviceID = _beforeEdit.BGMDeviceID;
			BGMChannel = _beforeEdit.BGMChannel;
			BGMEnable = _beforeEdit.BGMEnable;
			// The raw field is used, not the snapshot's getter, which would clamp and write back
			// on the snapshot.
			DelayMS = _beforeEdit._delayMs;
			EmergencyOffset= _beforeEdit.EmergencyOffset;
			NightTimeOffset= _beforeEdit.NightTimeOffset;
			// The levels are cloned again so the live zone never holds the snapshot's level
			// objects.
			LevelsDictionary = _beforeEdit.LevelsDictionary?.ToDictionary(p=>p.Key, p=>p.Value?.Clone());

			_beforeEdit = null;
		}

		public override void EndEdit()
		{
			base.EndEdit();
			
			// Keeps the edited values and discards the snapshot, so the next BeginEdit takes a
			// fresh one.
			_beforeEdit=null;
		}
		#endregion
	}
}
