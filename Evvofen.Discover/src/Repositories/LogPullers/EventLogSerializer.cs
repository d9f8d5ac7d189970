using Evvofen.Discover.Models;
using System;
using System.Linq;

namespace Evvofen.Discover.Repositories.LogPullers
{
    /// <summary>
    /// Parses event logs from an Iednet device into something we can use.
    /// </summary>
    class EventLogSerializer
    {
        /// <summary>
        /// Parses a log entry from a line of text.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public LogEntry ParseLogEntry(string source, string line)
        {
            var entry = new LogEntry()
            {
                Source = source
            };
            try
            {
                
                // The expected form is "DAY MON DD HH:MM:SS:mmm YYYY <field> message...". Items 0
                // to 4 are rebuilt into "DAY, DD MON HH:MM:SS:mmm YYYY" for DateTime.Parse. Item 5
                // is skipped, and the message starts at item 6.
                var items = line.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                // SAT OCT 03 20:24:37:926 2020
                var timestamp = items[0] + ", " + items[2] + " " + items[1] + " " + items[3].Replace(",", string.Empty) + " " + items[4];
                // Parsing uses the current culture. A line with fewer than five items, or a date
                // it rejects, falls to the catch block.
                entry.EntryTime = DateTime.Parse(timestamp);
                entry.Message = string.Join(" ", items.Skip(6));
            }
            catch
            {
                // On any failure the whole raw line becomes the message, and EntryTime keeps its
                // default value. A null line reaches this point too and gives a null message.
                entry.Message = line;
            }
            return entry;



        }
    }
}
