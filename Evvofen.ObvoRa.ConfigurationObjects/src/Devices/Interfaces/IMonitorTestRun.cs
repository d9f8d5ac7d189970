/*
 * Declares the view-model contracts for a monitor test run and the entries under it. A run belongs
 * to an IMonitorTest parent, carries schedule settings and holds a list of sub-entries, each of
 * which points back to its run. Both types expose MergeFrom, which takes another instance of the
 * same interface.
 */
using System;
using System.Collections.Generic;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IMonitorTestRun : IModelParser<Evvofen.ObvoRa.Model.Devices.MonitorTestRun>, IEvvofenViewModelBase
    {
        IMonitorTest Parent { get; }
        bool Show { get; set; }
        byte Sequence { get; set; }
        bool FrequencyAdjustible { get; }
        uint? Frequency { get; set; }
        int? TestLevel { get; set; }
        string Name { get; set; }
        bool CanHaveSchedule { get; }
        bool ShowInterval { get; }
        bool ShowDaysOfWeek { get; }
        bool ShowStartEndTime { get; }
        bool ScheduleEnabled { get; set; }
        /// <summary>
        /// Start and end times appear both as display strings and as nullable TimeSpans, each with
        /// its own setter.
        /// </summary>
        string StartTimeString { get; set; }
        TimeSpan? StartTime { get; set; }
        string EndTimeString { get; set; }
        TimeSpan? EndTime { get; set; }
        uint Interval { get; set; }
        /// <summary>
        /// DaysOfWeek is read-only, beside the seven settable day flags below it.
        /// </summary>
        string DaysOfWeek { get; }
        bool Sunday { get; set; }
        bool Monday { get; set; }
        bool Tuesday { get; set; }
        bool Wednesday { get; set; }
        bool Thursday { get; set; }
        bool Friday { get; set; }
        bool Saturday { get; set; }
        IList<IMonitorTestSubEntry> SubEntries { get; set; }
        void MergeFrom(IMonitorTestRun run);
    }

    public interface IMonitorTestSubEntry : IEvvofenViewModelBase
    {
        bool IsLastSelectedEntry { get; set; }
        int ZoneId { get; }
        IAudioZone Zone { get; }
        string PointName { get; }
        int? PointId { get; set; }
        ITitanMonitorPoint Point { get; set; }
        int SequenceId { get; }
        IMonitorTestRun Run { get; }
        double? SetValue { get; set; }
        double? TestValue { get; set; }
        bool? IsFaulted { get; }
        double MaxDeviation { get; }
        /// <summary>
        /// Deviation and IsFaulted are nullable, so they can hold no value at all, unlike
        /// MaxDeviation.
        /// </summary>
        double? Deviation { get; }
        bool IsLineDriver { get; }
        bool IsEnabled { get; set; }
        void MergeFrom(IMonitorTestSubEntry entry);
    }
}
