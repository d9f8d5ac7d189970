/*
 * Parses one syslog-style text line into a LogEntry, falling back to the raw line as the message
 * when the line does not fit the expected layout.
 */
using System;
using System.Linq;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.Repositories.LogPullers
{
    public class SysLogSerializer
    {
        public LogEntry ParseLogEntry(string source, string line)
        {
            LogEntry entry = new LogEntry {Source = source};
            try
            {
                // Fields are split on spaces with empties dropped: month, day, time, device name,
                // severity, subsource, then the message words.
                var snippets = line.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);
                // The line carries no year, so the current year is assumed; in January a December
                // line would land in the future and is moved back one year.
                var logDate = DateTime.Parse($"{snippets[0]} {snippets[1]} {DateTime.Now.Year} {snippets[2]}");
                //patch for log that doesn't have a year
                if (logDate > DateTime.Now)
                    logDate = logDate.AddYears(-1);
                entry.EntryTime = logDate;
                entry.DeviceName = snippets[3];
                entry.Severity = snippets[4];
                // Colons in the subsource become spaces, and a non-blank result is appended to the
                // source as "source - subsource".
                var subsource = snippets[5]?.Replace(":", " ")?.Trim();
                if (!string.IsNullOrWhiteSpace(subsource))
                    entry.Source = $"{entry.Source} - {subsource}";
                entry.Message = string.Join(" ", snippets.Skip(6));
                // Text before the first colon of the message is dropped and later colons are kept,
                // so "a: b: c" becomes " b: c".
                snippets = entry.Message.Split(':');
                if (snippets.Length > 1)
                {
                    entry.Message = string.Join(":", snippets.Skip(1));
                }
            }
            catch
            {
                // Any failure, such as fewer than six fields or an unparsable date, puts the whole
                // line in Message; fields set before the failure keep their values.
                entry.Message = line;
            }

            return entry;
        }
    }
}
