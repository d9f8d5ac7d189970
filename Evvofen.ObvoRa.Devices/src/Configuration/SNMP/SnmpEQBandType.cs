/*
 * EQ band filter kinds. Bypass is 0, which is also the enum default.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    public enum SnmpEQBandType
    {
        Bypass = 0,
        HP1 = 1,
        HP = 2,
        LP1 = 3,
        LP = 4,
        Notch = 5,
        Peak = 6
    }
}
