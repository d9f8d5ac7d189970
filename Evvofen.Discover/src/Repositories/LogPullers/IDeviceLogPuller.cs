/*
 * Fetches a device's log entries and deletes the logs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.Repositories.LogPullers
{
	public interface IDeviceLogPuller
	{
		Task<List<LogEntry>> PullLogsAsync();
		Task DeleteLogsAsync();
	}
}
