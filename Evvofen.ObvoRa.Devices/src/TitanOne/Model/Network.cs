using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Network settings of the frame.
    /// </summary>
    [DataContract]
    public class Network
    {
        /// <summary>
        /// Gets or sets the value for AddressType.
        /// </summary>
        [DataMember]
        public string AddressType { get; set; }

        /// <summary>
        /// Gets or sets the value for DanteMac.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public string DanteMac { get; set; }

        /// <summary>
        /// Gets or sets the value for CobranetMac.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public string CobranetMac { get; set; }

        /// <summary>
        /// Gets or sets the value for Gateway.
        /// </summary>
        [DataMember]
        public string Gateway { get; set; }

        /// <summary>
        /// Gets or sets the value for Ip.
        /// </summary>
        [DataMember]
        public string Ip { get; set; }

        /// <summary>
        /// Gets or sets the value for Mac.
        /// </summary>
        [DataMember]
        public string Mac { get; set; }

        /// <summary>
        /// Gets or sets the value for Statistics.
        /// </summary>
        [DataMember]
        public NetworkStatistics Statistics { get; set; }

        /// <summary>
        /// Gets or sets the value for Subnet.
        /// </summary>
        [DataMember]
        public string Subnet { get; set; }
    }
}
