using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// The point the monitor output listens to (/test/monitor).
    /// </summary>
    [DataContract]
    public class MonitorPoint
    {
        [DataMember]
        public int PointId { get; set; }
    }
}
