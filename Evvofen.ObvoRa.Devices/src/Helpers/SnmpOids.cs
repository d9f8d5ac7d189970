/*
 * Standard MIB-II OIDs. The system-group scalars end in .0. OidMacAddress ends in .1, which
 * selects the first row of the interface table's physical-address column.
 */
namespace Evvofen.ObvoRa.Devices.Helpers
{
    public static class SnmpOids
    {
        public const string OidDescription = "1.3.6.1.2.1.1.1.0";
        public const string OidUptime = "1.3.6.1.2.1.1.3.0";
        public const string OidContact = "1.3.6.1.2.1.1.4.0";
        public const string OidName = "1.3.6.1.2.1.1.5.0";
        public const string OidLocation = "1.3.6.1.2.1.1.6.0";
        public const string OidMacAddress = "1.3.6.1.2.1.2.2.1.6.1";
    } // SnmpOids
}
