using System;

using Evvofen.ObvoRa.Devices.Helpers;

namespace Evvofen.ObvoRa.Devices.Dante.Zop1544

{
    /// <summary>
    /// Determines the processing used to determine the system ambient level
    /// </summary>
    public enum AmbientProcessingMode
    {
        /// <summary>
        ///  Sets the system ambient level using the value specified by the setting Ambient Level (Ambient Noise Measurement Level/Local Sensor Ambinet Level)
        /// </summary>
        Fixed = 0,
        /// <summary>
        /// Determines the ambient level by sampling the local sensor and/or reference signal.
        /// </summary>
        Auto = 1,
        /// <summary>
        /// A special mode that recalibrates the system to determine the estimated system ambient level and the estimated noise sensor levels.
        /// </summary>
        Calibration = 2,
        /// <summary>
        /// Slave modes start at 8, leaving 3 to 7 unassigned. Each slave value names the channel
        /// whose level is used instead of a local measurement.
        /// </summary>
        SlaveCh1 = 8,
        /// <summary>
        /// Takes its value implicitly as SlaveCh1 + 1, which is 9. Inserting or reordering members
        /// here shifts SlaveCh3 and SlaveCh4 as well.
        /// </summary>
        SlaveCh2,
        SlaveCh3,
        SlaveCh4
    }

    /// <summary>
    /// Represents the possible fault conditions that can occur on the device.
    /// </summary>
    [Flags]
    public enum Faults
    {
        /// <summary>
        /// Must stay zero so that a value with no bits set reads as no fault under Flags.
        /// </summary>
        [EnumDescription("None")]
        None = 0x0,
        /// <summary>
        /// Each fault is a single bit and faults combine by OR. For example, Channel1TestFault |
        /// Cpu is 0x1000010. New members need an unused single bit.
        /// </summary>
        [EnumDescription("Channel 1 Test Fault")]
        Channel1TestFault = 0x10,
        [EnumDescription("Channel 2 Test Fault")]
        Channel2TestFault = 0x20,
        [EnumDescription("Channel 3 Test Fault")]
        Channel3TestFault = 0x40,
        [EnumDescription("Channel 4 Test Fault")]
        Channel4TestFault = 0x80,
        [EnumDescription("Logic Input 5 Open Fault")]
        LogicInput5OpenFault = 0x1000,
        [EnumDescription("Logic Input 5 Short Fault")]
        LogicInput5ShortFault = 0x2000,
        [EnumDescription("Logic Input 6 Open Fault")]
        LogicInput6OpenFault = 0x4000,
        [EnumDescription("Logic Input 6 Short Fault")]
        LogicInput6ShortFault = 0x8000,
        [EnumDescription("Logic Input 7 Open Fault")]
        LogicInput7OpenFault = 0x10000,
        [EnumDescription("Logic Input 7 Short Fault")]
        LogicInput7ShortFault = 0x20000,
        [EnumDescription("Logic Input 8 Open Fault")]
        LogicInput8OpenFault = 0x40000,
        [EnumDescription("Logic Input 8 Short Fault")]
        LogicInput8ShortFault = 0x80000,
        [EnumDescription("CPU Fault")]
        Cpu = 0x1000000,
        [EnumDescription("Ammbient Sensor Card Fault")]
        AmbientSensorCard = 0x8000000
    }
}
