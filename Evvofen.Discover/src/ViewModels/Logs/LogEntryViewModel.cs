using System;

namespace Evvofen.Discover.ViewModels.Logs
{
    /// <summary>
    /// LogEntryViewModel shouldn't know about other logs or UI focus
    /// </summary>
    public class LogEntryViewModel
    {
        public DateTime? EntryTime { get; set; }

        public LogSeverity Severity { get; set; }

        public string Source { get; set; }

        public string Message { get; set; }

        public string DeviceName { get; set; }

        /// <summary>
        /// Original severity text, kept so the display level can be rederived and the entry written
        /// back unchanged.
        /// </summary>
        public string RawSeverity { get; set; }

    }
}
