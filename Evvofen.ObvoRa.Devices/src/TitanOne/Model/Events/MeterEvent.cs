using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Events
{
    /// <summary>
    /// A "levels" notification; handed to the subscriber as it came.
    /// </summary>
    [DataContract]
    public class MeterEvent
    {
    }
}
