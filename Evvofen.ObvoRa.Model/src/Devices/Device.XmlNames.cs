
namespace Evvofen.ObvoRa.Model.Devices
{
    /// <summary>
    /// Names used in the "device" element of the configuration XML: D_e_ for child elements that
    /// carry a "value" attribute, D_se_ for child elements with their own content, D_a_ for
    /// attributes. Each name is the word after the prefix, as DeviceXmlSerializer writes them.
    /// </summary>
    public sealed partial class Device
    {
        public const string D_e_ALXType = "ALXType";
        public const string D_e_AccessCode = "AccessCode";
        public const string D_e_AnncID = "AnncID";
        public const string D_e_AudioTransport = "AudioTransport";
        public const string D_e_BGMBundle = "BGMBundle";
        public const string D_e_BGMDeviceID = "BGMDeviceID";
        public const string D_e_BackupAmpInstalled = "BackupAmpInstalled";
        public const string D_e_BackupDnaDeviceID = "BackupDnaDeviceID";
        public const string D_e_BackupDnaIpAddress = "BackupDnaIpAddress";
        public const string D_e_BackupRemoteDanteIP = "BackupRemoteDanteIP";
        public const string D_e_BackupRemoteDanteName = "BackupRemoteDanteName";
        public const string D_e_BasDeviceID = "BasDeviceID";
        public const string D_e_BasIpAddress = "BasIpAddress";
        public const string D_e_BitDepth = "BitDepth";
        public const string D_e_Bus = "Bus";
        public const string D_e_BusManagerIP = "BusManagerIP";
        public const string D_e_Channel = "Channel";
        public const string D_e_Chime = "Chime";
        public const string D_e_CommandPort = "CommandPort";
        public const string D_e_CompanyID = "CompanyID";
        public const string D_e_ControllerIP = "ControllerIP";
        public const string D_e_ControllerWCFPort = "ControllerWCFPort";
        public const string D_e_DefaultChannelLevel = "DefaultChannelLevel";
        public const string D_e_DefaultDirection = "DefaultDirection";
        public const string D_e_DefaultPlaylistID = "DefaultPlaylistID";
        public const string D_e_DefaultSignText = "DefaultSignText";
        public const string D_e_Desc = "Desc";
        public const string D_e_DeviceHandle = "DeviceHandle";
        public const string D_e_DeviceName = "DeviceName";
        public const string D_e_DialoutRingingTimeoutMS = "DialoutRingingTimeoutMS";
        public const string D_e_DialoutUserInactivityTimeoutMS = "DialoutUserInactivityTimeoutMS";
        public const string D_e_EnhancedVisualPagingEndpoint = "EnhancedVisualPagingEndpoint";
        public const string D_e_ExternalPointsConfiguration = "ExternalPointsConfiguration";
        public const string D_e_ExternalSource = "ExternalSource";
        public const string D_e_ExternalSourceBus = "ExternalSourceBus";
        public const string D_e_ExternalSourceID = "ExternalSourceID";
        public const string D_e_FirstBGMInput = "FirstBGMInput";
        public const string D_e_FrameNumber = "FrameNumber";
        public const string D_e_Gateway = "Gateway";
        public const string D_e_GroupNumber = "GroupNumber";
        public const string D_e_HasExpansion = "HasExpansion";
        public const string D_e_IP = "IP";
        public const string D_e_InputTransmitter = "InputTransmitter";
        public const string D_e_IntercomRequestAcknowledgementToneID = "IntercomRequestAcknowledgementToneID";
        public const string D_e_IntercomRequestPromptID = "IntercomRequestPromptID";
        public const string D_e_Is1200 = "Is1200";
        public const string D_e_IsBGMSource = "IsBGMSource";
        public const string D_e_IsDynamicIP = "IsDynamicIP";
        public const string D_e_IsHorizontal = "IsHorizontal";
        public const string D_e_IsOutputDevice = "IsOutputDevice";
        public const string D_e_Language = "Language";
        public const string D_e_LocalReceivePort = "LocalReceivePort";
        public const string D_e_LocalSipIp = "LocalSipIp";
        public const string D_e_Location = "Location";
        public const string D_e_LockEnabled = "LockEnabled";
        public const string D_e_LoginTimeout = "LoginTimeout";
        public const string D_e_MACAddress = "MACAddress";
        public const string D_e_MasterDeviceID = "MasterDeviceID";
        public const string D_e_MicLocalZoneGroup = "MicLocalZoneGroup";
        public const string D_e_MicModel = "MicModel";
        public const string D_e_MicNumber = "MicNumber";
        public const string D_e_Model = "Model";
        public const string D_e_MonitorEnabled = "MonitorEnabled";
        public const string D_e_MulticastGroup = "MulticastGroup";
        public const string D_e_Netmask = "Netmask";
        public const string D_e_NodeID = "NodeID";
        public const string D_e_NodeIDOffset = "NodeIDOffset";
        public const string D_e_NonEvvofenDdc = "NonEvvofenDdc";
        public const string D_e_NumChannels = "NumChannels";
        public const string D_e_OwnerDeviceID = "OwnerDeviceID";
        public const string D_e_PDRPBus = "PDRPBus";
        public const string D_e_PhoneEchoCancellationTimeMS = "PhoneEchoCancellationTimeMS";
        public const string D_e_PhoneMenuRepeatCount = "PhoneMenuRepeatCount";
        public const string D_e_PhoneNoiseFloorLevel = "PhoneNoiseFloorLevel";
        public const string D_e_PollRate = "PollRate";
        public const string D_e_Pullup = "Pullup";
        public const string D_e_PushTake = "PushTake";
        public const string D_e_PushTakes = "PushTakes";
        public const string D_e_RTPMode = "RTPMode";
        public const string D_e_RecordZone = "RecordZone";
        public const string D_e_RemoteDanteIP = "RemoteDanteIP";
        public const string D_e_RemoteDanteName = "RemoteDanteName";
        public const string D_e_RemoteReceivePort = "RemoteReceivePort";
        public const string D_e_ReportPort = "ReportPort";
        public const string D_e_SampleRate = "SampleRate";
        public const string D_e_SidekickType = "SidekickType";
        public const string D_e_SoundCardIP = "SoundCardIP";
        public const string D_e_Start = "Start";
        public const string D_e_SubUnit = "SubUnit";
        public const string D_e_SupervisionDetails = "SupervisionDetails";
        public const string D_e_SupervisionMethod = "SupervisionMethod";
        public const string D_e_SystemNumber = "SystemNumber";
        public const string D_e_TTSEnabled = "TTSEnabled";
        public const string D_e_TemplateID = "TemplateID";
        public const string D_e_TestMicCapsule = "TestMicCapsule";
        public const string D_e_TimeSlice = "TimeSlice";
        public const string D_e_Tone = "Tone";
        public const string D_e_Total = "Total";
        public const string D_e_Type = "Type";
        public const string D_e_Version = "Version";
        public const string D_e_WCFPort = "WCFPort";

