/*
 * Holds the editable settings of the local announcement controller for a configuration UI. These
 * cover network addressing, the DHCP range, SMTP, lifeline and bus-router links, priority classes,
 * RTP transmitters, audio bus entries and TTS voices. ParseModel loads values from a
 * VacsController model, and ApplyToModel writes them back along with derived values such as
 * Broadcast and the sound card addresses. BeginEdit snapshots the object with cloned collections,
 * CancelEdit copies that snapshot back through the property setters, and EndEdit drops it. Many
 * getters work from the parent system's devices, controllers and announcement classes, and several
 * fill in defaults or reshape collections when they are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Properties;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Controllers;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using GalaSoft.MvvmLight.Command;


namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
	/// <summary>
	/// This class-level check runs LocalDhcpValidator.ValidateLocalController on the whole object,
	/// on top of the per-property attributes below.
	/// </summary>
	[CustomValidation(typeof(LocalDhcpValidator), "ValidateLocalController")]
	public class LocalVacsController : Controller, ILocalVacsController
	{
		/// <summary>
		/// A device whose OwnerDeviceID equals this value belongs to this controller, and
		/// DeviceList selects devices by it. SoundCardIP and SoundCardIP2 match the same -1 as a
		/// literal.
		/// </summary>
		public const int LocalControllerOwnerId = -1;

		/// <summary>
		/// LCDPassword returns this value and stores it whenever its backing field is null.
		/// </summary>
		public const string DefaultLcdPassword = "7436";

		/// <summary>
		/// Only AddRtpTransmitter_CanExecute enforces this cap. ParseModel and the constructor add
		/// transmitters without checking it.
		/// </summary>
		public const int MaxRtpTransmitters = 50;

		/// <summary>
		/// Starts at 7770, the same fallback ParseModel uses when the model has no value.
		/// </summary>
		[Hidden]
		public int CalibrationTake { get; set; } = 7770;

		/// <summary>
		/// The collection setters wrap what they are given in new ObservableCollections. The
		/// RtpTransmitters setter also subscribes to CollectionChanged, so collections must be
		/// assigned through these setters for the command states to follow the count.
		/// </summary>
		public LocalVacsController(IVacs parentSystem) : base(parentSystem)
		{
			BusEntries = new List<IAudioBusEntry>();

			TtsVoices = new ObservableCollection<ITtsVoice>();
			RtpTransmitters = new ObservableCollection<IRtpTransmitter>();
			// Creates DefaultRtpTransmitters transmitters, each parented to this controller. The
			// handler is already hooked by the setter above, so each Add refreshes the command
			// states.
			for (int i = 0; i < DefaultRtpTransmitters; ++i)
			{
				RtpTransmitters.Add(new RtpTransmitter(this));
			}
		}

		/// <summary>
		/// The UniqueInOwner attribute on SystemNumber reads this through IgnoreMemberPath. When
		/// the parent system does not require unique system numbers, the uniqueness check is
		/// skipped.
		/// </summary>
		[Hidden]
		public bool IgnoreUniquenessCheck => !ParentSystem.RequireSystemNumberUniqueness;

		/// <summary>
		/// Returns one more than the highest transmitter ID. The appended 0 keeps Max from throwing
		/// on an empty list and makes the result at least 1. IDs 1, 2 and 5 give 6, and no
		/// transmitters give 1; gaps left by removals are not reused.
		/// </summary>
		public int NextRtpTransmitterID()
		{
			return (RtpTransmitters.Select(tx => tx.ID).Concat(new[] { 0 }).Max() + 1);
		}

		#region Editing
		/// <summary>
		/// Takes a snapshot only on the first BeginEdit. Nested calls keep the original snapshot
		/// until EndEdit or CancelEdit clears it. MemberwiseClone copies the fields shallowly, so each collection
		/// is replaced with clones of its items. Otherwise the snapshot would share the live lists,
		/// and CancelEdit could not restore them.
		/// </summary>
		public override void BeginEdit()
		{
			if (_beforeEdit == null)
			{
				// MemberwiseClone returns object, so the as-cast yields the typed snapshot, whose
				// scalar backing fields already hold the current values.
				_beforeEdit = MemberwiseClone() as LocalVacsController;
				if (_beforeEdit == null)
				{
					return;
				}

				_beforeEdit._rtpTransmitters = new ObservableCollection<IRtpTransmitter>();
				_beforeEdit._rtpTransmitters.Clear();
				foreach (IRtpTransmitter tx in _rtpTransmitters)
				{
					_beforeEdit._rtpTransmitters.Add(tx.Clone());
				}

				_beforeEdit._busEntries = new ObservableCollection<IAudioBusEntry>();
				_beforeEdit._busEntries.Clear();
				foreach (var be in _busEntries)
				{
					_beforeEdit._busEntries.Add(be.Clone());
				}

				_beforeEdit._ttsVoices = new ObservableCollection<ITtsVoice>();
				_beforeEdit._ttsVoices.Clear();
				foreach (var v in _ttsVoices)
				{
					_beforeEdit._ttsVoices.Add(v.Clone());
				}
			}

			// base.BeginEdit runs on every call, nested or not, after the snapshot step.
			base.BeginEdit();
		}

		/// <summary>
		/// Copies each saved value back through its public setter so that the matching change
		/// notifications fire. Broadcast has no saved value because it is recomputed from IP and
		/// Netmask.
		/// </summary>
		public override void CancelEdit()
		{
			if (_beforeEdit != null)
			{
				AASManagerIP = _beforeEdit.AASManagerIP;
				BusRouterDeviceID = _beforeEdit.BusRouterDeviceID;
				CalibrationTake = _beforeEdit.CalibrationTake;
				EnableDhcpServer = _beforeEdit.EnableDhcpServer;
				DhcpLowRange = _beforeEdit.DhcpLowRange;
				DhcpHighRange = _beforeEdit.DhcpHighRange;
				FromEmailAddress = _beforeEdit.FromEmailAddress;
				Gateway = _beforeEdit.Gateway;
				IgnoreTitanMonitorTest = _beforeEdit.IgnoreTitanMonitorTest;
				Is1200 = _beforeEdit.Is1200;
				KillLifeline = _beforeEdit.KillLifeline;
				LCDPassword = _beforeEdit.LCDPassword;
				LifelineID = _beforeEdit.LifelineID;
				LocalBusPriorityID = _beforeEdit.LocalBusPriorityID;
				Netmask = _beforeEdit.Netmask;
				RemoteBusPriorityID = _beforeEdit.RemoteBusPriorityID;
				SmtpPassword = _beforeEdit.SmtpPassword;
				SmtpPort = _beforeEdit.SmtpPort;
				SmtpServer = _beforeEdit.SmtpServer;
				SmtpUserName = _beforeEdit.SmtpUserName;
				SystemNumber = _beforeEdit.SystemNumber;
				ToneSchedulePriorityID = _beforeEdit.ToneSchedulePriorityID;
				UnicastAnnouncementReport = _beforeEdit.UnicastAnnouncementReport;
				UseMulti500R = _beforeEdit.UseMulti500R;
				WCFPort = _beforeEdit.WCFPort;

				// The restored collections go through setters, which copy the snapshot's cloned
				// items into fresh ObservableCollections. The RtpTransmitters setter also moves
				// the CollectionChanged handler from the old collection to the new one.
				lock (_rtpTransmitters)
				{
					RtpTransmitters = _beforeEdit._rtpTransmitters;
				}

				BusEntries = _beforeEdit._busEntries;

				TtsVoices = _beforeEdit._ttsVoices;

				// Clearing the snapshot lets the next BeginEdit take a fresh one.
				_beforeEdit = null;
			}

			base.CancelEdit();
		}

		public override void EndEdit()
		{
			// Discards the snapshot so the edits stay, and a later BeginEdit captures the new
			// state.
			_beforeEdit = null;

			base.EndEdit();
		}
		#endregion

		#region Model Support
		/// <summary>
		/// Writes every setting onto the model after the base class has written its own. The
		/// model's bus, transmitter and voice lists are replaced with freshly built model objects
		/// rather than updated in place.
		/// </summary>
		public override void ApplyToModel(VacsController model)
		{
			base.ApplyToModel(model);

			model.AASManagerIP = AASManagerIP;
			// Broadcast, SoundCardIP and SoundCardIP2 have no backing fields here. They are
			// computed at this moment from IP, Netmask and the device list.
			model.Broadcast = Broadcast;
			model.BusRouterDeviceID = BusRouterDeviceID;
			// The model stores the inverse flag, so EnableDhcpServer true becomes
			// DisableDhcpServer false; ParseModel inverts it back.
			model.DisableDhcpServer = !EnableDhcpServer;
			model.CalibrationTake = CalibrationTake;
			model.DhcpHighRange = DhcpHighRange;
			model.DhcpLowRange = DhcpLowRange;
			model.FromEmailAddress = FromEmailAddress;
			model.Gateway = Gateway;
			model.IgnoreTitanMonitorTest = IgnoreTitanMonitorTest;
			model.Is1200 = Is1200;
			// Always true for the local controller, matching the IsMe override.
			model.IsMe = true;
			model.KillLifeline = KillLifeline;
			model.LCDPassword = LCDPassword;
			model.LifelineID = LifelineID;
			model.LocalBusPriorityID = LocalBusPriorityID;
			model.Netmask = Netmask;
			model.RemoteBusPriorityID = RemoteBusPriorityID;
			model.SmtpPassword = SmtpPassword;
			model.SmtpPort = SmtpPort;
			model.SmtpServer = SmtpServer;
			model.SmtpUserName = SmtpUserName;
			model.SystemNumber = SystemNumber;
			model.ToneSchedulePriorityID = ToneSchedulePriorityID;
			model.UnicastAnnouncementReport = UnicastAnnouncementReport;
			model.UseMulti500R = UseMulti500R;
			model.WCFPort = WCFPort;
			model.SoundCardIP = SoundCardIP;
			model.SoundCardIP2 = SoundCardIP2;

			var buses = new List<Evvofen.ObvoRa.Model.AudioBusEntry>();
			// Reading BusEntries runs its getter, which first pads or trims the list to the bus
			// router's input count, so the model receives the reshaped list.
			foreach (IAudioBusEntry be in BusEntries)
			{
				var beModel = new Evvofen.ObvoRa.Model.AudioBusEntry();
				be.ApplyToModel(beModel);
				buses.Add(beModel);
			}

			model.BusEntries = buses;

			var transmitters = new List<Evvofen.ObvoRa.Model.RtpTransmitter>();
			foreach (var tx in RtpTransmitters)
			{
				var txModel = new Evvofen.ObvoRa.Model.RtpTransmitter();
				tx.ApplyToModel(txModel);

				transmitters.Add(txModel);
			}

			model.RtpTransmitters = transmitters;

			var voices = new List<TtsVoice>();
			foreach (var v in TtsVoices)
			{
				var vModel = new TtsVoice();
				v.ApplyToModel(vModel);

				voices.Add(vModel);
			}

			model.TtsVoices = voices;
		}

		/// <summary>
		/// Loads settings after the base class has read its part. Strings and nullable IDs are
		/// copied as they are, null included. Nullable flags and ports such as Is1200, SmtpPort and
		/// WCFPort change only when the model has a value, otherwise keeping the current or default
		/// value.
		/// </summary>
		public override void ParseModel(VacsController model)
		{
			base.ParseModel(model);

			AASManagerIP = model.AASManagerIP;
			BusRouterDeviceID = model.BusRouterDeviceID;
			// A missing calibration value falls back to 7770, the initializer's value.
			CalibrationTake = model.CalibrationTake.GetValueOrDefault(7770);
			EnableDhcpServer = !model.DisableDhcpServer;
			DhcpHighRange = model.DhcpHighRange;
			DhcpLowRange = model.DhcpLowRange;
			FromEmailAddress = model.FromEmailAddress;
			Gateway = model.Gateway;
			if (model.Is1200.HasValue)
			{
				Is1200 = model.Is1200.Value;
			}

			if (model.IgnoreTitanMonitorTest.HasValue)
			{
				IgnoreTitanMonitorTest = model.IgnoreTitanMonitorTest.Value;
			}

			if (model.KillLifeline.HasValue)
			{
				KillLifeline = model.KillLifeline.Value;
			}

			LCDPassword = model.LCDPassword;
			LifelineID = model.LifelineID;
			LocalBusPriorityID = model.LocalBusPriorityID;
			Netmask = model.Netmask;
			RemoteBusPriorityID = model.RemoteBusPriorityID;
			SmtpPassword = model.SmtpPassword;
			SmtpUserName = model.SmtpUserName;
			SmtpServer = model.SmtpServer;
			if (model.SmtpPort.HasValue)
			{
				SmtpPort = model.SmtpPort.Value;
			}

			SystemNumber = model.SystemNumber;
			ToneSchedulePriorityID = model.ToneSchedulePriorityID;
			if (model.UnicastAnnouncementReport.HasValue)
			{
				UnicastAnnouncementReport = model.UnicastAnnouncementReport.Value;
			}

			if (model.UseMulti500R.HasValue)
			{
				UseMulti500R = model.UseMulti500R.Value;
			}

			if (model.WCFPort.HasValue)
			{
				WCFPort = model.WCFPort.Value;
			}

			// Each collection is replaced only when the model supplies one, so a null list leaves
			// the current items in place. Items are cleared and refilled in the existing
			// collection, so bindings keep the same instance.
			if (model.BusEntries != null)
			{
				_busEntries.Clear();
				foreach (Evvofen.ObvoRa.Model.AudioBusEntry bus in model.BusEntries)
				{
					var be = new Evvofen.ObvoRa.ConfigurationObjects.AudioBusEntry(this);
					be.ParseModel(bus);

					_busEntries.Add(be);
				}
			}

			if (model.RtpTransmitters != null)
			{
				// Clearing and adding on the live collection raises CollectionChanged, which
				// refreshes the add and remove command states after each change.
				_rtpTransmitters.Clear();
				foreach (Evvofen.ObvoRa.Model.RtpTransmitter txModel in model.RtpTransmitters)
				{
					var tx = new RtpTransmitter(this);
					tx.ParseModel(txModel);

					_rtpTransmitters.Add(tx);
				}
			}

			if (model.TtsVoices != null)
			{
				_ttsVoices.Clear();
				foreach (TtsVoice vModel in model.TtsVoices)
				{
					var v = new TTSVoice(this);
					v.ParseModel(vModel);

					_ttsVoices.Add(v);
				}
			}
		}

		#endregion

		/// <summary>
		/// Both commands' conditions depend on the transmitter count: more than one to remove,
		/// fewer than MaxRtpTransmitters to add. So any change to the collection re-evaluates both.
		/// </summary>
		private void RtpTransmitters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
			var r = RemoveRtpTransmitterCommand as RelayCommand;

			r?.RaiseCanExecuteChanged();

			var a = AddRtpTransmitterCommand as RelayCommand;

			a?.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Filter for the lifeline lookup. An item is accepted only if it is an IVacsLifeline that
		/// no remote controller in the parent system already references through its LifelineSystem;
		/// every other item is rejected.
		/// </summary>
		public void LifelineSystems_Filter(object sender, FilterEventArgs e)
		{
			if ((!(e.Item is IVacsLifeline lifeline)))
			{
				e.Accepted = false;
			}
			else
			{
				IRemoteVacsController existing = ParentSystem.Controllers.OfType<IRemoteVacsController>().FirstOrDefault(c => c.LifelineSystem == lifeline);
				if (existing != null)
				{
					e.Accepted = false;
				}
				else
					e.Accepted = true;
			}
		}

		/// <summary>
		/// Filter for the bus router lookup. Only Device items are accepted whose Type is set and
		/// is one of the four types that BusEntries sizes for; items of other classes or with no
		/// type are rejected.
		/// </summary>
		public void BusRoutersFilter(object sender, FilterEventArgs e)
		{
			var ValidBeDevices = new[] { DeviceTypes.BrouterBusIp, DeviceTypes.InteractiveIp, DeviceTypes.VpmBusIP, DeviceTypes.KpmBusIP };
			e.Accepted = ((e.Item as Device)?.Type.HasValue == true) && ValidBeDevices.Contains((e.Item as Device)?.Type.Value ?? 0);
		}

		/// <summary>
		/// After the base class stores the address, Netmask and Broadcast are announced because
		/// Broadcast is computed from IP. The parent is told to move from the last valid address to
		/// the new one only when the new text parses and differs. The first valid address is only
		/// recorded, and unparsable text leaves the record unchanged.
		/// </summary>
		public override void SetIpAddress(string value)
		{
			base.SetIpAddress(value);
			RaisePropertyChanged(nameof(Netmask));
			RaisePropertyChanged(nameof(Broadcast));

			if (!IPAddress.TryParse(value, out var newIp))
			{
				return;
			}

			if (_lastValidIp != null && !_lastValidIp.Equals(newIp))
			{
				ParentSystem?.ChangeLocalSystemIpAddress(_lastValidIp.ToString(), newIp.ToString());
			}

			_lastValidIp = newIp;
		}

		#region Command Stuff
		/// <summary>
		/// Keeps at least one transmitter, because removal is offered only while two or more exist.
		/// </summary>
		private bool RemoveRtpTransmitter_CanExecute()
		{
			return (RtpTransmitters != null && RtpTransmitters.Count > 1);
		}

		/// <summary>
		/// Removes the transmitter with the highest ID once the user confirms a prompt showing it
		/// as ID &lt;AudioIP:AudioPort&gt;. The CollectionChanged handler then refreshes both
		/// command states.
		/// </summary>
		private async void RemoveRtpTransmitter_Execute()
		{
			if (RtpTransmitters == null)
			{
				return;
			}

			if (RtpTransmitters.Any())
			{
				var itemToRemove = RtpTransmitters.OrderBy(tx => tx.ID).Last();

				if (itemToRemove != null)
				{
					if (await Messages.UserVerifyDeletion($"{itemToRemove.ID} <{itemToRemove.AudioIP}:{itemToRemove.AudioPort}>"))
					{
						RtpTransmitters.Remove(itemToRemove);
					}
				}
			}
		}


		/// <summary>
		/// Adding is allowed while fewer than MaxRtpTransmitters exist.
		/// </summary>
		private bool AddRtpTransmitter_CanExecute()
		{
			return (RtpTransmitters != null && RtpTransmitters.Count < MaxRtpTransmitters);
		}

		/// <summary>
		/// The Add raises CollectionChanged, which disables this command once the count reaches
		/// MaxRtpTransmitters.
		/// </summary>
		private void AddRtpTransmitter_Execute()
		{
			var obj = new RtpTransmitter(this);
			RtpTransmitters.Add(obj);
		}
		#endregion

		#region Hidden Properties
		[Hidden]
		public IEnumerable<string> DiscoveredIpAddresses
		{
			get
			{
				return _discoveredIpAddresses;
			}
			set
			{
				// Only references are compared. A List<string> is stored as given, so later
				// changes to that list show through here, while any other sequence is copied into
				// a new list.
				if (value != _discoveredIpAddresses)
				{
					_discoveredIpAddresses = value as List<string> ?? new List<string>(value);
					RaisePropertyChanged(nameof(DiscoveredIpAddresses));
				}
			}
		}

		/// <summary>
		/// Returns the IP of the lowest-ID device of type TiVoIP or X24InteractiveIp owned by the
		/// local controller (OwnerDeviceID -1), or null if there is none.
		/// </summary>
		[Hidden]
		public string SoundCardIP
		{
			get
			{
				//Backwards compatibility: Just return the value of the first DSP and move on.
				var d = ParentSystem.DeviceList.OrderBy(dev => dev.ID).FirstOrDefault(
					dev => (dev.Type == DeviceTypes.TiVoIP || dev.Type == DeviceTypes.X24InteractiveIp) && dev.OwnerDeviceID == -1);
				return d?.IP;
			}
		}

		/// <summary>
		/// Returns the IP of the second such device in ID order, or null when fewer than two exist.
		/// With matching devices of IDs 3, 7 and 9 it returns the IP of device 7.
		/// </summary>
		[Hidden]
		public string SoundCardIP2
		{
			get
			{
				var dCount = ParentSystem.DeviceList.Count(
					dev => (dev.Type == DeviceTypes.TiVoIP
							|| dev.Type == DeviceTypes.X24InteractiveIp) && dev.OwnerDeviceID == -1);

				if (dCount > 1)
				{
					var d = ParentSystem.DeviceList.Where(dev => (dev.Type == DeviceTypes.TiVoIP
																|| dev.Type == DeviceTypes.X24InteractiveIp) && dev.OwnerDeviceID == -1).OrderBy(dev => dev.ID).ElementAt(1);
					if (d?.IP != null)
						return d.IP;
				}
				return null;
			}
		}

		[Hidden]
		public bool Is1200
		{
			get
			{
				return _is1200;
			}
			set
			{
				_is1200 = value;
				RaisePropertyChanged(nameof(Is1200));
			}
		}

		[Hidden]
		// Needed for the model
		public string SmtpServer
		{
			get
			{
				return _smtpServer;
			}
			set
			{
				_smtpServer = value;
				RaisePropertyChanged(nameof(SmtpServer));
			}
		}

		[Hidden]
		// Needed for the model
		public string FromEmailAddress
		{
			get
			{
				return _fromEmailAddress;
			}
			set
			{
				_fromEmailAddress = value;
				RaisePropertyChanged(nameof(FromEmailAddress));
			}
		}

		[Hidden]
		// Needed for the model
		public string SmtpUserName
		{
			get
			{
				return _smtpUserName;
			}
			set
			{
				_smtpUserName = value;
				RaisePropertyChanged(nameof(SmtpUserName));
			}
		}

		[Hidden]
		// Needed for the model
		public string SmtpPassword
		{
			get
			{
				return _smtpPassword;
			}
			set
			{
				_smtpPassword = value;
				RaisePropertyChanged(nameof(SmtpPassword));
			}
		}

		/// <summary>
		/// Defaults to 25; ParseModel keeps this value when the model has no port.
		/// </summary>
		private int _smtpPort = 25;

		[Hidden]
		// Needed for the model
		public int SmtpPort
		{
			get
			{
				return _smtpPort;
			}
			set
			{
				_smtpPort = value;
				RaisePropertyChanged(nameof(SmtpPort));
			}
		}
		#endregion

		[Hidden]
		public override bool IsMe => true;

		/// <summary>
		/// Item source for the BusRouter lookup, filtered by BusRoutersFilter.
		/// </summary>
		[Hidden]
		public IEnumerable<IDevice> SystemDevices => ParentSystem?.DeviceList;

		[Hidden]
		public int? BusRouterDeviceID
		{
			get
			{
				return _busRouterDeviceId;
			}
			// Also announces BusRouter and BusEntries, since both are looked up from this ID and
			// BusEntries resizes to the new router's type when it is read.
			set
			{
				_busRouterDeviceId = value;
				RaisePropertyChanged(nameof(BusRouterDeviceID));
				RaisePropertyChanged(nameof(BusRouter));
				RaisePropertyChanged(nameof(BusEntries));
			}
		}

		/// <summary>
		/// Controls the visibility of the bus priorities and bus entries through
		/// VisibilityControlled.
		/// </summary>
		[Hidden]
		public bool HasBusRouter => (BusRouter != null);

		[Hidden]
		public int? LifelineID
		{
			get
			{
				return _lifelineId;
			}
			set
			{
				// Notifications go out only on a real change. They include LifelineSystem and
				// HasLifeline, which are derived from this ID.
				if (_lifelineId != value)
				{
					_lifelineId = value;

					RaisePropertyChanged(nameof(LifelineID));
					RaisePropertyChanged(nameof(LifelineSystem));
					RaisePropertyChanged(nameof(HasLifeline));
				}
			}
		}

		[Hidden]
		public IEnumerable<IController> Controllers => ParentSystem?.Controllers;

		[Hidden]
		public bool HasLifeline => LifelineSystem != null;
		

		[Hidden]
		public int? LocalBusPriorityID
		{
			get
			{
				return _localBusPriorityId;
			}
			// Also announces LocalBusPriority, which is resolved from this ID.
			set
			{
				_localBusPriorityId = value;
				RaisePropertyChanged(nameof(LocalBusPriorityID));
				RaisePropertyChanged(nameof(LocalBusPriority));
			}
		}

		[Hidden]
		public IEnumerable<IAnnouncementClass> AnnouncementClasses => ParentSystem?.AnnouncementClasses;

		[Hidden]
		public int? RemoteBusPriorityID
		{
			get
			{
				return _remoteBusPriorityId;
			}
			// Also announces RemoteBusPriority, which is resolved from this ID.
			set
			{
				_remoteBusPriorityId = value;
				RaisePropertyChanged(nameof(RemoteBusPriorityID));
				RaisePropertyChanged(nameof(RemoteBusPriority));
			}
		}

		[Hidden]
		public int? ToneSchedulePriorityID
		{
			get
			{
				// With no ID set and classes present, the getter picks the middle class by
				// ascending Priority at index (count - 1) / 2 and stores its ID without raising a
				// change. Five classes give index 2; four give index 1, the lower of the two
				// middle ones. The stored ID stays until it is set again.
				if (!_toneSchedulePriorityId.HasValue
					&& (AnnouncementClasses?.Any() ?? false))
				{
					var ordered = AnnouncementClasses.OrderBy(c => c.Priority).ToList();
					var priority = ordered[(AnnouncementClasses.Count() - 1) / 2];
					if (priority != null)
						_toneSchedulePriorityId = priority.ID;
				}

				return _toneSchedulePriorityId;
			}
			set
			{
				_toneSchedulePriorityId = value;
				RaisePropertyChanged(nameof(ToneSchedulePriorityID));
				RaisePropertyChanged(nameof(ToneSchedulePriority));
			}
		}


		[Hidden]
		public override IEnumerable<string> AllIpAddresses
		{
			// Reports only this controller's own address.
			get
			{
				yield return IP;
			}
		}

		[Hidden]
		public override IEnumerable<IPAddress> AllTypedIpAddresses
		{
			get
			{
				yield return TypedIP;
			}
		}

		[Hidden]
		protected override AnnouncementControllerType ControllerType => AnnouncementControllerType.LocalController;

		#region Temp Selection Members
		[Hidden]
		public IDevice CurrentlySelectedDevice
		{
			get
			{
				return _currentlySelectedDevice;
			}
			set
			{
				_currentlySelectedDevice = value;
				RaisePropertyChanged(nameof(CurrentlySelectedDevice));
			}
		}
		#endregion

		#region Commands
		/// <summary>
		/// The commands are created on first access and cached, so RaiseCanExecuteChanged reaches
		/// the same instances the view bound to.
		/// </summary>
		[Hidden]
		public ICommand AddRtpTransmitterCommand => _addRtpTransmitterCommand ?? (_addRtpTransmitterCommand = new RelayCommand(AddRtpTransmitter_Execute, AddRtpTransmitter_CanExecute));

		[Hidden]
		public ICommand RemoveRtpTransmitterCommand => _removeRtpTransmitterCommand ?? (_removeRtpTransmitterCommand = new RelayCommand(RemoveRtpTransmitter_Execute, RemoveRtpTransmitter_CanExecute));
		#endregion

		[Hidden]
		public IEnumerable<ILanguageEntry> Languages => ParentSystem?.Languages;

        #region Properties
		/// <summary>
		/// The value must lie in 1 to 32 and be unique among the parent system's controllers,
		/// unless IgnoreUniquenessCheck is true.
		/// </summary>
		[UniqueInOwner(nameof(ParentSystem), nameof(Controllers), IgnoreMemberPath = nameof(IgnoreUniquenessCheck))]
		[Range(1, 32)]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.SystemNumber), Description = nameof(ApplicationStrings.ttSystemNumber))]
		[SmallField]
		public int SystemNumber
		{
			get
			{
				// An unset backing value of 0 reads as 1 and is stored as 1.
				if (_systemNumber == 0)
					_systemNumber = 1;
				return _systemNumber;
			}
			set
			{
				if (_systemNumber != value)
				{
					_systemNumber = value;
					RaisePropertyChanged(nameof(SystemNumber));

					// Each transmitter is told that AudioIP and AudioPort changed, so bindings
					// re-read them after the system number changes.
					foreach (var tx in RtpTransmitters)
					{
						tx.RaisePropertyChanged(() => tx.AudioIP);
						tx.RaisePropertyChanged(() => tx.AudioPort);
					}
				}
			}
		}

		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.Netmask), Description = nameof(ApplicationStrings.ttNetmask))]
		[MediumField]
		[Required]
		public string Netmask
		{
			get
			{
				return _netmask ?? (_netmask = IPAddress.Any.ToString());
			}
			set
			{
				_netmask = value;
				RaisePropertyChanged(nameof(Netmask));
				RaisePropertyChanged(nameof(Broadcast));
			}
		}

		[IpAddress(AllowEmptyIp = true)]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.Gateway), Description = nameof(ApplicationStrings.ttGateway))]
		[MediumField]
		public string Gateway
		{
			get
			{
				return _gateway;
			}
			set
			{
				_gateway = value;
				RaisePropertyChanged(nameof(Gateway));
			}
		}

		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.BroadcastIP), Description = nameof(ApplicationStrings.ttBroadcastIPAddress))]
		[MediumField]
		[AdvancedProperty]
		public string Broadcast
		{
			get
			{
				try
				{
					if (IP != null && Netmask != null)
					{
						var ip = IPAddress.Parse(IP).GetAddressBytes();
						var mask = IPAddress.Parse(Netmask).GetAddressBytes();
						var broadcast = new byte[4];
						for (var i = 0; i < 4; i++)
						{
							broadcast[i] = (byte)(ip[i] | ~mask[i]);
						}

						return new IPAddress(broadcast).ToString();
					}
				}
				catch
				{
					// ignored
				}

				return "255.255.255.255";
			}
		}


		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.LCDPassword), Description = nameof(ApplicationStrings.ttLCDPassword))]
		[SmallField]
		[Required]
		[Resettable]
		public string LCDPassword
		{
			get
			{
				// A null password reads as DefaultLcdPassword and is stored, so setting null
				// restores the default on the next read.
				return _lcdPassword ?? (_lcdPassword = DefaultLcdPassword);
			}
			set
			{
				_lcdPassword = value;
				RaisePropertyChanged(nameof(LCDPassword));
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.ExternalTitanMonitorTestConfig), Description = nameof(ApplicationStrings.ttExternalTitanMonitorTest))]
		[AdvancedProperty]
		public bool IgnoreTitanMonitorTest
		{
			get
			{
				return _ignoreTitanMonitorTest;
			}
			set
			{
				_ignoreTitanMonitorTest = value;
				RaisePropertyChanged(nameof(IgnoreTitanMonitorTest));
			}
		}

		/// <summary>
		/// The value must lie in 1 to 65535. It defaults to 80 from its backing field, and
		/// ParseModel keeps that value when the model has no port.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.WCFPort), Description = nameof(ApplicationStrings.ttWCFPort))]
		[SmallField]
		[Range(1, 65535)]
		[AdvancedProperty]
		public uint WCFPort
		{
			get
			{
				return _wcfPort;
			}
			set
			{
				_wcfPort = value;
				RaisePropertyChanged(nameof(WCFPort));
			}
		}

		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.AASManagerIP), Description = nameof(ApplicationStrings.ttAASManIP))]
		[MediumField]
		[AdvancedProperty]
		public string AASManagerIP
		{
			get
			{
				return _aasManagerIP;
			}
			set
			{
				_aasManagerIP = value;
				RaisePropertyChanged(nameof(AASManagerIP));
			}
		}

		[SmallField]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.EnableDHCPServer), Description = nameof(ApplicationStrings.ttEnableDHCPServer))]
		[AdvancedProperty]
		public bool EnableDhcpServer
		{
			get
			{
				return _enableDhcpServer;
			}
			set
			{
				// Also announces DhcpLowRange and DhcpHighRange, whose getters return null while
				// the server is disabled.
				if (_enableDhcpServer != value)
				{
					_enableDhcpServer = value;
					RaisePropertyChanged(nameof(EnableDhcpServer));
					RaisePropertyChanged(nameof(DhcpLowRange));
					RaisePropertyChanged(nameof(DhcpHighRange));
				}
			}
		}

		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.DHCPRangeLowEnd), Description = nameof(ApplicationStrings.ttDHCPRangeLowEnd))]
		[MediumField]
		[AdvancedProperty]
		[VisibilityControlled(nameof(EnableDhcpServer))]
		[Resettable]
		public string DhcpLowRange
		{
			get
			{
				if (!EnableDhcpServer)
				{
					return null;
				}

				// A blank value is computed from a parsable, non-empty IP and netmask and then
				// kept. Later address changes do not move it unless it is cleared again. The
				// network address is ORed with half the host span, and any byte that comes out
				// 0xFF is set to 0.
				if (string.IsNullOrWhiteSpace(_dhcpLowRange)
				    && !string.IsNullOrWhiteSpace(Netmask) && !string.IsNullOrWhiteSpace(IP)
				    && IP != Device.EmptyIP && Netmask != Device.EmptyIP
				    && IPAddress.TryParse(IP, out var ipAddress) && IPAddress.TryParse(Netmask, out var maskAddress))
				{
					//calculate the low end
					var ip = ipAddress.GetAddressBytes();
					var mask = maskAddress.GetAddressBytes();

					for (int i = 0; i < 4; ++i)
					{
						ip[i] = (byte)(ip[i] & mask[i]);
					}

					var maskDelta = (ulong)(((byte)~mask[0] << 24) | ((byte)~mask[1] << 16) | ((byte)~mask[2] << 8) | (byte)~mask[3]);
					maskDelta /= 2;

					mask[0] = (byte)((maskDelta & 0xFF000000) >> 24);
					mask[1] = (byte)((maskDelta & 0x00FF0000) >> 16);
					mask[2] = (byte)((maskDelta & 0x0000FF00) >> 8);
					mask[3] = (byte)((maskDelta & 0x000000FF));

					var result = new byte[4];
					for (int i = 0; i < 4; ++i)
					{
						result[i] = (byte)(ip[i] | mask[i]);
						if (result[i] == 0xFF)
						{
							result[i] = 0x00;
						}
					}

					_dhcpLowRange = new IPAddress(result).ToString();
				}


				return _dhcpLowRange;
			}
			set
			{
				_dhcpLowRange = value;
				RaisePropertyChanged(nameof(DhcpLowRange));
			}
		}

		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.DHCPRangeHighEnd), Description = nameof(ApplicationStrings.ttDHCPRangeHighEnd))]
		[MediumField]
		[AdvancedProperty]
		[VisibilityControlled(nameof(EnableDhcpServer))]
		[Resettable]
		public string DhcpHighRange
		{
			get
			{
				if (!EnableDhcpServer)
				{
					return null;
				}

				if (string.IsNullOrWhiteSpace(_dhcpHighRange)
				    && !string.IsNullOrWhiteSpace(Netmask) && !string.IsNullOrWhiteSpace(IP)
				    && IP != Device.EmptyIP && Netmask != Device.EmptyIP
				    && IPAddress.TryParse(IP, out var ipAddress) && IPAddress.TryParse(Netmask, out var maskAddress))
				{
					//calculate the high end
					var ip = ipAddress.GetAddressBytes();
					var mask = maskAddress.GetAddressBytes();
					var result = new byte[4];
					for (int i = 0; i < 4; ++i)
					{
						result[i] = (byte)(ip[i] | ~mask[i]);
					}

					result[3] -= 1;

					_dhcpHighRange = new IPAddress(result).ToString();
				}

				return _dhcpHighRange;
			}
			set
			{
				_dhcpHighRange = value;
				RaisePropertyChanged(nameof(DhcpHighRange));
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.LifelineSystem), Description = nameof(ApplicationStrings.ttLifelineSystem))]
		[MediumField]
		[ItemLookupField(nameof(Controllers), nameof(DisplayString), CollectionFilter = nameof(LifelineSystems_Filter))]
		public IVacsLifeline LifelineSystem
		{
			get
			{
				// Finds the lifeline controller whose ID equals LifelineID, or null when there is
				// none or no parent.
				return ParentSystem?.Controllers?.OfType<IVacsLifeline>().FirstOrDefault(
					s => s.ID == LifelineID);
			}
			set
			{
				// On a change, stores the new ID, asks the parent system to refill its devices,
				// then announces DeviceList on the newly selected lifeline; nothing is announced
				// when the lifeline is cleared.
				if (LifelineID != value?.ID)
				{
					LifelineID = value?.ID;

					ParentSystem?.FillOutDevices();
					LifelineSystem?.RaisePropertyChanged(nameof(DeviceList));
				}
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.KillLifeline), Description = nameof(ApplicationStrings.ttKillLifeline))]
		[VisibilityControlled(nameof(HasLifeline))]
		[AdvancedProperty]
		public bool KillLifeline
		{
			get
			{
				return _killLifeline;
			}
			set
			{
				_killLifeline = value;
				RaisePropertyChanged(nameof(KillLifeline));
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.UseMulti500RProtocol), Description = nameof(ApplicationStrings.ttUseMulti500R))]
		[AdvancedProperty]
		public bool UseMulti500R
		{
			get
			{
				return _useMulti500R;
			}
			set
			{
				_useMulti500R = value;
				RaisePropertyChanged(nameof(UseMulti500R));
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.AudioBusRouter))]
		[MediumField]
		[ItemLookupField(nameof(SystemDevices), nameof(DisplayString), CollectionFilter = nameof(BusRoutersFilter))]
		[AdvancedProperty]
		public IDevice BusRouter
		{
			get
			{
				// Finds the device whose ID equals BusRouterDeviceID, or null when the ID is unset
				// or not found. The setter stores only the ID.
				return ParentSystem.DeviceList.FirstOrDefault(
					d => d.ID == BusRouterDeviceID);
			}
			set
			{
				if (value == null)
					BusRouterDeviceID = null;
				else
					BusRouterDeviceID = value.ID;
			}
		}

		[Hidden]
		public bool CanHaveDab => true;

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.LocalBusPriority))]
		[MediumField]
		[ItemLookupField(nameof(AnnouncementClasses), nameof(DisplayString))]
		[VisibilityControlled(nameof(HasBusRouter))]
		[AdvancedProperty]
		public IAnnouncementClass LocalBusPriority
		{
			get
			{
				// Resolved from LocalBusPriorityID; setting null clears the ID.
				return ParentSystem.AnnouncementClasses.FirstOrDefault(
					a => a.ID == LocalBusPriorityID);
			}
			set
			{
				if (value == null)
					LocalBusPriorityID = null;
				else
					LocalBusPriorityID = value.ID;
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.RemoteBusPriority))]
		[MediumField]
		[ItemLookupField(nameof(AnnouncementClasses), nameof(DisplayString))]
		[VisibilityControlled(nameof(HasBusRouter))]
		[AdvancedProperty]
		public IAnnouncementClass RemoteBusPriority
		{
			get
			{
				return ParentSystem.AnnouncementClasses.FirstOrDefault(
					a => a.ID == RemoteBusPriorityID);
			}
			set
			{
				if (value == null)
					RemoteBusPriorityID = null;
				else
					RemoteBusPriorityID = value.ID;
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.ToneSchedulePriority))]
		[MediumField]
		[ItemLookupField(nameof(AnnouncementClasses), nameof(DisplayString))]
		[AdvancedProperty]
		public IAnnouncementClass ToneSchedulePriority
		{
			get
			{
				// Reading ToneSchedulePriorityID here can trigger its default middle-priority
				// pick.
				return ParentSystem?.AnnouncementClasses.FirstOrDefault(
					a => a.ID == ToneSchedulePriorityID);
			}
			set
			{
				if (value == null)
					ToneSchedulePriorityID = null;
				else
					ToneSchedulePriorityID = value.ID;
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.UnicastAnnouncementReport))]
		[AdvancedProperty]
		public bool UnicastAnnouncementReport
		{
			get
			{
				return _unicastAnnouncementReport;
			}
			set
			{
				_unicastAnnouncementReport = value;
				RaisePropertyChanged(nameof(UnicastAnnouncementReport));
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.TelephoneMicNumber))]
		[SmallField]
		[AdvancedProperty]
		public int? TelephoneMicNumber
		{
			get
			{
				// There is no storage here. The value is read from and written to MicNumber on the
				// first StRatedDualsIp device owned by this controller.
				var dev = DeviceList?.FirstOrDefault(d => d.Type == DeviceTypes.StRatedDualsIp);
				
				return dev?.MicNumber;
			}
			set
			{
				// Without such a device the setter changes nothing but still raises the
				// notification, and the getter returns null.
				var dev = DeviceList?.FirstOrDefault(d => d.Type == DeviceTypes.StRatedDualsIp);
				if (dev != null)
					dev.MicNumber = value;

				RaisePropertyChanged(nameof(TelephoneMicNumber));
			}
		}

		[Hidden]
		public bool IsDante => ParentSystem?.IsDante == true;

		[Hidden]
		public bool IsCobranet => ParentSystem?.IsCobranet == true;

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.AudioBusEntries))]
		[VisibilityControlled(nameof(HasBusRouter))]
		[AllValid]
		[AdvancedProperty]
		public IList<IAudioBusEntry> BusEntries
		{
			get
			{
				if (_busEntries == null)
					_busEntries = new ObservableCollection<IAudioBusEntry>();

				// Reading reshapes the list to the router's input count: 8 for BrouterBusIp, 16
				// for InteractiveIp, 24 for VpmBusIP and 32 for KpmBusIP. Without a router, or
				// with any other type, the count is 0.
				var be = 0;
				if (BusRouter != null)
				{
					if (BusRouter.Type == DeviceTypes.BrouterBusIp)
						be = 8;
					else if (BusRouter.Type == DeviceTypes.InteractiveIp)
						be = 16;
                    else if (BusRouter.Type == DeviceTypes.VpmBusIP)
                        be = 24;
					else if (BusRouter.Type == DeviceTypes.KpmBusIP)
						be = 32;
				}
				
				for (int i = 0; i < be; ++i)
				{
					// Numbers already used by an entry are skipped, and a missing number i + 1
					// gets a new entry described as DSP i+1, inserted at index i. With entries 1,
					// 2 and 4 under an 8-input router, entries 3, 5, 6, 7 and 8 are added.
					if (!_busEntries.All(e => e.InputOutputNumber != i + 1))
					{
						continue;
					}

					var newEntry = new Evvofen.ObvoRa.ConfigurationObjects.AudioBusEntry(this, (uint)(i + 1)) { Description = "DSP " + (i + 1) };
					_busEntries.Insert(i, newEntry);
				}

				// Trimming removes entries from the end whatever their numbers. Switching from 32
				// to 8 inputs keeps the first eight positions, and without a router every entry is
				// removed.
				while (_busEntries.Count > be)
				{
					_busEntries.RemoveAt(_busEntries.Count - 1);
				}

				return _busEntries;
			}
			set
			{
				if (value != _busEntries)
				{
					// Copies the items into a new ObservableCollection. A null value is stored as
					// null, and the getter then replaces it with an empty collection.
					_busEntries = value != null ? new ObservableCollection<IAudioBusEntry>(value) : null;
					RaisePropertyChanged(nameof(BusEntries));
				}
			}
		}
        
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.Devices))]
		[StandaloneField]
		public IEnumerable<IDevice> DeviceList => ParentSystem.DeviceList.Where(d => d.OwnerDeviceID == LocalControllerOwnerId).OrderBy(d => new Tuple<DeviceTypes?, int>(d.Type, d.ID));

		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.RTPTransmitters))]
		[StandaloneField]
		[AllValid]
		public IList<IRtpTransmitter> RtpTransmitters
		{
			get
			{
				return _rtpTransmitters;
			}
			// Private so that every replacement passes through here. The CollectionChanged handler
			// is moved from the old collection to a new copy of the given items.
			private set
			{
				if (_rtpTransmitters != null)
				{
					_rtpTransmitters.CollectionChanged -= RtpTransmitters_CollectionChanged;
				}

				_rtpTransmitters = value != null ? new ObservableCollection<IRtpTransmitter>(value) : null;

				if (_rtpTransmitters != null)
				{
					_rtpTransmitters.CollectionChanged += RtpTransmitters_CollectionChanged;
				}

				RaisePropertyChanged(nameof(RtpTransmitters));
			}
		}

		[ValidateObject]
		[Display(ResourceType = typeof(ApplicationStrings), Name = nameof(ApplicationStrings.Voices))]
		[StandaloneField]
		public IList<ITtsVoice> TtsVoices
		{
			get
			{
				return _ttsVoices;
			}
			set
			{
				if (value != _ttsVoices)
				{
					// Copies the items into a new ObservableCollection; null is stored as null.
					_ttsVoices = value != null ? new ObservableCollection<ITtsVoice>(value) : null;
					RaisePropertyChanged(nameof(TtsVoices));
				}
			}
		}
		#endregion

		#region Backing
		private bool _unicastAnnouncementReport;

		private string _dhcpHighRange;

		private string _dhcpLowRange;

		private string _aasManagerIP;

		private uint _wcfPort = 80;

		private bool _ignoreTitanMonitorTest;

		private IDevice _currentlySelectedDevice;

		private bool _enableDhcpServer;

		private string _gateway;

		/// <summary>
		/// Null means unset, and the Netmask getter then stores 0.0.0.0.
		/// </summary>
		private string _netmask;

		private bool _is1200;

		/// <summary>
		/// Edit snapshot; it is non-null only between BeginEdit and the following EndEdit or
		/// CancelEdit.
		/// </summary>
		private LocalVacsController _beforeEdit;

		private ObservableCollection<IRtpTransmitter> _rtpTransmitters;

		private ObservableCollection<IAudioBusEntry> _busEntries;

		private ObservableCollection<ITtsVoice> _ttsVoices;

		private int? _busRouterDeviceId;

		private bool _useMulti500R;

		/// <summary>
		/// Null means no choice yet, and the getter then picks the middle-priority class.
		/// </summary>
		private int? _toneSchedulePriorityId;

		private bool _killLifeline;

		private int? _lifelineId;

		private List<string> _discoveredIpAddresses;

		private int? _localBusPriorityId;

		private int? _remoteBusPriorityId;

		private RelayCommand _addRtpTransmitterCommand;

		private RelayCommand _removeRtpTransmitterCommand;

		private string _lcdPassword;

		private string _fromEmailAddress;

		private string _smtpPassword;

		private string _smtpServer;

		private string _smtpUserName;

		/// <summary>
		/// Zero means unset and reads as 1.
		/// </summary>
		private int _systemNumber;

		/// <summary>
		/// The last address that parsed in SetIpAddress; it stays null until the first valid one.
		/// </summary>
		private IPAddress _lastValidIp;

		#endregion
	}
}
