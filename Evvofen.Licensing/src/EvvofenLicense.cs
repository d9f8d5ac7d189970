/*
 * Wraps the base WritableLicense with one product's license rules, fed by an
 * ILicenseConfiguration. When working on this computer, the constructor loads the license file and
 * copies it to the configured aliases, or rebuilds the file from the most current alias when the
 * file can't be loaded. CreateEvaluation, SaveLicenseFile, ReplaceLicenseFile and ClearLicense
 * keep the file and the aliases in step, and all of them act on disk only when licenseThisComputer
 * is true. Validate runs a fixed chain of SystemValidation checks against processor and BIOS
 * identifiers and copies the first failure's error into LastError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

using Evvofen.Licensing.Validation;
using com.softwarekey.Client.Licensing;
using com.softwarekey.Client.Utils;
using System.ComponentModel;

namespace Evvofen.Licensing
{
    /// <summary>
    /// The config and licenseThisComputer fields are set once in the constructor, and every later
    /// file or alias operation reads them.
    /// </summary>
    public sealed class EvvofenLicense : WritableLicense
    {
        /// <summary>
        /// Tolerance that the date validators subtract from a reference date before comparing it
        /// with now, so a clock up to seven days behind still passes.
        /// </summary>
        public static readonly TimeSpan FudgeFactor = TimeSpan.FromDays(7);


        private readonly ILicenseConfiguration config;
        /// <summary>
        /// When false, the object only edits a license in memory for another machine, and every
        /// path that touches the license file or aliases is skipped.
        /// </summary>
        private readonly bool licenseThisComputer;

        public int TriggerCodeSeed { get { return config.TriggerCodeSeed; } }
        /// <summary>
        /// Exposes the configuration's RegKey2Seed under a different name; neither seed is used
        /// elsewhere in this class.
        /// </summary>
        public int DataSeed { get { return config.RegKey2Seed; } }

        /// <summary>
        /// Initializes an EVVOFEN License based on the current product and machine
        /// </summary>
        /// <param name="licenseThisComputer">True to retrieve license information from this machine, false to work on a license file with a different target machine</param>
        public EvvofenLicense(ILicenseConfiguration config, bool licenseThisComputer)
            : base(config.EncryptionKey, true, true, config.ThisProductID, string.Empty,
                   config.SystemIdentifierAlgorithms.ToList())
        {
            // Aliases are registered only for this machine, so a license prepared for another
            // target never reads or overwrites this machine's alias copies.
            if (licenseThisComputer)
            {
                foreach (LicenseAlias alias in config.Aliases)
                    base.AddAlias(alias);
            }

            // These fields must be assigned before RebuildLicenseFromAliases runs below, because
            // that method reads both of them.
            this.config = config;
            this.licenseThisComputer = licenseThisComputer;

            if (licenseThisComputer)
            {
                // A readable file is treated as the current truth and is pushed out to the
                // aliases; the write counts are discarded.
                if (base.LoadFile(config.LicenseFilePath))
                {
                    int successfulWrites;
                    int totalWrites;
                    this.WriteAliases(out successfulWrites, out totalWrites);
                }
                else
                {
                    this.RebuildLicenseFromAliases();
                }
            }
        }

        /// <summary>
        /// Restores the license file from the most recently updated readable alias, then reloads
        /// the file so this object reflects what is on disk.
        /// </summary>
        public bool RebuildLicenseFromAliases()
        {
            if (!licenseThisComputer)
                return false;
            int totalReads;
            int successfulReads;
            // The base class fills Aliases with whatever each store currently holds;
            // successfulReads counts the stores that could be read.
            base.CheckAliases(out totalReads, out successfulReads);
            if (successfulReads > 0)
            {
                LicenseAlias alias = LicenseAlias.GetMostCurrentAlias(base.Aliases);
                // An alias whose LastUpdated is DateTime.MinValue is treated as never written, so
                // it is not copied into the file, but the file is still reloaded below.
                if (alias.LastUpdated != DateTime.MinValue)
                {
                    base.WriteAliasToLicenseFile(alias, config.LicenseFilePath);
                    this.Load(alias.Contents);
                    int successfulWrites;
                    int totalWrites;
                    this.WriteAliases(out successfulWrites, out totalWrites);
                }

                return base.LoadFile(config.LicenseFilePath);
            }

            // Also reached when no alias could be read, in which case nothing is loaded and the
            // object keeps its current contents.
            return true;
        }

        /// <summary>
        /// Turns this license into a fresh evaluation that starts today (UTC) and is bound to this
        /// machine's current identifiers, then persists it to the aliases first and the license
        /// file second.
        /// </summary>
        public bool CreateEvaluation(bool extendExisting)
        {
            Product.ProductID = base.ThisProductID;
            this.InstallationID = "";
            this.InstallationName = "";
            this.EffectiveStartDate = DateTime.UtcNow.Date;
            // For example, FreshEvaluationDuration 30 with extendExisting true and an existing end
            // date 10 days ahead gives an end date 40 days from today.
            this.EffectiveEndDate = CalculateNewEffectiveEndDate(config.FreshEvaluationDuration, extendExisting);
            // Replacing the authorized list with the current identifiers binds the evaluation to
            // the machine it is created on.
            base.AuthorizedIdentifiers.Clear();
            base.AuthorizedIdentifiers.AddRange(base.CurrentIdentifiers);
            if (licenseThisComputer)
            {
                int successfulWrites;
                int totalWrites;
                this.WriteAliases(out totalWrites, out successfulWrites);
                // At least one alias must be written before the file is, so a failed alias write
                // leaves the file untouched and returns false.
                if (successfulWrites < 1)
                {
                    return false;
                }
                return base.WriteLicenseFile(config.LicenseFilePath);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Stamps SignatureDate and writes the license to the aliases and then to the file; it
        /// returns false for a license that targets another machine.
        /// </summary>
        public bool SaveLicenseFile()
        {
            // Save the license file
            if (licenseThisComputer)
            {
                Product.ProductID = base.ThisProductID;
                int successfulWrites;
                int totalWrites;
                this.WriteAliases(out totalWrites, out successfulWrites, true);
                // Zero successful writes is a failure only when aliases are configured; with no
                // aliases, the file is still written.
                if ((successfulWrites < 1) && (base.Aliases.Any()))
                {
                    return false;
                }
                // LicenseDatesValidator later rejects the license if the clock reads more than
                // FudgeFactor earlier than this stamp.
                SignatureDate = DateTime.UtcNow;
                return base.WriteLicenseFile(config.LicenseFilePath);
            }
            return false;
        }

        /// <summary>
        /// Overwrites the license file with the stream's full contents, reloads it, and then
        /// re-saves it so the aliases and SignatureDate match the new license.
        /// </summary>
        public void ReplaceLicenseFile(Stream sourceStream)
        {
            if (licenseThisComputer)
            {
                using (var destinationStream = File.Create(config.LicenseFilePath))
                {
                    // Rewinding makes the caller's stream position irrelevant, but it means the
                    // stream must support seeking.
                    sourceStream.Seek(0, SeekOrigin.Begin);
                    sourceStream.CopyTo(destinationStream);
                }

                // If the copied bytes don't load as a license, this throws, and the new file is
                // left on disk.
                if (!base.LoadFile(config.LicenseFilePath))
                    throw new Exception("Problem replacing license file");

                // Save the new license
                this.SaveLicenseFile();
            }
        }

        /// <summary>
        /// Returns an open FileStream on the license file, which the caller must dispose, and
        /// creates the file first if it does not exist.
        /// </summary>
        public Stream GetLicenseFile()
        {
            if (licenseThisComputer)
            {
                // An empty authorized list is filled from the current identifiers, so a newly
                // created file is bound to this machine.
                if (base.AuthorizedIdentifiers != null && !base.AuthorizedIdentifiers.Any())
                    base.AuthorizedIdentifiers.AddRange(base.CurrentIdentifiers);
                if (!File.Exists(config.LicenseFilePath))
                    this.SaveLicenseFile();
                return new FileStream(config.LicenseFilePath, FileMode.Open);
            }
            throw new InvalidOperationException("Must be licening this computer to get the license file");
        }

        /// <summary>
        /// Keeps only identifiers whose Type contains "processor" or "bios", ignoring case, so
        /// other identifier kinds never affect Validate.
        /// </summary>
        private List<SystemIdentifier> FilteredAuthorizedIdentifiers
        {
            get
            {
                return base.AuthorizedIdentifiers.Where(i => i.Type.ToLower().Contains("processor") ||
                                                             i.Type.ToLower().Contains("bios")).ToList();
            }
        }

        private List<SystemIdentifier> FilteredCurrentIdentifiers
        {
            get
            {
                return base.CurrentIdentifiers.Where(i => i.Type.ToLower().Contains("processor") ||
                                                          i.Type.ToLower().Contains("bios")).ToList();
            }
        }

        public bool Validate()
        {
            // The filtered lists limit identifier matching to processor and BIOS entries on both
            // the authorized side and the current side.
            SystemIdentifierValidation identifierValidation = new SystemIdentifierValidation(this.FilteredAuthorizedIdentifiers, this.FilteredCurrentIdentifiers, -1);
            List<SystemValidation> validations = new List<SystemValidation> {
                new SystemClockValidation(),
                new LicenseDatesValidator(this),
                new CompileTimeValidator(),
                new FileModifiedValidator(),
                new LicenseProductValidation(this, base.ThisProductID),
                identifierValidation
            };
            // Where is evaluated lazily, so the validators run in list order and stop at the first
            // failure; later checks never run.
            foreach (SystemValidation systemValidation in validations.Where(validation => !validation.Validate()))
            {
                base.LastError = systemValidation.LastError;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the aliases and, only if that succeeds, the license file, then resets the ID and
        /// dates; it throws when the aliases can't be deleted.
        /// </summary>
        public void ClearLicense()
        {
            if (licenseThisComputer)
            {
                if (base.DeleteAliases())
                {
                    if (File.Exists(config.LicenseFilePath))
                        File.Delete(config.LicenseFilePath);
                    this.LicenseID = 0;
                    // new DateTime() equals DateTime.MinValue, which LicenseDatesValidator treats
                    // as unset and skips.
                    this.EffectiveEndDate = new DateTime();
                    this.EffectiveStartDate = new DateTime();
                }
                else
                {
                    throw new Exception("Problem clearing license");
                }
            }
        }


        /// <summary>
        /// Adds any remaining whole days of the current end date to duration when extending; an end
        /// date already in the past, or a duration of zero or less, adds nothing.
        /// </summary>
        internal DateTime CalculateNewEffectiveEndDate(int duration, bool extendExisting)
        {
            if ((duration > 0) & extendExisting)
            {
                DateTime existingDate = this.EffectiveEndDate;
                // The cast truncates, so an end date 2.9 days ahead adds 2 days.
                int existingDuration = (int)existingDate.Subtract(DateTime.UtcNow.Date).TotalDays;
                if (existingDuration > 0)
                    duration += existingDuration;
            }

            return DateTime.UtcNow.Date.AddDays(duration);
        }
    }
}
