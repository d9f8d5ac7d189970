/*
 * Writes user-change and fault-suppression messages to two Windows event logs, and reads back the
 * newest entries of any named log. Each write method registers its event source if it is missing,
 * makes sure it has an EventLog handle, builds the text and writes it. Both write methods report
 * the outcome through GenericResponse instead of throwing. GetLog reads a log newest-first up to a
 * cap, then returns the list oldest-first, filling each entry through two helpers. Dispose
 * releases both writer handles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Text;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;

namespace Evvofen.ObvoRa.SMC.Web.Configurers
{
    public class EventLogger : IUserLogger, ILogRepository, IDisposable
    {
        /// <summary>
        /// Caps what GetLog returns; a log holding 500 events yields only its newest 200.
        /// </summary>
        private const int MaxReturnedEntries = 200;
        private EventLog _faultSuppressionLog;
        /// <summary>
        /// Created when the object is built, while the fault log handle is only created on first
        /// use.
        /// </summary>
        private EventLog _userLog = new EventLog("EVVOFEN User", Environment.MachineName, "Obvora User Changes");

        public GenericResponse SaveUserLogAction(string user, string message)
        {
            try
            {
                // Blank or whitespace-only messages write nothing but still report success.
                if (string.IsNullOrWhiteSpace(message))
                    return GenericResponse.Succeed(null);

                // A missing source is registered under the user log, and the handle is then
                // replaced with a new one.
                if (!EventLog.SourceExists("Obvora User Changes"))
                {
                    EventLog.CreateEventSource("Obvora User Changes", "EVVOFEN User");
                    _userLog = new EventLog("EVVOFEN User", Environment.MachineName, "Obvora User Changes");
                }

                if (_userLog == null)
                {
                    _userLog = new EventLog("EVVOFEN User", Environment.MachineName, "Obvora User Changes");
                }

                var msg = $"User: {user} made the following changes: {Environment.NewLine}{message}";
                // Keeps at most 32765 characters of the text; a 40000-character message is cut to
                // its first 32765.
                _userLog.WriteEntry(msg.Substring(0, Math.Min(32765, msg.Length)), EventLogEntryType.Information);
                return GenericResponse.Succeed(null);
            }
            catch (System.Exception e)
            {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message, null);
            }
        }

        public GenericResponse LogFaultSuppression(bool isSuppressed, int? deviceId, int? faultType, int? faultNumber, string description)
        {
            try
            {
                // The source is registered before the handle exists, and this check repeats on
                // every call.
                if (!EventLog.SourceExists("Obvora Suppression"))
                    EventLog.CreateEventSource("Obvora Suppression", "EVVOFEN Fault Log");

                if (_faultSuppressionLog == null)
                    _faultSuppressionLog = new EventLog("EVVOFEN Fault Log", Environment.MachineName, "Obvora Suppression");

                var sb = new StringBuilder();
                if (isSuppressed)
                    sb.Append($"Fault Suppressed{Environment.NewLine}");
                else
                    sb.Append($"Fault Un-Suppressed{Environment.NewLine}");

                if (!string.IsNullOrWhiteSpace(description))
                    sb.Append($"\tDescription: {description}{Environment.NewLine}");

                // An empty line separates the heading and description from the numeric fields
                // below.
                sb.Append(Environment.NewLine);

                if (deviceId.HasValue)
                    sb.Append($"\tDevice ID: {deviceId}{Environment.NewLine}");

                if (faultType.HasValue)
                    sb.Append($"\tFault Type: {faultType}{Environment.NewLine}");

                if (faultNumber.HasValue)
                    sb.Append($"\tFault Number: {faultNumber}{Environment.NewLine}");

                // With no entry type given, the entry is written as Information.
                _faultSuppressionLog.WriteEntry(sb.ToString());
                return GenericResponse.Succeed(null);
            }
            catch (System.Exception e)
            {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message, null);
            }
        }

        public List<LogEntry> GetLog(string logName)
        {
            try
            {
                // ReverseDirection starts the reader at the newest event, so the capped loop
                // gathers the most recent events.
                var query = new EventLogQuery(logName, PathType.LogName) { ReverseDirection = true };
                using (var reader = new EventLogReader(query))
                {
                    var entries = new List<LogEntry>(MaxReturnedEntries);
                    for (var index = 0; index < MaxReturnedEntries; index++)
                    {
                        using (var entry = reader.ReadEvent())
                        {
                            // A null record means the log ran out before the cap was reached.
                            if (entry == null)
                                break;

                            // A record with no creation time gets DateTime.MinValue.
                            entries.Add(new LogEntry
                            {
                                Time = entry.TimeCreated ?? DateTime.MinValue,
                                Source = entry.ProviderName,
                                EntryType = GetEntryType(entry),
                                Message = GetMessage(entry)
                            });
                        }
                    }

                    // Entries were collected newest-first, so reversing returns them in
                    // chronological order.
                    entries.Reverse();
                    return entries;
                }
            }
            catch (System.Exception e)
            {
                Logger.Exception(e);
            }

            // Any failure is logged and yields null, which callers must tell apart from an empty
            // list.
            return null;
        }

        /// <summary>
        /// Prefers the level's display name. Otherwise it maps the standard levels 1 to 5 to names,
        /// so level 3 gives "Warning". Other values come back as their number, such as "0", and a
        /// missing level gives an empty string.
        /// </summary>
        private static string GetEntryType(EventRecord entry)
        {
            if (!string.IsNullOrWhiteSpace(entry.LevelDisplayName))
                return entry.LevelDisplayName;
            if (!entry.Level.HasValue)
                return string.Empty;

            switch (entry.Level.Value)
            {
                case 1:
                    return "Critical";
                case 2:
                    return "Error";
                case 3:
                    return "Warning";
                case 4:
                    return "Information";
                case 5:
                    return "Verbose";
                default:
                    return entry.Level.Value.ToString();
            }
        }

        /// <summary>
        /// Returns the formatted description. If formatting throws either of these exceptions, it
        /// joins the non-blank property values with newlines, which gives an empty string when
        /// there are none.
        /// </summary>
        private static string GetMessage(EventRecord entry)
        {
            try
            {
                return entry.FormatDescription() ?? string.Empty;
            }
            catch (Exception exception) when (exception is EventLogException || exception is InvalidOperationException)
            {
                var propertyMessage = string.Join(Environment.NewLine, entry.Properties
                    .Select(property => property.Value?.ToString())
                    .Where(value => !string.IsNullOrWhiteSpace(value)));
                return propertyMessage;
            }
        }

        /// <summary>
        /// The user handle may have been nulled elsewhere and the fault handle may never have been
        /// created, so both calls are null-conditional.
        /// </summary>
        public void Dispose()
        {
            _userLog?.Dispose();
            _faultSuppressionLog?.Dispose();
        }
    }
}
