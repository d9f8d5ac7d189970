/*
 * One bit per channel, so channels can be combined: Channel1A | Channel2A is 5.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    using System;

    [Flags]
    public enum ChannelFlags
    {
        Channel1A = 0b_0001,
        Channel1B = 0b_0010,
        Channel2A = 0b_0100,
        Channel2B = 0b_1000
    }
}
