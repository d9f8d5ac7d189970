/*
 * Abstract base for channel two high/low pass filter writes, with the subclass choosing
 * FilterType. The constructor stores the enable flag, class, integer frequency and slope.
 * BuildPayload checks Gain against -12..12, packs the frequency high byte first with the enable
 * flag in bit 15, and then writes a single byte holding either the encoded gain or the slope code.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal abstract class AL006SetPassEQMessageCH2 : ObsaniaUDPMessage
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
    internal FilterClasses Class { get; }
    internal int Frequency { get; }
    internal Slopes Slope { get; }
    internal double Gain { get; }

    protected int MinGain => -12;
    protected int MaxGain => 12;

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_HLPF;
    protected override ushort PayloadSize => 8;

    protected abstract byte FilterType { get; }

    protected AL006SetPassEQMessageCH2(bool enabled, FilterClasses @class, int frequency, Slopes slope)
    {
        Enabled = enabled;
        Class = @class;
        Frequency = frequency;
        Slope = slope;
    }

    protected override byte[] BuildPayload()
    {
        if (Gain < MinGain || Gain > MaxGain)
        {
            throw new ArgumentException(string.Format("Gain must be between {0} and {1}", MinGain, MaxGain),
                nameof(Gain));
        }

        // Gain is sent in 0.1 dB steps offset by 12 dB: -12 gives 0, 0 gives 120 and 12 gives 240.
        var gain = (byte) ((Gain + 12) * 10);
        var cutOff = BitConverter.GetBytes((ushort) Frequency);
        if (Enabled)
        {
            // For example, 100 Hz enabled is sent as 0x80, 0x64; a frequency of 32768 or more
            // would share bit 15 with this flag.
            cutOff[1] |= 0x80;
        }

        // FilterType 4 or 5 puts the encoded gain in this byte, and every other type puts the
        // Slopes code there.
        var slp = FilterType == 0x04 || FilterType == 0x05
            ? gain
            : (byte) Slope;

        return new byte[]
        {
            0x01, FilterType, 0x01, (byte) Class, cutOff[1], cutOff[0], slp, 0x00
        };
    }
}
