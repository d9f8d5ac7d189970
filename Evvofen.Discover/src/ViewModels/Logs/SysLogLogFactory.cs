/*
 * Converts syslog log records and log devices between their model types and view models. It maps
 * the free-text syslog severity onto LogSeverity and keeps the original string in RawSeverity, so
 * converting back to LogEntry restores that string unchanged.
 */
using System;
using System.Linq;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.ViewModels.Logs
{
    public static class SysLogLogFactory
    {
        /// <summary>
        /// Tests the lowercased text for substrings in a fixed order, and the first hit wins.
        /// "Critical error" gives Critical because crit is tested before err, and "Warning" gives
        /// Warning. Null, blank and unmatched text such as "info" or "debug" all give Verbose.
        /// </summary>
        public static LogSeverity SeverityFromSysLogSeverity(string syslogSeverity)
        {
            string lSev = syslogSeverity?.ToLower();

            if (String.IsNullOrWhiteSpace(lSev))
                return LogSeverity.Verbose;

            if (lSev.Contains("warn"))
                return LogSeverity.Warning;

            if (lSev.Contains("crit") || lSev.Contains("emerg") || lSev.Contains("alert"))
                return LogSeverity.Critical;

            if (lSev.Contains("err"))
                return LogSeverity.Error;

            if (lSev.Contains("notice"))
                return LogSeverity.Info;

            return LogSeverity.Verbose;
        }

        public static LogEntryViewModel FromModel(LogEntry entry)
        {
            return new LogEntryViewModel
            {
                Message = entry.Message,
                EntryTime = entry.EntryTime,
                DeviceName = entry.DeviceName,
                RawSeverity = entry.Severity,
                Severity = SeverityFromSysLogSeverity(entry.Severity),
                Source = entry.Source
            };
        }

        /// <summary>
        /// Wraps a bare text line: only Message is set, so EntryTime stays null and Severity keeps
        /// its unset value.
        /// </summary>
        public static LogEntryViewModel FromModel(string model)
        {
            return new LogEntryViewModel
            {
                Message = model
            };
        }


        /// <summary>
        /// Writes RawSeverity back rather than the mapped Severity, so the enum value computed by
        /// SeverityFromSysLogSeverity is dropped on the way out.
        /// </summary>
        public static LogEntry ToModel(LogEntryViewModel entry)
        {
            return new LogEntry
            {
                Message = entry.Message,
                EntryTime = entry.EntryTime,
                DeviceName = entry.DeviceName,
                Severity = entry.RawSeverity,
                Source = entry.Source
            };
        }

        public static LogDevice ToModel(LogDeviceViewModel logDevice)
        {
            return new LogDevice()
            {
                DeviceType = logDevice.DeviceType,
                Ip = logDevice.IpAddress,
                MacAddress = logDevice.MacAddress,
                LogEntries = logDevice.LogEntries.Select(ToModel).ToList()
            };
        }
    }
}
