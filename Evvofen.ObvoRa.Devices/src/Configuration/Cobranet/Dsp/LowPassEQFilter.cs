/*
 * A low-pass band that reports itself as disabled while bypassed and otherwise as low-pass, under
 * its own DSP type name.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;

public class LowPassEQFilter : PassEQFilter
{
    protected override string Type => "filter_lowpass_transposed_direct_II";

    protected override FilterTypes FilterType => IsBypassed == true ? FilterTypes.Disabled : FilterTypes.LowPass;
}
