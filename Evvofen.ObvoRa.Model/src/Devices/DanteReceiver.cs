/*
 * Data contract for a numbered, named Dante receiver; a Number of 0 or a null Name is omitted when
 * serialized.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "DanteReceiver")]
    public class DanteReceiver
    {
        [DataMember(EmitDefaultValue = false)]
        public int Number { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
