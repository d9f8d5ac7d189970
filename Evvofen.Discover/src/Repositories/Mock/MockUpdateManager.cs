using System;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.Discover.Models;
using NuGet;

namespace Evvofen.Discover.Repositories.Mock
{
    /// <summary>
    /// Mock class for application updates.
    /// We don't have any mock requirements right now.
    /// </summary>
    public class MockUpdateManager : IAppUpdateManager
    {
        /// <summary>
        /// Checks for app updates remotely.
        /// </summary>
        /// <returns></returns>
        public async Task<UpdateInfo> CheckForUpdateAsync()
        {
            UpdateInfo info = new UpdateInfo();
            info.CurrentlyInstalledVersion = new ReleaseEntry() { Version = new SemanticVersion("1.2.3.4") };
            info.ReleasesToApply = (new ReleaseEntry[] { new ReleaseEntry() {Version=new SemanticVersion("1.2.3.5") } }).ToList();
            info.FutureReleaseEntry = new ReleaseEntry() { Version = new SemanticVersion("1.2.3.5") };
            return await Task.FromResult(info);
        }

        /// <summary>
        /// Updates the app (Releases the new version and restarts us).
        /// </summary>
        /// <param name="progressCallback"></param>
        /// <returns></returns>
        public Task<ReleaseEntry> UpdateAppAsync(Action<int> progressCallback)
        {
            // Reports progress 1 to 100 with 10 ms between steps, so one pass takes at least one
            // second. The callback runs on a thread-pool thread and not on the caller's thread.
            return Task.Run(async () =>
            {
                for(int i=1; i<=100; i++)
                {
                    progressCallback(i);
                    await Task.Delay(10);
                }

                return new ReleaseEntry() { Version = new SemanticVersion("1.2.3.5") };
            });
        }

        /// <summary>
        /// Restarts the app.
        /// </summary>
        public void RestartApp()
        {
            // No restart happens. An error message is shown instead.
            Infrastructure.Messages.SendError("FAKE RESTART", null);
        }
    }
}
