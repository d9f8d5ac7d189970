// Stands in for Squirrel.Windows' UpdateManager. Installing an update is the host's work (the
// installer that placed the app); this plain stand-in reads the RELEASES list at the update
// location (a folder or an http(s) URL), compares its versions with the program's (the assembly
// that created the UpdateManager) and downloads the newer full package into the app's
// "packages" folder for the host to apply.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NuGet;

namespace Squirrel
{
    public class UpdateManager : IDisposable
    {
        private readonly string _updateUrlOrPath;
        private readonly Assembly _application;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UpdateManager(string urlOrPath)
        {
            _updateUrlOrPath = urlOrPath;
            _application = Assembly.GetCallingAssembly();
        }

        /// <summary>The version of the program that uses this manager.</summary>
        public SemanticVersion CurrentlyInstalledVersion()
        {
            return new SemanticVersion(_application.GetName().Version);
        }

        public Task<UpdateInfo> CheckForUpdate()
        {
            return Task.Run(() =>
            {
                var current = new ReleaseEntry(null, null, 0, CurrentlyInstalledVersion());
                var releases = ReleaseEntry.ParseReleaseFile(ReadText("RELEASES"))
                                           .Where(r => !r.IsDelta)
                                           .OrderBy(r => r.Version)
                                           .ToList();
                var newer = releases.Where(r => r.Version > current.Version).ToList();

                return new UpdateInfo
                {
                    CurrentlyInstalledVersion = current,
                    FutureReleaseEntry = releases.LastOrDefault() is { } last && last.Version > current.Version ? last : current,
                    ReleasesToApply = newer,
                };
            });
        }

        /// <summary>
        /// Fetches the newest package when one is newer than the running program; returns its entry,
        /// or null when there is nothing to apply.
        /// </summary>
        public async Task<ReleaseEntry> UpdateApp(Action<int> progress = null)
        {
            progress?.Invoke(0);
            var info = await CheckForUpdate().ConfigureAwait(false);
            if (!info.ReleasesToApply.Any())
            {
                progress?.Invoke(100);
                return null;
            }

            var target = info.FutureReleaseEntry;
            var packages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "packages");
            Directory.CreateDirectory(packages);
            progress?.Invoke(10);
            await Task.Run(() => File.WriteAllBytes(Path.Combine(packages, target.Filename), ReadBytes(target.Filename))).ConfigureAwait(false);
            progress?.Invoke(100);
            return target;
        }

        /// <summary>Starts the program again and ends this process.</summary>
        public static void RestartApp(string exeToStart = null, string arguments = null)
        {
            var exe = exeToStart ?? Process.GetCurrentProcess().MainModule.FileName;
            Process.Start(exe, arguments ?? string.Empty);
            Environment.Exit(0);
        }

        private string ReadText(string name)
        {
            return System.Text.Encoding.UTF8.GetString(ReadBytes(name));
        }

        private byte[] ReadBytes(string name)
        {
            if (Uri.TryCreate(_updateUrlOrPath, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                using (var client = new WebClient())
                {
                    return client.DownloadData(_updateUrlOrPath.TrimEnd('/') + "/" + name);
                }
            }

            return File.ReadAllBytes(Path.Combine(_updateUrlOrPath, name));
        }

        public void Dispose()
        {
        }
    }

    public class UpdateInfo
    {
        public ReleaseEntry CurrentlyInstalledVersion { get; set; }

        public ReleaseEntry FutureReleaseEntry { get; set; }

        public List<ReleaseEntry> ReleasesToApply { get; set; } = new List<ReleaseEntry>();
    }

    public class ReleaseEntry
    {
        // A RELEASES line: "<sha1> <file name> <size>", the file name "<app>-<version>-full|delta.nupkg".
        private static readonly Regex LinePattern = new Regex(@"^\s*([0-9a-fA-F]{40})\s+(\S+)\s+(\d+)\s*$");
        private static readonly Regex FilePattern = new Regex(@"-(\d+(?:\.\d+)+(?:-[0-9A-Za-z.-]+?)?)-(full|delta)\.nupkg$", RegexOptions.IgnoreCase);

        public ReleaseEntry(string sha1, string filename, long filesize, SemanticVersion version, bool isDelta = false)
        {
            SHA1 = sha1;
            Filename = filename;
            Filesize = filesize;
            Version = version;
            IsDelta = isDelta;
        }

        public string SHA1 { get; }

        public string Filename { get; }

        public long Filesize { get; }

        public SemanticVersion Version { get; }

        public bool IsDelta { get; }

        public static IEnumerable<ReleaseEntry> ParseReleaseFile(string text)
        {
            foreach (var line in (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var entry = LinePattern.Match(line);
                if (!entry.Success)
                {
                    throw new FormatException("Invalid release entry: " + line);
                }

                var file = FilePattern.Match(entry.Groups[2].Value);
                if (!file.Success)
                {
                    throw new FormatException("Invalid release file name: " + entry.Groups[2].Value);
                }

                yield return new ReleaseEntry(entry.Groups[1].Value, entry.Groups[2].Value, long.Parse(entry.Groups[3].Value),
                    SemanticVersion.Parse(file.Groups[1].Value), file.Groups[2].Value.Equals("delta", StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
