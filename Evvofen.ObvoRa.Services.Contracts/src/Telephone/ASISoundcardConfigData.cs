/*
 * Holds serializable soundcard settings: an IP string and two lists of Transceiver entries, one
 * for transmitters and one for receivers, which stay null unless set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace="http://contracts.example/")]
    public class ASISoundcardConfigData
    {
        [DataMember]
        public string IP { get; set; }
        [DataMember]
        public List<Transceiver> Transmitters { get; set; }
        [DataMember]
        public List<Transceiver> Receivers { get; set; }
    }
}
