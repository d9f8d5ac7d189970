using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// A calibration ("set") of a test over some of its points (/test/calibration/).
    /// </summary>
    [DataContract]
    public class Calibration
    {
        [DataMember]
        public int TestId { get; set; }

        [DataMember]
        public List<int> Points { get; set; }
    }
}
