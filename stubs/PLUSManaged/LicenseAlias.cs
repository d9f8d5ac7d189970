// Stand-in for SoftwareKey's licensing SDK: licence aliases (backup copies of a licence in files or
// in the registry). The stand-in reads and deletes them but, signing nothing, writes none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.softwarekey.Client.Utils;
using Microsoft.Win32;

namespace com.softwarekey.Client.Licensing
{
    public enum RegistryViews
    {
        Default,
        Registry64
    }

    public abstract class LicenseAlias
    {
        protected LicenseAlias(AuthorEncryptionKey key, bool writeAccess)
        {
            WriteAccess = writeAccess;
        }

        public bool WriteAccess { get; }
        public DateTime LastUpdated { get; protected set; } = DateTime.MinValue;
        public string Contents { get; protected set; }

        /// <summary>Reads the alias; false when there is none.</summary>
        public abstract bool Read();

        /// <summary>Removes the alias; true when it is gone.</summary>
        public abstract bool Delete();

        public static LicenseAlias GetMostCurrentAlias(List<LicenseAlias> aliases)
        {
            return aliases.OrderByDescending(a => a.LastUpdated).FirstOrDefault();
        }
    }

    public class LicenseFileSystemAlias : LicenseAlias
    {
        public LicenseFileSystemAlias(string path, AuthorEncryptionKey key, bool writeAccess) : base(key, writeAccess)
        {
            Path = path;
        }

        public string Path { get; }

        public override bool Read()
        {
            if (!File.Exists(Path))
                return false;
            Contents = File.ReadAllText(Path);
            LastUpdated = File.GetLastWriteTimeUtc(Path);
            return true;
        }

        public override bool Delete()
        {
            if (File.Exists(Path))
                File.Delete(Path);
            return true;
        }
    }

    public class LicenseWindowsRegistryAlias : LicenseAlias
    {
        public LicenseWindowsRegistryAlias(string path, AuthorEncryptionKey key, bool writeAccess, RegistryHive registryHive,
            RegistryViews registryViews, string name) : base(key, writeAccess)
        {
            Path = path;
            Hive = registryHive;
            View = registryViews == RegistryViews.Registry64 ? RegistryView.Registry64 : RegistryView.Default;
            Name = name;
        }

        public string Path { get; }
        public RegistryHive Hive { get; }
        public RegistryView View { get; }
        public string Name { get; }

        public override bool Read()
        {
            using (var key = RegistryKey.OpenBaseKey(Hive, View).OpenSubKey(Path))
            {
                Contents = key?.GetValue(Name) as string;
            }
            return Contents != null;
        }

        public override bool Delete()
        {
            using (var key = RegistryKey.OpenBaseKey(Hive, View).OpenSubKey(Path, WriteAccess))
            {
                key?.DeleteValue(Name, false);
            }
            return true;
        }
    }
}
