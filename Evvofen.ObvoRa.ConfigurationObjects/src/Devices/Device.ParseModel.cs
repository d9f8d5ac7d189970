/*
 * Copies a serialized device model into this view-model device, field by field, and rebuilds each
 * child collection as view-model objects that hold this device as their parent. PtM_Interact
 * devices take their primary and backup CobraNet IPs and their Dante modules from the first
 * matching sub-units. Other device types gather every distinct network address, and every Dante
 * sub-unit becomes a module. Existing audio feeds are matched by DeviceIndex and updated in place.
 * Nearly every other child object is created fresh. InvalidateZones lets callers mark the zone
 * list as stale after parsing.
 */
#region Using

using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using System.ComponentModel.DataAnnotations;
#endregion

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class Device : EvvofenViewModelBase, IIPv4Device
	{
		#region IDevice Members

		public void ParseModel(Model.Devices.Device m)
		{
			// ID and Type are set first because later steps read the Type property: Dante module
			// selection and the naming of levels.
			ID = m.ID;
			Type = m.Type;
			#region Network

			// Only the non-Interact branch fills temp; an Interact device leaves ipAddresses as it
			// was.
			var temp = new List<string>();
			if(m.Type == DeviceTypes.PtM_Interact)
			{
				if(m.SubUnits != null)
				{
					var networkUnits = m.SubUnits.Where(su => su.Network != null).ToList();
					// The first sub-unit with a network becomes the primary and the second becomes
					// the backup; any further ones are ignored. With none, both properties keep
					// their previous values.
					if(networkUnits.Count > 0) CobraNetIP = networkUnits[0].Network?.IpAddress;
					if(networkUnits.Count > 1) BackupCobranetIP = networkUnits[1].Network?.IpAddress;
				}
			}
			else
			{
				if(m.Network?.IpAddress != null)
					temp.Add(m.Network.IpAddress);

				if(m.SubUnits != null)
					temp.AddRange(m.SubUnits.Select(o => o.Network?.IpAddress));

				// Distinct collapses repeats, so a device address also reported by a sub-unit, as
				// in A, A, B, yields A, B. The backing field is written directly, which is why the
				// IPAddresses change is raised by hand right after.
				ipAddresses = temp.Distinct().ToList();
			}
			RaisePropertyChanged(() => this.IPAddresses);

			#endregion

			this.Model = m.Model;
			this.NumChannels = m.NumChannels;

			if(m.AudioFeeds != null)
			{
				var audioFeeds = new List<IAudioSource>();
				foreach(var feed in m.AudioFeeds)
				{
					// check if this audiofeed has already been parsed into the device, if so update it, if not create it

					IAudioSource audioSource = AudioFeeds.FirstOrDefault(i => i.DeviceIndex == feed.DeviceIndex) ?? new AudioSource(this);
					audioSource.ParseModel(feed);

					audioFeeds.Add(audioSource);
				}

				AudioFeeds = audioFeeds;
			}

			AccessCode = m.AccessCode;

			if(m.AmpSlots != null)
			{
				var ampSlots = new List<IAmpSlot>();
				foreach(var slot in m.AmpSlots)
				{
					// Unlike audio feeds, amp slots are never matched against existing ones; every
					// parse creates new objects.
					var ampSlot = new AmpSlot(this);
					ampSlot.ParseModel(slot);
					ampSlots.Add(ampSlot);
				}

				AmpSlots = ampSlots;
			}



			BackupAmpInstalled = m.BackupAmpInstalled;
			BGMDeviceID = m.BGMDeviceID;
			BackupDnaDeviceID = m.BackupDnaDeviceID;
			BasDeviceID = m.BasDeviceID;
			BitDepth = m.BitDepth;
			Bus = m.Bus;
			BusManagerIP = m.BusManagerIP;

			if(m.ButtonActions != null)
			{
				var actions = new List<IIntercomButtonAction>();
				foreach(var mod in m.ButtonActions)
				{
					var newAction = new IntercomButtonAction(this);
					newAction.ParseModel(mod);
					actions.Add(newAction);
				}

				ButtonActions = actions;
			}

			// The model's ButtonTemplateID is stored under the MicTemplateID name.
			MicTemplateID = m.ButtonTemplateID;

			if(m.CoControllerIPs != null)
				CoControllers = m.CoControllerIPs.Select(s => new CoController(s)).ToList();

			Codec = m.Codec;
			CommandPort = m.CommandPort;

			/// Parse DanteModules
			if(m.SubUnits != null)
			{
				// The backup sub-units are only examined when m.SubUnits is non-null, since this
				// whole block is skipped otherwise.
				var mods = new List<IDanteModule>();

				if(Type == DeviceTypes.PtM_Interact)
				{
					// Only the first Dante sub-unit of each list is used, so mods holds at most
					// two entries, with primary first and backup second.
					var primary = m.SubUnits?.Where(su => su.SubUnitType == "dante")?.ToList();

					if(primary?.Any() == true)
					{
						var danteMod = new DanteModule(ParentSystem, this);
						danteMod.ParseModel(primary[0]);
						mods.Add(danteMod);
					}

					var secondary = m.BackupSubUnits?.Where(su => su.SubUnitType == "dante")?.ToList();

					if(secondary?.Any() == true)
					{
						var danteMod = new DanteModule(ParentSystem, this);
						danteMod.ParseModel(secondary[0]);
						mods.Add(danteMod);
					}
				}
				else
				{
					// PAM.
					foreach(var subUnit in m.SubUnits.Where(su => su.SubUnitType == "dante"))
					{
						var danteMod = new DanteModule(ParentSystem, this);
						danteMod.ParseModel(subUnit);

						mods.Add(danteMod);
					}
				}

				DanteModules = mods;
			}

			Description = m.Description;
			DefaultChannelLevel = m.DefaultChannelLevel;
			DeviceName = m.DeviceName;
			DialoutRingingTimeoutSeconds = m.DialoutRingingTimeoutSeconds;
			DialoutUserInactivityTimeoutSeconds = m.DialoutUserInactivityTimeoutSeconds;
			Disabled = m.Disabled;
			EmergencyPagingBundle = m.EmergencyPagingBundle;
			EmergencyPagingButtonNumber = m.EmergencyPagingButtonNumber;
			EmergencyPagingEnabled = m.EmergencyPagingEnabled;
			EmergencyPagingEntryCode = m.EmergencyPagingEntryCode;
			EnhancedVisualPagingEndpoint = m.EnhancedVisualPagingEndpoint;

			if(m.External8000Zones != null)
			{
				var zones = new List<IExt8000Zone>();
				foreach(var zone in m.External8000Zones)
				{
					var ext8000Zone = new Ext8000Zone(this);
					ext8000Zone.ParseModel(zone);
					zones.Add(ext8000Zone);
				}

				Ext8000Zones = zones;
			}

			ExternalSource = m.ExternalSource;
			ExternalSourceBus = m.ExternalSourceBus;
			ExternalSourceID = m.ExternalSourceID;
			FirstBGMInput = m.FirstBGMInput;
			FrameNumber = m.FrameNumber;




			// Assigned to the backing field, so the property setter is not run here.
			hasExpansion = m.HasExpansion;

			InputOutputChannel = m.InputOutputChannel;

			InputTransmitter = m.InputTransmitter;

			IntercomAnnouncementClassID = m.IntercomAnnouncementClassID;
			IntercomChimeID = m.IntercomChimeID;
			IntercomRequestAcknowledgementToneID = m.IntercomRequestAcknowledgementToneID;
			IntercomRequestPromptID = m.IntercomRequestPromptID;
			IntercomToneID = m.IntercomToneID;

			Is1200 = m.Is1200;
			IsOutputDevice = m.IsOutputDevice;
			IsBGMSource = m.IsBGMSource;

			// A device with no network section is treated as having a static address.
			IsDynamicIP = m.Network?.IsDynamicIp ?? false;
			Language = m.Language;


			if(m.LevelsDictionary != null)
			{
				// A new dictionary replaces any previous one, so every level in the model is
				// rebuilt from the device type and its key.
				LevelsDictionary = new Dictionary<string, ILevel>();
				foreach(var levelKey in m.LevelsDictionary.Keys.ToList())
				{
					Model.Level lvl = m.LevelsDictionary[levelKey];
					if(LevelsDictionary.ContainsKey(levelKey))
					{
						LevelsDictionary[levelKey].ParseModel(lvl);

					}
					else
					{
						// The level's display name comes from the device type and key. The
						// constructor receives -60 and 10 before the model values are parsed in.
						var newLvl = new Level(this, GetLevelName(Type.GetValueOrDefault(), levelKey), -60, 10);
						newLvl.ParseModel(lvl);
						LevelsDictionary.Add(levelKey, newLvl);
					}
				}
			}


			LocalReceivePort = m.LocalReceivePort;
			LocalSipIpAddress = m.LocalSipIpAddress;
			Location = m.Location;
			LockEnabled = m.LockEnabled;

			if(m.LogicInputs != null)
			{
				var inputs = new List<ILogicInput>();
				foreach(var input in m.LogicInputs)
				{
					// The supervision setting passed to each logic input is looked up by that
					// input's ID.
					var li = new LogicInput(this, LogicSlotSupervised(input.ID));
					li.ParseModel(input);
					inputs.Add(li);
				}
				LogicInputs = inputs;
			}

			LoginTimeout = m.LoginTimeout;
			this.Model = m.Model;
			MACAddress = m.Network?.MacAddress;
			MasterDeviceID = m.MasterDeviceID;

			MicLocal1ID = m.MicLocal1ID;
			MicLocal2ID = m.MicLocal2ID;
			MicLocal3ID = m.MicLocal3ID;
			MicLocal4ID = m.MicLocal4ID;

			if(m.MicNumbers != null)
			{
				// MicNumbers is zero-based, while SetMicNumber takes one-based slots. Zero entries
				// are skipped, so [0, 205] calls SetMicNumber(2, 205) only.
				for(var i = 0; i < m.MicNumbers.Count; i++)
					if(m.MicNumbers[i] != 0) SetMicNumber(i + 1, m.MicNumbers[i]);
			}


			MonitorEnabled = m.MonitorEnabled;

			NumChannels = m.NumChannels;
			NodeID = m.NodeID;
			NodeIDOffset = m.NodeIDOffset;
			if(m.NoiseSensorGroups != null)
			{
				var groups = new List<INoiseSensorGroup>();
				foreach(var noiseSensorGroup in m.NoiseSensorGroups)
				{
					var nsuGroup = new NoiseSensorGroup(this);
					nsuGroup.ParseModel(noiseSensorGroup);
					groups.Add(nsuGroup);
				}

				NoiseSensorGroups = groups;
			}

			NonEvvofenDdc = m.NonEvvofenDdc;
			OwnerDeviceID = m.OwnerDeviceID;

			PDRPBus = m.PDRPBus;
			PhoneEchoCancellationTimeMS = m.PhoneEchoCancellationTimeMS;
			PhoneMenuRepeatCount = m.PhoneMenuRepeatCount;
			PhoneNoiseFloorLevel = m.PhoneNoiseFloorLevel;
			PollRate = m.PollRate;
			PullUpResistor = m.PullUpResistor;

			RTPMode = m.RTPMode;

			if(m.Receivers != null)
			{
				var receivers = new List<ICobranetReceiver>();
				foreach(var receiver in m.Receivers)
				{
					var cr = new CobranetReceiver(this);
					cr.ParseModel(receiver);
					receivers.Add(cr);
				}

				Receivers = receivers;
			}

			RecordZone = m.RecordZone;
			RemoteReceivePort = m.RemoteReceivePort;
			ReportPort = m.ReportPort;
			SystemNumber = m.SystemNumber;

			SampleRate = m.SampleRate;

			// Sidekick types go straight into backing fields, not through the property setters.
			sidekickType1 = m.SidekickType1;
			sidekickType2 = m.SidekickType2;
			sidekickType3 = m.SidekickType3;

			if(m.SipExtensions != null)
			{
				var extensions = new List<ISIPExtension>();

				foreach(var sipExtension in m.SipExtensions)
				{
					var newSipExtension = new SIPExtension(this);
					newSipExtension.ParseModel(sipExtension);
					extensions.Add(newSipExtension);
				}

				SIPExtensions = extensions;
			}

			Start = m.Start;
			SubUnit = m.SubUnit;
			SupervisionDetails = m.SupervisionDetails;
			SupervisionMethod = m.SupervisionMethod;
			TTSEnabled = m.TTSEnabled;
			TestMicCapsule = m.TestMicCapsule;
			TimeSlice = m.TimeSlice;
			Total = m.Total;

			if(m.Transmitters != null)
			{
				var transmitters = new List<ICobranetTransmitter>();
				foreach(var transmitter in m.Transmitters)
				{
					var ct = new CobranetTransmitter(this);
					ct.ParseModel(transmitter);
					transmitters.Add(ct);
				}

				Transmitters = transmitters;
			}

			UserGroupID = m.UserGroupID;

			Version = m.Version;

			if(m.VisScreens != null)
			{
				var screens = new List<IVisScreen>();

				foreach(var visScreen in m.VisScreens)
				{
					var screen = new VisScreen(this);
					screen.ParseModel(visScreen);
					screens.Add(screen);
				}
				VisScreens = screens;
			}

			WCFPort = m.WCFPort;


			// zone setup
			if(m.Zones != null)
			{
				var zones = new List<IZone>();

				foreach(var zn in m.Zones)
				{
					// GenerateZone can return null for a given ID and description. Those zones are
					// left out, so Zones may end up shorter than m.Zones.
					IZone zone = GenerateZone(zn.ID, zn.Description);

					if(zone != null)
					{
						zone.ParseModel(zn);
						zones.Add(zone);
					}
				}

				Zones = zones;
			}

			// This runs after Description was copied above. A single-zone device with a blank
			// description borrows the zone's description, but only if that one is not blank too.
			if(m.Zones?.Count == 1)
			{
				if(string.IsNullOrWhiteSpace(Description))
				{
					if(!string.IsNullOrWhiteSpace(m.Zones[0].Description))
					{
						Description = m.Zones[0].Description;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Clears the filled-zones flag, drops the cached Zones value, and notifies listeners that
		/// Zones changed.
		/// </summary>
		public void InvalidateZones()
		{
			filledZones = false;
			InvalidateCache(() => this.Zones);
			RaisePropertyChanged(() => this.Zones);
		}
	}
}
