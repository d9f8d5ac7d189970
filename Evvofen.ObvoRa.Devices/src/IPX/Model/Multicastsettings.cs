/*
 * Data contracts for multicast paging. Multicastsettings has a master enable and a list of Group
 * entries, each pairing an address and port with a priority, a codec number, a name, and beep and
 * relay flags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{


    [DataContract]
    public class Group
    {
        [DataMember]
        public int? Priority { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public int? Port { get; set; }

        [DataMember]
        public int? Codec { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool? Beep { get; set; }

        [DataMember]
        public bool? Relay { get; set; }
    }

    [DataContract]
    public class Multicastsettings
    {
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public List<Group> Groups { get; set; }
    }


}
