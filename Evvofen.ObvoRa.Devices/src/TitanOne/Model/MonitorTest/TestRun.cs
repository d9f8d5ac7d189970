using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// A run of a test over some of its points (/test/run/).
    /// </summary>
    [DataContract]
    public class TestRun
    {
        [DataMember]
        public int TestId { get; set; }

        [DataMember]
        public List<int> Points { get; set; }
    }
}
