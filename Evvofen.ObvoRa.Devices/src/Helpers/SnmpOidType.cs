/*
 * Kinds of SNMP value. Int is 0 and the default.
 */
namespace Evvofen.ObvoRa.Devices.Helpers
{
    public enum SnmpOidType
    {
        Int = 0,
        OctetString = 1,
        IpAddress = 2,
        TimeTicks = 3
    }
}
