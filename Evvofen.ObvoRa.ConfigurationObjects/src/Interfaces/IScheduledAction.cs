/*
 * Declares a scheduled action. It has a mode and an enabled flag, nullable start and stop times
 * and dates, monthly day and week numbers, and seven weekday flags. The action it runs is held as
 * both a nullable ID and an object, and ScheduleDescription is read-only.
 */
using System;
using System.ComponentModel;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IScheduledAction : IActionOwner, IModelParser<Model.ScheduledAction>
    {
        int ID { get; set; }
        string Description { get; set; }
        ScheduleMode Mode { get; set; }
        bool Enabled { get; set; }
        DateTime? StartTime { get; set; }
        DateTime? StopTime { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? StopDate { get; set; }
        /// <summary>
        /// Interval is a nullable float, unlike the uint interval on monitor test runs, so it can
        /// take fractional values.
        /// </summary>
        float? Interval { get; set; }
        int? MonthlyDayNumber { get; set; }
        int? MonthlyWeek { get; set; }
        bool Sunday { get; set; }
        bool Monday { get; set; }
        bool Tuesday { get; set; }
        bool Wednesday { get; set; }
        bool Thursday { get; set; }
        bool Friday { get; set; }
        bool Saturday { get; set; }
        VACSAction Action { get; set; }
        int? ActionID { get; set; }
        string ScheduleDescription { get; }
    }
}
