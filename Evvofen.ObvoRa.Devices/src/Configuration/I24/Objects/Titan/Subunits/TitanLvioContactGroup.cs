/*
 * Maps one contact group onto numbered members under the shared first ID 2, so each property is
 * reached through its MemberID pair rather than its place in the class. Writable members carry
 * outputs, a pull-up/down switch, logic thresholds and two report destination addresses; read-only
 * members expose per-input voltages and logic states. Each expression-bodied getter calls the base
 * class's instantiate helper again on every read, and its generic type fixes how the value is
 * typed.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    /// <summary>
    /// NoiseSensorGroup derives from this class and adds its own member under first ID 3, so the
    /// indices here must stay stable for it too.
    /// </summary>
    public class TitanLvioContactGroup : ComplexObject
    {
        public TitanLvioContactGroup(ushort handle)
            : base(handle)
        {
        }

        /// <summary>
        /// Index 0 holds the group number and outputs follow directly, so LogicOutControlN sits at
        /// index N.
        /// </summary>
        [MemberID(2, 0)]
        public I24Property<UBYTE> GroupNumber => InstantiateProperty<UBYTE>();
        [MemberID(2, 1)]
        public I24Property<BOOLEAN> LogicOutControl1 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 2)]
        public I24Property<BOOLEAN> LogicOutControl2 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 3)]
        public I24Property<BOOLEAN> LogicOutControl3 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 4)]
        public I24Property<BOOLEAN> LogicOutControl4 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 5)]
        public I24Property<BOOLEAN> LogicOutControl5 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 6)]
        public I24Property<BOOLEAN> LogicOutControl6 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 7)]
        public I24Property<BOOLEAN> LogicOutControl7 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 8)]
        public I24Property<BOOLEAN> LogicOutControl8 => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// Index 10 is skipped after the pull-up/down control, and the later blocks leave gaps as
        /// well.
        /// </summary>
        [MemberID(2, 9)]
        public I24Property<BOOLEAN> PullupDownControl => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// Input voltages are offset by ten: InputVoltageN uses index 10+N, so InputVoltage3 is
        /// (2,13); they are read-only and typed evvofenVOLT2, unlike the writable evvofenVOLT1
        /// thresholds.
        /// </summary>
        [MemberID(2, 11)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage1 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 12)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage2 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 13)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage3 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 14)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage4 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 15)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage5 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 16)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage6 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 17)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage7 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        [MemberID(2, 18)]
        public ReadOnlyI24Property<evvofenVOLT2> InputVoltage8 => InstantiateReadOnlyProperty<evvofenVOLT2>();
        /// <summary>
        /// Logic states follow the same pattern at 20+N, so InputLogicState8 is (2,28), each a
        /// read-only UBYTE.
        /// </summary>
        [MemberID(2, 21)]
        public ReadOnlyI24Property<UBYTE> InputLogicState1 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 22)]
        public ReadOnlyI24Property<UBYTE> InputLogicState2 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 23)]
        public ReadOnlyI24Property<UBYTE> InputLogicState3 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 24)]
        public ReadOnlyI24Property<UBYTE> InputLogicState4 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 25)]
        public ReadOnlyI24Property<UBYTE> InputLogicState5 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 26)]
        public ReadOnlyI24Property<UBYTE> InputLogicState6 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 27)]
        public ReadOnlyI24Property<UBYTE> InputLogicState7 => InstantiateReadOnlyProperty<UBYTE>();
        [MemberID(2, 28)]
        public ReadOnlyI24Property<UBYTE> InputLogicState8 => InstantiateReadOnlyProperty<UBYTE>();
        /// <summary>
        /// Thresholds use 30+N and run to ten entries, indices 31 to 40, two more than the eight
        /// inputs and outputs.
        /// </summary>
        [MemberID(2, 31)]
        public I24Property<evvofenVOLT1> LogicThreshold1 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 32)]
        public I24Property<evvofenVOLT1> LogicThreshold2 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 33)]
        public I24Property<evvofenVOLT1> LogicThreshold3 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 34)]
        public I24Property<evvofenVOLT1> LogicThreshold4 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 35)]
        public I24Property<evvofenVOLT1> LogicThreshold5 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 36)]
        public I24Property<evvofenVOLT1> LogicThreshold6 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 37)]
        public I24Property<evvofenVOLT1> LogicThreshold7 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 38)]
        public I24Property<evvofenVOLT1> LogicThreshold8 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 39)]
        public I24Property<evvofenVOLT1> LogicThreshold9 => InstantiateProperty<evvofenVOLT1>();
        [MemberID(2, 40)]
        public I24Property<evvofenVOLT1> LogicThreshold10 => InstantiateProperty<evvofenVOLT1>();
        /// <summary>
        /// The two report destinations sit at 50 and 51, apart from the numbered blocks; both are
        /// writable object addresses.
        /// </summary>
        [MemberID(2, 50)]
        public I24Property<aesOBJECT_ADDR> GroupVoltageReportDest => InstantiateProperty<aesOBJECT_ADDR>();
        [MemberID(2, 51)]
        public I24Property<aesOBJECT_ADDR> GroupLogicReportDest => InstantiateProperty<aesOBJECT_ADDR>();
    }
}
