using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Events
{
    /// <summary>
    /// A "logicInputs" notification: the inputs that went on and off.
    /// </summary>
    [DataContract]
    public class LogicInputEvent
    {
        [DataMember]
        public LogicInputChanges LogicInputs { get; set; }
    }

    [DataContract]
    public class LogicInputChanges
    {
        [DataMember]
        public List<int> On { get; set; }

        [DataMember]
        public List<int> Off { get; set; }
    }
}
