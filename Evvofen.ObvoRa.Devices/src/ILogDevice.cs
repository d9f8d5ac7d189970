/*
 * Device whose logs can be fetched one at a time by name or all at once, and deleted together.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Logs.Model;

namespace Evvofen.ObvoRa.Devices
{
	public interface ILogDevice : IDevice
	{
		#region Accessors
		Task<Log> GetLogAsync(string logName);

		Task<IEnumerable<Log>> GetAllLogsAsync();

        System.Threading.Tasks.Task DeleteLogsAsync();

        #endregion
    }
}
