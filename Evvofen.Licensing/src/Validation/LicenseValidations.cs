using System;
using System.Diagnostics;
using System.IO;
using com.softwarekey.Client.Licensing;

namespace Evvofen.Licensing.Validation
{
    /// <summary>
    /// Validating that the compile date is not after the current date. 
    /// This will overcome the situation where the user trys to go back
    /// before the license start date.
    /// </summary>
    public class CompileTimeValidator : SystemValidation
    {
        public override bool Validate()
        {
            try
            {
                DateTime compileTime = RetrieveLinkerTimestamp();
                // Both the timestamp and DateTime.Now are local times, so they compare
                // consistently.
                if (DateTime.Now < (compileTime - EvvofenLicense.FudgeFactor))
                {
                    throw new InvalidDataException("Compile Time Invalid");
                }
                return true;
            }
            catch (InvalidDataException idex)
            {
                // All three validators in this file report error code 9001, so the code alone does
                // not say which check failed. Exceptions other than InvalidDataException are not
                // caught here.
                this.LastError = new LicenseError(9001, idex);
                return false;
            }
        }

        /// <summary>
        /// Retrieve the linker timestamp.
        /// </summary>
        /// <returns>Date and time the assembly was compiled.</returns>
        private static DateTime RetrieveLinkerTimestamp()
        {
            string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;

            const int peHeaderOffset = 60;
            const int linkerTimestampOffset = 8;
            byte[] bytes = new byte[2048];
            Stream fileStream = null;
            try
            {
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                fileStream.Read(bytes, 0, 2048);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            // In the PE format, offset 60 holds the position of the PE signature. The linker
            // timestamp sits 8 bytes after it, past the 4-byte signature, Machine and
            // NumberOfSections. Both must lie within the first 2048 bytes read.
            int headerPos = BitConverter.ToInt32(bytes, peHeaderOffset);            // Figures out where header is
            int linkTimePos = BitConverter.ToInt32(bytes, headerPos + linkerTimestampOffset);       // Finds linker time
            // The timestamp counts seconds since the Unix epoch in UTC. It is converted to local
            // time to match DateTime.Now.
            var bytesForLinker = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            bytesForLinker = bytesForLinker.AddSeconds(linkTimePos);
            bytesForLinker = bytesForLinker.ToLocalTime();
            return bytesForLinker;
        }
    }

    /// <summary>
    /// Validating when the currently logged in software was last modified. 
    /// This will overcome the situation where the user trys to copy an older
    /// version on top of a newer version to revert back.
    /// </summary>
    public class FileModifiedValidator : SystemValidation
    {
        public override bool Validate()
        {
            try
            {
                DateTime fileModifiedTime = GetFileModifiedDateTime();
                // LastWriteTime is local time, matching DateTime.Now.
                if (DateTime.Now < (fileModifiedTime - EvvofenLicense.FudgeFactor))
                {
                    throw new InvalidDataException("File Modified Time Invalid");
                }
                return true;
            }
            catch (InvalidDataException idex)
            {
                this.LastError = new LicenseError(9001, idex);
                return false;
            }
        }

        /// <summary>
        /// Return the date and time the file was last modified.
        /// </summary>
        /// <returns>Date and time the file was last modified.</returns>
        private static DateTime GetFileModifiedDateTime()
        {
            string fullCurrentProcessName = Process.GetCurrentProcess().MainModule.FileName;
            var fi = new FileInfo(fullCurrentProcessName);
            return fi.LastWriteTime;
        }
    }

    /// <summary>
    /// Rejects clocks set more than FudgeFactor before the license's signature or start date.
    /// </summary>
    public class LicenseDatesValidator : SystemValidation
    {
        private EvvofenLicense License { get; set; }

        public LicenseDatesValidator(EvvofenLicense license)
        {
            License = license;
        }

        public override bool Validate()
        {
            try
            {
                // check the guard dates
                if (License.SignatureDate != DateTime.MinValue)
                {
                    // UtcNow is used because SaveLicenseFile and CreateEvaluation set these dates
                    // from UTC.
                    if (DateTime.UtcNow < License.SignatureDate - EvvofenLicense.FudgeFactor)
                    {
                        throw new InvalidDataException("License Signature Date invalid");
                    }
                }
                if (License.EffectiveStartDate != DateTime.MinValue)
                {
                    if (DateTime.UtcNow < License.EffectiveStartDate - EvvofenLicense.FudgeFactor)
                    {
                        throw new InvalidDataException("License Start Date invalid");
                    }
                }
                return true;
            }
            catch (InvalidDataException idex)
            {
                this.LastError = new LicenseError(9001, idex);
                return false;
            }
        }
    }
}
