/*
 * Supplies the fixed settings that an ILicenseConfiguration consumer needs for the MSG product:
 * encryption key, seeds, product ID, license file path, four alias locations and the hardware
 * identifier algorithms, chosen by platform. The file path and both file aliases are built from
 * MsgPath each time they are read. As a result, a change to MsgPath, which only code in this
 * assembly can make, moves where the license is looked for. MsgLicensor sets it before it
 * constructs its license so that everything resolves under the new folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.softwarekey.Client.Licensing;
using com.softwarekey.Client.Utils;
using Microsoft.Win32;

namespace Evvofen.Licensing.Msg
{
    public class MsgLicenseConfiguration : ILicenseConfiguration
    {
        #region Private Fields

        /// <summary>
        /// Default base folder, used until MsgPath is set.
        /// </summary>
        private string msgPath = @"c:\evvofen\services\msg";

        #region Constructors

        public MsgLicenseConfiguration()
        {
        }

        #endregion

        #endregion

        #region Private/Protected Properties

        private string RegistryPath
        {
            get { return @"Software\EVVOFEN\Licenses\Msg"; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     The encryption key created by the Protection PLUS 4 licensing tool.
        /// </summary>
        public AuthorEncryptionKey EncryptionKey
        {
            get
            {
                // A new key object is created on every read, so each alias yielded below gets its
                // own instance.
                return
                    new AuthorEncryptionKey(
                        "<encryption-key-id>", "<encryption-key-data>",
                        true);
            }
        }

        /// <summary>
        ///     The 2nd registry key v2.6 seed.
        /// </summary>
        public int RegKey2Seed
        {
            get { return 2; }
        }

        /// <summary>
        ///     The trigger code seed from the Protection PLUS 4 licensing tool.
        /// </summary>
        public int TriggerCodeSeed
        {
            get { return 2; }
        }

        /// <summary>
        ///     The product ID.
        /// </summary>
        public int ThisProductID
        {
            get { return 2; }
        }
        /// <summary>
        /// Being an iterator, the paths are combined with MsgPath when the sequence is enumerated,
        /// not when the property is read.
        /// </summary>
        public IEnumerable<LicenseAlias> Aliases
        {
            get
            {
                // The two file aliases differ only in file name, and both sit beside
                // LicenseFile.lfx in the same folder.
                yield return
                    new LicenseFileSystemAlias(Path.Combine(MsgPath, @"LicenseAlias1.lfx"), EncryptionKey,
                                               writeAccess: true);
                yield return
                    new LicenseFileSystemAlias(Path.Combine(MsgPath, @"LicenseAlias2.lfx"), EncryptionKey,
                                               writeAccess: true);
                // The two registry aliases share one key under HKEY_LOCAL_MACHINE and differ only
                // by value name; both request write access.
                yield return
                    new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, writeAccess: true,
                                                    registryHive: RegistryHive.LocalMachine,
                                                    registryViews: RegistryViews.Default, name: "LicenseAlias3");
                yield return
                    new LicenseWindowsRegistryAlias(RegistryPath, EncryptionKey, writeAccess: true,
                                                    registryHive: RegistryHive.LocalMachine,
                                                    registryViews: RegistryViews.Default, name: "LicenseAlias4");
            }
        }

        #endregion

        #region Private/Protected Methods

        #region Property Overrides

        /// <summary>
        /// As an explicit interface member, this path is reachable only through an
        /// ILicenseConfiguration reference, which is why MsgLicensor casts before reading it.
        /// </summary>
        string ILicenseConfiguration.LicenseFilePath
        {
            get { return Path.Combine(MsgPath, "LicenseFile.lfx"); }
        }

        #endregion

        #endregion

        #region Implementation of ILicenseConfiguration

        /// <summary>
        ///     The length of the fresh evaluation in days.
        /// </summary>
        public int FreshEvaluationDuration
        {
            // Zero days, so no fresh evaluation period is offered.
            get { return 0; }
        }

        /// <summary>
        ///     Gets the system identifier algorithms that will be used to get systempc identifiers for this computer.
        /// </summary>
        /// <returns>List of system identifier algorithms</returns>
        public IEnumerable<SystemIdentifierAlgorithm> SystemIdentifierAlgorithms
        {
            get
            {
                // On Windows NT platforms five algorithms are returned, including BIOS UUID and
                // processor details. Elsewhere only three are returned, with the volume serial
                // listed first.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    return new List<SystemIdentifierAlgorithm>()
                               {
                                   new NicIdentifierAlgorithm(),
                                   new HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType.SystemVolume),
                                   new ComputerNameIdentifierAlgorithm(),
                                   new BiosUuidIdentifierAlgorithm(),
                                   new ProcessorIdentifierAlgorithm(ProcessorIdentifierAlgorithmTypes.ProcessorId,
                                                                    ProcessorIdentifierAlgorithmTypes.ProcessorModelInfo,
                                                                    ProcessorIdentifierAlgorithmTypes
                                                                        .ProcessorFeatureInfo)
                               };
                }
                return new List<SystemIdentifierAlgorithm>()
                           {
                               new HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType.SystemVolume),
                               new NicIdentifierAlgorithm(),
                               new ComputerNameIdentifierAlgorithm()
                           };
            }
        }

        #endregion
        public string MsgPath
        {
            get { return msgPath; }
            // The internal setter lets MsgLicensor redirect the folder while outside callers can
            // only read it.
            internal set { msgPath = value; }
        }
    }
}