        public const string D_se_AlertImageEntry = "AlertImageEntry";
        public const string D_se_AmpSlot = "AmpSlot";
        public const string D_se_AnnouncementRequestSetting = "AnnouncementRequestSetting";
        public const string D_se_AnnouncementRequestSettings = "AnnouncementRequestSettings";
        public const string D_se_BackupDanteModules = "BackupDanteModules";
        public const string D_se_ButtonAction = "ButtonAction";
        public const string D_se_CoControllerIP = "CoControllerIP";
        public const string D_se_Codec = "Codec";
        public const string D_se_DanteModule = "DanteModule";
        public const string D_se_DanteModules = "DanteModules";
        public const string D_se_EmergencyPaging = "EmergencyPaging";
        public const string D_se_Ext8000Zone = "Ext8000Zone";
        public const string D_se_Playlist = "Playlist";
        public const string D_se_Playlists = "Playlists";
        public const string D_se_VisScreen = "VisScreen";
        public const string D_se_VisScreens = "VisScreens";
        public const string D_se_Zone = "Zone";
        public const string D_se_logic_input = "logic_input";
        public const string D_se_logic_inputs = "logic_inputs";
        public const string D_se_sip_extension = "sip_extension";
        public const string D_se_sip_extensions = "sip_extensions";
        public const string D_se_soundmask_channels = "soundmask_channels";

        public const string D_a_Bundle = "Bundle";
        public const string D_a_ButtonEC = "ButtonEC";
        public const string D_a_ButtonNum = "ButtonNum";
        public const string D_a_CategoryID = "CategoryID";
        public const string D_a_Direction = "Direction";
        public const string D_a_Enabled = "Enabled";
        public const string D_a_Name = "Name";
        public const string D_a_PlaylistID = "PlaylistID";
        public const string D_a_SampleRate = "SampleRate";
        public const string D_a_value = "value";
    }
}
