/*
 * Contract for CobraNet devices. It combines SNMP access, DHCP and make-permanent support with the
 * CobraNet module, receivers and transmitters, and methods for the persist settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices
{
	public interface ICobranetDevice : ISnmpDevice, IDhcpEnabled, IRequiresMakePermanent
	{
		#region Properties

		CobranetModule CobranetModule { get; }

		/// <summary>
		/// The new modifier hides ISnmpDevice.Mib with a member typed as CobranetMib, so an
		/// implementer provides both.
		/// </summary>
		new CobranetMib Mib { get; }
		IEnumerable<ICobranetReceiver> Receivers { get; }

		IEnumerable<ICobranetTransmitter> Transmitters { get; }

		#endregion

		#region Accessors

        System.Threading.Tasks.Task SetPersistEnableAsync(bool isEnabled);
        System.Threading.Tasks.Task SetPersistAcknowledgeAsync();

		#endregion
	}
}
