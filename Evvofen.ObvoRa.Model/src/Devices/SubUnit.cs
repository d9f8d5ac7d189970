/*
 * Describes a sub-unit by its network settings, its Dante transmitter and receiver lists, and a
 * type string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model.Devices
{
    [System.Runtime.Serialization.DataContract(Namespace = "", Name = "SubUnit")]
    public class SubUnit
    {
            [DataMember(EmitDefaultValue = false)]
            public NetworkInformation Network
            {
                get;set;
            }

    [DataMember(EmitDefaultValue = false)]
    public List<DanteTransmitter> Transmitters
    {
        get;set;
    }

    [DataMember(EmitDefaultValue = false)]
    public List<DanteReceiver> Receivers
    {
        get;set;
    }

    /// <summary>
    /// DataContractSerializer skips constructors and initializers when reading, so a missing
    /// SubUnitType becomes null there; Json.NET runs the constructor and keeps "cobranet".
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string SubUnitType
    {
        get;set;
    } = "cobranet";
    }
}
