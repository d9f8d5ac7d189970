/*
 * Holds the serializable configuration for one SIP extension: account credentials, primary and
 * backup proxy and local ports, media ports, DTMF and transport choices, codec payload order, and
 * links to templates and actions by id. Every property can be set publicly without validation.
 * TelephoneConfigData.ChangeIPAddress rewrites LocalIP and ProxyHost in place when they equal the
 * old controller address.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class SIPExtension
    {
        [DataMember]
        public ulong Extension { get; set; }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string AuthId { get; set; }
        /// <summary>
        /// Compared as an exact string by TelephoneConfigData.ChangeIPAddress, so the same host
        /// written in another form is not updated there.
        /// </summary>
        [DataMember]
        public string ProxyHost { get; set; }
        [DataMember]
        public int ProxyPort { get; set; }
        /// <summary>
        /// Unlike ProxyHost and LocalIP, the backup host is left alone when the controller IP
        /// changes.
        /// </summary>
        [DataMember]
        public string BackupProxyHost { get; set; }
        [DataMember]
        public int BackupProxyPort { get; set; }
        [DataMember]
        public int BackupLocalPort { get; set; }
        [DataMember]
        public int BackupLocalMediaPort { get; set; }
        /// <summary>
        /// Also matched by exact string in ChangeIPAddress and replaced with the new controller IP.
        /// </summary>
        [DataMember]
        public string LocalIP { get; set; }
        [DataMember]
        public int LocalPort { get; set; }
        [DataMember]
        public int LocalMediaPort { get; set; }
        [DataMember]
        public string DTMFType { get; set; }
        [DataMember]
        public string SIPTransport { get; set; }
        [DataMember]
        public List<string> PayloadOrder { get; set; }
        [DataMember]
        public bool Locked { get; set; }

        #region Action Support
        /// <summary>
        /// These ids are nullable, so an unset template or action is told apart from id 0, unlike
        /// the plain int ports above that default to 0.
        /// </summary>
        [DataMember]
        public int? TemplateId { get; set; }
        [DataMember]
        public int? ActionId { get; set; }
        [DataMember]
        public bool AllowOutgoingCalls { get; set; }
        [DataMember]
        public int? DialoutActionId { get; set; }
        [DataMember]
        public int? DialoutLiveActionId { get; set; }
        [DataMember]
        public int? DialoutDelayedActionId { get; set; }
        #endregion

        #region Media Server Config
        [DataMember]
        public string StunServerHost { get; set; }
        /// <summary>
        /// StunServerPort and OutboundProxyPort are nullable, so an unset port differs from port 0.
        /// </summary>
        [DataMember]
        public int? StunServerPort { get; set; }
        [DataMember]
        public string OutboundProxyHost { get; set; }
        [DataMember]
        public int? OutboundProxyPort { get; set; }
        [DataMember]
        public string UserDomain { get; set; }
        [DataMember]
        public int RegistrationSeconds { get; set; }
        #endregion
    }
}
