using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Fault record in the device model.
    /// </summary>
    [DataContract]
    public class Fault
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
        /// Gets or sets the value for Number.
        /// </summary>
        [DataMember]
        public int Number { get; set; }
    }
}
