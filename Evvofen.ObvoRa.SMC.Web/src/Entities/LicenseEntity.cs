/*
 * License description for clients: a provider name, a SystemType licence type, a validity flag and
 * a dictionary of further string properties keyed by name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class LicenseEntity
    {
        [DataMember]
        public string LicenseProvider { get; set; }
        [DataMember]
        public SystemType LicenseType { get; set; }
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public Dictionary<string, string> Properties { get; set; }
    }
}
