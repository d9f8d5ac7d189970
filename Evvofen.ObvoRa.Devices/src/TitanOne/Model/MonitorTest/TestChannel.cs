using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// One channel listed by the channel test supervisor; no caller reads its fields.
    /// </summary>
    [DataContract]
    public class TestChannel
    {
    }
}
