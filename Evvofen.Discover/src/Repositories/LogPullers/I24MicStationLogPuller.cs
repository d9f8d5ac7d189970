/*
 * Pulls logs from a mic station over SSH. Files are copied into a per-device temporary folder, the
 * syslog message files and the mic event log are parsed line by line into LogEntry objects, and
 * the folder is then deleted. The blocking download and parse run on a thread-pool task, and any
 * exception from it becomes an error message and an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices;
using evvofen.tools.secureshell;
using Evvofen.ObvoRa.Logging;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.Repositories.LogPullers
{
    public class I24MicStationLogPuller : LogPuller
    {
        private static string Username => "ieduser";
        private static string Password => "<ssh-password>";
        public I24MicStationLogPuller(II24MicStation device) : base(device)
        {
        }

        public override async Task<List<LogEntry>> PullLogsAsync()
        {
            List<LogEntry> entries = new List<LogEntry>();
            try
            {
                // When either credential is blank no connection is attempted and the list comes
                // back empty.
                if (!string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password))
                {
                    entries.AddRange(await Task.Run(PullLogsFromSsh));
                }
            }
            catch (Exception e)
            {
                Messages.SendError($"Error opening scp connection to {LogDevice.IP}: {e.Message}");
            }

            return entries;
        }

        private List<LogEntry> PullLogsFromSsh()
        {
            // The folder is the system temp path plus log_scraper and the device IP, so each
            // device gets its own folder.
            string tempdir = Path.Combine(Path.GetTempPath(), "log_scraper", LogDevice.IP.ToString());
            if (!Directory.Exists(tempdir))
            {
                Directory.CreateDirectory(tempdir);
            }
            var sshDownloader = new Ssh();
            sshDownloader.CurrentFile += (_, e) =>
                Messages.SendStatus($"Downloaded {e} from {LogDevice.IP}");
            string t = null;
            // A failed /var/log download is tolerated when its message mentions "no such" or
            // /var/log/boot; any other text, with null treated as empty, is thrown.
            if (!sshDownloader.DownloadDirectory(LogDevice.IP.ToString(), Username, Password, "/var/log/", tempdir,
                out t))
            {
                t = t ?? "";
                if (t.IndexOf("no such", StringComparison.OrdinalIgnoreCase) < 0
                    && t.IndexOf("/var/log/boot", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    throw new Exception(t);
                }
            }
            string s = null;
            // The mic event log is optional: a failure whose message mentions "no such" is
            // ignored, any other is thrown.
            if (!sshDownloader.DownloadFile(LogDevice.IP.ToString(), Username, Password, "/home/ieduser/MicEvents.log",
                Path.Combine(tempdir, "MicEvents.log"), out s))
            {
                s = s ?? "";
                if (s.IndexOf("no such", StringComparison.OrdinalIgnoreCase) < 0) throw new Exception(s);
            }

            // Only top-level files starting with messages are kept, minus hidden ones and any
            // whose extension contains bin, tgz or gz; for example messages and messages.1 pass
            // while messages.2.gz does not.
            List<string> logs = Array.FindAll(Directory.GetFiles(tempdir, "messages*", SearchOption.TopDirectoryOnly), (file) =>
            {
                bool ret = true;
                string filename =Path.GetFileName(file);
                string ext = Path.GetExtension(filename);
                bool isCompressed = (ext.Contains("bin") || ext.Contains("tgz")) || (ext.Contains("gz"));
                if (filename.StartsWith(".") || isCompressed)
                {
                    ret = false;
                }

                return ret;
            }).ToList();
            // Every MicEvents*.log file is added, but only a name ending exactly in MicEvents.log
            // uses the event serializer; other matches go through the syslog parser.
            logs.AddRange(Directory.GetFiles(tempdir, "MicEvents*.log", SearchOption.TopDirectoryOnly));
            var sysLogSerializer = new SysLogSerializer();
            var eventLogSerializer = new EventLogSerializer();
            List<LogEntry> entries = new List<LogEntry>();
            foreach (var log in logs)
            {
                // Each entry's source is the bare file name it came from.
                var eventSource = new FileInfo(log).Name;
                entries.AddRange(log.EndsWith("MicEvents.log")
                    ? File.ReadAllLines(log).Select(line => eventLogSerializer.ParseLogEntry(eventSource, line))
                    : File.ReadAllLines(log).Select(line => sysLogSerializer.ParseLogEntry(eventSource, line)));
            }

            // Deleted recursively once all files have been read into memory.
            Directory.Delete(tempdir, true);
            return entries.ToList();
        }

    }
}
