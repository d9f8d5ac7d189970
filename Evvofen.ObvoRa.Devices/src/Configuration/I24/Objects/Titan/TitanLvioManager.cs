/*
 * Holds unit-wide settings under first ID 4: channel count, refresh period, analog scale and
 * offset, report destinations and window, logic output states and four radio groups. Unlike the
 * per-group members of TitanLvioContactGroup, input voltages and logic data appear here as one
 * number list and one bit set, and every property here is writable. Two callable methods complete
 * the class.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TitanLvioManager : TitanSubunitManager
    {
        #region Properties

        [MemberID(4, 0)]
        public I24Property<UBYTE> NumberOfChannels => InstantiateProperty<UBYTE>();
        [MemberID(4, 1)]
        public I24Property<evvofenNumberList> InputVoltages => InstantiateProperty<evvofenNumberList>();
        [MemberID(4, 2)]
        public I24Property<evvofenBitSet> InputLogicData => InstantiateProperty<evvofenBitSet>();
        [MemberID(4, 3)]
        public I24Property<evvofenSEC> RefreshPeriod => InstantiateProperty<evvofenSEC>();
        [MemberID(4, 4)]
        public I24Property<evvofenVOLT2> AnalogInputScaleFactor => InstantiateProperty<evvofenVOLT2>();
        [MemberID(4, 5)]
        public I24Property<evvofenVOLT2> AnalogInputOffset => InstantiateProperty<evvofenVOLT2>();
        [MemberID(4, 6)]
        public I24Property<BOOLEAN> VrefEnable => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// Report destinations are object addresses, like GroupVoltageReportDest and
        /// GroupLogicReportDest at group level; VoltageReportWindow between them shares the
        /// evvofenVOLT2 type of the scale and offset.
        /// </summary>
        [MemberID(4, 7)]
        public I24Property<aesOBJECT_ADDR> VoltageReportDest => InstantiateProperty<aesOBJECT_ADDR>();
        [MemberID(4, 8)]
        public I24Property<evvofenVOLT2> VoltageReportWindow => InstantiateProperty<evvofenVOLT2>();
        [MemberID(4, 9)]
        public I24Property<aesOBJECT_ADDR> LogicReportDest => InstantiateProperty<aesOBJECT_ADDR>();
        [MemberID(4, 10)]
        public I24Property<evvofenBitSet> LogicOutputStates => InstantiateProperty<evvofenBitSet>();
        /// <summary>
        /// Radio groups take two indices each, mode and then channel bit set, so group n sits at
        /// 9+2n and 10+2n; group 3, for example, is 15 and 16.
        /// </summary>
        [MemberID(4, 11)]
        public I24Property<UBYTE> RadioGroup1Mode => InstantiateProperty<UBYTE>();
        [MemberID(4, 12)]
        public I24Property<evvofenBitSet> RadioGroup1Chans => InstantiateProperty<evvofenBitSet>();
        [MemberID(4, 13)]
        public I24Property<UBYTE> RadioGroup2Mode => InstantiateProperty<UBYTE>();
        [MemberID(4, 14)]
        public I24Property<evvofenBitSet> RadioGroup2Chans => InstantiateProperty<evvofenBitSet>();
        [MemberID(4, 15)]
        public I24Property<UBYTE> RadioGroup3Mode => InstantiateProperty<UBYTE>();
        [MemberID(4, 16)]
        public I24Property<evvofenBitSet> RadioGroup3Chans => InstantiateProperty<evvofenBitSet>();
        [MemberID(4, 17)]
        public I24Property<UBYTE> RadioGroup4Mode => InstantiateProperty<UBYTE>();
        [MemberID(4, 18)]
        public I24Property<evvofenBitSet> RadioGroup4Chans => InstantiateProperty<evvofenBitSet>();

        /// <summary>
        /// Method indices 107 and 108 follow the 104 to 106 used by the DSP core manager's report
        /// methods.
        /// </summary>
        [MemberID(4, 107, MemberID.MemberTypes.Method)]
        public SetOutputs SetOutputsMethod => InstantiateMethod<SetOutputs>();
        [MemberID(4, 108, MemberID.MemberTypes.Method)]
        public ReportAll ReportAllMethod => InstantiateMethod<ReportAll>();

        #endregion
    }
}
