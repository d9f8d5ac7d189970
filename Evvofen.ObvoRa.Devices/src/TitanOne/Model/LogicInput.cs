using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// State and description of one logic input.
    /// </summary>
    [DataContract]
    public class LogicInput
    {
        /// <summary>
        /// Gets or sets the value for Description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value for Id.
        /// </summary>
        [DataMember]
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value for SensorValue.
        /// </summary>
        [DataMember]
        public int? SensorValue { get; set; }

        /// <summary>
        /// Gets or sets the value for State.
        /// </summary>
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the value for Type.
        /// </summary>
        [DataMember]
        public string Type { get; set; }
    }
}
