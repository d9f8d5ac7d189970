/*
 * Wraps the Squirrel UpdateManager behind the application's update interface, converting
 * Squirrel's release and update info objects into the application's own models.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Reactive.Linq;
using Squirrel;
using IReleaseEntry = Evvofen.Discover.Models.ReleaseEntry;
using IUpdateInfo = Evvofen.Discover.Models.UpdateInfo;

namespace Evvofen.Discover.Repositories
{
    public sealed class SquirrelUpdateManager
        : IAppUpdateManager,
          IDisposable
    {
        /// <summary>
        /// One UpdateManager per instance, pointed at the update location from the application
        /// settings and released by Dispose.
        /// </summary>
        private UpdateManager Updater { get; }
          = new UpdateManager(Properties.Settings.Default.AutoUpdateLocation);

        public async Task<IUpdateInfo> CheckForUpdateAsync()
        {
            return CreateFromSquirrel(await Updater.CheckForUpdate());
        }

        public async Task<IReleaseEntry> UpdateAppAsync(Action<int> progressCallback)
        {
            return CreateFromSquirrel(await Updater.UpdateApp(progressCallback));
        }

        public void RestartApp()
        {
            // Static call on UpdateManager, independent of the Updater instance.
            UpdateManager.RestartApp();
        }

        private static IReleaseEntry CreateFromSquirrel(ReleaseEntry releaseEntry)
        {
            return new IReleaseEntry
            {
                Version = releaseEntry?.Version,
            };
        }

        /// <summary>
        /// Null input gives an object whose release entries hold null versions rather than a null
        /// result; only ReleasesToApply becomes null, when the source or its list is null.
        /// </summary>
        private static IUpdateInfo CreateFromSquirrel(UpdateInfo updateInfo)
        {
            return new IUpdateInfo
            {
                FutureReleaseEntry = CreateFromSquirrel(updateInfo?.FutureReleaseEntry),
                ReleasesToApply = updateInfo?.ReleasesToApply?.Select(CreateFromSquirrel).ToList(),
                CurrentlyInstalledVersion = CreateFromSquirrel(updateInfo?.CurrentlyInstalledVersion),
            };
        }

        public void Dispose()
        {
            Updater?.Dispose();
        }
    }
}
