using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// The frame's test section (/test); no caller reads its fields.
    /// </summary>
    [DataContract]
    public class TestManager
    {
    }
}
