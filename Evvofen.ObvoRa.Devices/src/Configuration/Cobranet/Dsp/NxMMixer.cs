using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;

/// <summary>
/// The speaker-processing N×M mixer is a general purpose mixer for mixing N input
/// wires down to M output wires. The amount of signal sent to the M-th output from
/// the N-th input is defined by C.M,N. It contains each cross-coefficient for each
/// input-output pair, allowing you to control what level of an input you want sent
/// to a specific output. Value ranges from -128 dB to 0 dB.
/// </summary>
public class NxMMixer : ICobranetDspObject
{
    /// <summary>
    /// Lazily filled cache of send coefficients, indexed zero-based, while the indexer is
    /// one-based.
    /// </summary>
    private readonly SnmpProperty<Gain>[,] points;

    public NxMMixer(int inputs, int outputs)
    {
        Inputs = inputs;
        Outputs = outputs;
        // Sized once from the constructor arguments; NxMMixer built by InstantiateDspObject's
        // parameterless new() is not possible, so callers construct it directly.
        points = new SnmpProperty<Gain>[inputs, outputs];
    }

    public int Inputs { get; }
    public int Outputs { get; }

    public CobranetDspMib Mib { get; set; }
    public string Path { get; set; }
    public string Type => "mixer_NxM";

    /// <summary>
    /// C.M,N. The amount of signal sent to the <paramref name="output"/>-th output from
    /// the <paramref name="input"/>-th input is defined by C.M,N. It contains each cross-coefficient for each
    /// input-output pair, allowing you to control what level of an input you want sent
    /// to a specific output. Value ranges from -128 dB to 0 dB.
    /// </summary>
    public SnmpProperty<Gain> this[int input, int output]
    {
        get
        {
            // Indices are one-based: input 1, output 1 maps to [0, 0]; 0 or values above Inputs or
            // Outputs throw IndexOutOfRangeException.
            var property = points[input-1, output-1];

            if (property == null)
            {
                // Coefficient name follows the pattern "input_2_output_3_send" for input 2, output
                // 3.
                property = Mib.InstantiateProperty<Gain>(Path, Type, "input_" + input + "_output_" + output + "_send");
                points[input-1, output-1] = property;
            }

            return property;
        }
    }
}
