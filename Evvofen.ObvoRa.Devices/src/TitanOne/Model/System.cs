using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// The frame's system section; Versions maps a part ("application"...) to its version text.
    /// </summary>
    [DataContract]
    public class System
    {
        [DataMember]
        public Dictionary<string, string> Versions { get; set; }
    }
}
