using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Devices.TitanFrame;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	/// <summary>
	/// Base class for I24 Titan devices
	/// </summary>
	public abstract class TitanDevice<TObjectSet> : IednetDevice, II24Device<TObjectSet>, ITitanBridge, IContainsSubunits<ITitanSubunit>, IFrame, IControllerGroupMember
		where TObjectSet : II24ObjectSet, new()
	{
		/// <summary>
		/// Creates a new instance of a <see cref="TitanDevice{TObjectSet}"/>
		/// </summary>
		protected TitanDevice()
		{
			// The object set is created and bound to this device in the constructor, so ObjectSet
			// and DeviceManager are never null afterwards.
			ObjectSet = new TObjectSet();
			ObjectSet.Initialize(this);
		}

		/// <summary>
		/// List of subunits installed on the chassis or frame
		/// </summary>
		protected readonly List<ISubunit> _subUnits = new List<ISubunit>();

		/// <inheritdoc />
		/// <summary>
		/// The Device Handle
		/// </summary>
		public ushort DeviceHandle { get; set; } = 0x7FF0;

		/// <inheritdoc />
		public byte GroupNumber
		{
			get
			{
				// Bits 9 to 12 hold the group and bit 8 selects the upper bank. For example,
				// 0x0300 gives ((0x0200>>9)+17) = 18, and 0x0200 gives 2; groups range from 1 to
				// 32.
				if ((DeviceHandle & 0x100) > 0)
				{
					return (byte)((((DeviceHandle & 0x1E00) >> 9) + 17));
				}
				return (byte)((((DeviceHandle & 0x1E00) >> 9) + 1));
			}
			// The group comes only from DeviceHandle; assignments are ignored.
			set { }
		}

		/// <inheritdoc />
		public TObjectSet ObjectSet { get; }

		/// <inheritdoc />
		II24ObjectSet II24Device.ObjectSet => ObjectSet;

		/// <inheritdoc />
		public ushort FrameNumber
		{
			// Bits 3 to 7 hold the frame, numbered from 1. For example, 0x0018 gives (3+1) = 4, so
			// frames range from 1 to 32.
			get => (byte)(((DeviceHandle & 0xF8) >> 3) + 1);
			set { }
		}

		/// <inheritdoc />
		public DeviceManager DeviceManager => ObjectSet.DeviceManager;

		/// <summary>
		/// Set current device's IP address
		/// </summary>
		public override Task SetIPAsync(IPAddress ip)
		{
			return SetIPAsync(ip, null);
		}

		/// <summary>
		/// Set the current device's IP address
		/// </summary>
		public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
		{
			return I24Helper.SetIpAsync(this, ip, subnetMask);
		}

		/// <summary>
		/// Set the current device's IP address
		/// </summary>
		public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
		{
			return I24Helper.SetIpAsync(this, ip, subnetMask, gateway);
		}

		/// <summary>
		/// Set the current device's subnet mask
		/// </summary>
		public override Task SetSubnetMaskAsync(IPAddress subnetMask)
		{
			return I24Helper.SetSubnetMaskAsync(this, subnetMask);
		}

		/// <summary>
		/// Get current device's subnet mask
		/// </summary>
		public override Task<IPAddress> GetSubnetMaskAsync()
		{
			return I24Helper.GetSubnetMaskAsync(this);
		}

		/// <summary>
		/// Get the current device's MAC address
		/// </summary>
		public override async Task<string> GetMacAsync()
		{
			await I24Helper.GetTransportInfoAsync(this).ConfigureAwait(false);
			return Mac;
		}

		/// <inheritdoc />
		/// <summary>
		/// Reset the current device
		/// </summary>
		public override Task ResetAsync()
		{
			return I24Helper.ResetAsync(this);
		}

		/// <summary>
		/// Set the device and frame number
		/// </summary>
		public async Task SetDeviceHandleAsync(ushort handle)
		{
			// 0x7FF0 matches the default DeviceHandle.
			ushort baseAddress = 0x7FF0;

			int count = 1;
			if (_subUnits != null)
			{
				// Subunits receive handle+1, handle+2 and so on in list order before the frame
				// itself is renumbered.
				foreach (var subUnit in _subUnits.OfType<ITitanSubunit>())
				{
					await subUnit.SetDeviceHandleAsync((ushort)(handle + count++)).ConfigureAwait(false);
				}
			}

			await I24Helper.SetDeviceHandleAsync(this, baseAddress, handle).ConfigureAwait(false);
		}

		/// <summary>
		/// Get the device and frame number
		/// </summary>
		public Task GetTransportInfoAsync()
		{
			return I24Helper.GetTransportInfoAsync(this);
		}

		/// <summary>
		/// Support the <see cref="IControllerGroupMember"/> interface
		/// </summary>
		async Task<byte> IControllerGroupMember.GetGroupNumberAsync()
		{
			await GetTransportInfoAsync().ConfigureAwait(false);
			return GroupNumber;
		}

		/// <summary>
		/// Support the <see cref="IControllerGroupMember"/> interface
		/// </summary>
		Task IControllerGroupMember.SetGroupNumberAsync(byte groupNumber)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Get the device and frame number
		/// </summary>
		public async Task<ushort> GetFrameNumberAsync()
		{
			await GetTransportInfoAsync().ConfigureAwait(false);
			return FrameNumber;
		}

		/// <summary>
		/// Support the <see cref="IFrame"/> interface
		/// </summary>
		Task IFrame.SetFrameNumberAsync(ushort frameNumber)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Get the current location (physical)
		/// </summary>
		public override async Task<string> GetLocationAsync()
		{
			STRING location = await ObjectSet.DeviceManager.EquipmentLocation.GetAsync().ConfigureAwait(false);
			// A null reply leaves Location null instead of throwing.
			Location = location?.Value;
			return Location;
		}

		/// <summary>
		/// Set the current location (physical)
		/// </summary>
		public override async Task SetLocationAsync(string location)
		{
			await ObjectSet.DeviceManager.EquipmentLocation.SetAsync(location).ConfigureAwait(false);
			Location = location;
		}

		/// <summary>
		/// Get the current logical name
		/// </summary>
		public override async Task<string> GetNameAsync()
		{
			STRING name = await ObjectSet.DeviceManager.EquipmentName.GetAsync().ConfigureAwait(false);
			Name = name?.Value;
			return Name;
		}

		/// <summary>
		/// Set the current logical name
		/// </summary>
		public override async Task SetNameAsync(string name)
		{
			await ObjectSet.DeviceManager.EquipmentName.SetAsync(name).ConfigureAwait(false);
			Name = name;
		}

		/// <inheritdoc />
		public virtual async Task MakePermanentAsync()
		{
			await DeviceManager.SetDefaultDataMethod.ExecuteAsync().ConfigureAwait(false);
			// Waits 2 seconds for the device to finish storing.
			await Task.Delay(2000).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public async Task FillOutReportActionTableAsync()
		{
			var reportActionTableObject = ObjectSet.Objects.Values.OfType<ReportActionTable>().FirstOrDefault();
			if (reportActionTableObject != null)
			{
				var reportActionTable = await reportActionTableObject.GetEntireTableAsync().ConfigureAwait(false);
				var makePermanent = false;
				if (_subUnits != null)
				{
					foreach (var titanSubunit in _subUnits.OfType<ITitanSubunit>())
					{
						// if cant find corresponding entry in Table
						if (reportActionTable.FirstOrDefault(a => (byte)a.UnitNumber == titanSubunit.SubunitNumber + 0xF0) == null)
						{
							// A unit number of 0 marks a free row; First throws
							// InvalidOperationException when the table has no free rows left.
							var firstFreeActionTable = reportActionTable.SkipWhile(a => (byte)a.UnitNumber != 0).First();
							firstFreeActionTable.UnitNumber = (byte)(titanSubunit.SubunitNumber + 0xF0);
							firstFreeActionTable.ActionCode = 0;
							firstFreeActionTable.ActionItem = (byte)titanSubunit.ActionItem;
							firstFreeActionTable.ActionType = 0;
							firstFreeActionTable.SensorNumber = 0;
							makePermanent = true;
						}
					}
				}

				// The table is written back only when a row was added, which avoids a device write
				// otherwise.
				if (makePermanent)
				{
					await reportActionTableObject.SaveEntireTableAsync(reportActionTable).ConfigureAwait(false);
				}
			}
		}

		/// <inheritdoc />
		public override Task SetGatewayAsync(IPAddress gateway)
		{
			return I24Helper.SetGatewayAsync(this, gateway);
		}

		/// <inheritdoc />
		public override Task<IPAddress> GetGatewayAsync()
		{
			return I24Helper.GetGatewayAsync(this);
		}

		/// <summary>
		/// Enumerable of <see cref="ITitanSubunit"/> devices
		/// </summary>
		public IEnumerable<ITitanSubunit> SubUnits => _subUnits.OfType<ITitanSubunit>();

		/// <inheritdoc />
		IList<ISubunit> IContainsSubunits.SubUnits => _subUnits;
	}
}
