/*
 * Holds one device's configuration as a flat set of optional settings that both
 * DataContractSerializer and Newtonsoft.Json can write and read, and gives the class value
 * equality over those settings. Every member is marked so that it is left out of the serialized
 * form when it holds its type's default, so a serialized device carries only non-default settings.
 * Equals(Device) compares every property, Equals(object) admits only Device instances before
 * handing off to it, and GetHashCode folds the same properties into one int so that devices that
 * compare equal also hash alike. Lists, dictionaries and nested objects take part through their
 * own Equals and GetHashCode, which for List and Dictionary means by reference, not by contents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "Device")]
    [KnownType(typeof(EQ))]
    [KnownType(typeof(TtsVoice))]
    [KnownType(typeof(SoundMaskEQ))]
    [KnownType(typeof(Receiver))]
    [KnownType(typeof(Transmitter))]
    [KnownType(typeof(AudioFeed))]
    [KnownType(typeof(NoiseSensorGroup))]
    [KnownType(typeof(AmpSlot))]
    [KnownType(typeof(External8000Zone))]
    [KnownType(typeof(Zone))]
    [KnownType(typeof(Level))]
    [KnownType(typeof(IntercomButtonAction))]
    [KnownType(typeof(VisScreen))]
    [KnownType(typeof(NetworkInformation))]
    [KnownType(typeof(LogicInput))]
    [KnownType(typeof(LookHearPlaylist))]
    public sealed partial class Device: IDeviceModel, IEquatable<Device>
    {
        /// <summary>
        /// Key marks ID as the identity for tools that read DataAnnotations. ID is a plain int with
        /// EmitDefaultValue false, so an ID of 0 is not written, and on reading an absent ID stays
        /// 0; 0 and missing cannot be told apart after a round trip.
        /// </summary>
        [Key]
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        /// <summary>
        /// Non-nullable, so false is never written; this member appears in output only for a device
        /// whose Disabled is true.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool Disabled { get; set; }

        /// <summary>
        /// StringEnumConverter makes Newtonsoft.Json write the member's name instead of its number.
        /// EnumDataType lets DataAnnotations validation reject a number that is not a defined
        /// DeviceTypes member. Because the property is nullable, only null is omitted, and an enum
        /// member whose value is 0 is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [EnumDataType(typeof(DeviceTypes))]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeviceTypes? Type { get; set; }

        /// <summary>
        /// Same default rule as ID: a SystemNumber of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SystemNumber { get; set; }

        /// <summary>
        /// Null until assigned. Null is omitted, but an empty list is written. Equals and
        /// GetHashCode treat it by reference, so two devices holding separate lists with the same
        /// numbers are not equal.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<int> MicNumbers { get; set; }

        /// <summary>
        /// The nullable bools give three states. Null is omitted, while false is written, because
        /// the default of bool? is null rather than false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? IsOutputDevice { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? LockEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? TestMicCapsule { get; set; }

        /// <summary>
        /// Nullable ints follow the same rule: null is omitted and 0 is written, unlike the plain
        /// int members ID and SystemNumber.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? UserGroupID { get; set; }

        /// <summary>
        /// Strings are omitted only when null; any non-null value is written. Equals compares them
        /// with ==, which is ordinal and case-sensitive, so "Lobby" and "lobby" differ.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Location { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DeviceName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SoundCardIP { get; set; }

        /// <summary>
        /// Compared in Equals through object.Equals. List&lt;T&gt; does not override Equals, so
        /// this is a reference comparison.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<TtsVoice> Voices { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? OwnerDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? IntercomRequestPromptID { get; set; }

        /// <summary>
        /// A set handle lies in 0 to 65535. Since the property is nullable, a handle of 0 is still
        /// written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ushort? DeviceHandle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string LocalSipIpAddress { get; set; }

        /// <summary>
        /// A single nested object. Equals and GetHashCode defer to whatever equality
        /// NetworkInformation defines, and a null Network adds 0 to the hash.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NetworkInformation Network { get; set; }

        /// <summary>
        /// SubUnits and BackupSubUnits are separate lists, each compared by reference. Assigning an
        /// equal copy to either makes the device unequal to its earlier state.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<SubUnit> SubUnits { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<SubUnit> BackupSubUnits { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<SoundMaskEQ> ExternalSoundMaskChannels { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SupervisionMethod { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SupervisionDetails { get; set; }

        /// <summary>
        /// The type alone bounds the port to 0 through 4294967295; no narrower range is enforced in
        /// this class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public uint? WCFPort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ExternalSourceBus { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ExternalSource { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? PullUpResistor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? Is1200 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PDRPBus { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? RecordZone { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Total { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Start { get; set; }

        /// <summary>
        /// Same serialization handling as Type. A MicLanguages value is written by name, can be
        /// checked against defined members, and is omitted only when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(MicLanguages))]
        public MicLanguages? Language { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LoginTimeout { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BasDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BackupDnaDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? HasExpansion { get; set; }

        /// <summary>
        /// Each list of sub-objects from Receivers through Zones takes part in Equals and
        /// GetHashCode by list reference only. Adding, removing or changing elements inside a list
        /// leaves both results unchanged.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Receiver> Receivers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Transmitter> Transmitters { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<AudioFeed> AudioFeeds { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<NoiseSensorGroup> NoiseSensorGroups { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<AmpSlot> AmpSlots { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<External8000Zone> External8000Zones { get; set; }

        /// <summary>
        /// Addresses are held as plain strings with no format check here; a null list is omitted
        /// and an empty one is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<string> CoControllerIPs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Zone> Zones { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes this dictionary as a JSON object whose property names are the
        /// keys. DataContractSerializer writes it as a sequence of key/value entries. Equality and
        /// hashing use the dictionary reference.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, Level> LevelsDictionary { get; set; }

        /// <summary>
        /// SidekickType3, SidekickType2 and SidekickType1 share one enum type and are independent
        /// slots. Each is written by name and omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(SidekickType))]
        public SidekickType? SidekickType3 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(SidekickType))]
        public SidekickType? SidekickType2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(SidekickType))]
        public SidekickType? SidekickType1 { get; set; }

        /// <summary>
        /// The property and its enum type share the name ALXType. Inside this class the bare name
        /// in Equals and GetHashCode resolves to the property, while typeof in the attributes
        /// resolves to the type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(ALXType))]
        public ALXType? ALXType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Model { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<IntercomButtonAction> ButtonActions { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? IntercomAnnouncementClassID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? IntercomToneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? IntercomChimeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ButtonTemplateID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? MicLocal4ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? MicLocal3ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? MicLocal2ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? MicLocal1ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ExternalSourceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? MasterDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Bus { get; set; }

        /// <summary>
        /// Written by enum name like the other nullable enums, and checked against
        /// IPAUChannelNumber's defined members under DataAnnotations validation.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(IPAUChannelNumber))]
        public IPAUChannelNumber? InputOutputChannel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BusManagerIP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EnhancedVisualPagingEndpoint { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? NonEvvofenDdc { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? MonitorEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? FirstBGMInput { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IsBGMSource { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BGMDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DefaultChannelLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<VisScreen> VisScreens { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<SipExtension> SipExtensions { get; set; }

        /// <summary>
        /// BitDepth and SampleRate are free ints here; no range or allowed set is checked in this
        /// class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? BitDepth { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SampleRate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(RtpCodec))]
        public RtpCodec? Codec { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PhoneMenuRepeatCount { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PhoneNoiseFloorLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PhoneEchoCancellationTimeMS { get; set; }

        /// <summary>
        /// Both float? timeouts are compared in Equals with Nullable.Equals rather than ==. That
        /// method relies on float.Equals, so two NaN values count as equal where == would call them
        /// unequal, and two nulls also count as equal.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public float? DialoutUserInactivityTimeoutSeconds { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public float? DialoutRingingTimeoutSeconds { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AccessCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NodeIDOffset { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NodeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? InputTransmitter { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? RTPMode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TimeSlice { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? RemoteReceivePort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LocalReceivePort { get; set; }

        /// <summary>
        /// This int? property shares its name with the SubUnit type used by SubUnits. In Equals and
        /// GetHashCode the bare name refers to this property.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? SubUnit { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? FrameNumber { get; set; }

        /// <summary>
        /// Like the other lists, this one is omitted when null and compared by reference.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<LogicInput> LogicInputs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NumChannels { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? TTSEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PollRate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EmergencyPagingEntryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EmergencyPagingButtonNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EmergencyPagingBundle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? EmergencyPagingEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ReportPort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? CommandPort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? IntercomRequestAcknowledgementToneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BGMBundle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MulticastGroup { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? PushTakes { get; set; }

        /// <summary>
        /// IP and address strings are matched by exact text. Two spellings of one address, such as
        /// with and without leading zeros, compare unequal.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ControllerIP { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public string BackupDnaIPAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BasIPAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string RemoteDanteName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string RemoteDanteIP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackupRemoteDanteName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string BackupRemoteDanteIP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public uint? ControllerWCFPort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Version { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? BackupAmpInstalled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(ExternalPointsConfiguration))]
        public ExternalPointsConfiguration? ExternalPointsConfiguration { get; set; }

        /// <summary>
        /// A single nested object. Equality and hashing defer to MonitorTest's own Equals and
        /// GetHashCode, and null hashes as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public MonitorTest MonitorTest { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IsHorizontal { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes the int keys as JSON property-name strings and parses them back
        /// to int on reading. This dictionary and AlertImageToDirection are compared by reference.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, int> AlertImageToPlaylistID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Dictionary<int, string> AlertImageToDirection { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DefaultPlaylistID { get; set; }

        /// <summary>
        /// Compared by list reference, like the other lists.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<LookHearPlaylist> Playlists { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DefaultSignText { get; set; }

        /// <summary>
        /// The last property. It is also the last term folded into both Equals and GetHashCode.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DefaultDirection { get; set; }

        /// <summary>
        /// Implements IEquatable&lt;Device&gt;. A null other gives false, the same instance gives
        /// true without reading any property, and otherwise every property must match. Nullable and
        /// value members use ==, where two nulls match and null never matches a value.
        /// Reference-typed members use static object.Equals, which treats two nulls as equal and
        /// otherwise calls the left side's Equals.
        /// </summary>
        public bool Equals(Device other)
        {
            if (other == null)
            {
                return false;
            }

            // Short-cut for the same instance that skips the long property walk.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The && chain stops at the first mismatch, so two devices with IDs 5 and 6 are
            // rejected after one comparison. A property added to the class must be added both here
            // and in GetHashCode; otherwise devices differing only in it compare equal, or equal
            // devices hash differently.
            return ID == other.ID && Disabled == other.Disabled && Type == other.Type && SystemNumber == other.SystemNumber && Equals(MicNumbers, other.MicNumbers) && IsOutputDevice == other.IsOutputDevice && LockEnabled == other.LockEnabled && TestMicCapsule == other.TestMicCapsule && UserGroupID == other.UserGroupID && Location == other.Location && DeviceName == other.DeviceName && SoundCardIP == other.SoundCardIP && Equals(Voices, other.Voices) && OwnerDeviceID == other.OwnerDeviceID && IntercomRequestPromptID == other.IntercomRequestPromptID && DeviceHandle == other.DeviceHandle && LocalSipIpAddress == other.LocalSipIpAddress && Equals(Network, other.Network) && Equals(SubUnits, other.SubUnits) && Equals(BackupSubUnits, other.BackupSubUnits) && Equals(ExternalSoundMaskChannels, other.ExternalSoundMaskChannels) && SupervisionMethod == other.SupervisionMethod && SupervisionDetails == other.SupervisionDetails && WCFPort == other.WCFPort && ExternalSourceBus == other.ExternalSourceBus && ExternalSource == other.ExternalSource && PullUpResistor == other.PullUpResistor && Is1200 == other.Is1200 && PDRPBus == other.PDRPBus && RecordZone == other.RecordZone && Description == other.Description && Total == other.Total && Start == other.Start && Language == other.Language && LoginTimeout == other.LoginTimeout && BasDeviceID == other.BasDeviceID && BackupDnaDeviceID == other.BackupDnaDeviceID && BackupDnaIPAddress == other.BackupDnaIPAddress && BasIPAddress == other.BasIPAddress && RemoteDanteName == other.RemoteDanteName && RemoteDanteIP == other.RemoteDanteIP && BackupRemoteDanteName == other.BackupRemoteDanteName && BackupRemoteDanteIP == other.BackupRemoteDanteIP && HasExpansion == other.HasExpansion && Equals(Receivers, other.Receivers) && Equals(Transmitters, other.Transmitters) && Equals(AudioFeeds, other.AudioFeeds) && Equals(NoiseSensorGroups, other.NoiseSensorGroups) && Equals(AmpSlots, other.AmpSlots) && Equals(External8000Zones, other.External8000Zones) && Equals(CoControllerIPs, other.CoControllerIPs) && Equals(Zones, other.Zones) && Equals(LevelsDictionary, other.LevelsDictionary) && SidekickType3 == other.SidekickType3 && SidekickType2 == other.SidekickType2 && SidekickType1 == other.SidekickType1 && ALXType == other.ALXType && Model == other.Model && Equals(ButtonActions, other.ButtonActions) && IntercomAnnouncementClassID == other.IntercomAnnouncementClassID && IntercomToneID == other.IntercomToneID && IntercomChimeID == other.IntercomChimeID && ButtonTemplateID == other.ButtonTemplateID && MicLocal4ID == other.MicLocal4ID && MicLocal3ID == other.MicLocal3ID && MicLocal2ID == other.MicLocal2ID && MicLocal1ID == other.MicLocal1ID && ExternalSourceID == other.ExternalSourceID && MasterDeviceID == other.MasterDeviceID && Bus == other.Bus && InputOutputChannel == other.InputOutputChannel && BusManagerIP == other.BusManagerIP && EnhancedVisualPagingEndpoint == other.EnhancedVisualPagingEndpoint && NonEvvofenDdc == other.NonEvvofenDdc && MonitorEnabled == other.MonitorEnabled && FirstBGMInput == other.FirstBGMInput && IsBGMSource == other.IsBGMSource && BGMDeviceID == other.BGMDeviceID && DefaultChannelLevel == other.DefaultChannelLevel && Equals(VisScreens, other.VisScreens) && Equals(SipExtensions, other.SipExtensions) && BitDepth == other.BitDepth && SampleRate == other.SampleRate && Codec == other.Codec && PhoneMenuRepeatCount == other.PhoneMenuRepeatCount && PhoneNoiseFloorLevel == other.PhoneNoiseFloorLevel && PhoneEchoCancellationTimeMS == other.PhoneEchoCancellationTimeMS && Nullable.Equals(DialoutUserInactivityTimeoutSeconds, other.DialoutUserInactivityTimeoutSeconds) && Nullable.Equals(DialoutRingingTimeoutSeconds, other.DialoutRingingTimeoutSeconds) && AccessCode == other.AccessCode && NodeIDOffset == other.NodeIDOffset && NodeID == other.NodeID && InputTransmitter == other.InputTransmitter && RTPMode == other.RTPMode && TimeSlice == other.TimeSlice && RemoteReceivePort == other.RemoteReceivePort && LocalReceivePort == other.LocalReceivePort && SubUnit == other.SubUnit && FrameNumber == other.FrameNumber && Equals(LogicInputs, other.LogicInputs) && NumChannels == other.NumChannels && TTSEnabled == other.TTSEnabled && PollRate == other.PollRate && EmergencyPagingEntryCode == other.EmergencyPagingEntryCode && EmergencyPagingButtonNumber == other.EmergencyPagingButtonNumber && EmergencyPagingBundle == other.EmergencyPagingBundle && EmergencyPagingEnabled == other.EmergencyPagingEnabled && ReportPort == other.ReportPort && CommandPort == other.CommandPort && IntercomRequestAcknowledgementToneID == other.IntercomRequestAcknowledgementToneID && BGMBundle == other.BGMBundle && MulticastGroup == other.MulticastGroup && PushTakes == other.PushTakes && ControllerIP == other.ControllerIP && BackupDnaIPAddress == other.BackupDnaIPAddress && BasIPAddress == other.BasIPAddress && ControllerWCFPort == other.ControllerWCFPort && Version == other.Version && BackupAmpInstalled == other.BackupAmpInstalled && ExternalPointsConfiguration == other.ExternalPointsConfiguration && Equals(MonitorTest, other.MonitorTest) && IsHorizontal == other.IsHorizontal && Equals(AlertImageToPlaylistID, other.AlertImageToPlaylistID) && Equals(AlertImageToDirection, other.AlertImageToDirection) && DefaultPlaylistID == other.DefaultPlaylistID && Equals(Playlists, other.Playlists) && DefaultSignText == other.DefaultSignText && DefaultDirection == other.DefaultDirection;
        }

        /// <summary>
        /// Entry point used by object-based callers and by collections that do not use
        /// IEquatable&lt;Device&gt;.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime-type check. Device is sealed, so only Device instances pass, and the
            // cast below cannot fail.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((Device)obj);
        }

        /// <summary>
        /// Folds the same properties Equals compares, so devices that are Equals yield the same
        /// hash, as Dictionary and HashSet require. Every property is settable, so the hash changes
        /// whenever one is set; a device should not be changed while it is a key in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            // Repeated multiplication by 397 overflows int within a few steps. unchecked makes it
            // wrap instead of throwing even if the project enables overflow checking.
            unchecked
            {
                // Seeded with ID. For ID 5, Disabled false, Type null and SystemNumber 2 the value
                // runs 5, then 5*397 ^ 0 = 1985, then 1985*397 ^ 0 = 788045, then 788045*397 ^ 2 =
                // 312853867.
                var hashCode = ID;
                // A bool hashes as 1 for true and 0 for false, so this step only multiplies when
                // Disabled is false.
                hashCode = (hashCode * 397) ^ Disabled.GetHashCode();
                // A nullable's GetHashCode is 0 when it has no value and the underlying value's
                // hash otherwise. Nullable members therefore need no null test, unlike the
                // reference-typed ones.
                hashCode = (hashCode * 397) ^ Type.GetHashCode();
                hashCode = (hashCode * 397) ^ SystemNumber;
                // Reference-typed members add 0 when null. A List's hash is its identity hash,
                // which matches the reference equality Equals uses for it.
                hashCode = (hashCode * 397) ^ (MicNumbers != null ? MicNumbers.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsOutputDevice.GetHashCode();
                hashCode = (hashCode * 397) ^ LockEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ TestMicCapsule.GetHashCode();
                hashCode = (hashCode * 397) ^ UserGroupID.GetHashCode();
                // Strings hash by content. String hash codes are not guaranteed to be the same
                // between processes, so the result should not be stored or sent elsewhere.
                hashCode = (hashCode * 397) ^ (Location != null ? Location.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DeviceName != null ? DeviceName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SoundCardIP != null ? SoundCardIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Voices != null ? Voices.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ OwnerDeviceID.GetHashCode();
                hashCode = (hashCode * 397) ^ IntercomRequestPromptID.GetHashCode();
                hashCode = (hashCode * 397) ^ DeviceHandle.GetHashCode();
                hashCode = (hashCode * 397) ^ (LocalSipIpAddress != null ? LocalSipIpAddress.GetHashCode() : 0);
                // Null Network adds 0; otherwise NetworkInformation's own hash is used, which must
                // agree with its Equals for this method to stay consistent.
                hashCode = (hashCode * 397) ^ (Network != null ? Network.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SubUnits != null ? SubUnits.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BackupSubUnits != null ? BackupSubUnits.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ExternalSoundMaskChannels != null ? ExternalSoundMaskChannels.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SupervisionMethod != null ? SupervisionMethod.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SupervisionDetails != null ? SupervisionDetails.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ WCFPort.GetHashCode();
                hashCode = (hashCode * 397) ^ (ExternalSourceBus != null ? ExternalSourceBus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ExternalSource != null ? ExternalSource.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PullUpResistor.GetHashCode();
                hashCode = (hashCode * 397) ^ Is1200.GetHashCode();
                hashCode = (hashCode * 397) ^ PDRPBus.GetHashCode();
                hashCode = (hashCode * 397) ^ RecordZone.GetHashCode();
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Total.GetHashCode();
                hashCode = (hashCode * 397) ^ Start.GetHashCode();
                // Nullable enums hash as 0 when null and by their underlying value otherwise, so a
                // null enum and a value whose number is 0 give the same contribution.
                hashCode = (hashCode * 397) ^ Language.GetHashCode();
                hashCode = (hashCode * 397) ^ LoginTimeout.GetHashCode();
                hashCode = (hashCode * 397) ^ BasDeviceID.GetHashCode();
                hashCode = (hashCode * 397) ^ BackupDnaDeviceID.GetHashCode();
                hashCode = (hashCode * 397) ^ HasExpansion.GetHashCode();
                hashCode = (hashCode * 397) ^ (Receivers != null ? Receivers.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Transmitters != null ? Transmitters.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AudioFeeds != null ? AudioFeeds.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (NoiseSensorGroups != null ? NoiseSensorGroups.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AmpSlots != null ? AmpSlots.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (External8000Zones != null ? External8000Zones.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (CoControllerIPs != null ? CoControllerIPs.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Zones != null ? Zones.GetHashCode() : 0);
                // Dictionary does not override GetHashCode, so this is an identity hash,
                // consistent with its reference comparison in Equals.
                hashCode = (hashCode * 397) ^ (LevelsDictionary != null ? LevelsDictionary.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ SidekickType3.GetHashCode();
                hashCode = (hashCode * 397) ^ SidekickType2.GetHashCode();
                hashCode = (hashCode * 397) ^ SidekickType1.GetHashCode();
                hashCode = (hashCode * 397) ^ ALXType.GetHashCode();
                hashCode = (hashCode * 397) ^ (Model != null ? Model.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ButtonActions != null ? ButtonActions.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IntercomAnnouncementClassID.GetHashCode();
                hashCode = (hashCode * 397) ^ IntercomToneID.GetHashCode();
                hashCode = (hashCode * 397) ^ IntercomChimeID.GetHashCode();
                hashCode = (hashCode * 397) ^ ButtonTemplateID.GetHashCode();
                hashCode = (hashCode * 397) ^ MicLocal4ID.GetHashCode();
                hashCode = (hashCode * 397) ^ MicLocal3ID.GetHashCode();
                hashCode = (hashCode * 397) ^ MicLocal2ID.GetHashCode();
                hashCode = (hashCode * 397) ^ MicLocal1ID.GetHashCode();
                hashCode = (hashCode * 397) ^ ExternalSourceID.GetHashCode();
                hashCode = (hashCode * 397) ^ MasterDeviceID.GetHashCode();
                hashCode = (hashCode * 397) ^ Bus.GetHashCode();
                hashCode = (hashCode * 397) ^ InputOutputChannel.GetHashCode();
                hashCode = (hashCode * 397) ^ (BusManagerIP != null ? BusManagerIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (EnhancedVisualPagingEndpoint != null ? EnhancedVisualPagingEndpoint.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ NonEvvofenDdc.GetHashCode();
                hashCode = (hashCode * 397) ^ MonitorEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ FirstBGMInput.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBGMSource.GetHashCode();
                hashCode = (hashCode * 397) ^ BGMDeviceID.GetHashCode();
                hashCode = (hashCode * 397) ^ DefaultChannelLevel.GetHashCode();
                hashCode = (hashCode * 397) ^ (VisScreens != null ? VisScreens.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SipExtensions != null ? SipExtensions.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ BitDepth.GetHashCode();
                hashCode = (hashCode * 397) ^ SampleRate.GetHashCode();
                hashCode = (hashCode * 397) ^ Codec.GetHashCode();
                hashCode = (hashCode * 397) ^ PhoneMenuRepeatCount.GetHashCode();
                hashCode = (hashCode * 397) ^ PhoneNoiseFloorLevel.GetHashCode();
                hashCode = (hashCode * 397) ^ PhoneEchoCancellationTimeMS.GetHashCode();
                // Uses float's hash for the nullable timeout, which stays consistent with the
                // Nullable.Equals comparison used for it in Equals.
                hashCode = (hashCode * 397) ^ DialoutUserInactivityTimeoutSeconds.GetHashCode();
                hashCode = (hashCode * 397) ^ DialoutRingingTimeoutSeconds.GetHashCode();
                hashCode = (hashCode * 397) ^ AccessCode.GetHashCode();
                hashCode = (hashCode * 397) ^ NodeIDOffset.GetHashCode();
                hashCode = (hashCode * 397) ^ NodeID.GetHashCode();
                hashCode = (hashCode * 397) ^ InputTransmitter.GetHashCode();
                hashCode = (hashCode * 397) ^ RTPMode.GetHashCode();
                hashCode = (hashCode * 397) ^ TimeSlice.GetHashCode();
                hashCode = (hashCode * 397) ^ RemoteReceivePort.GetHashCode();
                hashCode = (hashCode * 397) ^ LocalReceivePort.GetHashCode();
                hashCode = (hashCode * 397) ^ SubUnit.GetHashCode();
                hashCode = (hashCode * 397) ^ FrameNumber.GetHashCode();
                hashCode = (hashCode * 397) ^ (LogicInputs != null ? LogicInputs.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ NumChannels.GetHashCode();
                hashCode = (hashCode * 397) ^ TTSEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ PollRate.GetHashCode();
                hashCode = (hashCode * 397) ^ EmergencyPagingEntryCode.GetHashCode();
                hashCode = (hashCode * 397) ^ EmergencyPagingButtonNumber.GetHashCode();
                hashCode = (hashCode * 397) ^ EmergencyPagingBundle.GetHashCode();
                hashCode = (hashCode * 397) ^ EmergencyPagingEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ ReportPort.GetHashCode();
                hashCode = (hashCode * 397) ^ CommandPort.GetHashCode();
                hashCode = (hashCode * 397) ^ IntercomRequestAcknowledgementToneID.GetHashCode();
                hashCode = (hashCode * 397) ^ BGMBundle.GetHashCode();
                hashCode = (hashCode * 397) ^ (MulticastGroup != null ? MulticastGroup.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PushTakes.GetHashCode();
                // Address strings add their content hash, so changing an address string changes
                // the device's hash.
                hashCode = (hashCode * 397) ^ (ControllerIP != null ? ControllerIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BackupDnaIPAddress != null ? BackupDnaIPAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BasIPAddress != null ? BasIPAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (RemoteDanteName != null ? RemoteDanteName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (RemoteDanteIP != null ? RemoteDanteIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BackupRemoteDanteName != null ? BackupRemoteDanteName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BackupRemoteDanteIP != null ? BackupRemoteDanteIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ControllerWCFPort.GetHashCode();
                hashCode = (hashCode * 397) ^ (Version != null ? Version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ BackupAmpInstalled.GetHashCode();
                hashCode = (hashCode * 397) ^ ExternalPointsConfiguration.GetHashCode();
                // Null MonitorTest adds 0; otherwise MonitorTest's own hash is used.
                hashCode = (hashCode * 397) ^ (MonitorTest != null ? MonitorTest.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsHorizontal.GetHashCode();
                // Both alert dictionaries add an identity hash, matching their reference
                // comparison in Equals.
                hashCode = (hashCode * 397) ^ (AlertImageToPlaylistID != null ? AlertImageToPlaylistID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AlertImageToDirection != null ? AlertImageToDirection.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DefaultPlaylistID.GetHashCode();
                hashCode = (hashCode * 397) ^ (Playlists != null ? Playlists.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DefaultSignText != null ? DefaultSignText.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DefaultDirection != null ? DefaultDirection.GetHashCode() : 0);
                // Returned once DefaultDirection has been folded in. The order of the steps fixes
                // the numeric result: reordering them changes every hash value, but not which
                // devices hash alike.
                return hashCode;
            }
        }
    }
}
