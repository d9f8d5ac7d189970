/*
 * Exposes one row of the transmitter sub-channel table as integer SNMP properties for the sub-map
 * and the sub-format, each obtained through mib.InstantiateProperty on every access.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class TxSubChannelTableEntry :  SnmpTableEntry
    {
        public  SnmpProperty<Integer32> TxSubMap //#.1.2
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 2);
        }
        public SnmpProperty<Integer32> TxSubFormat //#.1.3
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 3);
        }
    }
}
