/*
 * Data contract for one device's information record, with every field kept as a plain string,
 * nullable int or nullable bool. No member sets a Name, so each serialized name is the property
 * name exactly, case included. Renaming a property therefore changes the name expected in the
 * data.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class Deviceinfo
    {
        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string ProductSerial { get; set; }

        [DataMember]
        public string ApplicationVersion { get; set; }

        [DataMember]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Times and durations stay as the raw strings received and are never parsed here.
        /// </summary>
        [DataMember]
        public string CurrentTime { get; set; }

        [DataMember]
        public string UpTime { get; set; }

        /// <summary>
        /// Kept as received, with no normalization of separators or case.
        /// </summary>
        [DataMember]
        public string MACAddress { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Numeric and boolean members are nullable, so a field missing from the data stays null
        /// rather than becoming 0 or false.
        /// </summary>
        [DataMember]
        public int? DisplaySpeed { get; set; }

        [DataMember]
        public string PowerMode { get; set; }

        [DataMember]
        public string SpeakerType { get; set; }

        [DataMember]
        public bool? RebootOnRegistrationFailure { get; set; }

        [DataMember]
        public string DisplayType { get; set; }

        [DataMember]
        public string StrobeType { get; set; }

        [DataMember]
        public string Microphone { get; set; }

        [DataMember]
        public string WorkOrder { get; set; }

        [DataMember]
        public string TestDate { get; set; }

        [DataMember]
        public int? DisplayScrollDirection { get; set; }

        [DataMember]
        public bool? EnableLocalAudioPrompts { get; set; }

        [DataMember]
        public bool? EnableWelcomeMessage { get; set; }

        [DataMember]
        public bool? ForcePOEPlus { get; set; }

        [DataMember]
        public int? BacklightLevel { get; set; }

        [DataMember]
        public bool? EnableLineOutWithMainOut { get; set; }

        [DataMember]
        public string ForegroundColor { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public int? BacklightLevelPowerSave { get; set; }

        [DataMember]
        public int? SingleSpeakerVolumePowerSave { get; set; }

        [DataMember]
        public int? DualSpeakerVolumePowerSave { get; set; }

        [DataMember]
        public bool? EnableDiscoveryMessage { get; set; }

        /// <summary>
        /// Address and port are separate members, so each can be null on its own.
        /// </summary>
        [DataMember]
        public string DiscoveryMulticastAddress { get; set; }

        [DataMember]
        public int? DiscoveryPort { get; set; }

        [DataMember]
        public bool? EnableHeartbeatMessage { get; set; }

        [DataMember]
        public string HeartbeatAddress { get; set; }

        [DataMember]
        public int? HeartbeatPort { get; set; }

        [DataMember]
        public int? HeartbeatIntervalInSeconds { get; set; }

        /// <summary>
        /// Held as a string with no time parsing or validation.
        /// </summary>
        [DataMember]
        public string RebootTime { get; set; }

        [DataMember]
        public string KernelVersion { get; set; }

        /// <summary>
        /// Numeric build number, held apart from the ApplicationVersion, FirmwareVersion and
        /// KernelVersion strings.
        /// </summary>
        [DataMember]
        public int? BuildNumber { get; set; }
    }
}
