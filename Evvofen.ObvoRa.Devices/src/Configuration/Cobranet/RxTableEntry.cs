/*
 * Exposes column 2 of one receiver table row, which SnmpCobranetReceiver reads and writes as the
 * receiver's bundle.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class RxTableEntry : SnmpTableEntry
    {
        public SnmpProperty<Integer32> RxChannel //#.1.2
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 2);
        }
    }
}
