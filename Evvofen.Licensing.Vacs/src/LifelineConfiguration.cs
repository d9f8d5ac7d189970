/*
 * Supplies the licensing library with the settings for the lifeline variant of the Vacs service:
 * the author key, the seeds, the product number, the evaluation length, where the license file and
 * its registry copies live, and which hardware traits identify the machine. Each member is a
 * getter that builds its value again on every read. The only state is vacsPath, which
 * LicenseFilePath reads, so changing VacsPath moves the license file. The alias copies sit in the
 * 64-bit HKLM view under the key named by RegistryPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.softwarekey.Client.Licensing;
using com.softwarekey.Client.Utils;
using Evvofen.Licensing;
using Microsoft.Win32;

namespace Evvofen.Licensing.Vacs
{
    public class LifelineConfiguration : ILicenseConfiguration
    {
        /// <summary>
        /// Default base folder. LicenseFilePath reads it through VacsPath on each call.
        /// </summary>
        private string vacsPath = @"c:\evvofen\services\vacs";

        public LifelineConfiguration()
        {
        }

        private string RegistryPath
        {
            get
            {
                return @"Software\EVVOFEN\Licenses\VacsLifeline";
            }
        }

        #region ILicenseConfiguration Members

        /// <summary>
        /// A new key object is built on every read. Aliases calls this getter for each alias, so
        /// every stored copy is given the same key values.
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

        /// <summary>
        /// The seed is 3 here, while VacsLicenseConfiguration uses 1 for both seeds.
        /// </summary>
        public int RegKey2Seed
        {
            get
            {
                return 3;
            }
        }

        public int TriggerCodeSeed
        {
            get
            {
                return 3;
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
        /// An iterator, so both aliases are built lazily each time the sequence is enumerated. They
        /// share one HKLM key in the 64-bit view and differ only by value name.
        /// </summary>
        public IEnumerable<LicenseAlias> Aliases
        {
            get
            {
                yield return new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, true, RegistryHive.LocalMachine, RegistryViews.Registry64, "LicenseAlias1");
                yield return new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, true, RegistryHive.LocalMachine, RegistryViews.Registry64, "LicenseAlias2");
            }
        }

        /// <summary>
        /// Explicit implementation, so it is reached only through an ILicenseConfiguration
        /// reference. With the default path it returns c:\evvofen\services\vacs\LicenseFile.lfx.
        /// </summary>
        string ILicenseConfiguration.LicenseFilePath
        {
            get
            {
                return Path.Combine(VacsPath, "LicenseFile.lfx");
            }
        }

        /// <summary>
        /// Returns 60, twice the 30 used by VacsLicenseConfiguration.
        /// </summary>
        public int FreshEvaluationDuration
        {
            get
            {
                return 60;
            }
        }

        /// <summary>
        /// On Windows NT five algorithms are used, adding BIOS UUID and processor data. Any other
        /// platform gets three, with the disk serial listed before the NIC. Removable drives are
        /// left out of the disk serial, and a new list is built on each read.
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
        /// The setter is internal, so only this assembly can move the base folder. A change also
        /// shifts the path returned by LicenseFilePath.
        /// </summary>
        public string VacsPath
        {
            get { return this.vacsPath; }
            internal set { this.vacsPath = value; }
        }
        #endregion
    }
}
