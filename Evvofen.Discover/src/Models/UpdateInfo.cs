/*
 * Holds the releases to apply plus the future and installed releases, each carrying a NuGet
 * semantic version.
 */
using System.Collections.Generic;

namespace Evvofen.Discover.Models
{
    public class UpdateInfo
    {
        public List<ReleaseEntry> ReleasesToApply { get; set; }

        public ReleaseEntry FutureReleaseEntry { get; set; }

        public ReleaseEntry CurrentlyInstalledVersion { get; set; }
    }

    public class ReleaseEntry
    {
        public NuGet.SemanticVersion Version { get; set; }
    }
}
