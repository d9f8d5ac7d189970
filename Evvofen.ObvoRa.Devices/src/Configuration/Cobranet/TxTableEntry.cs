/*
 * Exposes four columns of one transmitter table row as integer SNMP properties. Column 2 serves as
 * the bundle for the transmitter classes, and columns 5, 10 and 11 back their sub-count,
 * unicast-mode and maximum-unicast setters. Each access calls mib.InstantiateProperty with the
 * table, row and column.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class TxTableEntry : SnmpTableEntry
    {
        public SnmpProperty<Integer32> TXTableChannel //#.1.2
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 2);
        }
        public SnmpProperty<Integer32> TXTableSubCount //#.1.5
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 5);
        }
        public SnmpProperty<Integer32> TXTableUnicastMode //#.1.10
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 10);
        }
        public SnmpProperty<Integer32> TXTableMaxUnicastMode //#.1.11
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 11);
        }
    }
}
