/*
 * Data-contract record of one network interface's name, addresses and dynamic-address flag; the
 * addresses are plain strings that no code here parses or checks.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model.Devices
{
    [System.Runtime.Serialization.DataContract(Namespace = "", Name = "NetworkInformation")]
    public class NetworkInformation
    {
        #region Data Members
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string IpAddress { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string SubnetMask { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Gateway { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string MacAddress { get; set; }
        /// <summary>
        /// False is left out of the output and reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsDynamicIp { get; set; }
        #endregion
    }
}
