using System;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	/// <summary>
	/// Base class for All SNMP Devices
	/// </summary>
	/// <typeparam name="TMib"></typeparam>
	public abstract class SnmpDevice<TMib> : ISnmpDevice<TMib>
		where TMib : SnmpMib, new()
	{

		/// <inheritdoc />
		/// <summary>
		/// Event that triggers when communication is lost to the device
		/// </summary>
		public event EventHandler<CameOfflineEventArgs> CameOffline;

		/// <inheritdoc />
		/// <summary>
		/// Event that triggers when communication is regained to the device
		/// </summary>
		public event EventHandler<CameOnlineEventArgs> CameOnline;

		/// <inheritdoc />
		/// <summary>
		/// Event that triggers when a reboot is required before the device will function as expected
		/// </summary>
		public event EventHandler<RebootRequiredEventArgs> RebootRequired;

		/// <inheritdoc />
		/// <summary>
		/// Event that triggers when the device receives a new IP address
		/// </summary>
		public event EventHandler<IPChangedEventArgs> IPAddressChanged;

		/// <inheritdoc />
		/// <summary>
		/// Device's current IP address
		/// </summary>
		public virtual IPAddress IP
		{
			get => _ip;
			set
			{
				// The event fires only when both the old and new addresses are non-null and
				// differ, so the first assignment and clearing to null are silent. The event
				// carries the previous address, because _ip is replaced afterwards.
				if (_ip != null && value != null && _ip.ToString() != value.ToString())
				{
					IPAddressChanged?.Invoke(this, new IPChangedEventArgs(this, _ip));
				}
				_ip = value;
			}
		}

		/// <inheritdoc />
		/// <summary>
		/// Device's current Subnet Mask
		/// </summary>
		public IPAddress SubnetMask { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Device's current Broadcast Range
		/// </summary>
		public IPAddress BroadcastRange { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Device's current name
		/// </summary>
		public string Name { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Device's current description
		/// </summary>
		public string Description { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Device's current location
		/// </summary>
		public string Location { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Device's current MAC address
		/// </summary>
		public string Mac { get; set; }

		/// <summary>
		/// Device online flag
		/// </summary>
		public bool IsOnline { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Last DateTime the device responded to communication
		/// </summary>
		public DateTime LastResponse { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// Last DateTime the device was changed
		/// </summary>
		public DateTime LastChange { get; set; }

		/// <summary>
		/// SNMP Mib to communicate with device
		/// </summary>
		public TMib Mib
		{
			get
			{
				// Each access stores the current IP in the logical call context so the MIB request
				// goes to this device; always fetch Mib through this getter.
				CallContext.SetData("ip", IP);
				return _mib;
			}
			private set => _mib = value;
		}

		/// <inheritdoc />
		SnmpMib ISnmpDevice.Mib => Mib;

		/// <inheritdoc />
		public abstract Task SetIPAsync(IPAddress ip, IPAddress subnetMask);

		/// <inheritdoc />
		public abstract Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway);

		/// <inheritdoc />
		public abstract Task<IPAddress> GetSubnetMaskAsync();

		/// <inheritdoc />
		public abstract Task SetSubnetMaskAsync(IPAddress subnetMask);

		/// <inheritdoc />
		public Task SetIPAsync(IPAddress ip)
		{
			// The one-argument overload passes a null mask, so the subclass decides what a missing
			// mask means.
			return SetIPAsync(ip, null);
		}


		/// <inheritdoc />
		public abstract Task<bool> VerifyDeviceTypeAsync();

		/// <inheritdoc />
		public async Task<string> GetNameAsync()
		{
			OctetString val = await Mib.SysName.GetAsync().ConfigureAwait(false);
			// OctetString converts implicitly to string here.
			Name = val;
			return Name;
		}

		/// <inheritdoc />
		public async Task SetNameAsync(string name)
		{
			await Mib.SysName.SetAsync(name).ConfigureAwait(false);
			Name = name;
		}

		/// <inheritdoc />
		public async Task<string> GetDescriptionAsync()
		{
			OctetString val = await Mib.SysDescr.GetAsync().ConfigureAwait(false);
			Description = val;
			return Description;
		}

		/// <inheritdoc />
		public async Task<string> GetLocationAsync()
		{
			OctetString val = await Mib.SysLocation.GetAsync().ConfigureAwait(false);
			// Embedded NUL characters returned by the device are removed so the location compares
			// as plain text.
			Location = val.Value.Replace("\0", "");
			return Location;
		}

		/// <inheritdoc />
		public async Task SetLocationAsync(string location)
		{
			await Mib.SysLocation.SetAsync(location).ConfigureAwait(false);
			Location = location;
		}

		/// <inheritdoc />
		public async Task<string> GetMacAsync()
		{
			var val = await Mib.PhysicalAddress.GetAsync().ConfigureAwait(false);
			Mac = val;
			return Mac;
		}

		/// <inheritdoc />
		public async Task<TimeSpan> GetUptimeAsync()
		{
			// The raw SNMP value is cast to TimeSpan; a non-timeticks reply throws
			// InvalidCastException.
			return (TimeSpan)await Mib.SysUpTime.GetAsync().ConfigureAwait(false);
		}

		/// <summary>
		/// Get the device's uptime
		/// </summary>
		/// <param name="timeout"></param>
		/// <param name="retries"></param>
		public async Task<TimeSpan> GetUptimeAsync(TimeSpan timeout, int retries)
		{
			return (TimeSpan)await Mib.SysUpTime.GetAsync(timeout, retries).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public abstract Task SetGatewayAsync(IPAddress gateway);

		/// <summary>
		/// Get the current gateway IP address
		/// </summary>
		/// <returns></returns>
		public abstract Task<IPAddress> GetGatewayAsync();

		/// <inheritdoc />
		public abstract Task ResetAsync();

		/// <inheritdoc />
		protected void OnRebootRequired(string reason)
		{
			RebootRequired?.Invoke(this, new RebootRequiredEventArgs(this, reason));
		}

		/// <inheritdoc />
		internal void OnCameOffline()
		{
			CameOffline?.Invoke(this, new CameOfflineEventArgs(this));
		}

		/// <inheritdoc />
		internal void OnCameOnline()
		{
			CameOnline?.Invoke(this, new CameOnlineEventArgs(this));
		}

		/// <inheritdoc />
		/// <summary>
		/// Device's current gateway
		/// </summary>
		public IPAddress Gateway { get; set; }

		/// <inheritdoc />
		/// <summary>
		/// The device's firmware version
		/// </summary>
		public DeviceVersion Version { get; set; }

		/// <inheritdoc />
		public abstract Task<DeviceVersion> GetVersionAsync();

		#region Protected Members

		/// <summary>
		/// The device's current IP address
		/// </summary>
		protected IPAddress _ip;

		/// <summary>
		/// The device's mib
		/// </summary>
		private TMib _mib;

		/// <summary>
		/// Default ctor
		/// </summary>
		protected SnmpDevice()
		{
			// Owner is set before assignment so the MIB can reach this device, and its IP, for
			// every request.
			TMib mib = new TMib
			{
				Owner = this
			};
			Mib = mib;
		}

		#endregion
	}
}
