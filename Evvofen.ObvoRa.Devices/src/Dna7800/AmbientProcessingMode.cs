/*
 * Ambient processing modes. Values 3 to 7 are unnamed, and SlaveCh1 to SlaveCh4 take 8 to 11.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    public enum AmbientProcessingMode
    {
        Fixed = 0,
        Auto = 1,
        Calibration = 2,
        SlaveCh1 = 8,
        SlaveCh2 = 9,
        SlaveCh3 = 10,
        SlaveCh4 = 11
    }
}
