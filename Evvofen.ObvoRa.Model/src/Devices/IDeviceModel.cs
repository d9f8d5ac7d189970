/*
 * Declares one flat settings contract shared across device types, with Type holding which
 * DeviceTypes value applies. It covers network addresses, ports, audio format, intercom and paging
 * options, and child lists such as zones, amp slots, transmitters and receivers. Almost every
 * member is nullable or a reference type, so an implementer can leave a setting unset. Only ID,
 * SystemNumber and Disabled are value types that always hold a value. The interface carries no
 * data-contract attributes, and Type is the only member with a serializer hint.
 */
using System;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Model.Devices
{
    public interface IDeviceModel
    {

        int? AccessCode { get; set; }
        List<AmpSlot> AmpSlots { get; set; }
        List<AudioFeed> AudioFeeds { get; set; }
        Boolean? BackupAmpInstalled { get; set; }
        int? BackupDnaDeviceID { get; set; }
        string BackupDnaIPAddress { get; set; }
        int? BasDeviceID { get; set; }
        string BasIPAddress { get; set; }
        int? BGMBundle { get; set; }
        int? BGMDeviceID { get; set; }
        int? BitDepth { get; set; }
        int? Bus { get; set; }
        string BusManagerIP { get; set; }
        List<IntercomButtonAction> ButtonActions { get; set; }
        int? ButtonTemplateID { get; set; }
        List<string> CoControllerIPs { get; set; }
        RtpCodec? Codec { get; set; }
        int? CommandPort { get; set; }
        string ControllerIP { get; set; }
        /// <summary>
        /// Both WCF ports are UInt32, wider than the 0–65535 range of a TCP port, while
        /// CommandPort, ReportPort and the receive ports are plain int; nothing here checks either
        /// range.
        /// </summary>
        UInt32? ControllerWCFPort { get; set; }
        int? DefaultChannelLevel { get; set; }
        string Description { get; set; }
        /// <summary>
        /// UInt16 caps the handle at 65535; MonitorTest stores the handle as int?, which holds
        /// every value this type can.
        /// </summary>
        UInt16? DeviceHandle { get; set; }
        string DeviceName { get; set; }
        /// <summary>
        /// Both timeouts are float, so fractional values such as 2.5 are kept.
        /// </summary>
        float? DialoutRingingTimeoutSeconds { get; set; }
        float? DialoutUserInactivityTimeoutSeconds { get; set; }
        Boolean Disabled { get; set; }
        int? EmergencyPagingBundle { get; set; }
        int? EmergencyPagingButtonNumber { get; set; }
        bool? EmergencyPagingEnabled { get; set; }
        int? EmergencyPagingEntryCode { get; set; }
        string EnhancedVisualPagingEndpoint { get; set; }
        List<External8000Zone> External8000Zones { get; set; }
        List<SoundMaskEQ> ExternalSoundMaskChannels { get; set; }
        string ExternalSource { get; set; }
        string ExternalSourceBus { get; set; }
        int? ExternalSourceID { get; set; }
        int? FirstBGMInput { get; set; }
        int? FrameNumber { get; set; }
        Boolean? HasExpansion { get; set; }
        ExternalPointsConfiguration? ExternalPointsConfiguration { get; set; }
        /// <summary>
        /// ID is a non-nullable int, so an unset value reads as 0 rather than null.
        /// </summary>
        int ID { get; set; }
        IPAUChannelNumber? InputOutputChannel { get; set; }
        int? InputTransmitter { get; set; }
        int? IntercomAnnouncementClassID { get; set; }
        int? IntercomChimeID { get; set; }
        int? IntercomRequestAcknowledgementToneID { get; set; }
        int? IntercomRequestPromptID { get; set; }
        int? IntercomToneID { get; set; }
        Boolean? IsHorizontal { get; set; }
        NetworkInformation Network { get; set; }
        List<SubUnit> SubUnits { get; set; }
        Boolean? Is1200 { get; set; }
        Boolean? IsBGMSource { get; set; }
        Boolean? IsOutputDevice { get; set; }
        MicLanguages? Language { get; set; }
        /// <summary>
        /// Keys are strings. Dictionary.Add throws on a duplicate key, while the indexer replaces
        /// the earlier Level without warning, and lookups are case-sensitive by default.
        /// </summary>
        Dictionary<string, Level> LevelsDictionary { get; set; }
        int? LocalReceivePort { get; set; }
        string LocalSipIpAddress { get; set; }
        string Location { get; set; }
        bool? LockEnabled { get; set; }
        int? LoginTimeout { get; set; }
        int? MasterDeviceID { get; set; }
        /// <summary>
        /// There are four fixed local microphone slots, one property each, rather than a list;
        /// adding a fifth needs a new member here and in every implementer.
        /// </summary>
        int? MicLocal1ID { get; set; }
        int? MicLocal2ID { get; set; }
        int? MicLocal3ID { get; set; }
        int? MicLocal4ID { get; set; }
        List<int> MicNumbers { get; set; }
        string Model { get; set; }
        Boolean? MonitorEnabled { get; set; }
        string MulticastGroup { get; set; }
        int? NodeID { get; set; }
        int? NodeIDOffset { get; set; }
        List<NoiseSensorGroup> NoiseSensorGroups { get; set; }
        Boolean? NonEvvofenDdc { get; set; }
        int? NumChannels { get; set; }
        int? OwnerDeviceID { get; set; }
        int? PDRPBus { get; set; }
        int? PhoneEchoCancellationTimeMS { get; set; }
        int? PhoneMenuRepeatCount { get; set; }
        int? PhoneNoiseFloorLevel { get; set; }
        int? PollRate { get; set; }
        bool? PullUpResistor { get; set; }
        bool? PushTakes { get; set; }
        List<Receiver> Receivers { get; set; }
        int? RecordZone { get; set; }
        int? RemoteReceivePort { get; set; }
        int? ReportPort { get; set; }
        Boolean? RTPMode { get; set; }
        int? SampleRate { get; set; }
        /// <summary>
        /// There are three fixed sidekick slots, each nullable on its own, so slot 2 can be set
        /// while slot 1 is null.
        /// </summary>
        SidekickType? SidekickType1 { get; set; }
        SidekickType? SidekickType2 { get; set; }
        SidekickType? SidekickType3 { get; set; }
        ALXType? ALXType { get; set; }
        List<SipExtension> SipExtensions { get; set; }
        string SoundCardIP { get; set; }
        int? Start { get; set; }
        int? SubUnit { get; set; }
        string SupervisionDetails { get; set; }
        string SupervisionMethod { get; set; }
        /// <summary>
        /// Like ID, SystemNumber is a non-nullable int, so an unset value reads as 0.
        /// </summary>
        int SystemNumber { get; set; }
        Boolean? TestMicCapsule { get; set; }
        int? TimeSlice { get; set; }
        int? Total { get; set; }
        List<Transmitter> Transmitters { get; set; }
        Boolean? TTSEnabled { get; set; }
        /// <summary>
        /// StringEnumConverter makes Json.NET write this enum by member name instead of its number
        /// and read the name back, so renaming a DeviceTypes member changes the JSON.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        DeviceTypes? Type { get; set; }
        int? UserGroupID { get; set; }
        string Version { get; set; }
        List<VisScreen> VisScreens { get; set; }
        List<TtsVoice> Voices { get; set; }
        UInt32? WCFPort { get; set; }
        List<Zone> Zones { get; set; }
    }
}
