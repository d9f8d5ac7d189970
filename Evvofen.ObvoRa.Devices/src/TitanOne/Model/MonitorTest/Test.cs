using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// One test of the frame's test manager (/test/tests/{Id}); written from its callers.
    /// </summary>
    [DataContract]
    public class Test
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool Enabled { get; set; }
    }
}
