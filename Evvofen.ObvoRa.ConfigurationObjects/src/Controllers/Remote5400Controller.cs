using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
 
namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
	/// <summary>
	/// Provides a model-view that can describe a Vacs controller
	/// </summary>
	[CustomValidation(typeof(Remote5400Controller), "ValidateBridgeDevice")]
	public class Remote5400Controller : Controller, IRemote5400Controller, IRtpTransmitterOwner, IBridgeDeviceOwner
	{
		public const int MaxRtpTransmitters = 50;

		private RelayCommand _addRtpTransmitterCommand;
		private AudioTransportType _audioTransport;
		private Remote5400Controller _beforeEdit;
		private int? _bridgeDeviceId;
		private string _lifelineIp;
		private RelayCommand _removeRtpTransmitterCommand;
		private ObservableCollection<IRtpTransmitter> _rtpTransmitters;
		private int _systemNumber;

		public Remote5400Controller(IVacs parentSystem)
			: base(parentSystem)
		{
			// This assigns through the property so the CollectionChanged handler is attached
			// before the default transmitters are added.
			RtpTransmitters = new ObservableCollection<IRtpTransmitter>();
			for (int i = 0; i < DefaultRtpTransmitters; i++)
			{
				RtpTransmitters.Add(new RtpTransmitter(this));
			}
		}

		/// <summary>
		/// Returns a value that indicates whether the system number uniqueness
		/// check should be skipped
		/// </summary>
		[Hidden]
		public bool IgnoreUniquenessCheck => !ParentSystem.RequireSystemNumberUniqueness;

		/// <summary>
		/// Collection of available Controllers
		/// </summary>
		[Hidden]
		public IEnumerable<IController> Controllers => ParentSystem?.Controllers;

		/// <summary>
		/// Collection of available Devices
		/// </summary>
		[Hidden]
		public IEnumerable<IDevice> SystemDeviceList => ParentSystem?.DeviceList;

		/// <summary>
		/// Override from Controller Model that provides the PC Controller/Devices with
		/// the type of device announcement to publish
		/// </summary>
		[Hidden]
		protected override AnnouncementControllerType ControllerType
		{
			get { return AnnouncementControllerType.Remote5400; }
		}

		/// <summary>
		/// List of available AudioTransportTypes for the AudioTransport property
		/// editor
		/// </summary>
		[Hidden]
		public IEnumerable<AudioTransportType> AvailableAudioTransportTypes
		{
			get
			{
				yield return AudioTransportType.EVVOFEN;
				yield return AudioTransportType.Spirit;
				if (ParentSystem?.IsDante ?? false)
					yield return AudioTransportType.DanteBridge;
				if (ParentSystem?.IsCobranet ?? false)
					yield return AudioTransportType.CobranetBridge;
			}
		}

		/// <summary>
		/// Sets/Gets controller number
		/// </summary>
		[UniqueInOwner("ParentSystem", new[] { "Controllers" }, IgnoreMemberPath = "IgnoreUniquenessCheck")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "SystemNumber", Description = "ttSystemNumber")]
		[SmallField]
		[Range(1, 32)]
		[Required]
		public int SystemNumber
		{
			get { return _systemNumber; }
			set
			{
				if (_systemNumber != value)
				{
					_systemNumber = value;
					RaisePropertyChanged(() => SystemNumber);

					// Bindings on each transmitter's AudioIP and AudioPort are told to re-read
					// after the system number changes.
					foreach (IRtpTransmitter tx in RtpTransmitters)
					{
						tx.RaisePropertyChanged(() => tx.AudioIP);
						tx.RaisePropertyChanged(() => tx.AudioPort);
					}
				}
			}
		}


		/// <summary>
		/// Sets/Gets the lifeline IP address in string form
		/// </summary>
		/// <remarks>
		/// This property has additional validation attributes to ensure that it
		/// can successfully parse into an IP address.
		/// </remarks>
		[IpAddress]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "LifelineIp", Description = "ttLifelineIp")]
		[MediumField]
		public string LifelineIpAddress
		{
			get { return _lifelineIp; }
			set
			{
				if (_lifelineIp != value)
				{
					_lifelineIp = value;
					RaisePropertyChanged(() => LifelineIpAddress);
				}
			}
		}

		/// <summary>
		/// Returns the Lifeline IP address in the strongly typed format
		/// </summary>
		/// <remarks>
		/// This property must ensure that it will return a null value
		/// if the value of the IP is invalid
		/// </remarks>
		[Hidden]
		public IPAddress TypedLifelineIpAddress
		{
			get
			{
				// Parse throws on null or malformed text. Any failure is mapped to null, so
				// callers only ever see a valid address or null.
				try { return IPAddress.Parse(LifelineIpAddress); }
				catch { return null; }
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = "AudioTransport", Description = "ttAudioTransport")]
		[ItemLookupField("AvailableAudioTransportTypes", null)]
		[MediumField]
		public AudioTransportType AudioTransport
		{
			get
			{
				// If the system no longer offers the stored transport, the getter falls back to
				// the first available one, which is always EVVOFEN. This writes the field without
				// raising a change notification.
				if (!AvailableAudioTransportTypes.Contains(_audioTransport))
					_audioTransport = AvailableAudioTransportTypes.First();
				return _audioTransport;
			}
			set
			{
				if (_audioTransport != value)
				{
					_audioTransport = value;
					RaisePropertyChanged(() => AudioTransport);
					RaisePropertyChanged(() => BridgeDevice);
					RaisePropertyChanged(() => CanHaveBridgeDevice);
				}
			}
		}

		/// <summary>
		/// Sets/Gets ID of Bridge Device
		/// </summary>
		/// 
		/// <remarks>
		/// If the AudioTransport type is not a Bridge type, then this property
		/// should always return NULL
		/// </remarks>
		[Hidden]
		public int? BridgeDeviceID
		{
			get { return !CanHaveBridgeDevice ? null : _bridgeDeviceId; }
			set
			{
				if (_bridgeDeviceId != value)
				{
					_bridgeDeviceId = value;
					RaisePropertyChanged(() => BridgeDeviceID);
					RaisePropertyChanged(() => BridgeDevice);
				}
			}
		}

		/// <summary>
		/// Returns a value that indicates whether or not this controller type
		/// should provide bridge device information
		/// </summary>
		[Hidden]
		public bool CanHaveBridgeDevice
		{
			get { return AudioTransport == AudioTransportType.CobranetBridge || AudioTransport == AudioTransportType.DanteBridge; }
		}

		/// <summary>
		/// Sets/Gets the device to use as the bridge device for Dante/Bridge controller
		/// types.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "BridgeDevice", Description = "ttEnableDHCPServer")]
		[ItemLookupField("SystemDeviceList", "DisplayString",
			CollectionFilter = "BridgeDevices_Filter")]
		[MediumField]
		[VisibilityControlled("CanHaveBridgeDevice")]
		public IDevice BridgeDevice
		{
			get
			{
				// This reads the field rather than BridgeDeviceID, so it does not depend on the
				// transport. It returns null when the stored ID matches no device in the list.
				return _bridgeDeviceId == null
					? null
					: ParentSystem.DeviceList.FirstOrDefault(d => d.ID == _bridgeDeviceId);
			}
			set { BridgeDeviceID = value?.ID; }
		}

		/// <summary>
		/// Returns a listing of all IPs associated with this controller
		/// </summary>
		[Hidden]
		public override IEnumerable<string> AllIpAddresses
		{
			get
			{
				// The primary IP is always listed, even when empty. The lifeline address is added
				// only when it is not blank.
				yield return IP;
				if (!string.IsNullOrWhiteSpace(LifelineIpAddress))
					yield return LifelineIpAddress;
			}
		}

		/// <summary>
		/// Returns a listing of all IPv4Addresses associated with this controller
		/// </summary>
		[Hidden]
		public override IEnumerable<IPAddress> AllTypedIpAddresses
		{
			get
			{
				// TypedIP is always yielded, while the lifeline address is added only when it
				// parses.
				yield return TypedIP;
				var lifelineIp = TypedLifelineIpAddress;
				if (lifelineIp != null)
					yield return lifelineIp;
			}
		}

		/// <summary>
		/// Provides a command for adding an RTP transmitter
		/// </summary>
		[Hidden]
		public ICommand AddRtpTransmitterCommand
		{
			get { return _addRtpTransmitterCommand ?? (_addRtpTransmitterCommand = new RelayCommand(AddRtpTransmitter_Execute, AddRtpTransmitter_CanExecute)); }
		}

		/// <summary>
		/// Provides a command for removing an RTP transmitter
		/// </summary>
		[Hidden]
		public ICommand RemoveRtpTransmitterCommand
		{
			get { return _removeRtpTransmitterCommand ?? (_removeRtpTransmitterCommand = new RelayCommand(RemoveRtpTransmitter_Execute, RemoveRtpTransmitter_CanExecute)); }
		}

		/// <summary>
		/// Returns a list of RTP Transmitters
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "RTPTransmitters")]
		[StandaloneField]
		[AllValid]
		public IList<IRtpTransmitter> RtpTransmitters
		{
			get { return _rtpTransmitters; }
			private set
			{
				if (_rtpTransmitters != null)
				{
					_rtpTransmitters.CollectionChanged -= RtpTransmitters_CollectionChanged;
				}
				// The incoming list is copied into a new ObservableCollection, so later edits to
				// the caller's list are not observed. The handler is moved from the old collection
				// to the new one, so only the current collection refreshes the add and remove
				// commands.
				_rtpTransmitters = value != null ? new ObservableCollection<IRtpTransmitter>(value) : null; 
				if (_rtpTransmitters != null)
				{
					_rtpTransmitters.CollectionChanged += RtpTransmitters_CollectionChanged;
				}

				RaisePropertyChanged(() => RtpTransmitters);
			}
		}

		public int NextRtpTransmitterID()
		{
			// Appending 0 makes an empty list yield ID 1. IDs 1, 2 and 5 give 6, so gaps are never
			// refilled.
			return RtpTransmitters.Select(tx => tx.ID).Concat(new[] { 0 }).Max() + 1;
		}

		public override void BeginEdit()
		{
			// Only the first BeginEdit takes a snapshot. Nested calls keep the state from before
			// the outermost edit.
			if (_beforeEdit == null)
			{
				// MemberwiseClone shares the transmitter collection reference, so the backup gets
				// its own collection of cloned transmitters. Without this, CancelEdit would clear
				// the very list it restores from.
				_beforeEdit = MemberwiseClone() as Remote5400Controller;
				if (_beforeEdit != null)
				{
					_beforeEdit._rtpTransmitters = new ObservableCollection<IRtpTransmitter>();
					foreach (var t in RtpTransmitters)
					{
						_beforeEdit._rtpTransmitters.Add(t.Clone());
					}
				}
			}

			base.BeginEdit();
		}

		public override void CancelEdit()
		{
			if (_beforeEdit != null)
			{
				// Values are restored through the setters so property-change notifications fire
				// for the reverted state.
				AudioTransport = _beforeEdit.AudioTransport;
				BridgeDeviceID = _beforeEdit.BridgeDeviceID;
				LifelineIpAddress = _beforeEdit.LifelineIpAddress;
				SystemNumber = _beforeEdit.SystemNumber;

				// The live collection is cleared and refilled in place rather than replaced. This
				// keeps bindings and the CollectionChanged handler attached, and each change
				// refreshes the add and remove commands.
				_rtpTransmitters.Clear();
				foreach (var tx in _beforeEdit.RtpTransmitters)
				{
					_rtpTransmitters.Add(tx);
				}
			}

			_beforeEdit = null;

			base.CancelEdit();
		}

		public override void EndEdit()
		{
			_beforeEdit = null;
			base.EndEdit();
		}

		public override void ApplyToModel(VacsController model)
		{
			base.ApplyToModel(model);

			model.AudioTransport = AudioTransport;
			model.BridgeDeviceID = BridgeDeviceID;
			model.IP2 = LifelineIpAddress;
			model.SystemNumber = SystemNumber;

			// A fresh list of model transmitters is built on every apply, replacing whatever the
			// model held before.
			var nReset = new List<Evvofen.ObvoRa.Model.RtpTransmitter>();
			foreach (var tx in RtpTransmitters)
			{
				var rtp = new Evvofen.ObvoRa.Model.RtpTransmitter();
				tx.ApplyToModel(rtp);
				nReset.Add(rtp);
			}

			model.RtpTransmitters = nReset;
		}

		public override void ParseModel(VacsController model)
		{
			base.ParseModel(model);

			AudioTransport = model.AudioTransport;
			BridgeDeviceID = model.BridgeDeviceID;
			LifelineIpAddress = model.IP2;
			SystemNumber = model.SystemNumber;

			// Existing transmitters are always discarded first. A null list in the model leaves
			// this controller with none.
			_rtpTransmitters.Clear();
			if (model.RtpTransmitters != null)
			{
				foreach (var rtp in model.RtpTransmitters)
				{
					var tx = new RtpTransmitter(this);
					tx.ParseModel(rtp);
					_rtpTransmitters.Add(tx);
				}
			}
		}

		/// <summary>
		/// This is static so the class-level CustomValidation attribute can call it with the whole
		/// controller as the value. Any other object passes.
		/// </summary>
		public static ValidationResult ValidateBridgeDevice(object value)
		{
			var controller = value as Remote5400Controller;
			if (controller == null)
				return ValidationResult.Success;

			if (controller.AudioTransport == AudioTransportType.DanteBridge)
			{
				if (controller.BridgeDevice != null)
				{
					// Uniqueness is checked by reference against every other controller that
					// exposes a bridge device, including controllers of other types.
					var found = controller.ParentSystem.Controllers
						.OfType<IBridgeDeviceOwner>()
						.FirstOrDefault(c => c != controller && c.BridgeDevice == controller.BridgeDevice);
					if(found != null)
						return new ValidationResult("Dante/Dante bridge devices must be unique", new [] {"BridgeDevice"});
				}
			}

			if (controller.AudioTransport == AudioTransportType.CobranetBridge)
			{
				if (controller.BridgeDevice == null)
				{
					// With a Cobranet bridge transport, a bridge device is mandatory.
					return new ValidationResult("Must provide a Digital Audio Bridge for Cobranet/Dante systems.",
						new[] { "BridgeDevice" });
				}
			}

			return ValidationResult.Success;
		}

		public void BridgeDevices_Filter(object sender, FilterEventArgs e)
		{
			var d = e.Item as IDevice;

			var localSystem = ParentSystem?.LocalSystem;

			if (ParentSystem?.DeviceList != null)
			{
				if (localSystem != null)
				{
					// When a local system exists, every item is rejected unless one of the
					// branches below accepts it.
					e.Accepted = false;

					var controllerAudioTransportType = AudioTransportType.EVVOFEN;
					if (ParentSystem?.IsDante ?? false)
						controllerAudioTransportType = AudioTransportType.DanteBridge;
					// The Cobranet check runs after the Dante check, so it wins when the system
					// reports both.
					if(ParentSystem?.IsCobranet ?? false)
						controllerAudioTransportType = AudioTransportType.CobranetBridge;

					if (controllerAudioTransportType == AudioTransportType.DanteBridge &&
						AudioTransport == AudioTransportType.DanteBridge)
					{
						if(d?.Type == DeviceTypes.Dante)
							e.Accepted = true;
					}
					else if (controllerAudioTransportType == AudioTransportType.CobranetBridge &&
							 AudioTransport == AudioTransportType.CobranetBridge ||
							 AudioTransport == AudioTransportType.CobranetBridge &&
							 controllerAudioTransportType == AudioTransportType.DanteBridge)
					{
						if(d?.Type == DeviceTypes.Cobranet)
							e.Accepted = true;
					}
				}
				else
				{
					// Without a local system, any Cobranet, Dante or Spirit400 device is offered,
					// whatever the transport.
					var validTypes = new[]
					{
						DeviceTypes.Cobranet, DeviceTypes.Dante, DeviceTypes.Spirit400
					};
					// A null item yields the enum's default value for the membership test.
					if (validTypes.Contains((d?.Type).GetValueOrDefault()))
						e.Accepted = true;
				}
			}
		}

		/// <summary>
		/// Executes when anything has changed in the RtpTransmitter collection.
		/// </summary>
		private void RtpTransmitters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Adding or removing a transmitter can flip both the 50-item cap and the empty check,
			// so both commands re-query CanExecute.
			var add = AddRtpTransmitterCommand as RelayCommand;
			add?.RaiseCanExecuteChanged();

			var remove = RemoveRtpTransmitterCommand as RelayCommand;
			remove?.RaiseCanExecuteChanged();
		}

		#region Dependent Property Member Commands

		private bool RemoveRtpTransmitter_CanExecute()
		{
			return RtpTransmitters != null && RtpTransmitters.Any();
		}

		private async void RemoveRtpTransmitter_Execute()
		{
			if (RtpTransmitters != null && RtpTransmitters.Any())
			{
				// The transmitter with the highest ID is removed, and only after the user
				// confirms.
				var rtp = RtpTransmitters.OrderBy(tx => tx.ID).Last();
				if (rtp != null)
				{
					if (await Messages.UserVerifyDeletion(string.Format("{0} <{1}:{2}>", rtp.ID, rtp.AudioIP, rtp.AudioPort)))
					{
						RtpTransmitters.Remove(rtp);
					}
				}
			}
		}

		private bool AddRtpTransmitter_CanExecute()
		{
			// Adding is allowed while the count is below MaxRtpTransmitters, so the list stops at
			// 50.
			return RtpTransmitters != null && RtpTransmitters.Count < MaxRtpTransmitters;
		}

		private void AddRtpTransmitter_Execute()
		{
			// The new transmitter is created with this controller as its owner, as in the
			// constructor and ParseModel.
			var rtp = new RtpTransmitter(this);
			RtpTransmitters.Add(rtp);
		}

		#endregion
	}
}
