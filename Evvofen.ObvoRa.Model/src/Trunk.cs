/*
 * Holds one trunk's settings as a flat set of public properties for the data contract serializer
 * and Newtonsoft.Json, with nothing computed, linked or checked inside the class. Every member is
 * written even when it holds its default, and none is required on read. An absent member is left
 * at its CLR default: null for strings and nullable types, false for bools, zero for ints and the
 * zero value for enums. Enum members are written as names in JSON and can be checked against their
 * enum through data annotations. The nullable members let a caller tell "not set" apart from false
 * or zero.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// The contract namespace is the model namespace, unlike the empty namespace on the other
    /// contracts shown, so in XML these members stay qualified by it even when a Trunk is nested
    /// inside one of those objects.
    /// </summary>
    [DataContract(Namespace = "Evvofen.ObvoRa.Model")]
    public class Trunk
    {
        /// <summary>
        /// Key marks Name as the identifying property for consumers that read data annotations;
        /// nothing here enforces uniqueness, and Name stays null after a read that lacks it.
        /// </summary>
        [Key()]
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String Name { get; set; }
        /// <summary>
        /// A plain bool, so a missing value reads back as false and cannot be told apart from an
        /// explicit false; compare the nullable CallerIdInFrom.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool Register { get; set; }    
        /// <summary>
        /// Null means no value was given, and it is written out as null rather than dropped because
        /// default values are still emitted.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? RegistrationTimeoutSeconds { get; set; }
        /// <summary>
        /// StringEnumConverter writes the member's name in JSON instead of its number; EnumDataType
        /// lets validation reject a value not defined in the enum, while null passes validation.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(TrunkAuthenticationSchema))]
        public TrunkAuthenticationSchema? OutboundAuthenticationSchema { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String Realm { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String InboundUsername { get; set; }
        /// <summary>
        /// Passwords are plain string properties and, like every member here, are written to output
        /// even when null.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String InboundPassword { get; set; }
        /// <summary>
        /// OutboundAuthenticationUsername and OutboundUsername are separate members; neither falls
        /// back to the other in this class, so each must be set on its own.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundAuthenticationUsername { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundUsername { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundPassword { get; set; }
        /// <summary>
        /// A nullable bool has three states, null, true and false, and null is kept distinct
        /// through a round trip.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool? CallerIdInFrom { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String InboundExtension { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundExtension { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool ExtensionInContact { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String Proxy { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? OutboundExpireSeconds { get; set; }
        /// <summary>
        /// A non-nullable int, so an object built without setting it carries zero and serializes
        /// zero, unlike the nullable OutboundExpireSeconds above it.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int RetrySeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String FromUser { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String FromDomain { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(TrunkAuthenticationRegisterTransports))]
        public TrunkAuthenticationRegisterTransports? RegisterTransport { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(TrunkAuthenticationChallengeRealmTypes))]
        public TrunkAuthenticationChallengeRealmTypes? ChallengeRealmType { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String ChallengeRealm { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool AuthenticateAllPackets { get; set; }
        /// <summary>
        /// Defaults to zero when unset; nothing in this class keeps a port within 0 to 65535, since
        /// int allows any value.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int SipPort { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String SipIpAddress { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String RtpIpAddress { get; set; } 
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int TcpKeepAlive { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool? InboundBypassMedia { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool? InboundProxyMedia { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool DisableRtpAutoAdjust { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool Ignore183NoSdp { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool EnableSoa { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String InboundCodecPreferences { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundCodecPreferences { get; set; }
        /// <summary>
        /// A non-nullable enum holds its zero value when unset, and that value is written; if zero
        /// is not a defined member of the enum, an unset property fails EnumDataType validation.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(TrunkCodecNegotiationStrategies))]
        public TrunkCodecNegotiationStrategies InboundCodecNegotiationStrategy { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool InboundLateNegotiation { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool DisableTranscoding { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool RenegotiateCodecOnReinvite { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool InboundUseCallIdAsUuid { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool OutboundUseCallIdAsUuid { get; set; }
        /// <summary>
        /// Same zero-value default and validation rule as InboundCodecNegotiationStrategy.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(CallerIdTypes))]
        public CallerIdTypes CallerIdType { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool PassCalleeId { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool EnableSipSessionTimers { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int SessionTimeoutSeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool Enable100Rel { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int MinimumSipSessionExpiresSeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool Respond503OnBusy { get; set; }
        /// <summary>
        /// ForceExpiresSeconds and ExpiresMaxDeviationSeconds are independent nullable ints; the
        /// class neither relates them nor bounds either one.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? ForceExpiresSeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? ExpiresMaxDeviationSeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundProxy { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool OutboundSendDisplayUpdate { get; set; }
        /// <summary>
        /// DisableRegister and Register are separate flags with no rule between them here, so both
        /// can be true at once.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool DisableRegister { get; set; }
        /// <summary>
        /// Non-nullable enum: an unset value serializes as the enum's zero value, as with the other
        /// non-nullable enums here.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(TrunkMultipleRegistrationTypes))]
        public TrunkMultipleRegistrationTypes MultipleRegistrations { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool AcceptBlindRegistration { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool InboundForceMatchingUsername { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool UnregisterOnOptionsFail { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool OptionsPing { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int OptionsPingIntervalSeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int RegistrationThreadFrequency { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool DisableTransfer { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool ManualRedirect { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int NonceTtlSeconds { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String DistinctTo { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(DtmfTypes))]
        public DtmfTypes DtmfType { get; set; }
        /// <summary>
        /// A string, not a parsed address, so any text, including an empty string, is accepted and
        /// serialized as given.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String PbxIpAddress { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int PbxPort { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(SipTransportTypes))]
        public SipTransportTypes SipTransportType { get; set; }
        /// <summary>
        /// Like the other non-nullable enums, it always appears in output and falls back to the
        /// zero value when unset.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(SipConfigurationModes))]
        public SipConfigurationModes ConfigurationMode { get; set; }

        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public bool AuthenticateCalls { get; set; }
        /// <summary>
        /// The backup, STUN and outbound server addresses pair a string with a nullable port, while
        /// the primary PbxPort is non-nullable, so only these ports can be absent rather than zero.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String BackupPbxIpAddress { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? BackupPbxPort { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String StunServerIpAddress { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? StunServerPort { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String OutboundServerIpAddress { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public int? OutboundServerPort { get; set; }
        /// <summary>
        /// Like every other string here, it is emitted as null when unset rather than left out.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired= false)]
        public String UserDomain { get; set; }
    }
}
