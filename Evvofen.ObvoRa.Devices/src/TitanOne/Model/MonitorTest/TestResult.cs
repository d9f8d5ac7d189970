using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest
{
    /// <summary>
    /// Results of one test (/test/results/{testId}); no caller reads its fields.
    /// </summary>
    [DataContract]
    public class TestResult
    {
    }
}
