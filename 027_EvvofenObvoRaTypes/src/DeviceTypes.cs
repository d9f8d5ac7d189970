namespace Evvofen.ObvoRa.Types
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Numbers are explicit and stored or exchanged, so never renumber a member. 2, 13 and 53 are
    /// unused, and MS525 is 525 rather than the next free number. Obsolete members keep their
    /// numbers so old data still maps. Unknown shows the "None" display name, and several members'
    /// names differ from their display keys (SignGroup, DNA7800, BackupDNA7800), so display text
    /// cannot be derived from the member name.
    /// </summary>
    public enum DeviceTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "None")]
        Unknown = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MS528GraphicalPagingStation")]
        MS528 = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9032LVIOTitanLogicVoltageIo")]
        LVIO = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Barionet50RemoteLogicRelayIO")]
        Barionet50 = 4,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LIR1200LogicInputRelayOutput")]
        LIR = 5,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DisplayZoneController")]
        SignGroup = 6,

        /// <summary>
        /// Kept only so stored values of 7 still parse; the compiler warns on new uses.
        /// </summary>
        [System.Obsolete("This device type has been replaced by specific group types")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "IntercomGroup")]
        BroadcastGroup = 7,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9160TitanDigitalAmplifierFrame")]
        T9160IPAU = 8,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9116TitanZoneOutputDevice")]
        T9116ZOP = 9,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9161TitanTransitDigitalAmplifierFrame")]
        T9160Transit = 10,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "InternalCobraNetSoundcard")]
        PCI_1 = 11,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "UsbDanteSoundcard")]
        USB_1 = 12,

        /// <summary>
        /// Obsolete without a message, but 14 must stay reserved.
        /// </summary>
        [Obsolete]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "MSG11001200MessageServer")]
        MSG = 14,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MS524ButtonPagingStation")]
        MS524 = 15,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9040NLRTitanNoiseLogicandRelayDevice")]
        T9040NLR = 16,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9016RYTitanRelayDevice")]
        T9016RY = 17,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9032RYTitanRelayDevice")]
        T9032RY = 18,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9032NSTitanNoiseSensorDevice")]
        T9032NS = 19,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AO1502AudioOutputDevice")]
        AO1502 = 20,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AI1502AudioInputDevice")]
        AI1502 = 21,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Annuncicom100Device")]
        Annuncicom100 = 22,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "External8000Device")]
        Ext8000 = 23,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ExternalTitanZone")]
        ExtTitanZone = 24,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ExternalTitanSource")]
        ExtTitanSource = 25,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Display")]
        Display = 26,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9032MTTitanMonitorTestDevice")]
        T9032MT = 27,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DNA2404CAmplifier")]
        DNA7800 = 28,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "TEL1100TelephoneInterface")]
        TelephoneInterface = 29,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AI1504AudioInputDevice")]
        AI1504 = 30,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DAB1100DigitalAudioBridge")]
        DAB1100 = 31,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LR1522LogicRelayModule")]
        LR1522 = 32,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "GenericCobranetAudioSource")]
        GenericCobraNetAudioSource = 33,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ExternalSupervisedDevice")]
        ExternalSupervisedDevice = 34,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LI1516LogicInputDevice")]
        LI1516 = 35,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "NA1542NetworkAmplifier")]
        NA1542 = 36,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "NA1581NetworkAmplifier")]
        NA1581 = 37,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "BackupDNA2404CAmplifier")]
        BackupDNA7800 = 38,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "BAS1544BackupAmplifierSwitcher")]
        BAS1544 = 39,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9008DSPZoneRouter")]
        T9008DSP = 40,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9016DSPZoneRouter")]
        T9016DSP = 41,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9024DSPZoneRouter")]
        T9024DSP = 42,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9032DSPZoneRouter")]
        T9032DSP = 43,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "SRM")]
        SRM = 44,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ICM")]
        ICM = 45,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AtlasIPSpeaker")]
        AtlasIPSpeaker = 46,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "CS550PagingStation")]
        CS550 = 47,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "CobraNetGroup")]
        CobraNetGroup = 48,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IPEndpointGroup")]
        IPEndpointGroup = 49,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "InternalAudioDevice")]
        InternalAudioDevice = 50,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DAB1100CDCobranetDante")]
        DAB1100_CD = 51,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "GenericDanteDevice")]
        GenericDanteDevice = 52,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IPCSDTouch")]
        IPCSDTouch = 54,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IPCSD4")]
        IPCSD4 = 55,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IPCSD1")]
        IPCSD1 = 56,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DNA2404DAmplifier")]
        DNA2404 = 57,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "BackupDna2404D")]
        BackupDNA2404 = 58,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T112")]
        T112 = 59,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ZOP1544")]
        ZOP1544 = 60,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "NA1542DNetworkAmplifier")]
        NA1542D = 61,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "NA1581DNetworkAmplifier")]
        NA1581D = 62,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AIO1544D")]
        AIO1544D = 63,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AIOLR1522")]
        AIOLR1522 = 64,

        /// <summary>
        /// The three Barb members are obsolete, yet 65 to 67 stay reserved.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "BarbBaseStation")]
        [Obsolete("No such thing")]
        BarbBaseStation = 65,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "BarbButton")]
        [Obsolete("No such thing")]
        BarbButton = 66,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "BarbRepeater")]
        [Obsolete("No such thing")]
        BarbRepeater = 67,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DAB1100DDDanteDante")]
        DAB1100_DD = 68,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T9160MT48TitanDigitalAmplifierFrame")]
        T9160IPAUMT48 = 69,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "T112C")]
        T112C = 70,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IPXSpeaker")]
        IPX = 71,

        /// <summary>
        /// AZM4 and AZM8 have no Display attribute, so any display-name lookup must handle a
        /// missing name for them.
        /// </summary>
        AZM4 = 72,

        AZM8 = 73,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ZOP1544C")]
        ZOP1544C = 74,

        /// <summary>
        /// 525 lies out of sequence; the next new member should take 80, not 526.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "MS525PagingStation")]
        MS525 = 525,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MS571C")]
        MS571C = 75,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MS571D")]
        MS571D = 76,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LookHearDisplaySpeaker")]
        LookHear = 77,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AimlineALXSpeaker")]
        ALX = 78,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "GenericRtpDevice")]
        GenericRtpDevice = 79,

        Ceiling_Mics = 80,

        OdysseySwitchboard = 81,

        MCSwitchboard = 82,

        Cs1000StationCard = 83,

        LastResortIP = 84
    }
}
