/*
 * Four data-contract types form a monitor-test tree. A MonitorTest for one device holds its
 * scheduled runs, each run holds its point measurements, and MonitorTestZone groups measurements
 * by zone. Every member uses EmitDefaultValue false, so nulls, zeros and false values are dropped
 * from the output and read back as defaults.
 */
using Evvofen.ObvoRa.Types;
using System.Runtime.Serialization;
using System.Collections.Generic;
namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "MonitorTest")]
    public class MonitorTest
    {
        [DataMember(EmitDefaultValue = false)]
        public List<MonitorTestRun> TestRuns { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? DeviceHandle { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string MacAddress { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string IpAddress { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int DeviceID { get; set; }
        /// <summary>
        /// Nothing here keeps this flag in step with ExternalTitanPoints; each is set on its own,
        /// so the flag can be true while the list is null or empty.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? HasExternalMonitorPoints { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<ExternalMonitorPoint> ExternalTitanPoints { get; set; }
    }
    [DataContract(Namespace = "", Name = "MonitorTestMeasurement")]
    public class MonitorTestMeasurement
    {
        #region Data Members
        [DataMember(EmitDefaultValue = false)]
        public string PointName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? SetValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double? TestValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? PointId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsLineDriver { get; set; }
        /// <summary>
        /// ZoneId is a non-nullable int, so zone 0 is left out of the output and can't be told
        /// apart from an unset zone.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ZoneId { get; set; }
        #endregion  Data Members
    }
    [DataContract(Namespace = "", Name = "MonitorTestRun")]
    public class MonitorTestRun
    {
        /// <summary>
        /// A byte limits sequence numbers to 0–255, and sequence 0 is not written because it is the
        /// default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte Sequence { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public uint? Frequency { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? TestLevel { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool ScheduleEnabled { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public System.TimeSpan? StartTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public System.TimeSpan? EndTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string DaysOfWeek { get; set; }
        /// <summary>
        /// The interval is unsigned and non-nullable, so an interval of 0 is left out and reads
        /// back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public uint Interval { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<MonitorTestMeasurement> Measurements { get; set; }
    }
    [DataContract(Namespace = "", Name = "MonitorTestZone")]
    public class MonitorTestZone
    {
        [DataMember(EmitDefaultValue = false)]
        public int ZoneID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<MonitorTestMeasurement> Measurements { get; set; }
        /// <summary>
        /// Both bools here are non-nullable, so false and absent can't be told apart after a round
        /// trip.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsLineDriver { get; set; }
    }
}
