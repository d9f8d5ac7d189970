/*
 * Pairs a product name with its version, both as plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class VersionInfo
    {
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string Version { get; set; }
    }
}
