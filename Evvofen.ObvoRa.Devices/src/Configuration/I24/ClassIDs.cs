/*
 * Assigns each I24 object class name a 16-bit class ID number. Code that sees a raw ID can cast it
 * to this enum, and code that asks for a class by name can cast the other way. Entries are not in
 * value order, and their literals mix hex and decimal. Values below 0x0200 hold every entry except
 * a separate block of boot loader names. A few names share a value, so a raw ID cannot always be
 * turned back into a single name.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    /// <summary>
    /// The underlying type is ushort, so every ID must fit in 0 to 65535. Casting a ushort that no
    /// member declares still gives a valid enum value, but it has no name: Enum.IsDefined returns
    /// false for it and ToString prints only the digits.
    /// </summary>
    public enum ClassIDs : ushort
    {
        /// <summary>
        /// Lookups depend only on each member's value. Reordering or regrouping the members changes
        /// nothing, but editing a number changes the ID that is sent or matched.
        /// </summary>
        Cpu3200 = 0x0098,
        ADCard3208 = 0x0099,
        ADChannel3208 = 0x0091,
        DACard3208 = 0x009A,
        DAChannel3208 = 0x0090,
        CardConnector3209M = 0x0093,
        FrameLinkConnector3209M = 0x0095,
        IOConnector3209M = 0x0094,
        Input4000Rcm = 0x00A1,
        Manager4000Rcm = 0x00A0,
        Mixer4000Rcm = 0x00A2,
        AudioZone500D = 0x0071,
        RelayZone500DR = 0x0072,
        ADAuxChannel510N = 0x00AE,
        ADChannel510N = 0x00AD,
        BootLoader510N = 0x03EB,
        CardManager510N = 0x00AA,
        DAAuxChannel510N = 0x00AC,
        DAChannel510N = 0x00AB,
        DrpManager510N = 0x00CB,
        IOConnector510N = 0x00AF,
        MicStationManager520 = 0x00D1,
        ExpansionConnection528 = 0x0103,
        ExpansionModuleMgr528 = 0x00CF,
        MicStationManager528 = 0x00CE,
        QueryManager528 = 0x0102,
        MicStationManager528SK = 0x00D0,
        DialOutManager530 = 0x0115,
        VoiceQueryManager530 = 0x0111,
        BridgeManager530Dni = 0x010A,
        MicStationManager530Dni = 0x010B,
        RelayZone564 = 0x0084,
        AbsoluteValueDetector = 0x00A8,
        AcsDeviceManager = 0x0083,
        AcsZone = 0x0070,
        /// <summary>
        /// The smallest IDs, 0 through 14, are written in decimal. Actuator = 5 is the same as
        /// 0x0005.
        /// </summary>
        Actuator = 5,
        AmbientNoiseChannel = 0x00ED,
        AmbientNoiseManager = 0x00EE,
        AnnounceCodeTable = 0x00C2,
        AnnounceProgressTable = 0x00C4,
        AnnounceTextTable = 0x00C3,
        AnnouncementCodeGroup = 0x007A,
        AnnouncementManager = 0x0087,
        AudioComparator = 0x00A7,
        AudioElement = 0x0020,
        AudioGenerator = 2,
        AudioLevelMeter = 0x0047,
        AudioMixer = 0x003B,
        AudioObjectInput = 0x0021,
        AudioObjectOutput = 0x0022,
        AudioSignalSelector = 0x003A,
        AutoTestScheduleTable = 0x00E5,
        AutomaticMixer = 70,
        AutomaticMixerGate = 0x0036,
        BinaryLargeObject = 11,
        /// <summary>
        /// Boot loader entries sit in their own band, 0x03E8 through 0x03EE, well above the highest
        /// other ID, 0x0142.
        /// </summary>
        BootLoader = 0x03E8,
        CallerIDPasscodeTable = 0x0110,
        CardConnectorInput = 0x0096,
        CardConnectorOutput = 0x0097,
        CircuitChainDataTable = 0x00E9,
        CobranetInterface = 0x00B0,
        CobranetMeter = 0x00B5,
        CobranetReceiver = 0x00B2,
        /// <summary>
        /// This decimal literal continues the hex run: 200 is 0xC8, directly below
        /// CobranetSerialOutput at 0x00C9.
        /// </summary>
        CobranetSerialInput = 200,
        CobranetSerialOutput = 0x00C9,
        CobranetTranceiver = 0x00B1,
        CobranetTransmitter = 0x00B3,
        ComparisonOperation = 0x0029,
        ComplexAudioObject = 0x0040,
        ComplexObject = 90,
        Compressor = 0x0031,
        Container = 0x005B,
        ContinuousControl = 0x0016,
        ControlAssociationTable = 0x0085,
        ControlDelay = 40,
        ControlElement = 0x0027,
        ControlGroup = 0x005C,
        ControlOutputDataTable = 0x00EA,
        ControlParameterTable = 0x00FD,
        Counter = 0x002A,
        Crossover = 0x0042,
        CS550Connector = 0x013F,
        CustomDspROVariable = 0x0108,
        CustomDspRWVariable = 0x0109,
        CustomRmsLevelSensor = 0x00F4,
        Data = 0x002F,
        DataTranslator = 9,
        Detector = 7,
        DeviceManager = 0x0011,
        DialoutController = 0x0116,
        Digital550CSQueryManager = 0x0142,
        Digital550MicStationManager = 0x013E,
        DigitalMicStationManager = 180,
        DigitalPlaybackOutput = 0x00CC,
        DigitalRecordChannel = 0x00CD,
        DigitalRecordInput = 0x0104,
        DiscreteIndicator = 0x0015,
        DrpManager = 0x00CA,
        DspCoreBootLoader = 0x03E9,
        DspCoreHWTestManager = 0x00F5,
        DspManager = 0x0092,
        DuckMute = 3,
        DuckableObjectInput = 0x0048,
        EnvelopeDetector = 0x00A6,
        EobAssignmentTable = 0x0114,
        EQFilterBand = 0x0026,
        EQFilterSet = 60,
        Functional = 1,
        G7000CpuBootLoader = 0x03EE,
        G7000SubunitManager = 0x0119,
        /// <summary>
        /// 280 is 0x118, so this entry sits just below G7000SubunitManager at 0x0119.
        /// </summary>
        G7000CAmpCpuManager = 280,
        G7884AuxCardManager = 0x011B,
        G7XxxAmpCardManager = 0x011A,
        GainControl = 0x0034,
        GenericTextTable = 0x00FF,
        GraphicControlTable = 0x00FC,
        GraphicDisplay = 0x0100,
        GroupCombiner = 0x004B,
        Evvofen8000Zone = 0x0075,
        EvvofenUdapsZone = 0x0076,
        Indicator = 12,
        InlineAudioProcessing = 0x0024,
        InputGainControl = 0x003F,
        Int24Table = 0x00C7,
        IntegratingGainControl = 0x00A3,
        InterlockGroup = 0x005E,
        Intermediate = 8,
        IpauCard = 0x00F2,
        IpauChannel = 240,
        KeyCharacterTable = 0x00C6,
        Keypad = 14,
        LanguageTakePathsTable = 0x010F,
        Latch = 0x002B,
        Limiter = 0x0025,
        LinkedListObject = 0x00FE,
        LogicGate = 0x002C,
        LogicIOManager = 0x0112,
        LogicInputGroup = 0x0113,
        LvioContactGroup = 0x00E0,
        MatrixCombiner = 0x0045,
        MatrixRouter = 0x0044,
        MessageSchedule = 0x0078,
        MessageTextTable = 0x00C5,
        Meter = 0x0017,
        MicStation = 0x007B,
        MS500 = 0x007C,
        MS508 = 0x007D,
        MS508HVKeypad = 0x00BA,
        MS508LcdDisplay = 0x00B9,
        MS508R25 = 0x007E,
        MS508R40 = 0x007F,
        MS508R50 = 0x0080,
        MS518ADChannel = 0x00B7,
        MS518ADMicChannel = 0x00B8,
        MS518DAChannel = 0x00B6,
        MS518DigitalMicStation = 0x0086,
        MS518IOConnector = 0x00BD,
        MS518ToneGenerator = 0x00BB,
        MS520ADMicChannel = 0x0106,
        MS520IOConnector = 0x0107,
        MS528CM1BootLoader = 0x03EC,
        MS528CM2BootLoader = 0x03ED,
        MultiAcsZone = 0x0073,
        NoiseGate = 0x0035,
        NoiseSensorGroup = 0x00EC,
        NumericOperation = 0x002D,
        ObjectManager = 0x003E,
        OutputGainControl = 4,
        PageZone = 0x0049,
        ParametricEQBand = 0x0041,
        PeakAudioMeter = 0x0043,
        PeakDetector = 0x00A8,
        PermanentMessage = 0x0082,
        PrerecordedMessage = 0x0081,
        PresetGroup = 0x005D,
        PriorityBusInput = 0x004D,
        ProgrammableGainControl = 0x00A5,
        PulseGenerator = 0x002E,
        QueryCodeTable = 0x00C0,
        QueryControlTable = 0x00FB,
        /// <summary>
        /// 190 is 0xBE, one below QueryPromptTable at 0x00BF.
        /// </summary>
        QueryManager = 190,
        QueryPromptTable = 0x00BF,
        QueryRangeTable = 0x00C1,
        QueryVoicePromptTable = 0x010C,
        RampGenerator = 10,
        RelayGroup = 0x00E1,
        ReportActionTable = 0x00F1,
        RmsLevelSensor = 0x00F3,
        /// <summary>
        /// Zero is the default for this enum. An unset field or a fresh array element of type
        /// ClassIDs therefore reads as RootClass.
        /// </summary>
        RootClass = 0,
        SampleAlignmentDelay = 50,
        Scene = 0x0066,
        SceneManager = 0x005F,
        SceneSchedule = 0x0030,
        Schedule = 0x0077,
        Selector = 0x0018,
        Sensor = 6,
        SerialDataModulator = 0x0117,
        SigmaDspElement = 0x0122,
        SigmaDspParameter = 0x0123,
        SigmaDspROVariable = 0x0123,
        SigmaDspRWVariable = 0x0124,
        SigmaDspStandardGain = 0x0126,
        SignZone = 0x0074,
        SignalDelay = 0x0023,
        SignalDelayAutocalc = 0x0033,
        SignalDelayline = 0x003D,
        SimpleRouter = 0x004C,
        SpinWheel = 0x0019,
        SubunitBridgeBootLoader = 0x03EA,
        SubunitMonitor = 0x0060,
        TestAnalyzer = 0x00E4,
        TestCriteriaTable = 230,
        TestInsert = 0x00E3,
        TestManager = 226,
        TestPointDataTable = 0x00E8,
        TestSettingsTable = 0x00E7,
        TextDisplay = 13,
        TitanAioADChannel = 0x00DD,
        TitanAioCardConnector = 0x00EF,
        TitanAioDAChannel = 220,
        TitanAioIOConnector = 0x00DF,
        TitanAioManager = 0x00D6,
        TitanDspCoreManager = 210,
        TitanEvvofen422BridgeManager = 0x00F7,
        TitanIpauManager = 0x00D3,
        TitanLvioManager = 0x00D8,
        TitanMTPointSelector = 0x00DE,
        TitanMtcManager = 0x00D7,
        TitanNscManager = 0x00D9,
        TitanRelayZone = 0x004E,
        TitanRYManager = 0x00DA,
        TitanSubunitBridge = 0x00DB,
        TitanSubunitManager = 0x00D5,
        TitanTestunitManager = 0x00D4,
        TitanDrpManager = 0x0105,
        TitanSubunitMonitor = 0x0061,
        UserInterface = 0x0010,
        VirtualEvvofen422Connection = 0x00F6,
        VirtualEvvofen422Device = 0x00F8,
        VirtualT564RYManager = 250,
        VirtualT596MTManager = 0x00F9,
        VoicePromptMenuItemsTbl = 0x010E,
        VoicePromptMenuTable = 0x010D,
        ZeroCrossingGainControl = 0x00A4,
        ZoneGroup = 0x0079,
        ZoneManager = 0x004A,

        /// <summary>
        /// These three names are aliases that share their values with the 550 entries. An ID such
        /// as 0x013E compares equal to both names, and Enum.ToString or GetName returns just one of
        /// them, so the name cannot tell a 54xx device from a 550 one.
        /// </summary>
        Digital54xxCSQueryManager = 0x0142, //same as 550,
        Digital54xxMicStationManager = 0x013E, //same as 550,
        CS5400Connector = 0x013F, //same as 550
    }
}
