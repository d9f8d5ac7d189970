using Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Channel test settings and the channels to test.
    /// </summary>
    [DataContract]
    public class ChannelTestSupervisor
    {
        /// <summary>
        /// Gets or sets the value for PerformTest.
        /// </summary>
        [DataMember]
        public int PerformTest { get; set; }

        /// <summary>
        /// Gets or sets the value for TestChannels.
        /// </summary>
        [DataMember]
        public List<TestChannel> TestChannels { get; set; }
    }
}
