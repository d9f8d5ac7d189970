#pragma warning disable 1591     // Disable missing XML comment warning for entire file.

using Evvofen.Garrinor.Messages;
using System;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.I24;
using static Evvofen.ObvoRa.Devices.Configuration.I24.Objects.GeneratedObjectLevels;

#region Titan Objects

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    /// <summary>
    /// Used to implement a Titan test insert object.
    /// </summary>
    public class TestInsert : GainControl
    {
        /// <summary>
        /// Constructor. Required if you want to hand enter config data.
        /// </summary>
        /// <param name="handle"></param>
        public TestInsert(UInt16 handle) : base(handle) { }

        /// <summary>
        /// Returns I24Property [TestState]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.TestState, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> TestState { get { return this.InstantiateProperty<UBYTE>("TestState"); } }

        /// <summary>
        /// Returns I24Property [TestInputNode]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.TestInputNode, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> TestInputNode { get { return this.InstantiateProperty<UWORD>("TestInputNode"); } }

        /// <summary>
        /// Returns I24Property [TestInputGain]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.TestInputGain, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> TestInputGain { get { return this.InstantiateProperty<evvofenDB1>("TestInputGain"); } }

        /// <summary>
        /// Returns I24Property [BandStopOutputNode]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.BandStopOutputNode, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> BandStopOutputNode { get { return this.InstantiateProperty<UWORD>("BandStopOutputNode"); } }

        /// <summary>
        /// Returns I24Property [BandStopFrequency]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.BandStopFrequency, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDECADE2> BandStopFrequency { get { return this.InstantiateProperty<evvofenDECADE2>("BandStopFrequency"); } }

        /// <summary>
        /// Returns I24Property [BandStopBandwidth]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.BandStopBandwidth, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBANDWIDTH2> BandStopBandwidth { get { return this.InstantiateProperty<evvofenBANDWIDTH2>("BandStopBandwidth"); } }

        /// <summary>
        /// Returns I24Property [FilterDspNumber]
        /// </summary>
        /// <returns></returns>
        [MemberID(5, (byte)GainControlPropertyIDs.FilterDspNumber, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> FilterDspNumber { get { return this.InstantiateProperty<UBYTE>("FilterDspNumber"); } }

    }

    /// <summary>
    /// Used to implement a Titan processing channel object.
    /// </summary>
    public class AmbientNoiseChannel : InlineAudioProcessing
    {
        /// <summary>
        /// PresetValue that send command to Titan to set a value unit not defined.
        /// </summary>
        public const UInt16 UndefinedConstant = 0xFFFF;

        /// <summary>
        /// Ambient noise mode enumeration.
        /// </summary>
        public enum TitanAmbientProcessingModes : byte
        {
            /// <summary>
            /// Represents mode value 0.
            /// </summary>
            Fixed = 0,
            /// <summary>
            /// Represents mode value 1.
            /// </summary>
            Slaved = 1,
            /// <summary>
            /// Represents mode value 2.
            /// </summary>
            Auto = 2,
            /// <summary>
            /// Represents mode value 3.
            /// </summary>
            Hold = 3
        }

        /// <summary>
        /// Constructor. Required if you want to hand enter config data.
        /// </summary>
        /// <param name="handle"></param>
        public AmbientNoiseChannel(UInt16 handle) : base(handle) { }

        /// <summary>
        /// Returns I24Property [NominalGain]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.NominalGain, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> NominalGain { get { return this.InstantiateProperty<evvofenDB1>("NominalGain"); } }

        /// <summary>
        /// Returns I24Property [GainRange]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.GainRange, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> GainRange { get { return this.InstantiateProperty<evvofenDB1>("GainRange"); } }

        /// <summary>
        /// Returns I24Property [ProcessingMode]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.ProcessingMode, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ProcessingMode { get { return this.InstantiateProperty<UBYTE>("ProcessingMode"); } }

        /// <summary>
        /// Returns I24Property [RemoteThreshold]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.RemoteThreshold, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> RemoteThreshold { get { return this.InstantiateProperty<UBYTE>("RemoteThreshold"); } }

        /// <summary>
        /// Returns I24Property [NoiseToGainRatio]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.NoiseToGainRatio, MemberID.MemberTypes.Property)]
        public I24Property<evvofenRATIO1> NoiseToGainRatio { get { return this.InstantiateProperty<evvofenRATIO1>("NoiseToGainRatio"); } }

        /// <summary>
        /// Returns I24Property [AttackTimeConstant].
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.AttackTimeConstant, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> AttackTimeConstant { get { return this.InstantiateProperty<UWORD>("AttackTimeConstant"); } }

        /// <summary>
        /// Returns I24Property [ReleaseTimeConstant].
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.ReleaseTimeConstant, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ReleaseTimeConstant { get { return this.InstantiateProperty<UWORD>("ReleaseTimeConstant"); } }

        /// <summary>
        /// Returns I24Property [FeedbackConstant]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.FeedbackConstant, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> FeedbackConstant { get { return this.InstantiateProperty<UBYTE>("FeedbackConstant"); } }

        /// <summary>
        /// Returns I24Property [MasterChannelObjID]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.MasterChannelObjID, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> MasterChannelObjID { get { return this.InstantiateProperty<aesOBJ_HANDLE>("MasterChannelObjID"); } }

        /// <summary>
        /// Returns I24Property [RemoteSensorMtcUnit]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.RemoteSensorMtcUnit, MemberID.MemberTypes.Property)]
        public I24Property<aesDEV_HANDLE> RemoteSensorMtcUnit { get { return this.InstantiateProperty<aesDEV_HANDLE>("RemoteSensorMtcUnit"); } }

        /// <summary>
        /// Returns I24Property [RemoteSensorChan1]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.RemoteSensorChan1, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> RemoteSensorChan1 { get { return this.InstantiateProperty<UBYTE>("RemoteSensorChan1"); } }

        /// <summary>
        /// Returns I24Property [RemoteSensorChan2]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.RemoteSensorChan2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> RemoteSensorChan2 { get { return this.InstantiateProperty<UBYTE>("RemoteSensorChan2"); } }

        /// <summary>
        /// Returns I24Property [RemoteSensorChan3]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.RemoteSensorChan3, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> RemoteSensorChan3 { get { return this.InstantiateProperty<UBYTE>("RemoteSensorChan3"); } }

        /// <summary>
        /// Returns I24Property [RemoteSensorChan4]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.RemoteSensorChan4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> RemoteSensorChan4 { get { return this.InstantiateProperty<UBYTE>("RemoteSensorChan4"); } }

        /// <summary>
        /// Returns I24Property [AssignedRemoteSensors]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.AssignedRemoteSensors, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> AssignedRemoteSensors { get { return this.InstantiateReadOnlyProperty<UBYTE>("AssignedRemoteSensors"); } }

        /// <summary>
        /// Returns I24Property [AssignedInternalSensors]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.AssignedInternalSensors, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> AssignedInternalSensors { get { return this.InstantiateReadOnlyProperty<UBYTE>("AssignedInternalSensors"); } }

        /// <summary>
        /// Returns I24Property [CombinedRemoteLevel]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.CombinedRemoteLevel, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CombinedRemoteLevel { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("CombinedRemoteLevel"); } }

        /// <summary>
        /// Returns I24Property [ComputedGain]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.ComputedGain, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> ComputedGain { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("ComputedGain"); } }

        /// <summary>
        /// Returns I24Property [FilteredGain]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.FilteredGain, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> FilteredGain { get { return this.InstantiateProperty<evvofenDB2>("FilteredGain"); } }

        /// <summary>
        /// Returns I24Property [CurrentGain]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.CurrentGain, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CurrentGain { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("CurrentGain"); } }

        /// <summary>
        /// Returns I24Property [ForcedGainOffset]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.ForcedGainOffset, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> ForcedGainOffset { get { return this.InstantiateProperty<evvofenDB1>("ForcedGainOffset"); } }

        /// <summary>
        /// Returns I24Property [ForcedGainActive]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ4AMBCHAN, (byte)AmbientNoiseChannelPropertyIDs.ForcedGainActive, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ForcedGainActive { get { return this.InstantiateProperty<BOOLEAN>("ForcedGainActive"); } }

    } //AmbientNoiseChannel

    /// <summary>
    /// Used to implement a general Titan AmbientNoiseManager object.
    /// </summary>
    public class AmbientNoiseManager : I24Object
    {
        /// <summary>
        /// Constructor. Required if you want to hand enter config data.
        /// </summary>
        /// <param name="handle"></param>
        public AmbientNoiseManager(UInt16 handle) : base(handle) { }

        /// <summary>
        /// Returns I24Property [ProcessingPeriod]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.ProcessingPeriod, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> ProcessingPeriod { get { return this.InstantiateProperty<evvofenSEC>("ProcessingPeriod"); } }

        /// <summary>
        /// Returns I24Property [RmsSnsrRmsAvgTime]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RmsSnsrRmsAvgTime, MemberID.MemberTypes.Property)]
        public I24Property<evvofenUSEC3> RmsSnsrRmsAvgTime { get { return this.InstantiateProperty<evvofenUSEC3>("RmsSnsrRmsAvgTime"); } }

        /// <summary>
        /// Returns I24Property [RmsSnsrDampingTime]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RmsSnsrDampingTime, MemberID.MemberTypes.Property)]
        public I24Property<evvofenUSEC3> RmsSnsrDampingTime { get { return this.InstantiateProperty<evvofenUSEC3>("RmsSnsrDampingTime"); } }

        /// <summary>
        /// Returns I24Property [RmsFilterGain]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RmsFilterGain, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> RmsFilterGain { get { return this.InstantiateProperty<evvofenDB2>("RmsFilterGain"); } }

        /// <summary>
        /// Returns I24Property [RMSFilterHPFrequency]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RMSFilterHPFrequency, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDECADE2> RMSFilterHPFrequency { get { return this.InstantiateProperty<evvofenDECADE2>("RMSFilterHPFrequency"); } }

        /// <summary>
        /// Returns I24Property [RmsFilterHpq]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RmsFilterHpq, MemberID.MemberTypes.Property)]
        public I24Property<evvofenRATIO2> RmsFilterHpq { get { return this.InstantiateProperty<evvofenRATIO2>("RmsFilterHpq"); } }

        /// <summary>
        /// Returns I24Property [RMSFilterLPFrequency]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RMSFilterLPFrequency, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDECADE2> RMSFilterLPFrequency { get { return this.InstantiateProperty<evvofenDECADE2>("RMSFilterLPFrequency"); } }

        /// <summary>
        /// Returns I24Property [RmsFilterLpq]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RmsFilterLpq, MemberID.MemberTypes.Property)]
        public I24Property<evvofenRATIO2> RmsFilterLpq { get { return this.InstantiateProperty<evvofenRATIO2>("RmsFilterLpq"); } }

        /// <summary>
        /// Returns I24Property [PgmSnsrDBRefOffset]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.PgmSnsrDBRefOffset, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> PgmSnsrDBRefOffset { get { return this.InstantiateProperty<evvofenDB2>("PgmSnsrDBRefOffset"); } }

        /// <summary>
        /// Returns I24Property [AttackWindow]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.AttackWindow, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> AttackWindow { get { return this.InstantiateProperty<evvofenDB1>("AttackWindow"); } }

        /// <summary>
        /// Returns I24Property [ReleaseLimit]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.ReleaseLimit, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> ReleaseLimit { get { return this.InstantiateProperty<evvofenDB1>("ReleaseLimit"); } }

        /// <summary>
        /// Returns I24Property [CalibrateChanObjHndl]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalibrateChanObjHndl, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> CalibrateChanObjHndl { get { return this.InstantiateProperty<aesOBJ_HANDLE>("CalibrateChanObjHndl"); } }

        /// <summary>
        /// Returns I24Property [CalibrateEnable]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalibrateEnable, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> CalibrateEnable { get { return this.InstantiateProperty<BOOLEAN>("CalibrateEnable"); } }

        /// <summary>
        /// Returns I24Property [CalibrateInvalidCode]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalibrateInvalidCode, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> CalibrateInvalidCode { get { return this.InstantiateProperty<UBYTE>("CalibrateInvalidCode"); } }

        /// <summary>
        /// Returns I24Property [SuggestFeedbackConst]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.SuggestFeedbackConst, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SuggestFeedbackConst { get { return this.InstantiateProperty<UBYTE>("SuggestFeedbackConst"); } }

        /// <summary>
        /// Returns I24Property [MinCalibrationPgmLvl]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.MinCalibrationPgmLvl, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> MinCalibrationPgmLvl { get { return this.InstantiateProperty<evvofenDB1>("MinCalibrationPgmLvl"); } }

        /// <summary>
        /// Returns I24Property [CalibrateIntegratingTime]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalibrateIntegratingTime, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> CalibrateIntegratingTime { get { return this.InstantiateProperty<evvofenSEC>("CalibrateIntegratingTime"); } }

        /// <summary>
        /// Returns I24Property [SensorCheckTime]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.SensorCheckTime, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> SensorCheckTime { get { return this.InstantiateProperty<evvofenSEC>("SensorCheckTime"); } }

        /// <summary>
        /// Returns I24Property [SensorResponseTimeout]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.SensorResponseTimeout, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> SensorResponseTimeout { get { return this.InstantiateProperty<evvofenSEC>("SensorResponseTimeout"); } }

        /// <summary>
        /// Returns ReadOnlyI24Property [CalChRemSnsr1Level]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalChRemSnsr1Level, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CalChRemSnsr1Level { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("CalChRemSnsr1Level"); } }

        /// <summary>
        /// Returns I24Property [CalChRemSnsr2Level]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalChRemSnsr2Level, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CalChRemSnsr2Level { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("CalChRemSnsr2Level"); } }

        /// <summary>
        /// Returns I24Property [CalChRemSnsr3Level]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalChRemSnsr3Level, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CalChRemSnsr3Level { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("CalChRemSnsr3Level"); } }

        /// <summary>
        /// Returns I24Property [CalChRemSnsr4Level]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.CalChRemSnsr4Level, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CalChRemSnsr4Level { get { return this.InstantiateReadOnlyProperty<evvofenDB2>("CalChRemSnsr4Level"); } }

        /// <summary>
        /// Returns I24Property [SensorUnitStatus]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.SensorUnitStatus, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> SensorUnitStatus { get { return this.InstantiateReadOnlyProperty<evvofenNumberList>("SensorUnitStatus"); } }

        /// <summary>
        /// Returns I24Property [RmsSnsrMinimumLevel]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ2AMBNOIMGR, (byte)AmbientNoiseManagerPropertyIDs.RmsSnsrMinimumLevel, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> RmsSnsrMinimumLevel { get { return this.InstantiateProperty<evvofenDB2>("RmsSnsrMinimumLevel"); } }


        /// <summary>
        /// Returns the I24 ClassID for AmbientNoiseManager. Required by the I24DeviceGenerator
        /// </summary>
        /// <returns></returns>
        public override ClassIDs ID
        {
            // Constant class ID, independent of the handle passed to the constructor, so every
            // manager instance reports the same class. Its properties are all tagged at the
            // CID_OBJ2AMBNOIMGR class level. Changing this value would break the match between the
            // object and those member tags.
            get { return ClassIDs.AmbientNoiseManager; }
        }

    } //AmbientNoiseManager



} //Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan



#endregion //Titan Objects


#pragma warning restore 1591     // Resume missing XML comment warning for entire file.
