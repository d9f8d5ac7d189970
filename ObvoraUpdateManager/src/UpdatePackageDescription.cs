/*
 * Plain data classes describe an update package: its base directory, name, version, change notes,
 * and included files and folders, plus per-entry service and app settings. The collections are
 * created once in the constructors and exposed get-only, so callers fill them in place.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Evvofen.Licensing.Msg;

namespace ObvoraUpdateManager
{
    public class UpdatePackageDescription
    {
        public string BaseDirectory { get;  set; }
        public string Version { get;  set; }
        public string Name { get;  set; }
        /// <summary>
        /// Starts empty and cannot be replaced, so change notes are added to this list; the file
        /// and folder lists below work the same way.
        /// </summary>
        public List<String> ChangeList { get; }
        public List<UpdatePackageFile> IncludedFiles { get; }
        public List<UpdatePackageFolder> IncludedFolders { get; }

        public UpdatePackageDescription(string baseDirectory, string name, string version)
        {
            BaseDirectory = baseDirectory;
            Version = version;
            Name = name;
            ChangeList = new List<string>();
            IncludedFiles = new List<UpdatePackageFile>();
            IncludedFolders = new List<UpdatePackageFolder>();
        }
    }

    public class UpdatePackageEntry
    {
        public UpdatePackageEntry()
        {
            // Only this list is created here; ServiceDependencies stays null until a caller
            // assigns one.
            SystemTypeFilter = new List<string>();
        }

        public string ServiceName { get; set; }
        public string DefaultPath { get; set; }
        public string ServiceExe { get; set; }
        public string WebApp { get; set; }
        public bool BackupFolder { get; set; }
        public bool IsDotNetService { get; set; }
        public bool IncludeConfig { get; set; }
        public string Executable { get; set; }
        public List<string> SystemTypeFilter { get; }
        public List<string> ServiceDependencies { get; set; }
    }

    public class UpdatePackageFile
    {
        public UpdatePackageFile(bool include, string name)
        {
            Include = include;
            Name = name;
        }

        public bool Include { get; set; }
        /// <summary>
        /// Set only by the constructor, so a file's name is fixed while its Include flag can change
        /// later.
        /// </summary>
        public string Name { get; }
    }
}
