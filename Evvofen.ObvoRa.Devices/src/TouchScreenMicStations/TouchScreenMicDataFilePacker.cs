/*
 * Builds the touch screen mic station data packages. PackageMicFiles writes the templates as XML
 * and the images into a templates folder inside a new temporary folder, adds version.txt, then
 * zips that folder into two .enupd files in the output directory. Each zip goes to EncryptFile,
 * which writes the bundled openssl executable and certificate to a working folder, runs openssl to
 * encrypt the zip in place, and then deletes both tool files. EncryptFile throws on failure, and
 * PackageMicFiles turns that or any other exception into a false result.
 */
namespace Evvofen.ObvoRa.Devices.TouchScreenMicStations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Ionic.Zip;
    using Properties;

    public static class TouchScreenMicDataFilePacker
    {
        public static bool PackageMicFiles(
            string outputDirectory,
            IEnumerable<TouchScreenTemplateEntry> templateFiles,
            IEnumerable<TouchScreenImageEntry> imageFiles)
        {
            try
            {
                // Make a temporary output directory.
                var tempOutputDirectory = Path.Combine(Path.GetTempPath(), "EVVOFEN_SMC", Guid.NewGuid().ToString());
                // The folder name is a new GUID under the system temp path; if a folder with that
                // name already exists, it is removed first.
                if (Directory.Exists(tempOutputDirectory))
                {
                    Directory.Delete(tempOutputDirectory, true);
                }

                Directory.CreateDirectory(tempOutputDirectory);

                // Make a templates directory in the output directory
                var templateDirectory = Path.Combine(tempOutputDirectory, "templates");
                Directory.CreateDirectory(templateDirectory);

                foreach (var fileEntry in templateFiles)
                {
                    // IDs are formatted with the invariant culture, so ID 42 is saved as
                    // templates/42.xml.
                    fileEntry.File.Save(Path.Combine(templateDirectory, fileEntry.ID.ToString(CultureInfo.InvariantCulture) + ".xml"));
                }

                foreach (var fileEntry in imageFiles)
                {
                    // Images share the templates folder: a later entry with the same name
                    // overwrites an earlier one, and a name such as 42.xml replaces that template.
                    if (fileEntry.ImageBytes != null && fileEntry.ImageBytes.Any())
                    {
                        var path = Path.Combine(templateDirectory, fileEntry.Name);
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }

                        File.WriteAllBytes(path, fileEntry.ImageBytes);
                    }
                }

                using (var versionFile = File.CreateText(Path.Combine(tempOutputDirectory, "version.txt")))
                {
                    // The version text comes from the CS550TemplateFileVersion setting and is
                    // zipped along with the templates.
                    versionFile.Write(Settings.Default.CS550TemplateFileVersion);
                }

                // The two arrays are read in step: index 0 produces appdata_cs550.enupd with
                // working folder encrypt550, and index 1 produces appdata_cs5450.enupd with
                // encrypt5450.
                var enupdFileName = new[] { "appdata_cs550.enupd", "appdata_cs5450.enupd" };
                var encryptDirectory = new[] { "encrypt550", "encrypt5450" };
                for (var index = 0; index < enupdFileName.Length; index++)
                {
                    // Zip file 
                    var tempZip = Path.Combine(outputDirectory, encryptDirectory[index]);
                    var outputEnupdFile = Path.Combine(outputDirectory, enupdFileName[index]);

                    if (File.Exists(outputEnupdFile))
                    {
                        File.Delete(outputEnupdFile);
                    }

                    using (var zip = new ZipFile(outputEnupdFile))
                    {
                        // Both packages zip the same temporary folder, so they hold the same
                        // content before encryption.
                        zip.AddDirectory(tempOutputDirectory);
                        zip.Save();
                    }

                    // Encryption replaces the zip at the same path, so each .enupd file ends up
                    // encrypted.
                    EncryptFile(tempZip, outputEnupdFile);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the working folder if needed and writes the openssl executable and the
        /// certificate from embedded resources only when they are absent.
        /// </summary>
        private static void EncryptFile(string workingDirectory, string fileName)
        {
            if (!Directory.Exists(workingDirectory))
            {
                Directory.CreateDirectory(workingDirectory);
            }

            var opensslFileName = Path.Combine(workingDirectory, "openssl.exe");
            var certFileName = Path.Combine(workingDirectory, "myCert.pem");

            try
            {
                if (!File.Exists(opensslFileName))
                {
                    File.WriteAllBytes(opensslFileName, EncryptionResources.openssl);
                }

                if (!File.Exists(certFileName))
                {
                    File.WriteAllBytes(certFileName, EncryptionResources.mycert);
                }

                var tempOutputFile = Path.Combine(workingDirectory, "temp.pkg");
                // Runs openssl smime to encrypt the file as binary with AES-256 for the
                // certificate, writing DER output to temp.pkg in the working folder.
                var process = new Process
                {
                    StartInfo =
                    {
                        FileName = opensslFileName,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        Arguments = "smime -encrypt -binary -aes256 -in \"" + fileName + "\" -out \"" + tempOutputFile + "\" -outform DER \"" + certFileName + "\"",
                    },
                };

                process.Start();
                // Waits up to 60000 ms, one minute, for openssl to finish before the exit code is
                // read.
                process.WaitForExit(60000);
                // On a non-zero exit code the unencrypted zip is removed and an error is
                // raised.
                if (process.ExitCode == 0)
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }

                    // The original is deleted first because File.Move does not overwrite an
                    // existing file.
                    File.Move(tempOutputFile, fileName);
                }
                else
                {
                    File.Delete(fileName);
                    throw new Exception("Encryption tool exited with code " + process.ExitCode.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a non-zero exit code, is rethrown with the original as
                // its inner exception.
                throw new Exception("Error packaging mic file", ex);
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot replace the result or exception of
                // the work above.
                try
                {
                    if (File.Exists(opensslFileName))
                    {
                        File.Delete(opensslFileName);
                    }

                    if (File.Exists(certFileName))
                    {
                        File.Delete(certFileName);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
