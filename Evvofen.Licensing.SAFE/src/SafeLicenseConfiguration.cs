/*
 * Supplies the fixed settings a license object is built from: encryption key, seeds, product
 * number, evaluation length, where the license file and its alias copies live, and which hardware
 * identifiers tie a license to a machine. File locations hang off SafePath, which is computed once
 * per instance and creates its folder on first read, so reading Aliases or the license path can
 * create that directory. Windows NT platforms get five identifier algorithms, others three.
 */
using System.Collections.Generic;
using com.softwarekey.Client.Licensing;
using Evvofen.Licensing;
using Microsoft.Win32;
using com.softwarekey.Client.Utils;
using System;
using System.IO;

namespace Evvofen.Licensing.SAFE
{
    public class SafeLicenseConfiguration : ILicenseConfiguration
    {
        private string evvofenPath;
        private string RegistryPath => @"Software\EVVOFEN\Licenses\Safe";

        public AuthorEncryptionKey EncryptionKey => new AuthorEncryptionKey("YOUR_AUTHOR_ENCRYPTION_KEY", "YOUR_AUTHOR_ENVELOPE", true);

        public int RegKey2Seed => 5;

        public int TriggerCodeSeed => 5;

        public int ThisProductID => 5;

        /// <summary>
        /// Four alias locations: two files beside the license file and two values under one key in
        /// the local machine registry hive. Because this is an iterator, each enumeration builds
        /// new alias objects.
        /// </summary>
        public IEnumerable<LicenseAlias> Aliases
        {
            get
            {
                yield return new LicenseFileSystemAlias(Path.Combine(SafePath, "LicenseAlias1.lfx"), EncryptionKey, true);
                yield return new LicenseFileSystemAlias(Path.Combine(SafePath, "LicenseAlias2.lfx"), EncryptionKey, true);
                yield return new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, true, RegistryHive.LocalMachine, RegistryViews.Default, "LicenseAlias3");
                yield return new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, true, RegistryHive.LocalMachine, RegistryViews.Default, "LicenseAlias4");
            }
        }

        /// <summary>
        /// Explicitly implemented, so callers reach it only through the interface, as SafeLicensor
        /// does with a cast.
        /// </summary>
        string ILicenseConfiguration.LicenseFilePath => Path.Combine(SafePath, "LicenseFile.lfx");
        public int FreshEvaluationDuration => 30;

        /// <summary>
        /// The list is rebuilt on every read; on Win32NT it adds BIOS UUID and processor
        /// identifiers and puts the network card first, otherwise the system-volume serial comes
        /// first.
        /// </summary>
        public IEnumerable<SystemIdentifierAlgorithm> SystemIdentifierAlgorithms =>
            Environment.OSVersion.Platform == PlatformID.Win32NT
                ? new List<SystemIdentifierAlgorithm>
                {
                    new NicIdentifierAlgorithm(),
                    new HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType.SystemVolume),
                    new ComputerNameIdentifierAlgorithm(),
                    new BiosUuidIdentifierAlgorithm(),
                    new ProcessorIdentifierAlgorithm(ProcessorIdentifierAlgorithmTypes.ProcessorId,
                        ProcessorIdentifierAlgorithmTypes.ProcessorModelInfo,
                        ProcessorIdentifierAlgorithmTypes.ProcessorFeatureInfo)
                }
                : new List<SystemIdentifierAlgorithm>
                {
                    new HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType.SystemVolume),
                    new NicIdentifierAlgorithm(),
                    new ComputerNameIdentifierAlgorithm()
                };
        /// <summary>
        /// Caches the folder under the roaming application-data directory; after the first read the
        /// null check skips the existence test, so the directory is not recreated if removed later.
        /// </summary>
        public string SafePath
        {
            get
            {
                if (evvofenPath == null)
                {
                    evvofenPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "PelneTor", "SAFE");
                    if (!Directory.Exists(evvofenPath)) Directory.CreateDirectory(evvofenPath);
                }

                return evvofenPath;
            }
        }
    }
}
