/*
 * Base for device log pullers: it keeps the ILogDevice given at construction, leaves pulling to
 * subclasses, and by default deletes logs by delegating straight to the device.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.Repositories.LogPullers
{
    public abstract class LogPuller : IDeviceLogPuller
    {
        protected LogPuller(ILogDevice logDevice)
        {
            LogDevice = logDevice;
        }

        public ILogDevice LogDevice { get; }

        public abstract Task<List<LogEntry>> PullLogsAsync();

        public virtual Task DeleteLogsAsync()
        {
            return LogDevice.DeleteLogsAsync();
        }
    }
}
