/*
 * Names one Dante module and the names of its transmitters and receivers;
 * DiscoveredDevice.FromDevice fills it from subunits of type "dante".
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class DanteModule
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public List<string> Transmitters { get; set; }
        [DataMember]
        public List<string> Receivers { get; set; }
    }
}
