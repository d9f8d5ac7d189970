namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Member levels of the generated object classes; the number in each name is the level.
    /// </summary>
    public static class GeneratedObjectLevels
    {
        public const int CID_OBJ1USER_INTERFACE = 1;
        public const int CID_OBJ2AMBNOIMGR = 2;
        public const int CID_OBJ4AMBCHAN = 4;
    }

    /// <summary>
    /// Property numbers of the CobraNet transmitter level, in the order the object declares its properties.
    /// </summary>
    public enum CobraNetTransmitPropertyIDs : byte
    {
        SubChannelCount = 0,
        UnicastMode = 1,
        MaxUnicast = 2,
        TransmitEnable = 3,
        Dropouts = 4,
        TransmissionPosition = 5,
        RequestedReceivers = 6,
        EmergencyBundleNumber = 7,
        EmergencyPriority = 8,
        SubChannel1RouteSource = 9,
        SubChannel2RouteSource = 10,
        SubChannel3RouteSource = 11,
        SubChannel4RouteSource = 12,
        SubChannel5RouteSource = 13,
        SubChannel6RouteSource = 14,
        SubChannel7RouteSource = 15,
        SubChannel8RouteSource = 16,
        SubChannel1TransmitFormat = 17,
        SubChannel2TransmitFormat = 18,
        SubChannel3TransmitFormat = 19,
        SubChannel4TransmitFormat = 20,
        SubChannel5TransmitFormat = 21,
        SubChannel6TransmitFormat = 22,
        SubChannel7TransmitFormat = 23,
        SubChannel8TransmitFormat = 24,
        SubChannelDefaultFormat = 25
    }

    /// <summary>
    /// Property numbers of the user interface level, in the order the object declares its properties.
    /// </summary>
    public enum UserInterfacePropertyIDs : byte
    {
        Enable = 0,
        Visible = 1
    }
}

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    /// <summary>
    /// Property numbers of the test insert level, in the order the object declares its properties.
    /// </summary>
    public enum GainControlPropertyIDs : byte
    {
        TestState = 0,
        TestInputNode = 1,
        TestInputGain = 2,
        BandStopOutputNode = 3,
        BandStopFrequency = 4,
        BandStopBandwidth = 5,
        FilterDspNumber = 6
    }

    /// <summary>
    /// Property numbers of the ambient noise channel level, in the order the object declares its properties.
    /// </summary>
    public enum AmbientNoiseChannelPropertyIDs : byte
    {
        NominalGain = 0,
        GainRange = 1,
        ProcessingMode = 2,
        RemoteThreshold = 3,
        NoiseToGainRatio = 4,
        AttackTimeConstant = 5,
        ReleaseTimeConstant = 6,
        FeedbackConstant = 7,
        MasterChannelObjID = 8,
        RemoteSensorMtcUnit = 9,
        RemoteSensorChan1 = 10,
        RemoteSensorChan2 = 11,
        RemoteSensorChan3 = 12,
        RemoteSensorChan4 = 13,
        AssignedRemoteSensors = 14,
        AssignedInternalSensors = 15,
        CombinedRemoteLevel = 16,
        ComputedGain = 17,
        FilteredGain = 18,
        CurrentGain = 19,
        ForcedGainOffset = 20,
        ForcedGainActive = 21
    }

    /// <summary>
    /// Property numbers of the ambient noise manager level, in the order the object declares its properties.
    /// </summary>
    public enum AmbientNoiseManagerPropertyIDs : byte
    {
        ProcessingPeriod = 0,
        RmsSnsrRmsAvgTime = 1,
        RmsSnsrDampingTime = 2,
        RmsFilterGain = 3,
        RMSFilterHPFrequency = 4,
        RmsFilterHpq = 5,
        RMSFilterLPFrequency = 6,
        RmsFilterLpq = 7,
        PgmSnsrDBRefOffset = 8,
        AttackWindow = 9,
        ReleaseLimit = 10,
        CalibrateChanObjHndl = 11,
        CalibrateEnable = 12,
        CalibrateInvalidCode = 13,
        SuggestFeedbackConst = 14,
        MinCalibrationPgmLvl = 15,
        CalibrateIntegratingTime = 16,
        SensorCheckTime = 17,
        SensorResponseTimeout = 18,
        CalChRemSnsr1Level = 19,
        CalChRemSnsr2Level = 20,
        CalChRemSnsr3Level = 21,
        CalChRemSnsr4Level = 22,
        SensorUnitStatus = 23,
        RmsSnsrMinimumLevel = 24
    }
}
