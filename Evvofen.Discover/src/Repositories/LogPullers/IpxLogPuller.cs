/*
 * Gets IPX logs through the device's GetAllLogsAsync and flattens them into LogEntry objects, with
 * each log's name used as the entry source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.Repositories.LogPullers
{
    public class IpxLogPuller : LogPuller
    {
        public IpxLogPuller(IPX device) : base(device)
        {
        }

        private async Task<List<LogEntry>> PullLogsFromWebSocketsAsync()
        {
            var serializer = new SysLogSerializer();
            try
            {
                var logs = await LogDevice.GetAllLogsAsync();
                // A null result or any exception yields null rather than an empty list, so callers
                // must handle null; an exception is also reported as an error message.
                if (logs != null)
                {
                    // Entries come out in log order, then line order within each log, each parsed
                    // by the syslog serializer.
                    return logs.SelectMany(log => log.Entries,
                            (log, entry) => serializer.ParseLogEntry(log.Name, entry))
                        .ToList();
                }
            }
            catch (Exception e)
            {
                Messages.SendError($"Error getting logs from {LogDevice.IP}: {e.Message}");
            }

            return null;
        }


        public override async Task<List<LogEntry>> PullLogsAsync()
        {
            return await PullLogsFromWebSocketsAsync();
        }
    }
}
