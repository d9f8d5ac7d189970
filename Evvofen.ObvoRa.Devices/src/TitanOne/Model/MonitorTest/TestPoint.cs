using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// A measuring point of the frame (/test/points/); written from its callers.
    /// </summary>
    [DataContract]
    public class TestPoint
    {
        public enum CollectorTypes
        {
            Internal,
            External,
        }

        public enum MeasurementTypes
        {
            AmplifierInput,
            AmplifierVoltage,
            SpeakerCurrent,
            Other,
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public CollectorTypes Collector { get; set; }

        [DataMember]
        public int CollectorChannel { get; set; }

        [DataMember]
        public MeasurementTypes MeasurementType { get; set; }
    }
}
