/*
 * Plain data-contract record for one external monitor point: an Id, an optional zone, a type
 * string and a description, with default values left out when serialized.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "ExternalMonitorPoint")]
    public class ExternalMonitorPoint
    {
        #region Data Members

        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? ZoneId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PointType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        #endregion
    }
}
