using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Amplifier list with the frame's warning and over-temperature limits.
    /// </summary>
    [DataContract]
    public class AmplifierSupervisor
    {
        /// <summary>
        /// Gets or sets the value for AmpData.
        /// </summary>
        [DataMember]
        public List<AmplifierData> AmpData { get; set; }

        /// <summary>
        /// Gets or sets the value for OverTemp.
        /// </summary>
        [DataMember]
        public int? OverTemp { get; set; }

        /// <summary>
        /// Gets or sets the value for WarnTemp.
        /// </summary>
        [DataMember]
        public int? WarnTemp { get; set; }
    }
}
