/*
 * View model for one Dante network module on a device: it holds the module's name, MAC address and
 * IP address, plus editable lists of receivers and transmitters. Data comes in from a SubUnit
 * through ParseModel or from another module through MergeFrom, and goes back out through
 * ApplyToModel. The owner's device type decides whether the channel counts can be edited. Several
 * setters also raise change notifications on the owner so that device-level values refresh.
 * Class-level validation checks the channel counts against the owner's BGM channel count and zone
 * count.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	/// <summary>
	/// Runs the static ValidateTransmittersAndReceivers on the whole module, so the rule can
	/// compare both lists with each other and with the owner.
	/// </summary>
	[CustomValidation(typeof(DanteModule), "ValidateTransmittersAndReceivers")]
	public class DanteModule : EvvofenViewModelBase, IDanteTransmitterOwner, IDanteModule, IDanteReceiverOwner
	{

		private string _ipAddress;
		private string _macAddress;
		private string _name;
		/// <summary>
		/// Both lists start empty rather than null, but the list setters can set them to null,
		/// which is why most readers use null-conditional access.
		/// </summary>
		private ObservableCollection<IDanteReceiver> _danteReceivers = new ObservableCollection<IDanteReceiver>();
		private ObservableCollection<IDanteTransmitter> _danteTransmitters = new ObservableCollection<IDanteTransmitter>();


		public DanteModule(IVacs parentSystem, IDanteModuleOwner owner)
		{
			ParentSystem = parentSystem;
			Owner = owner;
		}



		/// <summary>
		/// Yields the transmitters and then the receivers, and skips a list that is null.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				// Return any object in the object graph of this object. This allows for backtracking through all owned
				// objects.
				if (DanteTransmitters != null)
					foreach (var m in DanteTransmitters)
						yield return m;

				if (DanteReceivers != null)
					foreach (var m in DanteReceivers)
						yield return m;
			}
		}


		[Hidden]
		public int ReceiverCount
		{
			get { return DanteReceivers?.Count ?? 0; }

			// Clamps the value to the range 0 to 16 and then grows or shrinks the list from the
			// end. For example, going from 2 to 4 appends Rx3 and Rx4 with Number 3 and 4, and a
			// value of 20 becomes 16. If the list is null, the comparisons are false and nothing
			// happens. When CanEditReceivers is false, the assignment is silently ignored.
			set
			{
				if (CanEditReceivers)
				{
					var count = Math.Max(value, 0);
					count = Math.Min(count, 16);

					while (DanteReceivers?.Count < count)
						DanteReceivers.Add(new DanteReceiver(this) { Number = DanteReceivers.Count + 1, Name = string.Format("Rx{0}", DanteReceivers.Count + 1) });

					while (DanteReceivers?.Count > count)
						DanteReceivers.Remove(DanteReceivers.Last());
				}
			}
		}


		[Hidden]
		public bool CanEditReceivers
		{
			// Editing is allowed only when the owner is a BGM or IBGM device.
			get { return (Owner.Type == DeviceTypes.BGM || Owner.Type == DeviceTypes.IBGM); }
		}


		[Display(Name = nameof(ApplicationStrings.Receivers), ResourceType = typeof(ApplicationStrings))]
		[AllValid]
		public IList<IDanteReceiver> DanteReceivers
		{
			get { return _danteReceivers; }
			set
			{
				if (_danteReceivers != value)
				{
					// The incoming list is copied into a new ObservableCollection, so later
					// changes to the caller's list are not seen here. The inequality check is by
					// reference, so assigning the collection returned by the getter does nothing.
					_danteReceivers = value != null ? new ObservableCollection<IDanteReceiver>(value) : null;
					RaisePropertyChanged(() => DanteReceivers);
				}
			}
		}


		[Hidden]
		public override string DisplayString
		{
			// Fallback text used when the name is null, empty or whitespace.
			get { return string.IsNullOrWhiteSpace(Name) ? "Unknown Dante Module" : Name; }
		}


		[Hidden]
		public IVacs ParentSystem { get; }


		[Hidden]
		public IDanteModuleOwner Owner { get; }
		[Display(Name = nameof(ApplicationStrings.Name), ResourceType = typeof(ApplicationStrings))]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					RaisePropertyChanged(() => Name);
					// DisplayString is derived from Name, so it is notified as well.
					RaisePropertyChanged(() => DisplayString);
				}
			}
		}
		[Display(Name = nameof(ApplicationStrings.MacAddress), ResourceType = typeof(ApplicationStrings))]
		public string MacAddress
		{
			get
			{
				return _macAddress;
			}
			set
			{
				if (_macAddress != value)
				{
					_macAddress = value;
					RaisePropertyChanged(() => MacAddress);
				}
			}
		}
		[Display(Name = nameof(ApplicationStrings.IPAddress), ResourceType = typeof(ApplicationStrings))]
		public string IpAddress
		{
			get
			{
				// A blank address is replaced by Device.EmptyIP and stored, without a change
				// notification, so this getter never returns a blank value of its own.
				if (string.IsNullOrWhiteSpace(_ipAddress))
					_ipAddress = Device.EmptyIP;

				return _ipAddress;
			}
			set
			{
				if (_ipAddress != value)
				{
					_ipAddress = value;
					RaisePropertyChanged(() => IpAddress);
					// The owner re-raises under "IP" so that bindings to the device's address
					// update as well.
					this.Owner.RaisePropertyChanged("IP");
				}
			}
		}





		#region merge methods

		/// <summary>
		/// Blank strings in the source leave the current values unchanged.
		/// </summary>
		public void MergeFrom(IDanteModule source)
		{
			if (!string.IsNullOrWhiteSpace(source.Name))
				Name = source.Name;

			if (!string.IsNullOrWhiteSpace(source.IpAddress))
				IpAddress = source.IpAddress;

			if (!string.IsNullOrWhiteSpace(source.MacAddress))
				MacAddress = source.MacAddress;

			// The lists are replaced only when the source exposes them. The new items belong to
			// this module and copy only Name and Number from the source items.
			if ((source as IDanteReceiverOwner)?.DanteReceivers != null)
				DanteReceivers = (from r in ((IDanteReceiverOwner)source).DanteReceivers
				                  select new DanteReceiver(this)
				                  {
					                  Name   = r.Name,
					                  Number = r.Number,
				                  }).Cast<IDanteReceiver>().ToList();

			if ((source as IDanteTransmitterOwner)?.DanteTransmitters != null)
				DanteTransmitters = (from r in ((IDanteTransmitterOwner)source).DanteTransmitters
				                     select new DanteTransmitter(this)
				                     {
					                     Name   = r.Name,
					                     Number = r.Number,
				                     }).Cast<IDanteTransmitter>().ToList();
		}

		#endregion


		#region DanteTransmitter settings


		[Display(Name = nameof(ApplicationStrings.Transmitters), ResourceType = typeof(ApplicationStrings))]
		[AllValid]
		public IList<IDanteTransmitter> DanteTransmitters
		{
			get { return _danteTransmitters; }
			set
			{
				if (_danteTransmitters != value)
				{
					_danteTransmitters = value != null ? new ObservableCollection<IDanteTransmitter>(value) : null;
					RaisePropertyChanged(() => DanteTransmitters);
				}
			}
		}



		[Hidden]
		public int TransmitterCount
		{
			get { return DanteTransmitters?.Count ?? 0; }

			set
			{
				if (CanEditTransmitters)
				{
					var count = Math.Max(value, 0);
					count = Math.Min(count, 16);

					while (DanteTransmitters?.Count < count)
						DanteTransmitters.Add(new DanteTransmitter(this) { Number = DanteTransmitters.Count + 1, Name = string.Format("Tx{0}", DanteTransmitters.Count + 1) });

					while (DanteTransmitters?.Count > count)
						DanteTransmitters.Remove(DanteTransmitters.Last());

					// The transmitter count affects the owner's IsBGMSource and AudioFeeds. These
					// are raised on every permitted assignment, even when the count did not
					// change.
					Owner.RaisePropertyChanged(nameof(Device.IsBGMSource));
					Owner.RaisePropertyChanged(nameof(Device.AudioFeeds));
				}
			}
		}



		[Hidden]
		public bool CanEditTransmitters
		{
			get { return (Owner.Type == DeviceTypes.BGM || Owner.Type == DeviceTypes.IBGM); }
		}

		#endregion


		#region Parser Methods

		public void ParseModel(SubUnit model)
		{
			// If Network is null, all three values become null, and IpAddress then reads as
			// Device.EmptyIP.
			Name = model.Network?.Name;
			IpAddress = model.Network?.IpAddress;
			MacAddress = model.Network?.MacAddress;

			// Add model.Receivers to DanteReceivers.
			var newDanteReceivers = new List<IDanteReceiver>();
			if (model.Receivers?.Any() == true)
			{
				foreach (Model.Devices.DanteReceiver mr in model.Receivers)
				{
					var r = new DanteReceiver(this);
					r.ParseModel(mr);
					newDanteReceivers.Add(r);
				}
			}
			// The list is always replaced, and it is empty when the model has no receivers.
			DanteReceivers = newDanteReceivers;

			// Add the model.Transmitters to DanteTransmitters.
			var newDanteTransmitters = new List<IDanteTransmitter>();
			if (model.Transmitters?.Any() == true)
			{
				foreach (Model.Devices.DanteTransmitter mr in model.Transmitters)
				{
					var r = new DanteTransmitter(this);
					r.ParseModel(mr);
					newDanteTransmitters.Add(r);
				}
			}
			DanteTransmitters = newDanteTransmitters;
		}

		public void ApplyToModel(SubUnit model)
		{
			// The network block is rebuilt on each call. The subnet mask and gateway come from the
			// owner, not from this module.
			model.Network = new NetworkInformation
			{
				Name = Name,
				IpAddress = IpAddress,
				MacAddress = MacAddress,
				SubnetMask = Owner.Netmask,
				Gateway = Owner.Gateway,
			};
			model.SubUnitType = "dante";

			// An empty or null list is written to the model as null rather than as an empty list.
			if (DanteReceivers?.Any() == true)
			{
				var receivers = new List<Model.Devices.DanteReceiver>();
				foreach (var receiver in DanteReceivers)
				{
					var newReceiver = new Model.Devices.DanteReceiver();
					receiver.ApplyToModel(newReceiver);
					receivers.Add(newReceiver);
				}
				model.Receivers = receivers;
			}
			else
				model.Receivers = null;

			if (DanteTransmitters?.Any() == true)
			{
				var transmitters = new List<Model.Devices.DanteTransmitter>();
				foreach (var transmitter in DanteTransmitters)
				{
					var newTransmitter = new Model.Devices.DanteTransmitter();
					transmitter.ApplyToModel(newTransmitter);
					transmitters.Add(newTransmitter);
				}
				model.Transmitters = transmitters;
			}
			else
				model.Transmitters = null;
		}

		#endregion


		#region Clone Methods

		/// <summary>
		/// MemberwiseClone copies every field, including ParentSystem and Owner, which are shared
		/// with the copy. The two lists are then rebuilt from each item's Clone, so the copy and
		/// the original do not share collection instances.
		/// </summary>
		public IDanteModule Clone()
		{
			// Get shallow copy from MemberwiseClone.
			var shallowCopy = MemberwiseClone() as DanteModule;
			if (shallowCopy != null)
			{
				// Create a clone of the transmitters.
				shallowCopy._danteTransmitters = new ObservableCollection<IDanteTransmitter>();
				foreach (var transmitter in _danteTransmitters)
				{
					shallowCopy._danteTransmitters.Add(transmitter.Clone());
				}

				// Create a clone of the receivers.
				shallowCopy._danteReceivers = new ObservableCollection<IDanteReceiver>();
				foreach (var receiver in _danteReceivers)
				{
					shallowCopy._danteReceivers.Add(receiver.Clone());
				}
			}

			return shallowCopy;
		}

		#endregion Clone Methods


		/// <summary>
		/// Checks three rules in order and returns the first one that fails.
		/// </summary>
		public static ValidationResult ValidateTransmittersAndReceivers(DanteModule module)
		{
			if (!module.DanteTransmitters.Any() && !module.DanteReceivers.Any())
				return new ValidationResult("Must define at least one transmitter or receiver", new[] { nameof(DanteTransmitters), nameof(DanteReceivers) });

			// Verify that the device has enough Dante transmitters to serve as feeds for the Bgm zones.
			if (module.Owner.NumChannels > module.Owner.DanteModules.OfType<IDanteTransmitterOwner>().Sum(m => m.TransmitterCount))
				return new ValidationResult("Must define at least as many transmitters as BGM channel count", new[] { nameof(DanteTransmitters) });

			var tmp = module.Owner as IZoneOwner;
			// Applies only to BGM owners (not IBGM) that have zones. This module's own receiver
			// count must be at least the number of IAudioZone zones.
			if (tmp?.Type == DeviceTypes.BGM && tmp?.Zones?.Any() == true)
				if (module.ReceiverCount < tmp.Zones.OfType<IAudioZone>().Count())
					return new ValidationResult("Must define at least as many receivers as Zone count", new[] { nameof(DanteReceivers) });

			return ValidationResult.Success;
		}
	}
}
