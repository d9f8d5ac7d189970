using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// State of one amplifier slot in the frame.
    /// </summary>
    [DataContract]
    public class AmplifierData
    {
        /// <summary>
        /// Flags; a status may combine bits, e.g. Fault | OverTemp = 5.
        /// </summary>
        [Flags]
        public enum AmplifierStatus
        {
            Fault = 1,
            Enabled = 2,
            OverTemp = 4,
            Undetected = 8,
            WarnTemp = 16,
            Powered = 32,
            GroundFaultA = 64,
            GroundFaultB = 128,
            TypeMismatch = 256
        }

        /// <summary>
        /// Values follow declaration order from 0, so Unreadable is 0; reordering changes the wire
        /// values.
        /// </summary>
        public enum AmplifierType
        {
            Unreadable,
            Unidentified,
            Missing,
            Fault,
            A6412600W,
            A6200L,
            A6412300W,
            A6412150W,
            A6472300W,
            A6472600W
        }

        /// <summary>
        /// Gets or sets the value for BackupEnabled.
        /// </summary>
        [DataMember]
        public int? BackupEnabled { get; set; }

        /// <summary>
        /// Gets or sets the value for BackupForce.
        /// </summary>
        [DataMember]
        public int? BackupForce { get; set; }

        /// <summary>
        /// Gets or sets the value for Enabled.
        /// </summary>
        [DataMember]
        public int? Enabled { get; set; }

        /// <summary>
        /// Gets or sets the value for Id.
        /// </summary>
        [DataMember]
        [Key]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value for IsBackup.
        /// </summary>
        [DataMember]
        public int? IsBackup { get; set; }

        /// <summary>
        /// Gets or sets the value for IsGroundFaultA.
        /// </summary>
        [DataMember]
        public int? IsGroundFaultA { get; set; }

        /// <summary>
        /// Gets or sets the value for IsGroundFaultB.
        /// </summary>
        [DataMember]
        public int? IsGroundFaultB { get; set; }

        /// <summary>
        /// Gets or sets the value for Powered.
        /// </summary>
        [DataMember]
        public int? Powered { get; set; }

        /// <summary>
        /// Gets or sets the value for ReservedType.
        /// </summary>
        [DataMember]
        public AmplifierType? ReservedType { get; set; }

        /// <summary>
        /// Gets or sets the value for Status.
        /// </summary>
        [DataMember]
        public AmplifierStatus? Status { get; set; }

        /// <summary>
        /// Gets or sets the value for Temperature.
        /// </summary>
        [DataMember]
        public int? Temperature { get; set; }

        /// <summary>
        /// Gets or sets the value for Type.
        /// </summary>
        [DataMember]
        public AmplifierType? Type { get; set; }
    }
}
