/*
 * DSP channel names whose value equals their number, from DSP1 = 1 to DSP32 = 32. The default
 * value 0 is unnamed, so code that indexes from 0 must subtract 1.
 */
namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    public enum TitanDspChannelName
    {
        DSP1 = 1,
        DSP2 = 2,
        DSP3 = 3,
        DSP4 = 4,
        DSP5 = 5,
        DSP6 = 6,
        DSP7 = 7,
        DSP8 = 8,
        DSP9 = 9,
        DSP10 = 10,
        DSP11 = 11,
        DSP12 = 12,
        DSP13 = 13,
        DSP14 = 14,
        DSP15 = 15,
        DSP16 = 16,
        DSP17 = 17,
        DSP18 = 18,
        DSP19 = 19,
        DSP20 = 20,
        DSP21 = 21,
        DSP22 = 22,
        DSP23 = 23,
        DSP24 = 24,
        DSP25 = 25,
        DSP26 = 26,
        DSP27 = 27,
        DSP28 = 28,
        DSP29 = 29,
        DSP30 = 30,
        DSP31 = 31,
        DSP32 = 32
    }
}
