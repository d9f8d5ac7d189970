/*
 * Supplies the licensing library with the settings for the Vacs service itself. It uses the same
 * author key, product number and machine identification as the lifeline variant, but with seeds of
 * 1 and a 30 evaluation length. License copies are kept in four places: two files next to the main
 * license file and two values in one registry key. Every getter rebuilds its value on each read.
 * The file paths come from VacsPath at the moment they are read, so an internal change to VacsPath
 * moves the license file and the two file aliases together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.softwarekey.Client.Licensing;
using com.softwarekey.Client.Utils;
using Microsoft.Win32;
namespace Evvofen.Licensing.Vacs
{
    public class VacsLicenseConfiguration : ILicenseConfiguration
    {
        /// <summary>
        /// Default base folder, shared by LicenseFilePath and the two file aliases.
        /// </summary>
        private string vacsPath = @"c:\evvofen\services\vacs";

        public VacsLicenseConfiguration()
        {
        }

        private string RegistryPath
        {
            get
            {
                return @"Software\EVVOFEN\Licenses\Vacs";
            }
        }

        #region ILicenseConfiguration Members

        /// <summary>
        /// A new key object is built on every read. Aliases calls this getter once per alias, so
        /// all four copies use the same key values.
        /// </summary>
        public AuthorEncryptionKey EncryptionKey
        {
            get
            {
                return new AuthorEncryptionKey(
                      "AUTHOR_ENVELOPE_KEY_PLACEHOLDER",
                      "AUTHOR_ENVELOPE_PLACEHOLDER",
                          true);
            }
        }

        public int RegKey2Seed
        {
            get
            {
                return 1;
            }
        }

        public int TriggerCodeSeed
        {
            get
            {
                return 1;
            }
        }

        public int ThisProductID
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The iterator runs lazily, so VacsPath is read when the sequence is enumerated, not when
        /// this getter is called.
        /// </summary>
        public IEnumerable<LicenseAlias> Aliases
        {
            get
            {
                // File copies are placed beside LicenseFile.lfx, for example
                // c:\evvofen\services\vacs\LicenseAlias1.lfx with the default path.
                yield return new LicenseFileSystemAlias(Path.Combine(VacsPath, "LicenseAlias1.lfx"), EncryptionKey, true); 
                yield return new LicenseFileSystemAlias(Path.Combine(VacsPath, "LicenseAlias2.lfx"), EncryptionKey, true);
                // The registry copies use the 64-bit HKLM view under the key from RegistryPath and
                // are told apart only by value name.
                yield return new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, true, RegistryHive.LocalMachine, RegistryViews.Registry64, "LicenseAlias3");
                yield return new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, true, RegistryHive.LocalMachine, RegistryViews.Registry64, "LicenseAlias4");
            }
        }

        /// <summary>
        /// Explicit implementation, so it is reached only through an ILicenseConfiguration
        /// reference. It is built from the same VacsPath as the file aliases.
        /// </summary>
        string ILicenseConfiguration.LicenseFilePath
        {
            get
            {
                return Path.Combine(VacsPath, "LicenseFile.lfx");
            }
        }

        public int FreshEvaluationDuration
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// On Windows NT five algorithms are used, including BIOS UUID and processor data. Other
        /// platforms get three, with the disk serial listed first. Removable drives are left out of
        /// the disk serial.
        /// </summary>
        public IEnumerable<SystemIdentifierAlgorithm> SystemIdentifierAlgorithms
        {
            get
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    return new List<SystemIdentifierAlgorithm>(new SystemIdentifierAlgorithm[] {
                            new NicIdentifierAlgorithm(),
                            new HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType.ExcludeRemovable),
                            new ComputerNameIdentifierAlgorithm(),
                            new BiosUuidIdentifierAlgorithm(),
                            new ProcessorIdentifierAlgorithm(
                                ProcessorIdentifierAlgorithmTypes.Level1_BrandString,
                                ProcessorIdentifierAlgorithmTypes.Level1_IdString,
                                ProcessorIdentifierAlgorithmTypes.SystemModel)
                        });
                else // UNIX, LINUX, OSX:
                    return new List<SystemIdentifierAlgorithm>(new SystemIdentifierAlgorithm[] {
                             new HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType.ExcludeRemovable),
                             new NicIdentifierAlgorithm(),
                             new ComputerNameIdentifierAlgorithm()});
            }
        }

        /// <summary>
        /// The setter is internal, so a change made inside this assembly shifts the license file
        /// and the file aliases together.
        /// </summary>
        public string VacsPath
        {
            get { return this.vacsPath; }
            internal set { this.vacsPath = value; }
        }
        #endregion
    }
}
