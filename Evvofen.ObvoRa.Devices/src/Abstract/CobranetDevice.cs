using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.Garrinor.Messages.Objects.AudioController;
using Evvofen.ObvoRa.Devices.Helpers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	public abstract class CobranetDevice<TMib> : SnmpDevice<TMib>, ICobranetDevice<TMib>, IRequiresMakePermanent, IDhcpEnabled
		where TMib : CobranetMib, new()
	{

		public abstract CobranetModule CobranetModule { get; }


		protected IEnumerable<ICobranetReceiver> receivers = new List<ICobranetReceiver>();
		public IEnumerable<ICobranetReceiver> Receivers => receivers;

		protected IEnumerable<ICobranetTransmitter> transmitters = new List<ICobranetTransmitter>();
		public IEnumerable<ICobranetTransmitter> Transmitters => transmitters;

		#region Make Permanent
		CobranetMib ICobranetDevice.Mib => Mib;

		public Task SetPersistEnableAsync(bool isEnabled)
		{
			// The persist object takes 1 to enable and 0 to disable.
			return Mib.Persist.SetAsync((Integer32)(isEnabled ? 1 : 0));
		}

		public async Task SetPersistAcknowledgeAsync()
		{
			await Mib.PersistAcknowledge.SetAsync((Integer32)1).ConfigureAwait(false);
			// After writing 1, this reads the object up to five times, waiting 100 ms after each
			// non-zero read, and stops early once it reads 0. If the device never clears it, the
			// method returns quietly after about 500 ms.
			for (int i = 0; i < 5; i++)
			{
				if ((int)(await Mib.PersistAcknowledge.GetAsync().ConfigureAwait(false)) == 0)
				{
					break;
				}
				await Task.Delay(100).ConfigureAwait(false);
			}
		}
		#endregion

		#region Override Methods

		public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
		{
			// The gateway argument is dropped here; only SetGatewayAsync stores a gateway, and
			// only locally.
			return SetIPAsync(ip, subnetMask);
		}

		public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
		{
			if (subnetMask != null)
			{
				await SetSubnetMaskAsync(subnetMask).ConfigureAwait(false);
			}

			await SetPersistEnableAsync(true).ConfigureAwait(false);

			// LastChange is captured before the static-address write and put back only when the
			// read-back address matches the request.
			DateTime actuallastchange = LastChange;
			await Mib.StaticIP.SetAsync((IP)ip).ConfigureAwait(false);
			IPAddress newipFromDevice = (IPAddress)await Mib.StaticIP.GetAsync().ConfigureAwait(false);
			// Addresses are compared by their string form. If the device reports a different
			// address, the IP property is not updated.
			if (ip.ToString() == newipFromDevice.ToString())
			{
				LastChange = actuallastchange;
				if (newipFromDevice.ToString() == "0.0.0.0")
				{
					await Mib.StaticSubnetMask.SetAsync((IP)IPAddress.Parse("255.255.255.255")).ConfigureAwait(false);
					await ResetAsync().ConfigureAwait(false);
				}
				else
				{
					try
					{
						// The live-address write uses a 1 ms timeout, and a TimeoutException from
						// it is ignored, so the method still records the new IP.
						await Mib.CurrentIP.SetAsync((IP)ip, TimeSpan.FromMilliseconds(1), 0).ConfigureAwait(false);
					}
					catch (TimeoutException)
					{
					}
				}
				IP = newipFromDevice;
			}

			if (ip.ToString() == "0.0.0.0")
			{
				OnCameOffline();
			}
		}

		public override async Task<IPAddress> GetSubnetMaskAsync()
		{
			SubnetMask = (IPAddress)await Mib.CurrentSubnetMask.GetAsync().ConfigureAwait(false);
			return SubnetMask;
		}

		public override async Task SetSubnetMaskAsync(IPAddress subnetMask)
		{
			// Both the static and the current mask objects are written before the local SubnetMask
			// is updated.
			await Mib.StaticSubnetMask.SetAsync((IP)subnetMask).ConfigureAwait(false);
			await Mib.CurrentSubnetMask.SetAsync((IP)subnetMask).ConfigureAwait(false);
			SubnetMask = subnetMask;
		}

		public bool DhcpEnabled { get; set; }

		public async Task<bool> GetDhcpEnabledAsync()
		{
			bool dhcpEnabled = await CobranetHelper.GetIsDynamicAsync(this).ConfigureAwait(false);
			DhcpEnabled = dhcpEnabled;
			return dhcpEnabled;
		}

		public async Task SetDhcpEnabledAsync(bool dhcpEnabled)
		{
			await CobranetHelper.SetIsDynamicAsync(this, dhcpEnabled).ConfigureAwait(false);
			// Only enabling DHCP raises the reboot-required event; disabling it does not.
			if (dhcpEnabled)
			{
				OnRebootRequired("Device must reboot to get a new IP address dynamically");
			}
			DhcpEnabled = dhcpEnabled;
		}

		public override async Task ResetAsync()
		{
			await SetPersistEnableAsync(true).ConfigureAwait(false);
			await SetPersistAcknowledgeAsync().ConfigureAwait(false);

			// IsOnline is cleared before the reset write is sent.
			if (IsOnline)
			{
				IsOnline = false;
			}

			await Mib.Reset.SetAsync((Integer32)1).ConfigureAwait(false);

			OnCameOffline();
		}

		#endregion

		#region Gateway

		public override Task SetGatewayAsync(IPAddress gateway)
		{
			Gateway = gateway;
			return Task.CompletedTask;
		}

		public override Task<IPAddress> GetGatewayAsync()
		{
			return Task.FromResult(Gateway);
		}
		#endregion


		public virtual async Task MakePermanentAsync()
		{
			// CM1 turns persistence off, and CM2 turns it on and waits for the acknowledge
			// handshake. Any other module value does nothing.
			switch (CobranetModule)
			{
				case CobranetModule.CM1:
					await SetPersistEnableAsync(false).ConfigureAwait(false); break;
				case CobranetModule.CM2:
					await SetPersistEnableAsync(true).ConfigureAwait(false);

					await SetPersistAcknowledgeAsync().ConfigureAwait(false);
					break;
			}
		}

	}
}
