/*
 * Abstract base for channel one high/low pass and shelf filter writes, where the subclass
 * FilterType chooses how the slope byte is encoded. One constructor takes a slope code and the
 * other takes shelf gain and shelf slope. BuildPayload checks ShelfGain against -12..12, then
 * packs class, frequency with the enable flag in bit 15, slope and gain.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal abstract class AL006SetPassEQMessageCH1 : ObsaniaUDPMessage
{
    internal enum FilterClasses
    {
        HiPass = 0x01,
        LoPass = 0x02
    };

    internal enum Slopes
    {
        Six = 0x00,
        Twelve = 0x01,
        Eighteen = 0x02,
        TwentyFour = 0x03
    };

    internal bool Enabled { get; }
    internal bool Bypassed { get; }
    internal FilterClasses Class { get; }
    internal double Frequency { get; }
    internal double ShelfGain { get; }
    internal Slopes Slope { get; }
    internal double ShelfSlope { get; }

    protected int MinGain => -12;
    protected int MaxGain => 12;

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_HLPF;
    protected override ushort PayloadSize => 9;

    protected abstract byte FilterType { get; }

    /// <summary>
    /// ShelfGain and ShelfSlope stay 0 here, so the gain check in BuildPayload passes and the gain
    /// byte encodes as 120.
    /// </summary>
    protected AL006SetPassEQMessageCH1(bool enabled, FilterClasses @class, double frequency, Slopes slope)
    {
        Enabled = enabled;
        Class = @class;
        Frequency = frequency;

        Slope = slope;
    }

    /// <summary>
    /// Slope stays at its default, Six, so it only matters if FilterType selects slope codes.
    /// </summary>
    protected AL006SetPassEQMessageCH1(bool enabled, FilterClasses @class, double frequency, double gain,
        double shelfslope)
    {
        Enabled = enabled;
        Frequency = frequency;
        Class = @class;
        ShelfGain = gain;
        ShelfSlope = shelfslope;
    }

    protected override byte[] BuildPayload()
    {
        if (ShelfGain < MinGain || ShelfGain > MaxGain)
        {
            throw new ArgumentException(string.Format("Gain must be between {0} and {1}", MinGain, MaxGain),
                nameof(ShelfGain));
        }

        // Gain is sent in 0.1 dB steps offset by 12 dB, so -12..12 maps to 0..240; for example 2.5
        // dB gives 145.
        var gain = (byte) ((ShelfGain + 12) * 10);
        var cutOff = BitConverter.GetBytes((ushort) Frequency);
        // freq refers to the same array as cutOff, so the enable bit set below also appears in
        // freq[1] in the payload.
        var freq = cutOff;
        if (Enabled)
        {
            cutOff[1] |= 0x80;
        }

        // FilterType 1 to 3 sends the Slopes code, and any other type sends ShelfSlope in tenths;
        // for example 1.5 gives 15. The mixed branches make slp a double, which is cast to a byte
        // when the payload is built.
        var slp = FilterType >= 0x01 && FilterType <= 0x03
            ? (byte) Slope
            : ShelfSlope * 10;

        return new byte[]
        {
            0x01, FilterType, 0x01, (byte) Class, freq[1], freq[0], (byte) slp, gain
        };
    }
}
