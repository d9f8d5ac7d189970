/*
 * Holds a package folder's path plus its update entries and config updates, the get-only lists
 * being filled in place.
 */
using ObvoraUpdateManager.ConfigFiles;
using System.Collections.Generic;

namespace ObvoraUpdateManager
{
    public class UpdatePackageFolder
    {
        public string FolderPath { get; set; }
        public List<UpdatePackageEntry> UpdateEntries { get; } = new List<UpdatePackageEntry>();
        public List<ConfigUpdateEntry> ConfigUpdates { get; } = new List<ConfigUpdateEntry>();
    }
}
