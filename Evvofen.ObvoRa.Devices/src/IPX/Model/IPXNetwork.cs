/*
 * Data contracts for a device's network configuration and for several feature settings: packet
 * capture, provisioning, relay triggering by tone code, remote logging, RTP port, SA announce and
 * service registration status. Each class is a flat bag of properties with no behaviour, and
 * serviceregistration only wraps a list of ServiceRegistrations records. Nearly all members are
 * nullable, so an unset value can be told apart from zero or false.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class Networkinfo
    {

        /// <summary>
        /// In Networkinfo every member but IPv6Enabled sets EmitDefaultValue to false. Because most
        /// members are nullable, their default is null, so only unset members are dropped while 0
        /// and false are still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Hostname { get; set; }

        /// <summary>
        /// The mode is free text with no allowed values checked here, and the address, mask and
        /// gateway strings are not parsed either.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string IPAddressingMode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv4Address { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv4SubnetMask { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv4DefaultGateway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv4DNSServer1 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv4DNSServer2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv6Address { get; set; }

        /// <summary>
        /// The prefix length and the VLAN numbers are bare int? values, and this class does no
        /// range check on them.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? IPv6PrefixLength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv6DNSServer1 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IPv6DNSServer2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DHCPTimeout { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? VLANId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? VLANPriority { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? VLANTagged { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? FallbackStaticIPEnable { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? FallbackStaticIPTimeoutInSeconds { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FallbackStaticIPAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FallbackStaticIPNetmask { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IPv4Enabled { get; set; }

        /// <summary>
        /// This is the only member here without EmitDefaultValue = false, so the DataContract
        /// serializer writes a null out instead of omitting it.
        /// </summary>
        [DataMember]
        public bool? IPv6Enabled { get; set; }
    }

    [DataContract]
    public class Packetcapture
    {
        /// <summary>
        /// From here on, members use plain DataMember, so the DataContract serializer emits nulls.
        /// If an object goes through ModelHelpers.Serialize instead, its NullValueHandling.Ignore
        /// setting drops them.
        /// </summary>
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public int? Duration { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }

    [DataContract]
    public class Provisioning
    {
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public bool? UseTFTP { get; set; }

        [DataMember]
        public int? Autoupdate { get; set; }

        [DataMember]
        public string AutoprovisionTime { get; set; }

        [DataMember]
        public string Filename { get; set; }
    }

    [DataContract]
    public class Relaysettings
    {
        [DataMember]
        public bool? ActivateRelayDTMFCode { get; set; }

        [DataMember]
        public int? RelayDTMFCode { get; set; }

        [DataMember]
        public int? DTMFActivationDuration { get; set; }

        [DataMember]
        public bool? PlayToneDuringDTMFActivation { get; set; }

        [DataMember]
        public bool? ActivateRelayDuringNightRing { get; set; }

        [DataMember]
        public bool? ActivateRelayWhileCallActive { get; set; }
    }

    [DataContract]
    public class Remotelogging
    {
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public string ServerAddress { get; set; }

        [DataMember]
        public int? ServerPort { get; set; }

        [DataMember]
        public bool? Supported { get; set; }
    }

    [DataContract]
    public class Rtpsettings
    {
        [DataMember]
        public int? Port { get; set; }
    }

    [DataContract]
    public class Saannounce
    {
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public int? Priority { get; set; }

        [DataMember]
        public string NotifierAddress { get; set; }

        [DataMember]
        public bool? EnablePriorityStrobing { get; set; }

        [DataMember]
        public int? BlueFlasherPriority { get; set; }

        [DataMember]
        public int? GreenFlasherPriority { get; set; }

        [DataMember]
        public int? RedFlasherPriority { get; set; }

        [DataMember]
        public int? VolumeOffset { get; set; }

        [DataMember]
        public int? RelayPriorityThreshold { get; set; }

        /// <summary>
        /// The element type is object, so whatever JSON the list holds is kept without a fixed
        /// shape.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<object> LCDColorByPriority { get; set; }
    }

    [DataContract]
    public class serviceregistration
    {
        /// <summary>
        /// This wraps the list of ServiceRegistrations entries. The list itself may be null, so
        /// callers that iterate it need a null check.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<ServiceRegistrations> ServiceRegistrations { get; set; }
    }

    [DataContract]
    public class ServiceRegistrations
    {
        [DataMember]
        public string Service { get; set; }

        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// The dates and times of first and last registration stay as separate strings, and no
        /// format is parsed or checked here.
        /// </summary>
        [DataMember]
        public string FirstRegistrationDate { get; set; }

        [DataMember]
        public string FirstRegistrationTime { get; set; }

        [DataMember]
        public string LastRegistrationDate { get; set; }

        [DataMember]
        public string LastRegistrationTime { get; set; }

        /// <summary>
        /// Status is free text, with no enumerated values in this class.
        /// </summary>
        [DataMember]
        public string Status { get; set; }
    }
}
