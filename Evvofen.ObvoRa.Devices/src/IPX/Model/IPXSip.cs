/*
 * Data contracts for SIP call-manager settings. Sipcallmanagersettings carries volumes, ports,
 * proxy, night-ring and relay options, plus a list of Server entries that each give a registrar
 * address and the credentials used to authenticate with it. All members are nullable, so unset
 * fields stay null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class Server
    {
        [DataMember]
        public bool? RegistrarEnable { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string RegistrarId { get; set; }

        [DataMember]
        public string UserID { get; set; }

        [DataMember]
        public string AuthID { get; set; }

        [DataMember]
        public string AuthPassword { get; set; }

        [DataMember]
        public string DigestRealm { get; set; }
    }

    [DataContract]
    public class Sipcallmanagersettings
    {
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public int? Priority { get; set; }

        [DataMember]
        public int? SpeakerVolume { get; set; }

        [DataMember]
        public int? MicVolume { get; set; }

        [DataMember]
        public bool? DisplayCallerInfo { get; set; }

        [DataMember]
        public bool? BeepOnCall { get; set; }

        [DataMember]
        public bool? RegisterWithSIPServer { get; set; }

        [DataMember]
        public bool? UseCiscoSRST { get; set; }

        /// <summary>
        /// The list may be null or empty, and nothing here limits how many servers it holds or sets
        /// their order.
        /// </summary>
        [DataMember]
        public List<Server> Servers { get; set; }

        /// <summary>
        /// The ports are int? values without a range check, so the 0 to 65535 bound of TCP and UDP
        /// ports is not enforced here.
        /// </summary>
        [DataMember]
        public int? RemoteSIPPort { get; set; }

        [DataMember]
        public int? LocalSIPPort { get; set; }

        [DataMember]
        public string OutboundProxyAddress { get; set; }

        [DataMember]
        public int? OutboundProxyPort { get; set; }

        [DataMember]
        public bool? DisableRportDiscovery { get; set; }

        [DataMember]
        public bool? UnregisterOnBoot { get; set; }

        [DataMember]
        public bool? NightRingEnable { get; set; }

        [DataMember]
        public bool? NightRingEngageRelay { get; set; }

        [DataMember]
        public bool? ActivateRelay { get; set; }

        /// <summary>
        /// LogLevel is a bare number, and its meaning is not defined in this class.
        /// </summary>
        [DataMember]
        public int? LogLevel { get; set; }
    }
}
