/*
 * Data-contract record for one logic input: an ID, a description, an optional supervision flag and
 * an optional latch time.
 */
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using System.Runtime.Serialization;
namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "LogicInput")]
    public class LogicInput
    {
        #region Data Members
        /// <summary>
        /// With EmitDefaultValue false, an ID of 0 is left out of the output and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool? IsSupervised { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? LatchSeconds { get; set; }


        #endregion
    }
}
