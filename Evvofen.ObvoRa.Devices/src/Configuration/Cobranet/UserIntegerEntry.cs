/*
 * Exposes column 2 of one user-integer table row as a 32-bit integer SNMP property, obtained
 * through mib.InstantiateProperty on each access.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class UserIntegerEntry : SnmpTableEntry
    {
        public SnmpProperty<Integer32> UserIntegerValue //#.1.2
        {
            get => mib.InstantiateProperty<Integer32>(tableOid, Row, 2);
        }
    }
}
