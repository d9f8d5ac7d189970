using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Reading of one ambient noise sensor.
    /// </summary>
    [DataContract]
    public class AmbientSensor
    {
        /// <summary>
        /// Gets or sets the value for AverageADC.
        /// </summary>
        [DataMember]
        public int? AverageADC { get; set; }

        /// <summary>
        /// Gets or sets the value for AverageDB.
        /// </summary>
        [DataMember]
        public double? AverageDB { get; set; }

        /// <summary>
        /// Gets or sets the value for Id.
        /// </summary>
        [DataMember]
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value for SensorPresent.
        /// </summary>
        [DataMember]
        public int? SensorPresent { get; set; }
    }
}
