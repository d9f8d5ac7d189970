using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{
    /// <summary>
    /// Provides licensing services for systems.
    /// </summary>
    public interface ILicenseProvider
    {
        /// <summary>
        /// Starts a trial license for the specified system type.
        /// </summary>
        /// <param name="systemType">The system type for which to start the trial license.</param>
        /// <returns>A <see cref="GenericResponse"/> indicating the result of the operation.</returns>
        GenericResponse StartTrialLicense(SystemType systemType);
        /// <summary>
        /// A licence file is addressed by system type plus licence ID, so one type may have
        /// several.
        /// </summary>
        string GetLicenseFilePath(SystemType systemType, int licenseId);
        GenericResponse SaveLicenseFile(SystemType systemType, byte[] fileContents);
        GenericResponse ClearLicense(SystemType systemType);
        /// <summary>
        /// Applies a licence by its ID, together with the hardware ID and the two activation codes.
        /// </summary>
        GenericResponse UpdateLicense(SystemType systemType, int licenseId, int hardwareId, int activationCode1, int activationCode2);
        LicenseEntity GetLicense(SystemType systemType, bool forceNew);
        /// <summary>
        /// A licence can be saved from a string here, or from raw file bytes through
        /// SaveLicenseFile.
        /// </summary>
        GenericResponse SaveLicense(SystemType systemType, string licenseString);
    }
}
