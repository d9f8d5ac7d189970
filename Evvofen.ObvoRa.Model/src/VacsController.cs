/*
 * Holds one controller's configuration as a data contract of settable properties, which
 * DataContract serialization and Json.NET can read and write. Equality and hashing are value
 * based. Equals compares every property in turn, and GetHashCode folds the same properties, in the
 * same order, into one integer. Any two objects that Equals accepts therefore hash alike. A
 * property added to the class must be added to both methods, or equal objects could hash
 * differently.
 */
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{

    /// <summary>
    /// Sealed, so the exact-type check in Equals(object) never has to allow for subclasses. An
    /// empty contract Namespace and a fixed Name keep the serialized element name from depending on
    /// the CLR namespace.
    /// </summary>
    [DataContract(Namespace = "", Name = "VacsController")]
    public sealed class VacsController : IEquatable<VacsController>
    {
        /// <summary>
        /// StringEnumConverter makes Json.NET write the enum member's name, not its number.
        /// EnumDataType lets DataAnnotations validation reject numbers that are not defined in
        /// AnnouncementControllerType. With EmitDefaultValue false, the enum's zero value is left
        /// out of DataContract output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(AnnouncementControllerType))]
        public AnnouncementControllerType Type { get; set; }

        /// <summary>
        /// This is a non-nullable int with EmitDefaultValue false, so 0 is not written and reads
        /// back as 0. A missing value and an explicit 0 therefore look the same after a round trip.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SystemNumber { get; set; }

        /// <summary>
        /// The nullable bools keep three states. Only null is treated as the default and left out,
        /// so an explicit false is still written. The plain bools IsMe and DisableDhcpServer behave
        /// differently: false is dropped for them.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? IgnoreTitanMonitorTest { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? UnicastAnnouncementReport { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? PushTakes { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsMe { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ButtonTemplateID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? RemoteBusPriorityID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Gateway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Netmask { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IP2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string LCDPassword { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AASManagerIP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EmergencyBundle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DhcpLowRange { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DhcpHighRange { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool DisableDhcpServer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TxBundle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? RemoteTx { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BridgeDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IsBGMSource { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BGMChannel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LifelineID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? KillLifeline { get; set; }

        /// <summary>
        /// Nullable unsigned, so negative values cannot be held. Null means no value was given and
        /// is omitted when serializing.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public uint? WCFPort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? UseMulti500R { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? CalibrationTake { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BusRouterDeviceID { get; set; }

        /// <summary>
        /// The list reference is what Equals and GetHashCode use, not its contents. Two controllers
        /// holding different list instances with the same entries are not equal.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<AudioBusEntry> BusEntries { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LocalBusPriorityID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ToneSchedulePriorityID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SmtpServer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SmtpUserName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SmtpPassword { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SmtpPort { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FromEmailAddress { get; set; }

        /// <summary>
        /// Serialized by name, like Type. This property also takes part in hashing through its
        /// underlying int value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(AudioTransportType))]
        public AudioTransportType AudioTransport { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public uint? AudioBusId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<RtpTransmitter> RtpTransmitters { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? PushConfig { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TtsVoice> TtsVoices { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SoundCardIP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SoundCardIP2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Broadcast { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? Is1200 { get; set; }

        /// <summary>
        /// Checks the cheap reference cases first, then compares every property in a single
        /// short-circuit chain. The first mismatch ends the comparison.
        /// </summary>
        public bool Equals(VacsController other)
        {
            // VacsController defines no == operator, so this is a plain reference test against
            // null. A null argument gives false.
            if (other == null)
                return false;

            // The same instance is equal to itself, so the property walk is skipped.
            if (ReferenceEquals(this, other))
                return true;

            // Nullable properties compare equal when both are null, or when both have the same
            // value. Static string.Equals compares ordinally and treats two nulls as equal. The
            // static Equals on the three lists falls back to List<T>'s reference equality, so it
            // is true only for the same instance or for two nulls.
            return Type == other.Type && SystemNumber == other.SystemNumber &&
                   IgnoreTitanMonitorTest == other.IgnoreTitanMonitorTest &&
                   UnicastAnnouncementReport == other.UnicastAnnouncementReport &&
                   PushTakes == other.PushTakes && string.Equals(Description, other.Description) &&
                   IsMe == other.IsMe && ButtonTemplateID == other.ButtonTemplateID &&
                   RemoteBusPriorityID == other.RemoteBusPriorityID && string.Equals(Gateway, other.Gateway) &&
                   string.Equals(Netmask, other.Netmask) && string.Equals(IP2, other.IP2) &&
                   string.Equals(IP, other.IP) && string.Equals(LCDPassword, other.LCDPassword) &&
                   ID == other.ID && string.Equals(AASManagerIP, other.AASManagerIP) &&
                   EmergencyBundle == other.EmergencyBundle &&
                   string.Equals(DhcpLowRange, other.DhcpLowRange) &&
                   string.Equals(DhcpHighRange, other.DhcpHighRange) &&
                   DisableDhcpServer == other.DisableDhcpServer && TxBundle == other.TxBundle &&
                   RemoteTx == other.RemoteTx && BridgeDeviceID == other.BridgeDeviceID &&
                   IsBGMSource == other.IsBGMSource && BGMChannel == other.BGMChannel &&
                   LifelineID == other.LifelineID && KillLifeline == other.KillLifeline &&
                   WCFPort == other.WCFPort && UseMulti500R == other.UseMulti500R &&
                   CalibrationTake == other.CalibrationTake && BusRouterDeviceID == other.BusRouterDeviceID &&
                   Equals(BusEntries, other.BusEntries) && LocalBusPriorityID == other.LocalBusPriorityID &&
                   ToneSchedulePriorityID == other.ToneSchedulePriorityID &&
                   string.Equals(SmtpServer, other.SmtpServer) &&
                   string.Equals(SmtpUserName, other.SmtpUserName) &&
                   string.Equals(SmtpPassword, other.SmtpPassword) && SmtpPort == other.SmtpPort &&
                   string.Equals(FromEmailAddress, other.FromEmailAddress) &&
                   AudioTransport == other.AudioTransport && AudioBusId == other.AudioBusId &&
                   Equals(RtpTransmitters, other.RtpTransmitters) && PushConfig == other.PushConfig &&
                   Equals(TtsVoices, other.TtsVoices) && string.Equals(SoundCardIP, other.SoundCardIP) &&
                   string.Equals(SoundCardIP2, other.SoundCardIP2) && string.Equals(Broadcast, other.Broadcast) &&
                   Is1200 == other.Is1200;
        }

        /// <summary>
        /// This is the object override, used by non-generic collections and by object.Equals. It
        /// forwards to the typed overload once the type matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument is never equal to a live instance.
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requiring the exact runtime type keeps the comparison symmetric. The cast cannot
            // fail, because the type has already been checked.
            return obj.GetType() == GetType() && Equals((VacsController)obj);
        }

        /// <summary>
        /// Combines the fields Equals compares, in the same order, so equal objects produce the
        /// same hash. The properties are mutable, so the hash changes whenever a property changes.
        /// An instance used as a dictionary key or set member must not be modified while it is
        /// stored.
        /// </summary>
        public override int GetHashCode()
        {
            // Repeated multiplication by 397 overflows int quickly. Unchecked lets the value wrap
            // around instead of throwing an OverflowException under checked builds.
            unchecked
            {
                // The hash starts from the enum's underlying integer value.
                var hashCode = (int)Type;
                // Each step multiplies the running value by 397 and XORs in the next field. For
                // example, with Type 1 and SystemNumber 2 the value becomes 1 * 397 = 397, and 397
                // ^ 2 = 399.
                hashCode = (hashCode * 397) ^ SystemNumber;
                // A null Nullable<T> hashes to 0, so null and false give the same contribution
                // here. Equals still tells them apart, so the collision is harmless.
                hashCode = (hashCode * 397) ^ IgnoreTitanMonitorTest.GetHashCode();
                hashCode = (hashCode * 397) ^ UnicastAnnouncementReport.GetHashCode();
                hashCode = (hashCode * 397) ^ PushTakes.GetHashCode();
                // Reference-type fields contribute 0 when null, which avoids calling GetHashCode
                // on null. String hashes are based on content, which matches the ordinal
                // string.Equals used in Equals.
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsMe.GetHashCode();
                hashCode = (hashCode * 397) ^ ButtonTemplateID.GetHashCode();
                hashCode = (hashCode * 397) ^ RemoteBusPriorityID.GetHashCode();
                hashCode = (hashCode * 397) ^ (Gateway != null ? Gateway.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Netmask != null ? Netmask.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IP2 != null ? IP2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IP != null ? IP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LCDPassword != null ? LCDPassword.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ID;
                hashCode = (hashCode * 397) ^ (AASManagerIP != null ? AASManagerIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ EmergencyBundle.GetHashCode();
                hashCode = (hashCode * 397) ^ (DhcpLowRange != null ? DhcpLowRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DhcpHighRange != null ? DhcpHighRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DisableDhcpServer.GetHashCode();
                hashCode = (hashCode * 397) ^ TxBundle.GetHashCode();
                hashCode = (hashCode * 397) ^ RemoteTx.GetHashCode();
                hashCode = (hashCode * 397) ^ BridgeDeviceID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBGMSource.GetHashCode();
                hashCode = (hashCode * 397) ^ BGMChannel.GetHashCode();
                hashCode = (hashCode * 397) ^ LifelineID.GetHashCode();
                hashCode = (hashCode * 397) ^ KillLifeline.GetHashCode();
                hashCode = (hashCode * 397) ^ WCFPort.GetHashCode();
                hashCode = (hashCode * 397) ^ UseMulti500R.GetHashCode();
                hashCode = (hashCode * 397) ^ CalibrationTake.GetHashCode();
                hashCode = (hashCode * 397) ^ BusRouterDeviceID.GetHashCode();
                // List<T> keeps the object hash based on identity. This matches the reference
                // comparison of the list in Equals, so equal controllers still get equal hashes.
                hashCode = (hashCode * 397) ^ (BusEntries != null ? BusEntries.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ LocalBusPriorityID.GetHashCode();
                hashCode = (hashCode * 397) ^ ToneSchedulePriorityID.GetHashCode();
                hashCode = (hashCode * 397) ^ (SmtpServer != null ? SmtpServer.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SmtpUserName != null ? SmtpUserName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SmtpPassword != null ? SmtpPassword.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ SmtpPort.GetHashCode();
                hashCode = (hashCode * 397) ^ (FromEmailAddress != null ? FromEmailAddress.GetHashCode() : 0);
                // The enum contributes its underlying integer, just as Type does at the start.
                hashCode = (hashCode * 397) ^ (int)AudioTransport;
                hashCode = (hashCode * 397) ^ AudioBusId.GetHashCode();
                hashCode = (hashCode * 397) ^ (RtpTransmitters != null ? RtpTransmitters.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PushConfig.GetHashCode();
                hashCode = (hashCode * 397) ^ (TtsVoices != null ? TtsVoices.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SoundCardIP != null ? SoundCardIP.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SoundCardIP2 != null ? SoundCardIP2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Broadcast != null ? Broadcast.GetHashCode() : 0);
                // Is1200 is the last field, and in both methods it is the last one compared or
                // mixed in.
                hashCode = (hashCode * 397) ^ Is1200.GetHashCode();
                // The result may be any int, including negative values, because of the
                // wrap-around.
                return hashCode;
            }
        }
    }
}
