/*
 * Checks for an app update, installs it with integer progress callbacks, and restarts the app.
 */
using System.Threading.Tasks;
using Evvofen.Discover.Models;

namespace Evvofen.Discover.Repositories
{
	public interface IAppUpdateManager
	{
		Task<UpdateInfo> CheckForUpdateAsync();
		Task<ReleaseEntry?> UpdateAppAsync(global::System.Action<int> progressCallback);
		void RestartApp();
	}
}
