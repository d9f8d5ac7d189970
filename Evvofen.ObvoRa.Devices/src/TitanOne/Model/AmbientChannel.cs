using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Settings and readings of one ambient compensation channel; nullable members are left unset
    /// when absent.
    /// </summary>
    [DataContract]
    public class AmbientChannel
    {
        /// <summary>
        /// Gets or sets the value for AnalysisMode.
        /// </summary>
        [DataMember]
        public int? AnalysisMode { get; set; }

        /// <summary>
        /// Gets or sets the value for AttackTime.
        /// </summary>
        [DataMember]
        public int? AttackTime { get; set; }

        /// <summary>
        /// Gets or sets the value for AttackWindow.
        /// </summary>
        [DataMember]
        public int? AttackWindow { get; set; }

        /// <summary>
        /// Gets or sets the value for CalculatedGain.
        /// </summary>
        [DataMember]
        public double? CalculatedGain { get; set; }

        /// <summary>
        /// Gets or sets the value for CalibrationConstant.
        /// </summary>
        [DataMember]
        public double? CalibrationConstant { get; set; }

        /// <summary>
        /// Gets or sets the value for CombinedRemoteReading.
        /// </summary>
        [DataMember]
        public int? CombinedRemoteReading { get; set; }

        /// <summary>
        /// Gets or sets the value for CompensationSpeed.
        /// </summary>
        [DataMember]
        public AmbientCompensationSpeed? CompensationSpeed { get; set; }

        /// <summary>
        /// Gets or sets the value for FilteredGain.
        /// </summary>
        [DataMember]
        public double? FilteredGain { get; set; }

        /// <summary>
        /// Gets or sets the value for Id.
        /// </summary>
        [DataMember]
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value for MaxGain.
        /// </summary>
        [DataMember]
        public double? MaxGain { get; set; }

        /// <summary>
        /// Gets or sets the value for ReleaseLimit.
        /// </summary>
        [DataMember]
        public double? ReleaseLimit { get; set; }

        /// <summary>
        /// Gets or sets the value for ReleaseTime.
        /// </summary>
        [DataMember]
        public int? ReleaseTime { get; set; }

        /// <summary>
        /// Gets or sets the value for RemoteThreshold.
        /// </summary>
        [DataMember]
        public int? RemoteThreshold { get; set; }

        /// <summary>
        /// Gets or sets the value for ScalingConstant.
        /// </summary>
        [DataMember]
        public double? ScalingConstant { get; set; }

        /// <summary>
        /// Gets or sets the value for Sensor1Config.
        /// </summary>
        [DataMember]
        public string Sensor1Config { get; set; }

        /// <summary>
        /// Gets or sets the value for Sensor2Config.
        /// </summary>
        [DataMember]
        public string Sensor2Config { get; set; }
    }
}
