using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Statistics of the network section; no caller reads its fields.
    /// </summary>
    [DataContract]
    public class NetworkStatistics
    {
    }
}
