/*
 * Presents one equalizer band as four SNMP properties, each built from an OID suffix and a value
 * type.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    public class EqBand : SnmpMib
    {
        /// <summary>
        /// Expression-bodied, so every read calls InstantiateProperty again rather than returning a
        /// cached object.
        /// </summary>
        public SnmpProperty<Integer32> Frequency => this.InstantiateProperty<Integer32>(".1.0");
        public SnmpProperty<FixedPoint16X16> Q => this.InstantiateProperty<FixedPoint16X16>(".2.0");
        public SnmpProperty<Integer32> Gain => this.InstantiateProperty<Integer32>(".3.0");
        public SnmpProperty<OctetString> Type => this.InstantiateProperty<OctetString>(".4.0");
    }
}
