using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Evvofen.Discover.Properties;
using Evvofen.Discover.Repositories;
using Evvofen.Discover.ViewModels;
using Xunit;

namespace Evvofen.Discover.Tests
{
    public class UpdateTests : IDisposable
    {
        private readonly string _updateFolder = Path.Combine(Path.GetTempPath(), "discover-updates-" + Guid.NewGuid().ToString("N"));

        public UpdateTests()
        {
            Directory.CreateDirectory(_updateFolder);
            Settings.Default.AutoUpdateLocation = _updateFolder;
        }

        public void Dispose() => Directory.Delete(_updateFolder, true);

        private void WriteReleases(params string[] files)
        {
            var lines = Array.ConvertAll(files, f => new string('a', 40) + " " + f + " 1234");
            File.WriteAllLines(Path.Combine(_updateFolder, "RELEASES"), lines);
        }

        [Fact]
        public async Task A_newer_release_at_the_update_location_is_found()
        {
            WriteReleases("Discover-1.0.0-full.nupkg", "Discover-999.1.0-delta.nupkg", "Discover-999.1.0-full.nupkg");

            using (var manager = new SquirrelUpdateManager())
            {
                var info = await manager.CheckForUpdateAsync();

                Assert.Equal("999.1.0", info.FutureReleaseEntry.Version.ToString());
                Assert.Single(info.ReleasesToApply);
                Assert.True(info.FutureReleaseEntry.Version > info.CurrentlyInstalledVersion.Version);
            }
        }

        [Fact]
        public async Task Updating_fetches_the_newer_package_and_then_allows_a_restart()
        {
            WriteReleases("Discover-999.1.0-full.nupkg");
            File.WriteAllText(Path.Combine(_updateFolder, "Discover-999.1.0-full.nupkg"), "package");
            var packages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "packages", "Discover-999.1.0-full.nupkg");

            using (var manager = new SquirrelUpdateManager())
            {
                var viewModel = new SoftwareUpdateViewModel(manager);
                Assert.False(await viewModel.RestartCommand.CanExecute.FirstAsync());

                await viewModel.UpdateCommand.Execute();

                Assert.Equal(100, viewModel.CurrentProgress);
                Assert.True(await viewModel.RestartCommand.CanExecute.FirstAsync());
                Assert.Equal("package", File.ReadAllText(packages));
            }
        }

        [Fact]
        public async Task Only_older_releases_give_nothing_to_apply()
        {
            WriteReleases("Discover-0.0.1-full.nupkg");

            using (var manager = new SquirrelUpdateManager())
            {
                var info = await manager.CheckForUpdateAsync();

                Assert.Empty(info.ReleasesToApply);
                Assert.Equal(info.CurrentlyInstalledVersion.Version, info.FutureReleaseEntry.Version);
            }
        }
    }
}
