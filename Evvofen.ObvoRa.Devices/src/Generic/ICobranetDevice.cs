/*
 * A CobraNet device reached over SNMP through a CobranetMib. It exposes which module it is, its
 * receivers and transmitters, and asynchronous calls to enable persistence and to acknowledge it.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ICobranetDevice<out TMib> : ISnmpDevice<TMib>, Evvofen.ObvoRa.Devices.ICobranetDevice, IRequiresMakePermanent, IDhcpEnabled
        where TMib : CobranetMib
    {
        CobranetModule CobranetModule { get; }
        IEnumerable<ICobranetReceiver> Receivers { get; }
        IEnumerable<ICobranetTransmitter> Transmitters { get; }

        Task SetPersistEnableAsync(bool isEnabled);
        Task SetPersistAcknowledgeAsync();

    } // ICobranetDevice
}
