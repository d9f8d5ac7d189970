/*
 * Exposes a sine wave generator DSP block as gain and omega SNMP properties. Each is resolved from
 * the owning CobranetDspMib by Path and type name on every access, and the MIB returns the cached
 * instance for an OID it already knows.
 */
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;

public class SineWaveGenerator : ICobranetDspObject
{
    CobranetDspMib ICobranetDspObject.Mib { get ; set ; }

    string ICobranetDspObject.Path { get; set; }

    string ICobranetDspObject.Type => "generator_sine_wave";

    public SnmpProperty<SineWaveGain> Gain => ((ICobranetDspObject)this).Mib.InstantiateProperty<SineWaveGain>(((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "gain");
    public SnmpProperty<SineWaveFrequency> Omega => ((ICobranetDspObject)this).Mib.InstantiateProperty<SineWaveFrequency>(((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "omega");
}
