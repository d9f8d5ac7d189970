/*
 * Part of the Device class that classifies device types and builds per-device child objects.
 * GetDeviceCategory is static and first rejects type and soundcard pairs that cannot go together,
 * then maps the type to a category name. GenerateZone chooses relay, audio or display zones by
 * device type. BuildActionList trims the action list once per instance. Clone makes a shallow copy
 * and then gives it new collections, so the copy and the original do not share list instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class Device
	{
		/// <summary>
		/// Returns null when the type is not allowed with the given soundcard, or when the type has
		/// no category. Callers should treat null as "do not list".
		/// </summary>
		public static string GetDeviceCategory(DeviceTypes type, SoundcardTypes soundcardType)
		{
			// With no soundcard, only types in IPOnlyDeviceTypes are accepted.
			if (soundcardType == SoundcardTypes.NONE && !IPOnlyDeviceTypes.Contains(type)) return null;
			// Dante cards accept Dante device types and IP-only types.
			if ((soundcardType == SoundcardTypes.DANTE_32 || soundcardType == SoundcardTypes.DANTE_64) && (!DanteDeviceTypes.Contains(type) && !IPOnlyDeviceTypes.Contains(type))) return null;
			// REDUNDANT and NON_REDUNDANT are checked against the CobraNet type set, so they count
			// as CobraNet cards here.
			if ((soundcardType == SoundcardTypes.REDUNDANT || soundcardType == SoundcardTypes.NON_REDUNDANT) && (!CobranetDeviceTypes.Contains(type) && !IPOnlyDeviceTypes.Contains(type))) return null;

			switch (type)
			{
				case DeviceTypes.COBRANET_AUDIO_EXPANDER:
				case DeviceTypes.AUDIO_GATEWAY_CARD:
				case DeviceTypes.KEYPAD_ADAPTER_CARD:
				case DeviceTypes.OCS_EXTENDER:
				case DeviceTypes.TITAN_DSP:
					return Category_ControllersSubsystems;



				case DeviceTypes.KEYPAD:
				case DeviceTypes.ENTRY_PHONE:
				case DeviceTypes.KEYPAD_H_TOUCH:
					return Category_CobraNetMicStations;

				case DeviceTypes.DANTE_MIC_STATION_STANDARD:
				case DeviceTypes.DANTE_MIC_STATION_HALF:
				case DeviceTypes.DANTE_MIC_STATION_H_TOUCH_HALF:
				case DeviceTypes.DANTE_MIC_STATION_H_TOUCH_FULL:
					return Category_DanteMicStations;


				case DeviceTypes.SPEAKER_300:
				case DeviceTypes.SPEAKER_600:
				case DeviceTypes.VIS_REMOTE_PLAYER:
				case DeviceTypes.RACK_LOUDSPEAKER:

				case DeviceTypes.CEILING_SPEAKER_SENSOR:
				case DeviceTypes.CEILING_SPEAKER_BYPASS:

				case DeviceTypes.SPEAKER_EXPANDER:
				case DeviceTypes.SPEAKER_EXPANDER_V2:
				case DeviceTypes.SPEAKER_300_new:
				case DeviceTypes.SPEAKER_600_new:
				case DeviceTypes.ETHERNET_SWITCH_512P:
				case DeviceTypes.ETHERNET_SWITCH_160N:
					return Category_CobraNetAmplifiersOptions;

				case DeviceTypes.DANTE_MAIN_STATION:
					// The same unit moves category with its card: DANTE_32 or DANTE_64 gives the
					// Dante amplifiers category, and any other accepted soundcard gives the
					// CobraNet one.
					return (soundcardType == SoundcardTypes.DANTE_32 || soundcardType == SoundcardTypes.DANTE_64) ? Category_DanteAmplifiersOptions : Category_CobraNetAmplifiersOptions;
									
				case DeviceTypes.DSTAMP350:
				case DeviceTypes.DSTAMP550:
				case DeviceTypes.DSTAMP860:
				case DeviceTypes.DSTAMP1440:
				case DeviceTypes.DANTE_POWER_AMP_350:
				case DeviceTypes.DANTE_POWER_AMP_550:
				case DeviceTypes.DANTE_POWER_AMP_1440:
					return Category_DanteAmplifiersOptions;

				case DeviceTypes.NETWORK_DISPLAY:
				case DeviceTypes.DANTE_SPEAKER_300:
				case DeviceTypes.DANTE_SPEAKER_600:
					return Category_EndpointGroups;

				case DeviceTypes.AUX_EXPANDER:
				case DeviceTypes.VIRTUAL_ZONE_CONTROL:
				case DeviceTypes.SQUASH_MAIN_UNIT:
				case DeviceTypes.SQUASH_NIGHT_CLUB_UNIT:
				case DeviceTypes.VS2_CONTROLLER:
				case DeviceTypes.OEM_OPEN:
				case DeviceTypes.I_EXPAND_OPEN:
					return Category_CobraNetLineLevelAudioDevices;

				case DeviceTypes.GENERIC_COBRA:
				case DeviceTypes.GENERIC_AMP:
				case DeviceTypes.PAGE_ZONE_8:
				case DeviceTypes.P256_INTERFACE:
				case DeviceTypes.SPEAKER_GATEWAY_POWERED:
				case DeviceTypes.SPEAKER_GATEWAY:
				case DeviceTypes.EVENT_ONE:
				case DeviceTypes.TASKMASTER:
				case DeviceTypes.GENERIC_NON_COBRA:
				case DeviceTypes.OCS1000:
				case DeviceTypes.D128:
					return Category_ThirdPartyDevices;
			}
			// Types that pass the soundcard checks but have no case above, for example
			// ANCILLARY_EXPANDER, also end here with null.
			return null;
		}


		/// <summary>
		/// Checks run in order: relay-only types, the mixed I_EXPAND_OPEN, audio types, then
		/// display types. The first match decides the zone class.
		/// </summary>
		public IZone GenerateZone(int zoneId, string zoneDesc)
		{
			if (Type == DeviceTypes.ANCILLARY_EXPANDER ||
				Type == DeviceTypes.PAGE_ZONE_8 ||
				Type == DeviceTypes.P256_INTERFACE ||
				Type == DeviceTypes.SPEAKER_GATEWAY_POWERED ||
				Type == DeviceTypes.GENERIC_COBRA ||
				Type == DeviceTypes.GENERIC_AMP ||
				Type == DeviceTypes.SPEAKER_GATEWAY)
			{
				return new RelayZone(this, zoneId, zoneDesc);
			}

			if (Type == DeviceTypes.I_EXPAND_OPEN)
			{
				// Zone ids up to 2 are audio zones and higher ids are relay zones. For example,
				// zoneId 3 gives a RelayZone. The cast gives both branches of the conditional a
				// common type.
				return zoneId <= 2 ? (IZone) new AudioZone(this, zoneId, zoneDesc) : new RelayZone(this, zoneId, zoneDesc);
			}

			// The Titan flags are checked in addition to the explicit type list.
			if (IsTitanPowerAmpUnit || IsTitanDsp ||
				Type == DeviceTypes.DSTAMP860 ||
				Type == DeviceTypes.SPEAKER_300_new ||
				Type == DeviceTypes.AUX_EXPANDER ||
				Type == DeviceTypes.RACK_LOUDSPEAKER ||
				Type == DeviceTypes.DSTAMP350 ||
				Type == DeviceTypes.CEILING_SPEAKER_SENSOR ||
				Type == DeviceTypes.CEILING_SPEAKER_BYPASS ||
				Type == DeviceTypes.DANTE_POWER_AMP_350 ||
				Type == DeviceTypes.DANTE_POWER_AMP_550 ||
				Type == DeviceTypes.EVENT_ONE ||
				Type == DeviceTypes.AUDIO_GATEWAY_CARD ||
				Type == DeviceTypes.VIS_REMOTE_PLAYER ||
				Type == DeviceTypes.DANTE_SPEAKER_EXPANDER ||
				Type == DeviceTypes.DANTE_AUX_EXPANDER ||
				Type == DeviceTypes.DANTE_SPEAKER_600 ||
				Type == DeviceTypes.DANTE_SPEAKER_300 ||
				Type == DeviceTypes.D128 ||
				Type == DeviceTypes.TASKMASTER ||
				Type == DeviceTypes.DANTE_CEILING_SPEAKER ||
				Type == DeviceTypes.DANTE_RACK_LOUDSPEAKER ||
				Type == DeviceTypes.DANTE_POWER_AMP_1440 ||
				Type == DeviceTypes.DSTAMP1440 ||
				Type == DeviceTypes.SPEAKER_600_new ||
				Type == DeviceTypes.KEYPAD ||
				Type == DeviceTypes.KEYPAD_H_TOUCH ||
				Type == DeviceTypes.DANTE_MIC_STATION_STANDARD)
			{
				return new AudioZone(this, zoneId, zoneDesc);
			}

			if (Type == DeviceTypes.NETWORK_DISPLAY || Type == DeviceTypes.EURODISPLAY)
			{
				return new DisplayZone(this, zoneId, zoneDesc);
			}

			// No exception is thrown. An error is reported and null is returned, so callers must
			// handle a missing zone.
			Messages.SendError($"Unknown zone type for device type: {Type}.  Can't generate zone");
			return null;
		}

		public int NextExt8000ZoneID()
		{
			// Adding 0 keeps Max from failing on an empty sequence, so the first id is 1. With
			// existing ids 2 and 5 the result is 6. Gaps are not reused.
			return Ext8000Zones.Select(x => x.ID).Concat(new[] { 0 }).Max() + 1;
		}

		/// <summary>
		/// The lock and the builtActions flag make the trimming run at most once per instance, even
		/// when called from several threads. A device with a null Type is still marked as built.
		/// </summary>
		public void BuildActionList()
		{
			lock (this)
			{
				if (!builtActions)
				{
					builtActions = true;
					var thisType = Type;
					if (thisType.HasValue)
					{
						switch (thisType.Value)
						{
							case DeviceTypes.ENTRY_PHONE:
								// Removes from the end until five remain. For example, seven
								// actions lose their last two.
								while (Actions.Count() > 5)
									RemoveAction(Actions.Last());
								break;
						}
					}
					builtActions = true;
				}
			}
		}

		/// <summary>
		/// Raised when the FaultList property has changed, updates calculated fields
		/// </summary>
		public void FaultChanged()
		{
			RaisePropertyChanged(() => FaultList);
			RaisePropertyChanged(() => HasFaults);
			RaisePropertyChanged(() => FaultString);
			RaisePropertyChanged(() => ExpandedFaultString);

			// IsOnline is raised together with the fault properties, so bindings re-read it at the
			// same time.
			RaisePropertyChanged(() => IsOnline);
		}

		public Device Clone()
		{
			// MemberwiseClone copies fields only by reference. Each collection below is therefore
			// replaced, otherwise edits to the copy would show up in the original.
			var d = this.MemberwiseClone() as Device;
			if (d != null)
			{
				d.ipAddresses = new List<string>();
				foreach (var addr in ipAddresses)
				{
					d.ipAddresses.Add(addr);
				}
				d.danteModules = new ObservableCollection<IDanteModule>();
				foreach (var module in danteModules)
				{
					d.danteModules.Add(module.Clone());
				}
				d.transmitters = new List<ICobranetTransmitter>();
				foreach (var transmitter in transmitters)
				{
					d.transmitters.Add(transmitter.Clone());
				}
				d.audioFeeds = new ObservableCollection<IAudioSource>();
				foreach (var feed in audioFeeds)
				{
					// Each feed clone receives the new device d as its argument, not this one.
					d.audioFeeds.Add(feed.Clone(d));
				}
				d.visScreens = new ObservableCollection<IVisScreen>();
				foreach (var screen in visScreens)
				{
					d.visScreens.Add(screen.Clone());
				}
				d.receivers = new List<ICobranetReceiver>();
				foreach (var receiver in receivers)
				{
					d.receivers.Add(receiver.Clone());
				}
				d.zones = new ObservableCollection<IZone>();
				foreach (var zone in zones)
				{
					d.zones.Add(zone.Clone());
				}
				d.ext8000Zones = new ObservableCollection<IExt8000Zone>();
				foreach (var zone in ext8000Zones)
				{
					d.ext8000Zones.Add(zone.Clone());
				}
				d.coControllers = new ObservableCollection<CoController>();
				foreach (var controller in coControllers)
				{
					// CoController objects are added as the same instances, not cloned, so both
					// devices refer to the same controllers.
					d.coControllers.Add(controller);
				}
				d.noiseSensorGroups = new List<INoiseSensorGroup>();
				foreach (var group in noiseSensorGroups)
				{
					d.noiseSensorGroups.Add(group.Clone());
				}
				d.sipExtensions = new ObservableCollection<ISIPExtension>();
				foreach (var ext in sipExtensions)
				{
					d.sipExtensions.Add(ext.Clone());
				}
				// When AmpSlots is null, the copy keeps the null it got from MemberwiseClone.
				if (AmpSlots != null)
				{
					d.AmpSlots = this.AmpSlots.Select(x => x.Clone()).ToList();
				}
				d.buttonActions = new ObservableCollection<IIntercomButtonAction>();
				// Reads through the ButtonActions property rather than the field, and passes the
				// new device to each clone.
				foreach (var button in this.ButtonActions)
				{
					d.buttonActions.Add(button.Clone(d));
				}
			}
			return d;
		}
	}
}
