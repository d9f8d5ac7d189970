/*
 * Defines AL006 filter messages that pass their arguments unchanged to a base message and each
 * override one property: the EQ slot byte for channel 2 Dante parametric EQ, or the filter shape
 * byte for low-pass messages on channel 1 or 2.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using System;

internal class AL006SetDanteEQMessageCH2 : AL006SetParametricEQMessage
{
    public AL006SetDanteEQMessageCH2(int index, bool enable, double gain, int centerFrequency, double bandwidth) : base(index, enable, gain, centerFrequency, bandwidth)
    {
        // Only indices 1 to 6 are accepted, and the base constructor has already run with the
        // index before this check.
        if (index < 1 || index > 6)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }
        // Index 1 maps to slot 42 and index 6 to slot 47.
        EqIndex = (byte)(index + 41);
    }
    /// <summary>
    /// This get-only property holds 0 until the constructor body assigns it.
    /// </summary>
    protected override byte EqIndex { get; }
}

internal class AL006SetDanteLoPassMessageCH1 : AL006SetPassEQMessageCH1
{
    public AL006SetDanteLoPassMessageCH1(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.LoPass, frequency, slope)
    {
    }

    /// <summary>
    /// Dante low-pass uses shape 0x02, while the factory shelving classes below use 0x04 with the
    /// same LoPass filter class.
    /// </summary>
    protected override byte FilterType => 0x02;
}

internal class AL006SetDanteLoPassMessageCH2 : AL006SetPassEQMessageCH2
{
    public AL006SetDanteLoPassMessageCH2(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.LoPass, frequency, slope)
    {
    }

    protected override byte FilterType => 0x02;
}

internal class AL006SetFactoryShelvingLoPassMessageCH1 : AL006SetPassEQMessageCH1
{
    public AL006SetFactoryShelvingLoPassMessageCH1(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.LoPass, frequency, slope)
    {
    }

    // Filter shape value set to 4 to use the factory shelving filter shape
    protected override byte FilterType => 0x04;
}

internal class AL006SetFactoryShelvingLoPassMessageCH2 : AL006SetPassEQMessageCH2
{
    public AL006SetFactoryShelvingLoPassMessageCH2(bool enabled, int frequency, Slopes slope) : base(enabled, FilterClasses.LoPass, frequency, slope)
    {
    }

    // Filter shape value set to 4 to use the factory shelving filter shape
    protected override byte FilterType => 0x04;
}
