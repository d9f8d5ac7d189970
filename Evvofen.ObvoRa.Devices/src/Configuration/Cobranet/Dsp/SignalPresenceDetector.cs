/*
 * Exposes a signal presence detector DSP block as four SNMP properties: hold time, infinite hold,
 * presence and threshold. Each getter asks the owning CobranetDspMib for the coefficient by this
 * object's Path and type name, so Mib and Path must be set first. The MIB caches properties by
 * OID, so repeated reads return the same instance. Presence is an alias for Integer32.
 */
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Presence=Evvofen.ObvoRa.Devices.Configuration.SNMP.Types.Integer32;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;

public class SignalPresenceDetector : ICobranetDspObject
{
    CobranetDspMib ICobranetDspObject.Mib { get; set; }

    string ICobranetDspObject.Path { get; set; }

    string ICobranetDspObject.Type => "detector_signal_presence";

    public SnmpProperty<Integer32> HoldTime => ((ICobranetDspObject) this).Mib.InstantiateProperty<Integer32>(((ICobranetDspObject) this).Path, ((ICobranetDspObject) this).Type, "hold_time");
    public SnmpProperty<Integer32> InfiniteHold => ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "infinite_hold");
    public SnmpProperty<Presence> Presence => ((ICobranetDspObject)this).Mib.InstantiateProperty<Presence>(((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "presence");
    public SnmpProperty<Threshold> Threshold => ((ICobranetDspObject)this).Mib.InstantiateProperty<Threshold>(((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "threshold");

}
