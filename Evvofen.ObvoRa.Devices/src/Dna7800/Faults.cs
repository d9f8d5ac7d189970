/*
 * Fault bits, one per condition, carried together in one integer. Each member holds a single bit
 * from 0x1 to 0x200000, which makes 22 distinct flags. They fall in this order: amplifier
 * temperature, fan and power; channel ground faults; inaudible then audible self-test failures per
 * channel; and communication faults. Each member carries an EnumDescription text for its readable
 * name.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    using Evvofen.ObvoRa.Devices.Helpers;

    /// <summary>
    /// Because of Flags, several faults can be active at once. For example, 0x41 is
    /// Amp1TemperatureFault plus Channel1GroundFault, and HasFlag or a bitwise AND tests each bit.
    /// No member is 0, so a value with no faults prints as "0".
    /// </summary>
    [System.Flags]
    public enum Faults
    {
        [EnumDescription("Amp 1 Temperature Fault")]
        Amp1TemperatureFault = 1,
        [EnumDescription("Amp 2 Temperature Fault")]
        Amp2TemperatureFault = 2,
        [EnumDescription("Amp 1 Fan Fault")]
        Amp1FanFault = 4,
        [EnumDescription("Amp 2 Fan Fault")]
        Amp2FanFault = 8,
        [EnumDescription("Amp 1 Power Failure")]
        Amp1PowerFailure = 0x10,
        [EnumDescription("Amp 2 Power Failure")]
        Amp2PowerFailure = 0x20,
        [EnumDescription("Channel 1 Ground Fault")]
        Channel1GroundFault = 0x40,
        [EnumDescription("Channel 2 Ground Fault")]
        Channel2GroundFault = 0x80,
        [EnumDescription("Channel 3 Ground Fault")]
        Channel3GroundFault = 0x100,
        [EnumDescription("Channel 4 Ground Fault")]
        Channel4GroundFault = 0x200,
        [EnumDescription("Inaudible Self-Test Failure Channel 1")]
        InaudibleSelfTestFailureChannel1 = 0x400,
        [EnumDescription("Inaudible Self-Test Failure Channel 2")]
        InaudibleSelfTestFailureChannel2 = 0x800,
        [EnumDescription("Inaudible Self-Test Failure Channel 3")]
        InaudibleSelfTestFailureChannel3 = 0x1000,
        [EnumDescription("Inaudible Self-Test Failure Channel 4")]
        InaudibleSelfTestFailureChannel4 = 0x2000,
        [EnumDescription("Audible Self-Test Failure Channel 1")]
        AudibleSelfTestFailureChannel1 = 0x4000,
        [EnumDescription("Audible Self-Test Failure Channel 2")]
        AudibleSelfTestFailureChannel2 = 0x8000,
        [EnumDescription("Audible Self-Test Failure Channel 3")]
        AudibleSelfTestFailureChannel3 = 0x10000,
        [EnumDescription("Audible Self-Test Failure Channel 4")]
        AudibleSelfTestFailureChannel4 = 0x20000,
        [EnumDescription("Comm Fault LED Board")]
        CommFaultLedBoard = 0x40000,
        [EnumDescription("Comm Fault CPU NVRAM")]
        CommFaultCpuNvram = 0x80000,
        [EnumDescription("Comm Fault Ambient Sensor Board")]
        CommFaultAmbientSensorBoard = 0x100000,
        /// <summary>
        /// This is the highest bit, bit 21, so the full set of faults still fits the default int
        /// underlying type.
        /// </summary>
        [EnumDescription("Comm Fault A/D Converter")]
        CommFaultADConverter = 0x200000
    }
}
