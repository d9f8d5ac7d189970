using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ObvoraUpdateManager;
using ObvoraUpdateManager.ConfigFiles;
using ObvoRaUpdater;
using Xunit;

namespace ObvoRaUpdater.Tests
{
    /// <summary>
    /// The Updater's jobs, run as ObvoRaUpdaterService runs them: with the default paths
    /// (c:/evvofen/...), which Mono (MONO_IOMAP=all) maps below the current folder, a temporary one here.
    /// </summary>
    public class UpdaterJobsTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
        private readonly string previousDirectory = Directory.GetCurrentDirectory();

        public UpdaterJobsTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previousDirectory);
            try { Directory.Delete(root, true); } catch (IOException) { }
        }

        private string Evvofen(string relative) => Path.Combine(root, "c:", "evvofen", relative);

        private static string ConfigFile(params (string name, string value)[] settings) =>
            new XElement("configuration",
                new XElement("applicationSettings", new XElement("App.Properties.Settings",
                    settings.Select(s => new XElement("setting", new XAttribute("name", s.name), new XAttribute("serializeAs", "String"),
                        new XElement("value", s.value)))))).ToString();

        private static string Setting(string configPath, string name) =>
            XElement.Load(configPath).Descendants("setting").Single(e => e.Attribute("name").Value == name).Element("value").Value;

        /// <summary>Builds a package of folder app/ (new.dll, app.exe.config) with ObvoraUpdateManager's BuildPackage.</summary>
        private string BuildPackage(string extension)
        {
            var baseDirectory = Path.Combine(root, "build") + "/";
            Directory.CreateDirectory(baseDirectory + "app");
            File.WriteAllText(baseDirectory + "app/new.dll", "new");
            File.WriteAllText(baseDirectory + "app/app.exe.config", ConfigFile(("Kept", "delivered"), ("Forced", "delivered")));

            var package = new UpdatePackageDescription(baseDirectory, "TestApp", "2.1.0");
            package.ChangeList.Add("Fixes the test");
            var folder = new UpdatePackageFolder { FolderPath = "app/" };
            folder.UpdateEntries.Add(new UpdatePackageEntry { WebApp = "TestSite", DefaultPath = "c:/evvofen/site/", BackupFolder = true, IncludeConfig = true });
            folder.UpdateEntries.Add(new UpdatePackageEntry { DefaultPath = "c:/evvofen/tools/", BackupFolder = true });
            folder.ConfigUpdates.Add(new ConfigUpdateEntry("Forced", "delivered") { Overwrite = true });
            package.IncludedFolders.Add(folder);

            var output = Path.Combine(root, "package" + extension);
            ObvoraUpdater.BuildPackage(package, output);
            return output;
        }

        private static bool WaitFor(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            while (DateTime.UtcNow < end)
            {
                if (condition())
                    return true;
                Thread.Sleep(200);
            }
            return false;
        }

        private ObvoRaUpdaterService StartService()
        {
            Directory.SetCurrentDirectory(root);
            var service = new ObvoRaUpdaterService();
            service.StartDebug();
            return service;
        }

        [Fact]
        public void GczPackageIsUnpackedAndInstalled()
        {
            var package = BuildPackage(".gcz");
            Directory.CreateDirectory(Evvofen("site"));
            File.WriteAllText(Evvofen("site/old.dll"), "old");
            File.WriteAllText(Evvofen("site/app.exe.config"), ConfigFile(("Kept", "local"), ("Forced", "local"), ("LocalOnly", "local")));
            Directory.CreateDirectory(Evvofen("tools"));
            File.WriteAllText(Evvofen("tools/old.dll"), "old");

            var service = StartService();
            try
            {
                File.Move(package, Evvofen("update/package.gcz"));
                Assert.True(WaitFor(() => File.Exists(Evvofen("changeLog.txt"))), "no changeLog.txt entry");
                // A manifest without a version takes it from its file name.
                File.WriteAllText(Path.Combine(root, "manifest"), "<updates name=\"Bare\" />");
                File.Move(Path.Combine(root, "manifest"), Evvofen("update/bare_v1_2_3.evvofen"));
                Assert.True(WaitFor(() => File.ReadAllText(Evvofen("changeLog.txt")).Contains("(Bare v")), "no changeLog.txt entry of the manifest");
            }
            finally
            {
                service.Stop();
            }

            Assert.Equal("new", File.ReadAllText(Evvofen("site/new.dll")));
            Assert.Equal("new", File.ReadAllText(Evvofen("tools/new.dll")));
            Assert.False(File.Exists(Evvofen("site/old.dll")));
            var backups = Directory.GetDirectories(Evvofen("")).Where(d => Path.GetFileName(d).StartsWith("site_update")).ToList();
            Assert.Single(backups);
            Assert.Equal("old", File.ReadAllText(Path.Combine(backups[0], "old.dll")));
            Assert.Single(Directory.GetDirectories(Evvofen("")), d => Path.GetFileName(d).StartsWith("tools_update"));

            var config = Evvofen("site/app.exe.config");
            Assert.Equal("local", Setting(config, "Kept"));
            Assert.Equal("delivered", Setting(config, "Forced"));
            Assert.Equal("local", Setting(config, "LocalOnly"));

            Assert.Contains("Installed Package (TestApp v2.1.0)", File.ReadAllText(Evvofen("changeLog.txt")));
            Assert.Contains("Installed Package (Bare v1.2.3)", File.ReadAllText(Evvofen("changeLog.txt")));
            Assert.Contains("Fixes the test", File.ReadAllText(Evvofen("changeLog.txt")));
            Assert.Empty(Directory.GetFileSystemEntries(Evvofen("update")));
        }

        [Fact]
        public void GcePackageIsDeletedWithoutValidLicence()
        {
            var package = BuildPackage(".gce");

            var service = StartService();
            try
            {
                File.Move(package, Evvofen("update/package.gce"));
                Assert.True(WaitFor(() => !File.Exists(Evvofen("update/package.gce"))), "the .gce package was not taken");
                Thread.Sleep(3000);
            }
            finally
            {
                service.Stop();
            }

            Assert.Empty(Directory.GetFileSystemEntries(Evvofen("update")));
            Assert.False(Directory.Exists(Evvofen("site")));
            Assert.False(File.Exists(Evvofen("changeLog.txt")));
        }

        [Fact]
        public void UpdateEndsWhenAFolderCannotBeRead()
        {
            Directory.CreateDirectory(Evvofen("site/locked"));
            Directory.CreateDirectory(Evvofen("update/app"));
            File.WriteAllText(Evvofen("update/app/new.dll"), "new");
            File.WriteAllText(Evvofen("update/locked.evvofen"), "<updates name=\"Locked\"><folders><folder source=\"app/\"><install_entries>" +
                "<entry webapp=\"Site\" defaultpath=\"c:/evvofen/site/\" /></install_entries></folder></folders></updates>");
            // The Updater (README's start) runs as nobody, who, unlike root, cannot read a folder of mode 000.
            Process.Start("chown", $"-R nobody \"{root}\"").WaitForExit();
            Process.Start("chmod", $"000 \"{Evvofen("site/locked")}\"").WaitForExit();
            var updater = Process.Start(new ProcessStartInfo("setpriv", "--reuid=65534 --regid=65534 --clear-groups mono \"" +
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObvoRaUpdater.exe") + "\" -console")
                { WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true });
            updater.BeginOutputReadLine();
            try
            {
                Assert.True(WaitFor(() => !File.Exists(Evvofen("update/locked.evvofen"))), "the update never ended");
            }
            finally
            {
                updater.Kill();
            }
        }
    }
}
