/*
 * Defines the value sets for this device's test and ambient-processing settings, and a 32-bit flag
 * word of faults whose readable text comes from EnumDescription attributes.
 */
using Evvofen.ObvoRa.Devices.Helpers;
using System;


namespace Evvofen.ObvoRa.Devices.Dante.Dna2404D
{
    public enum TestType
    {
        Inaudible = 0x01,
        Audible = 0x02,
    }

    /// <summary>
    /// SlaveCh1 to SlaveCh4 run from 0x08 to 0x0B, so the low two bits give the zero-based channel:
    /// 0x0A &amp; 0x03 = 2, which is channel 3.
    /// </summary>
    public enum AmbientProcessingMode
    {
        Fixed = 0x00,
        Auto = 0x01,
        Calibration = 0x02,
        SlaveCh1 = 0x08,
        SlaveCh2 = 0x09,
        SlaveCh3 = 0x0A,
        SlaveCh4 = 0x0B,
    }

    public enum Dna2404TestOperation
    {
        Set = 0x00,
        Test = 0x01,
    }

    /// <summary>
    /// Bits are grouped by kind, so several faults can be combined: AmpCard2 | Channel3GroundFault
    /// = 0x00000402.
    /// </summary>
    [Flags]
    public enum Faults
    {
        /// <summary>
        /// Because None is zero, HasFlag(Faults.None) is true for every value; test for no faults
        /// with == None instead.
        /// </summary>
        [EnumDescription("None")]
        None = 0x00000000,
        [EnumDescription("Amp Card 1 Faulted")]
        AmpCard1 = 0x00000001,
        [EnumDescription("Amp Card 2 Faulted")]
        AmpCard2 = 0x00000002,

        [EnumDescription("Channel 1 Ground Fault")]
        Channel1GroundFault = 0x00000100,
        [EnumDescription("Channel 2 Ground Fault")]
        Channel2GroundFault = 0x00000200,
        [EnumDescription("Channel 3 Ground Fault")]
        Channel3GroundFault = 0x00000400,
        [EnumDescription("Channel 4 Ground Fault")]
        Channel4GroundFault = 0x00000800,

        [EnumDescription("Channel 1 Test Fault")]
        Channel1TestFault = 0x00010000,
        [EnumDescription("Channel 2 Test Fault")]
        Channel2TestFault = 0x00020000,
        [EnumDescription("Channel 3 Test Fault")]
        Channel3TestFault = 0x00040000,
        [EnumDescription("Channel 4 Test Fault")]
        Channel4TestFault = 0x00080000,


        [EnumDescription("Front Panel Card Fault")]
        FrontPanelCard = 0x00800000,
        [EnumDescription("I2C1 Fault")]
        I2C1 = 0x01000000,
        [EnumDescription("Ammbient Sensor Card Fault")]
        AmbientSensorCard = 0x08000000,
        [EnumDescription("Fan 1 Fault")]
        Fan1 = 0x10000000,
        [EnumDescription("Fan 2 Fault")]
        Fan2 = 0x20000000,
        [EnumDescription("Temp 1 Fault")]
        Temp1 = 0x40000000,
        /// <summary>
        /// int.MinValue is bit 0x80000000, the bit after Temp1's 0x40000000, so any fault word that
        /// contains Temp2 is negative as an int.
        /// </summary>
        [EnumDescription("Temp 2 Fault")]
        Temp2 = int.MinValue,
    }
}
