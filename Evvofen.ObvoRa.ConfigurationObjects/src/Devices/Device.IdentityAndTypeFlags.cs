/*
 * Part of the Device view model that holds identity, ownership and type-classification members.
 * Most flags are switches over Type, and some members derive other values from it, so changing
 * Type affects many dependent properties at once. ID, OwnerDevice, Netmask, Gateway and IsOnline
 * go through ParentSystem, which supplies new device IDs, the device list, local network settings
 * and the fault list. LogicInputs keeps its collection in step with the logic slot count each time
 * it is read.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
	using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
	using Evvofen.ObvoRa.Model.Serialization;
	using Evvofen.ObvoRa.Types;
	using Evvofen.GUI.Interfaces;
	using Evvofen.GUI.Tools;
	using Evvofen.GUI.Tools.DataAnnotations;

	public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.Devices.Device>, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
	{
		/// <summary>
		/// Exposes the backing transmitter collection directly, as opposed to the Transmitters
		/// property used by NextTransmitterID.
		/// </summary>
		public IList<ICobranetTransmitter> RawTransmitters
		{
			get {
				return transmitters;
			}
		}

		public int NextTransmitterID()
		{
			// The appended 0 keeps Max from failing on an empty list, so the first ID is 1; with
			// existing IDs 2 and 5 the result is 6.
			return Transmitters.Select(t => t.ID).Concat(new[] {
				0
			}).Max() + 1;
		}

		public string Netmask
		{
			get {
				// Null when the device is not attached to a system or the system has no local
				// system.
				return ParentSystem?.LocalSystem?.Netmask;
			}
		}

		public string Gateway
		{
			get {
				return ParentSystem?.LocalSystem?.Gateway;
			}
		}

		[AllValid]
		public IList<ILogicInput> LogicInputs
		{
			get {
				if (IsLogicDevice)
				{
					int? numSlots = LogicInputSlotCount;
					// Fills any gap in IDs 1..slot count with a new input placed at index i - 1.
					// For example, with 3 slots and IDs {1, 3}, ID 2 is inserted at index 1,
					// giving {1, 2, 3}. When the slot count is null, both this loop and the trim
					// below do nothing.
					for (int i = 1; i <= numSlots; i++)
					{
						if (logicInputs.All(x => x.ID != i))
							logicInputs.Insert(i - 1, new LogicInput(this, LogicSlotSupervised(i)) {
								ID = i
							});
					}
					// Surplus inputs are removed from the end until the count matches the slot
					// count.
					while (logicInputs.Count > numSlots)
						logicInputs.Remove(logicInputs.Last());
				}
				else if (logicInputs.Any())
					logicInputs.Clear();
				return logicInputs;
			}
			set {
				if (value != logicInputs)
				{
					// A plain list is wrapped in a new ObservableCollection, while an
					// ObservableCollection passed in is kept as the same instance.
					logicInputs = value as ObservableCollection<ILogicInput> ?? new ObservableCollection<ILogicInput>(value);
					RaisePropertyChanged(() => LogicInputs);
				}
			}
		}

		public bool IsLogicDevice
		{
			get {
				switch (Type)
				{
					case DeviceTypes.DCSTA_AURORA:
					case DeviceTypes.SB_CONTROL_LOGIC:
					case DeviceTypes.IplusLogicController:
					case DeviceTypes.TITAN_E:
					case DeviceTypes.NXA_4A_F:
					case DeviceTypes.NXA_NOXO_OP:
					case DeviceTypes.NXA_ACI:
					case DeviceTypes.LogicController:
					case DeviceTypes.NXA_4A_F2:
					case DeviceTypes.SB_CONTROL_LOGIC2:
					case DeviceTypes.LogicController2:
					case DeviceTypes.DPA_SPK:
					case DeviceTypes.NXA_LOGIC_IO:
						return true;
				}
				return false;
			}
		}

		public bool Disabled
		{
			get {
				// The stored flag is kept but reads as false whenever CanBeDisabled is false.
				return CanBeDisabled && this.disabled;
			}
			set {
				if (this.disabled != value)
				{
					this.disabled = value;
					RaisePropertyChanged(() => Disabled);
					// The status icon depends on Disabled, so it is refreshed with it.
					RaisePropertyChanged(() => DeviceStatusIcon);
				}
			}
		}

		public IVacs ParentSystem
		{
			get;
			set;
		}

		public bool HasDefaultActions
		{
			get {
				// Covers the same device types as IsDigitalMicStation.
				switch (Type)
				{
					case DeviceTypes.FR_BGM_8:
					case DeviceTypes.NXA_16A:
					case DeviceTypes.NXAUC_X_16_L:
					case DeviceTypes.FR_BGM:
					case DeviceTypes.NXA_4A_R:
					case DeviceTypes.NXA_16A_LIST2:
					case DeviceTypes.NXA_NOXO_OP2:
					case DeviceTypes.NXA_4A_R2:
						return true;
				}
				return false;
			}
		}

		public bool IsOnline
		{
			get {
				// A single matching fault is enough to report the device offline. The checks
				// depend on Type (Dante types, digital mic stations, everything else), and the
				// DeviceID/9/10 test applies to every type.
				foreach (var fault in ParentSystem.FaultList)
				{
					if (DanteDeviceTypes.Contains(Type ?? 0))
					{
						if (fault.FaultType == 35 && fault.FaultNumber == ID)
							return false;
						if (fault.DeviceID == ID && fault.FaultType == 9 && fault.FaultNumber == 10)
							return false;
					}
					if (IsDigitalMicStation)
					{
						// For mic stations this fault is matched on MicNumber with DeviceID 0, not
						// on the device ID.
						if (fault.DeviceID == 0 && fault.FaultType == 2 && fault.FaultNumber == MicNumber)
							return false;
						if (fault.DeviceID == ID && fault.FaultType == 9 && fault.FaultNumber == 10)
							return false;
					}
					else
					{
						if (fault.DeviceID == ID && fault.FaultType == 9 && fault.FaultNumber == 10)
							return false;
					}
				}
				return true;
			}
		}

		public bool IsDigitalMicStation
		{
			get {
				switch (Type)
				{
					case DeviceTypes.FR_BGM_8:
					case DeviceTypes.NXA_16A:
					case DeviceTypes.NXAUC_X_16_L:
					case DeviceTypes.FR_BGM:
					case DeviceTypes.NXA_4A_R:
					case DeviceTypes.NXA_16A_LIST2:
					case DeviceTypes.NXA_NOXO_OP2:
					case DeviceTypes.NXA_4A_R2:
						return true;
				}
				return false;
			}
		}

		public bool IsTitanPowerAmpUnit
		{
			get {
				switch (Type)
				{
					case DeviceTypes.TITAN_LE300:
					case DeviceTypes.TITAN_LE500:
					case DeviceTypes.TITAN_LE1000:
					case DeviceTypes.DPA_UNIT:
						return true;
				}
				return false;
			}
		}

		public bool IsIpSpeaker
		{
			get => Type == DeviceTypes.NXA_ACI || Type == DeviceTypes.DPA_SPK;
		}

		public bool IsTitanDsp
		{
			get {
				switch (Type)
				{
					case DeviceTypes.LB_16M:
					case DeviceTypes.LB_16M_F:
					case DeviceTypes.LB_16M_O:
					case DeviceTypes.LB_16M_FO:
						return true;
				}
				return false;
			}
		}

		public bool IsDnaAmp
		{
			get {
				return Type == DeviceTypes.DCSTA_FORUM || Type == DeviceTypes.DNA_4X750A || Type == DeviceTypes.NXA_4x750A || Type == DeviceTypes.DNA_8X300A;
			}
		}

		public bool IsOutboxDerivative
		{
			get {
				return Type == DeviceTypes.NXA_8B || Type == DeviceTypes.AR_VIOD100 || Type == DeviceTypes.DP_OX;
			}
		}

		public bool IsTitanBridgeDevice
		{
			get {
				switch (Type)
				{
					case DeviceTypes.DCSTA_AURORA:
					case DeviceTypes.TITAN_E:
					case DeviceTypes.TITAN_MIDI:
					case DeviceTypes.NXA_100D:
					case DeviceTypes.TITAN:
						return true;
				}
				return false;
			}
		}

		public string ZoneFilter
		{
			get {
				return this.zoneFilter;
			}
			set {
				if (this.zoneFilter != value)
				{
					this.zoneFilter = value;
					RaisePropertyChanged(() => ZoneFilter);
				}
			}
		}

		public override string DisplayString
		{
			get {
				// For this type the name comes from the owner: first the OwnerDevice object, then
				// OwnerDeviceID -1 for the local system, then -2 for its lifeline system. If none
				// of these apply, the general fallbacks below are used.
				if (Type == DeviceTypes.DELEGATE_DAC)
				{
					if (OwnerDevice != null)
						return OwnerDevice.DisplayString + " (Internal:" + DeviceName + ")";
					if (OwnerDeviceID == -1 && ParentSystem?.LocalSystem != null)
						return ParentSystem.LocalSystem.DisplayString + " (Internal:" + DeviceName + ")";
					if (OwnerDeviceID == -2 && ParentSystem?.LocalSystem?.LifelineSystem != null)
						return ParentSystem.LocalSystem.LifelineSystem.DisplayString + " (Internal:" + DeviceName + ")";
				}
				if (!string.IsNullOrEmpty(Description))
					return Description;
				// Fallback order is Description, then type name plus frame number, then mic
				// number, then ID. For example, a null Type with FrameNumber 4 gives "Unknown 4".
				var type = "Unknown";
				if (Type != null)
					type = DeviceTypeName;
				if (FrameNumber != null)
					return type + " " + FrameNumber.ToString();
				if (MicNumber != null)
					return type + " " + MicNumber.ToString();
				return type + " " + ID.ToString();
			}
		}

		[Key]
		public int ID
		{
			get {
				// An ID of 0 means unassigned, and one is allocated lazily from the parent system.
				// Setting -1 first means that if NextDeviceID reads this device's ID, it sees a
				// non-zero value and does not start another allocation.
				if (id == 0 && ParentSystem != null)
				{
					id = -1;
					id = ParentSystem.NextDeviceID();
				}
				return id;
			}
			set {
				if (this.id != value)
				{
					this.id = value;
					RaisePropertyChanged(() => ID);
				}
			}
		}

		public DeviceTypes? Type
		{
			get {
				// Undefined is returned unchanged: this model's devices carry no stereo Outbox
				// inputs (an older version turned it into PRIORITY_STATION or STATION_STEREO).
				return type;
			}
			set {
				if (!(type == value))
				{
					this.type = value;
					// For these two amplifier types the existing zones are cleared when the type
					// is set.
					if (type == DeviceTypes.DNA_4X750A || (type == DeviceTypes.DNA_8X300A))
						zones?.Clear();
					// The cached frame inputs and the action-slot flag are reset so that values
					// built for the previous type are not reused, and the properties derived from
					// Type are announced below.
					frameInputs = null;
					builtActionSlots = false;
					RaisePropertyChanged(() => FrameInputs);
					RaisePropertyChanged(() => FirstBGMFrameInput);
					RaisePropertyChanged(() => Type);
					RaisePropertyChanged(() => DeviceTypeName);
					RaisePropertyChanged(() => DisplayString);
					RaisePropertyChanged(() => AmpSlots);
				}
			}
		}

		public bool? MonitorEnabled
		{
			get {
				// Only these three types expose the stored value; every other type reads null. The
				// setter stores the value for any type.
				switch (Type)
				{
					case DeviceTypes.FR_BGM:
					case DeviceTypes.NXA_4A_R:
					case DeviceTypes.FR_BGM_8:
						return this.monitorEnabled;
					default:
						return null;
				}
			}
			set
			{
				this.monitorEnabled = value;
				this.RaisePropertyChanged(() => MonitorEnabled);
			}
		}

		public int? OwnerDeviceID
		{
			get {
				return this.ownerDeviceID;
			}
			set {
				if (ownerDeviceID != value)
				{
					// The old owner's zones are invalidated before the ID changes, and the new
					// owner's after. A device naming itself as owner ends up with a null owner.
					var oldOwner = OwnerDevice as Device;
					oldOwner?.InvalidateZones();
					this.ownerDeviceID = value;
					if (ownerDeviceID == this.id)
						ownerDeviceID = null;
					RaisePropertyChanged(() => OwnerDeviceID);
					RaisePropertyChanged(() => OwnerDevice);
					var newOwner = OwnerDevice as Device;
					newOwner?.InvalidateZones();
				}
			}
		}

		public IDevice OwnerDevice
		{
			get {
				if (!OwnerDeviceID.HasValue)
					return null;
				// The lookup result is cached, including a null result when no device in the
				// system has that ID.
				if (HasCachedValue(() => OwnerDevice))
					return GetCachedValue(() => OwnerDevice);
				var ownerDevice = ParentSystem?.DeviceList?.FirstOrDefault(d => d.ID == OwnerDeviceID);
				SetCachedValue(() => OwnerDevice, ownerDevice);
				return ownerDevice;
			}
			set {
				OwnerDeviceID = value?.ID;
				var oldOwner = value as Device;
				oldOwner?.InvalidateZones();
			}
		}
	}
}
