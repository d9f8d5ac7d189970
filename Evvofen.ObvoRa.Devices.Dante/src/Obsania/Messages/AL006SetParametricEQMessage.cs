/*
 * Abstract base for parametric EQ band writes, where each subclass supplies the band byte through
 * EqIndex. The constructor rejects a gain outside -20..20 before anything is stored. BuildPayload
 * then encodes the gain, the center frequency with the enable flag, and Q from the stored
 * bandwidth.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;

internal abstract class AL006SetParametricEQMessage : ObsaniaUDPMessage
{
    internal int Index { get; }
    internal double Gain { get; }
    internal bool Enable { get; }
    internal int CenterFrequency { get; }
    internal double Bandwidth { get; }
    protected double Q { get; }

    protected abstract byte EqIndex { get; }

    protected AL006SetParametricEQMessage(int index, bool enable, double gain, int centerFrequency, double bandwidth)
    {
        // Validation happens at construction, so an out-of-range gain fails before a message
        // object exists.
        if (gain < MinGain || gain > MaxGain)
        {
            throw new ArgumentException(string.Format("Gain must be between {0} and {1}", MinGain, MaxGain),
                nameof(gain));
        }

        Index = index;
        Enable = enable;
        Gain = gain;
        CenterFrequency = centerFrequency;
        Bandwidth = bandwidth;
        Q = bandwidth;
    }

    protected int MinGain => -20;
    protected int MaxGain => 20;

    protected override Types.AccHeader Header => Types.AccHeader.ACC_HEADER_WRITE;
    protected override Types.AccCommand Command => Types.AccCommand.ACC_CMD_PEQ;
    protected override ushort PayloadSize => 12;

    protected override byte[] BuildPayload()
    {
        // Gain is sent in half-dB steps offset by 40, so -20..20 maps to 0..80; for example 3.5 dB
        // gives 47.
        byte gain = (byte) (Gain * 2 + 40);
        var centerFrequency = BitConverter.GetBytes((ushort) CenterFrequency);
        if (Enable)
        {
            // The enable flag sets bit 15 of the big-endian frequency; for example, 1000 Hz
            // enabled is sent as 0x83, 0xE8.
            centerFrequency[1] |= 0x80;
        }

        // Q is sent as hundredths with the fractional part truncated by the ushort cast, so 0.707
        // becomes 70.
        var q = Q * 100;
        var qfactor = BitConverter.GetBytes((ushort) q);

        return new byte[]
        {
            0x01, 0x01, 0x01, 0xFF, EqIndex, 0xFF, gain, centerFrequency[1], centerFrequency[0], qfactor[1],
            qfactor[0], 0x00
        };
    }
}
