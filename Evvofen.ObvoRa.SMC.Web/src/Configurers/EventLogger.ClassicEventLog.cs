/*
 * Writes user-change and fault-suppression messages to two named Windows event logs, and reads
 * back the newest entries of any log by name. Each write method first makes sure its event source
 * exists, creating it if needed, then formats one message and writes it through a cached EventLog
 * instance that Dispose releases. Every public method catches all exceptions, logs them through
 * Logger, and reports failure in its return value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;

namespace Evvofen.ObvoRa.SMC.Web.Configurers {
    public class EventLogger : IUserLogger, ILogRepository, IDisposable {
        #region << Dispose Support >>

        // Keep them around in case any weird events require us to create entries temporally.
        private EventLog _userLog = new EventLog("EVVOFEN User", Environment.MachineName, "Obvora User Changes");
        /// <summary>
        /// Created lazily on the first LogFaultSuppression call, so it stays null until then and
        /// Dispose must allow for that.
        /// </summary>
        private EventLog _faultSuppressionLog;

        #endregion

        #region << IUserLogger Implementation >>

        public GenericResponse SaveUserLogAction(string user, string message) {
            try {
                // A null, empty or whitespace-only message counts as nothing to record and reports
                // success without touching the log.
                if (string.IsNullOrWhiteSpace(message)) { return GenericResponse.Succeed(); }

                // Source creation requires elevated rights.
                if (!EventLog.SourceExists("Obvora User Changes")) {
                    EventLog.CreateEventSource("Obvora User Changes", "EVVOFEN User");
                    _userLog =
                        new EventLog("EVVOFEN User", Environment.MachineName, "Obvora User Changes");
                }

                // not sure when/why this could ever occur but let's protect against it.
				if (_userLog==null) {
					_userLog = new EventLog("EVVOFEN User", Environment.MachineName, "Obvora User Changes");
				}

                // max 32766
                string finalString = "User: " + user + " made the following changes: " + Environment.NewLine + message;
                // The combined text is cut to at most 32765 characters; a 40000-character result
                // keeps only its first 32765 characters, so the tail of the message is lost.
                _userLog.WriteEntry(finalString.Substring(0, Math.Min(32765, finalString.Length)),
                    EventLogEntryType.Information);
                return GenericResponse.Succeed();
            } catch (Exception e) {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message);
            }
        }

        public GenericResponse LogFaultSuppression(bool isSuppressed, int? deviceId, int? faultType, int? faultNumber, string description) {
            try {
                // Source creation requires elevated rights.
                if (!EventLog.SourceExists("Obvora Suppression")) {
                    EventLog.CreateEventSource("Obvora Suppression", "EVVOFEN Fault Log");
                }

                if (_faultSuppressionLog == null) {
                    _faultSuppressionLog = new EventLog("EVVOFEN Fault Log", Environment.MachineName, "Obvora Suppression");
                }

                // The message is a header line, an optional description line, a blank line, then
                // one tab-indented line per supplied id; with isSuppressed true, deviceId 5 and
                // every other argument null, the text is the header, a blank line and a Device ID:
                // 5 line.
                var sb = new StringBuilder();
                if (isSuppressed) {
                    sb.Append("Fault Suppressed" + Environment.NewLine);
                } else {
                    sb.Append("Fault Un-Suppressed" + Environment.NewLine);
                }

                if (!string.IsNullOrWhiteSpace(description)) {
                    sb.Append("\tDescription: " + description + Environment.NewLine);
                }

                sb.Append(Environment.NewLine);
                if (deviceId.HasValue) sb.Append("\tDevice ID: " + deviceId + Environment.NewLine);
                if (faultType.HasValue) sb.Append("\tFault Type: " + faultType + Environment.NewLine);
                if (faultNumber.HasValue) sb.Append("\tFault Number: " + faultNumber + Environment.NewLine);

                // Written without an entry type, so it goes in as Information, like the user log
                // entries.
                _faultSuppressionLog.WriteEntry(sb.ToString());
                return GenericResponse.Succeed();
            } catch (Exception e) {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message);
            }
        }

        #endregion

        //max 200
        private const int MaxReturnedEntries = 200;

        #region << ILogRepository Implementation >>

        public List<LogEntry> GetLog(string logName) {
            try {
                // We Reconnect to the log everytime because the underlying EventLogSource doesn't refresh itself even with EnableRaisingEvents set.
                using (var log = new EventLog(logName)) {
                    var entryCollection = log.Entries;
                    // Only the last MaxReturnedEntries rows by index are kept: with 350 entries
                    // startRow is 150 and rows 150 to 349 are copied, while with 50 entries
                    // startRow is 0 and all 50 are copied.
                    var startRow = Math.Max(0, entryCollection.Count - MaxReturnedEntries);
                    var entries = new List<LogEntry>(entryCollection.Count - startRow);

                    for (var rowIndex = startRow; rowIndex < entryCollection.Count; rowIndex++) {
                        var entry = entryCollection[rowIndex];
                        entries.Add(new LogEntry {
                            Time = entry.TimeGenerated,
                            Source = entry.Source,
                            EntryType = entry.EntryType.ToString(),
                            Message = entry.Message
                        });
                    }

                    return entries;
                }
            } catch (Exception e) {
                Logger.Exception(e);
            }

            // Any failure yields null rather than an empty list, so callers must check for null.
            return null;
        }

        #endregion

        /// <summary>
        /// Releases both cached logs; the null-conditional calls cover a fault log that was never
        /// opened.
        /// </summary>
        public void Dispose() {
            _userLog?.Dispose();
            _faultSuppressionLog?.Dispose();
        }
    }
}
