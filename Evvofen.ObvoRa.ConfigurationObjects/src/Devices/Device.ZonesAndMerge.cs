/*
 * Exposes a device's zones and effective actions, and merges another device's settings into this
 * one. Zones come from one of three sources: an explicit override list, zones borrowed from the
 * owner device (for IP speaker, double-wide amplifier and NexiaLP types), or the device's own
 * list, which is filled once and then cached. MergeFrom copies only the values the source actually
 * carries. Its collections are matched by key, so existing entries are updated in place and new
 * ones are cloned in. NextZoneID and the zone merge both read through the Zones getter, so they
 * see whichever source is active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device
	{
		public IList<IZone> Zones
		{
			get
			{
				IList<IZone> b;
				// An override list takes priority over everything else. It is wrapped in a new
				// collection, so adding to the result does not change OverrideZones.
				if (OverrideZones != null)
					b = new ObservableCollection<IZone>(OverrideZones);
				else
				{
					// Speaker-type devices own no zones of their own. They reuse the owner's
					// zones, and the setter below ignores assignments for these types.
					if (IsIpSpeaker || this.Type == DeviceTypes.IPSpeakerDoubleWideAmplifier || this.Type == DeviceTypes.NexiaLP)
					{
						if (HasCachedValue(() => Zones))
							b = GetCachedValue(() => Zones);
						else
						{
							var o = OwnerDevice as IZoneOwner;
							// The zone is picked by its offset within the owner. For example,
							// NodeID 105 with a NodeIDOffset of 100 selects the owner zone with ID
							// 5. If there is no zone-owning owner, the result is null.
							var e = o == null ?
								(List<IZone>)null :
								o.Zones.Where(z => z.ID == (NodeID - OwnerDevice.NodeIDOffset)).ToList();
							if (e != null)
							{
								foreach (var i in e)
								{
									i.SetOwner(this);
								}
								// Only a non-empty match is cached. An empty result is looked up
								// again on the next read, but is still re-parented and returned.
								if (e.Any()) SetCachedValue(() => Zones, e);
							}
							b = e;
						}
					}
					else
					{
						// The list is filled once, guarded by the filledZones flag. Later reads
						// return the same zones instance.
						if (!filledZones) FillZones();
						SetCachedValue(() => Zones, zones);
						b = zones;
					}
				}
				return b;
			}
			set
			{

				if (IsIpSpeaker || this.Type == DeviceTypes.IPSpeakerDoubleWideAmplifier || this.Type == DeviceTypes.NexiaLP)
				{
					InvalidateDeviceList();
				}
				else if (value != zones)
				{
					// The incoming list is copied, so later changes to the caller's list do not
					// reach this device.
					zones = value != null ? new ObservableCollection<IZone>(value) : null;
					InvalidateZones();
				}
			}
		}
		public IEnumerable<VACSAction> EffectiveActions
		{
			get
			{
				// An override replaces the computed actions entirely. Without one, the actions are
				// rebuilt on every read.
				if (_overrideEffectiveActions != null)
					return _overrideEffectiveActions;
				BuildEffectiveActions();
				return myActions;
			}
			internal set { _overrideEffectiveActions = (value != null) ? value.ToList() : null; }
		}
		public void MergeFrom(IDevice myDev)
		{
			// The cast throws if the source is some other IDevice implementation.
			var dev2 = (Device)myDev;
			this.ID = dev2.ID;
			// Each field is copied only when the source has a value (non-null, or non-empty for
			// strings). Absent values leave this device's setting unchanged.
			if (dev2.BGMDeviceID.HasValue) this.BGMDeviceID = dev2.BGMDeviceID;
			if (dev2.AudioFeeds.Any())
			{
				// Audio feeds are replaced as a whole, but only when the source has at least one
				// feed.
				this.audioFeeds.Clear();
				foreach (var a in dev2.AudioFeeds)
					this.audioFeeds.Add(a);
			}
			if (dev2.CommandPort.HasValue) this.CommandPort = dev2.CommandPort;
			if (dev2.UserGroup != null) this.UserGroup = dev2.UserGroup;
			if (dev2.DefaultChannelLevel.HasValue) this.DefaultChannelLevel = dev2.DefaultChannelLevel;
			if (dev2.Description != null) Description = dev2.Description;
			if (dev2.HasExpansion.HasValue) this.HasExpansion = dev2.HasExpansion;
			if (dev2.BackupDnaDeviceID.HasValue) this.BackupDnaDeviceID = dev2.BackupDnaDeviceID;
			if (dev2.BasDeviceID.HasValue) this.BasDeviceID = dev2.BasDeviceID;
			if (dev2.EmergencyPagingBundle.HasValue) this.EmergencyPagingBundle = dev2.EmergencyPagingBundle;
			if (dev2.EmergencyPagingButtonNumber.HasValue) this.EmergencyPagingButtonNumber = dev2.EmergencyPagingButtonNumber;
			if (dev2.EmergencyPagingEnabled.HasValue) this.EmergencyPagingEnabled = dev2.EmergencyPagingEnabled;
			if (dev2.EmergencyPagingEntryCode.HasValue) this.EmergencyPagingEntryCode = dev2.EmergencyPagingEntryCode;
			if (dev2.ExternalSource != null) this.ExternalSource = dev2.ExternalSource;
			if (dev2.ExternalSourceBus != null) this.ExternalSourceBus = dev2.ExternalSourceBus;
			if (!String.IsNullOrEmpty(dev2.SupervisionDetails)) this.SupervisionDetails = dev2.SupervisionDetails;
			if (!String.IsNullOrEmpty(dev2.SupervisionMethod)) this.SupervisionMethod = dev2.SupervisionMethod;
			if (dev2.FirstBGMInput.HasValue) this.FirstBGMInput = dev2.FirstBGMInput;
			if (dev2.IsBGMSource.HasValue) this.IsBGMSource = dev2.IsBGMSource;
			if (dev2.Language.HasValue) this.Language = dev2.Language;
			if (dev2.Location != null) this.Location = dev2.Location;
			if (dev2.LockEnabled.HasValue) this.LockEnabled = dev2.LockEnabled;
			if (dev2.TestMicCapsule.HasValue) this.TestMicCapsule = dev2.TestMicCapsule;
			if (dev2.MACAddress != null) this.MACAddress = dev2.MACAddress;
			if (dev2.Model != null) this.Model = dev2.Model;
			if (dev2.MicNumber.HasValue) this.MicNumber = dev2.MicNumber;
			if (dev2.NonEvvofenDdc.HasValue) this.NonEvvofenDdc = dev2.NonEvvofenDdc;
			if (dev2.NumChannels.HasValue) this.NumChannels = dev2.NumChannels;
			if (dev2.PDRPBus.HasValue) this.PDRPBus = dev2.PDRPBus;
			if (dev2.PollRate.HasValue) this.PollRate = dev2.PollRate;
			if (dev2.PullUpResistor.HasValue) this.PullUpResistor = dev2.PullUpResistor;
			if (dev2.RecordZone.HasValue) this.RecordZone = dev2.RecordZone;
			if (dev2.ReportPort.HasValue) this.ReportPort = dev2.ReportPort;
			if (dev2.SidekickType1.HasValue) this.SidekickType1 = dev2.SidekickType1;
			if (dev2.SidekickType2.HasValue) this.SidekickType2 = dev2.SidekickType2;
			if (dev2.SidekickType3.HasValue) this.SidekickType3 = dev2.SidekickType3;
			if (dev2.Start.HasValue) this.Start = dev2.Start;
			if (dev2.Total.HasValue) this.Total = dev2.Total;

			if (dev2.MicLocal1 != null) this.MicLocal1 = dev2.MicLocal1;
			if (dev2.MicLocal2 != null) this.MicLocal2 = dev2.MicLocal2;
			if (dev2.MicLocal3 != null) this.MicLocal3 = dev2.MicLocal3;
			if (dev2.MicLocal4 != null) this.MicLocal4 = dev2.MicLocal4;

			if (dev2.Transmitters.Count > 0)
			{
				foreach (var tx in dev2.Transmitters)
				{
					// Transmitters are matched on the pair of Type and Bundle. A match has its
					// channel count updated; an unmatched one is cloned so the two devices do not
					// share the instance.
					var found = Transmitters.FirstOrDefault(cgt => (cgt.Type == tx.Type && cgt.Bundle == tx.Bundle));
					if (found == null)
					{
						Transmitters.Add(tx.Clone());
					}
					else
					{
						found.NumberOfChannels = tx.NumberOfChannels;
						found.Bundle = tx.Bundle;
						found.Type = tx.Type;
					}
				}
			}
			if (dev2.Receivers.Count > 0)
			{
				foreach (var r in dev2.receivers)
				{
					var found = Receivers.FirstOrDefault(r2 => (r2.Type == r.Type && r2.Bundle == r.Bundle));
					if (found == null)
					{
						Receivers.Add(r.Clone());
					}
					else
					{
						found.NumberOfChannels = r.NumberOfChannels;
						found.Type = r.Type;
						found.Bundle = r.Bundle;
					}
				}
			}
			if (dev2.TTSEnabled.HasValue) this.TTSEnabled = dev2.TTSEnabled;
			if (dev2.ampSlots != null)
			{
				foreach (var amp in dev2.ampSlots)
				{
					// Amp slots are matched by slot number. Missing slots are created owned by
					// this device, then both kinds of slot take the source's backup and amp-type
					// settings.
					var found = ampSlots.FirstOrDefault(a1 => a1.SlotNumber == amp.SlotNumber);
					if (found == null)
					{
						found = new AmpSlot(this, amp.SlotNumber);
						ampSlots.Add(found);
					}
					found.BackupEnabled = amp.BackupEnabled;
					found.AmpType = amp.AmpType;
				}
			}

			// now merge my zones
			if (dev2.Zones != null && dev2.Zones.Count > 0)
			{
				foreach (var z in dev2.Zones)
				{
					// go find my matching zone
					var found = Zones.FirstOrDefault(z2 => (z2.ID == z.ID));
					if (found == null)
					{
						// not found, clone him and add him
						found = z.Clone();
						Zones.Add(found);
					}
					// BGM settings and per-key levels are copied only when both zones are audio
					// zones. Level keys the source lacks keep their current values.
					var audioFound = found as AudioZone;
					var audioz = z as AudioZone;
					if (audioFound != null && audioz != null)
					{

						audioFound.BGMChannel = audioz.BGMChannel;

						audioFound.BGMEnable = audioz.BGMEnable;

						foreach (var level in audioz.LevelsDictionary)
							audioFound.LevelsDictionary[level.Key] = level.Value;
					}

					found.Description = z.Description;
				}
			}
			// Addresses are copied only when the source has at least one and none are empty. The
			// list is resized and overwritten in place, keeping the same collection instance.
			if (!dev2.IPAddresses.Any(string.IsNullOrEmpty) && dev2.IPAddresses.Any())
			{
				var newData = dev2.IPAddresses.ToList();
				// make sure I have a container..
				while (ipAddresses.Count < newData.Count) ipAddresses.Add(default(string));
				// remove excess
				while (ipAddresses.Count > newData.Count) ipAddresses.Remove(ipAddresses.Last());
				for (var i = 0; i < newData.Count; i++)
					ipAddresses[i] = newData[i];
			}
		}


		public int NextZoneID()
		{
			// Appending 0 keeps Max defined when there are no zones, so an empty device yields 1.
			// For example, zone IDs 3 and 7 give 8.
			return Zones.Select(z => z.ID).Concat(new[] { 0 }.AsEnumerable()).Max() + 1;
		}

		public override void BeginEdit()
		{
			base.BeginEdit();
			// Only the first BeginEdit takes a snapshot. Nested calls keep the earliest state
			// until beforeEdit is cleared.
			if (beforeEdit == null)
				beforeEdit = Clone();
		}
	}
}
