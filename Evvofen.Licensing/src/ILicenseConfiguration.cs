/*
 * Supplies the key, seeds, product ID, alias stores, file path, evaluation length and identifier
 * algorithms that EvvofenLicense reads during construction and later operations.
 */
using System.Collections.Generic;
using com.softwarekey.Client.Licensing;
using com.softwarekey.Client.Utils;

namespace Evvofen.Licensing
{
    public interface ILicenseConfiguration 
    {
        AuthorEncryptionKey EncryptionKey { get; }
        int RegKey2Seed { get; }
        int TriggerCodeSeed { get; }

        int ThisProductID { get; }
        IEnumerable<LicenseAlias> Aliases { get; }

        string LicenseFilePath { get; }
        int FreshEvaluationDuration { get; }
        IEnumerable<SystemIdentifierAlgorithm> SystemIdentifierAlgorithms { get; }
    }
}
