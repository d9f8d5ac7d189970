/*
 * Adds a CobraNet SNMP MIB to a Titan I24 device. Description and uptime are read over SNMP.
 * Making settings permanent first sets the MIB's persistence objects according to the CobraNet
 * module type, then runs the I24 set-default-data method. DHCP always reads as disabled, and
 * attempts to change it are ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	/// <inheritdoc cref="TitanDevice{TObjectSet}"/>
	/// <summary>
	/// Base class for Titancobranet devices
	/// </summary>
	public abstract class TitanCobranetDevice<TObjectSet> : TitanDevice<TObjectSet>, ICobranetDevice, ISnmpDevice, IDhcpEnabled
		where TObjectSet : II24ObjectSet, new()
	{
		protected IEnumerable<ICobranetReceiver> receivers;

		protected IEnumerable<ICobranetTransmitter> transmitters;

		/// <inheritdoc />
		protected TitanCobranetDevice()
		{
			// The base constructor has already built the object set by now. Mib has no setter, so
			// this MIB stays bound to the device for its lifetime.
			Mib = new CobranetMib
			{
				Owner = this
			};
		}

		/// <inheritdoc />
		/// <summary>
		/// The cobranet configuration Receivers
		/// </summary>
		public IEnumerable<ICobranetReceiver> Receivers => receivers;

		/// <inheritdoc />
		/// <summary>
		/// The cobranet configuration Transmitters
		/// </summary>
		public IEnumerable<ICobranetTransmitter> Transmitters => transmitters;

		/// <inheritdoc />
		public async Task<string> GetDescriptionAsync()
		{
			OctetString val = await Mib.SysDescr.GetAsync().ConfigureAwait(false);
			Description = val;
			return Description;
		}

		/// <inheritdoc />
		public async Task<TimeSpan> GetUptimeAsync()
		{
			var val = await Mib.SysUpTime.GetAsync().ConfigureAwait(false);
			return (TimeSpan)val;
		}




		/// <summary>
		/// Enable device persister
		/// </summary>
		public Task SetPersistEnableAsync(bool isEnabled)
		{
			// The flag is written as the integer 1 or 0.
			return Mib.Persist.SetAsync(isEnabled ? 1 : 0);
		}

		/// <summary>
		/// Acknowledge the device persister
		/// </summary>
		public async Task SetPersistAcknowledgeAsync()
		{
			await Mib.PersistAcknowledge.SetAsync(1).ConfigureAwait(false);

			// Polls up to five times, 100 ms apart, until the acknowledge object reads back 0. If
			// it never does, the method returns silently after about 500 ms.
			for (int i = 0; i < 5; i++)
			{
				var result = await Mib.PersistAcknowledge.GetAsync().ConfigureAwait(false);
				if ((int)result == 0)
				{
					break;
				}

				await Task.Delay(100).ConfigureAwait(false);
			}
		}

		/// <inheritdoc />
		public override async Task MakePermanentAsync()
		{
			// CM1 disables persistence, and CM2 enables and acknowledges it. Any other module
			// skips the SNMP step.
			switch (CobranetModule)
			{
				case CobranetModule.CM1:
					await SetPersistEnableAsync(false).ConfigureAwait(false);
					break;
				case CobranetModule.CM2:
					await SetPersistEnableAsync(true).ConfigureAwait(false);
					await SetPersistAcknowledgeAsync().ConfigureAwait(false);
					break;
			}
			await DeviceManager.SetDefaultDataMethod.ExecuteAsync().ConfigureAwait(false);
			// A fixed two-second wait follows the set-default-data call before the task completes.
			await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
		}

		/// <inheritdoc />
		SnmpMib ISnmpDevice.Mib => Mib;

		/// <inheritdoc />
		/// <summary>
		/// The devices Module type
		/// </summary>
		public abstract CobranetModule CobranetModule { get; }

		/// <inheritdoc />
		/// <summary>
		/// Cobranet SNMP MIB
		/// </summary>
		public CobranetMib Mib { get; }

		/// <inheritdoc />
		public bool DhcpEnabled
		{
			// Always false; the setter discards its value.
			get => false;
			set { }
		}

		/// <inheritdoc />
		public Task<bool> GetDhcpEnabledAsync()
		{
			return Task.FromResult(false);
		}

		/// <inheritdoc />
		public Task SetDhcpEnabledAsync(bool dhcpEnabled)
		{
			return Task.CompletedTask;
		}
	}
}
