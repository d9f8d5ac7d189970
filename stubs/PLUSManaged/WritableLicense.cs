// Stand-in for SoftwareKey's licensing SDK (com.softwarekey.Client.Licensing.WritableLicense),
// a licence that is read from and written to signed licence files and aliases.
// This stand-in always refuses: it verifies no signature, so no licence file or alias loads,
// and it signs nothing, so no licence file or alias is written. LastError says why.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.softwarekey.Client.Utils;

namespace com.softwarekey.Client.Licensing
{
    public class Product
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
    }

    public class WritableLicense
    {
        public WritableLicense(AuthorEncryptionKey key, bool verifySignature, bool writable, int productId, string productOption,
            List<SystemIdentifierAlgorithm> identifierAlgorithms)
        {
            ThisProductID = productId;
            Product = new Product { ProductID = productId };
            CurrentIdentifiers = identifierAlgorithms.SelectMany(a => a.GetIdentifiers()).ToList();
        }

        public int ThisProductID { get; }
        public Product Product { get; }
        public string InstallationID { get; set; }
        public string InstallationName { get; set; }
        public DateTime EffectiveStartDate { get; set; }
        public DateTime EffectiveEndDate { get; set; }
        public DateTime SignatureDate { get; set; }
        public int LicenseID { get; set; }
        public string LicenseCustomData { get; set; }
        public int UserDefinedNumber1 { get; set; }
        public int UserDefinedNumber2 { get; set; }
        public int UserDefinedNumber3 { get; set; }
        public List<SystemIdentifier> AuthorizedIdentifiers { get; } = new List<SystemIdentifier>();
        public List<SystemIdentifier> CurrentIdentifiers { get; }
        public List<LicenseAlias> Aliases { get; } = new List<LicenseAlias>();
        public LicenseError LastError { get; set; }

        /// <summary>True only for a licence whose signature was verified on load; the stand-in never sets it.</summary>
        internal bool LoadedFromVerifiedFile { get; private set; }

        public void AddAlias(LicenseAlias alias)
        {
            Aliases.Add(alias);
        }

        public bool LoadFile(string path)
        {
            LastError = LicenseError.Refused(File.Exists(path)
                ? "The licence file " + path + " cannot be verified: the licence stand-in loads no licence"
                : "The licence file " + path + " does not exist");
            return false;
        }

        public bool Load(string contents)
        {
            LastError = LicenseError.Refused("The licence cannot be verified: the licence stand-in loads no licence");
            return false;
        }

        public bool WriteLicenseFile(string path)
        {
            LastError = LicenseError.Refused("The licence stand-in signs and writes no licence file (" + path + ")");
            return false;
        }

        public bool WriteAliasToLicenseFile(LicenseAlias alias, string path)
        {
            return WriteLicenseFile(path);
        }

        /// <summary>Reads every alias; none verifies, so none counts as read successfully.</summary>
        public void CheckAliases(out int totalReads, out int successfulReads)
        {
            totalReads = Aliases.Count(a => a.Read());
            successfulReads = 0;
            if (totalReads > 0)
                LastError = LicenseError.Refused("No licence alias can be verified: the licence stand-in loads no licence");
        }

        public void WriteAliases(out int totalWrites, out int successfulWrites)
        {
            WriteAliases(out totalWrites, out successfulWrites, false);
        }

        public void WriteAliases(out int totalWrites, out int successfulWrites, bool overwriteNewer)
        {
            totalWrites = Aliases.Count(a => a.WriteAccess);
            successfulWrites = 0;
            if (totalWrites > 0)
                LastError = LicenseError.Refused("The licence stand-in signs and writes no licence alias");
        }

        public bool DeleteAliases()
        {
            return Aliases.All(a => a.Delete());
        }
    }
}
