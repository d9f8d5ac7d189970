using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Ambient compensation state: shared timing settings plus the per-channel and per-sensor
    /// lists.
    /// </summary>
    [DataContract]
    public class AmbientSupervisor
    {
        /// <summary>
        /// Gets or sets the value for Channels.
        /// </summary>
        [DataMember]
        public List<AmbientChannel> Channels { get; set; }

        /// <summary>
        /// Gets or sets the value for CompTimeFast.
        /// </summary>
        [DataMember]
        public int? CompTimeFast { get; set; }

        /// <summary>
        /// Gets or sets the value for CompTimeMedium.
        /// </summary>
        [DataMember]
        public int? CompTimeMedium { get; set; }

        /// <summary>
        /// Gets or sets the value for RunAnalysis.
        /// </summary>
        [DataMember]
        public int? RunAnalysis { get; set; }

        /// <summary>
        /// Gets or sets the value for Sensors.
        /// </summary>
        [DataMember]
        public List<AmbientSensor> Sensors { get; set; }
    }
}
