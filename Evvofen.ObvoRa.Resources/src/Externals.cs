/*
 * Writes embedded tools and batch-script text from the project resources into one shared directory
 * on disk, then runs those scripts to zip, unzip and send configuration and take files. Every
 * public operation follows the same sequence: write the files it needs through WriteBinaryFile or
 * WriteTextFile, check its string arguments with AreCommandArguments, then start the script with
 * space-separated arguments and block until it exits. A failed write or a rejected argument makes
 * the method return silently without running anything, so callers get no signal of failure. All
 * methods share ExternalsDirectory and the OverwriteBatchFiles switch.
 */
using Evvofen.ObvoRa.Resources.Properties;
using System;
using System.IO;

namespace Evvofen.ObvoRa.Resources
{
    /// <summary>
    /// Manages externals: 7z.exe, 7z.dll, SetACL.exe, and ServiceController.exe
    /// </summary>
    public static class Externals
    {
        /// <summary>
        /// When false, a file that already exists at the target path is kept and counted as
        /// written; both writers check it, so it governs the 7z binaries as well as the scripts.
        /// </summary>
        public static bool OverwriteBatchFiles { get; set; } = true;
        private static string BatchFileZipAllConfig => Properties.Resources.zipAllConfig;

        /// <summary>
        /// Backing field for ExternalsDirectory; null means the default path is used on the next
        /// read, so assigning null restores the default.
        /// </summary>
        private static string externalsDirectory = null;

        /// <summary>
        /// Characters that make AreCommandArguments reject a value: whitespace, quotes and the
        /// characters the Windows command interpreter treats as separators, redirection, piping,
        /// escaping or variable expansion. Arguments are joined with single spaces and never
        /// quoted, so a value containing one of these would split or change the script's command
        /// line.
        /// </summary>
        private static readonly char[] CommandSpecialCharacters = { ' ', '\t', '\r', '\n', ',', ';', '=', '&', '|', '<', '>', '^', '"', '%' };

        public static string ExternalsDirectory
        {
            get
            {
                // Falls back lazily to the default directory, which ends in a backslash; the
                // scripts receive this value unchanged as an argument.
                if (externalsDirectory == null)
                {
                    externalsDirectory = @"c:\evvofen\externals\";
                }

                // Forward slashes become backslashes and the result is stored back, so later reads
                // skip this step; for example "d:/tools/" becomes "d:\tools\".
                if (externalsDirectory.Contains("/"))
                {
                    externalsDirectory = externalsDirectory.Replace('/', '\\');
                }

                return externalsDirectory;
            }
            set => externalsDirectory = value;
        }

        #region Scripts

        private static string BatchFileSendSingleTake => Properties.Resources.sendSingleTake;
        private static string BatchFileSendAllConfig => Properties.Resources.sendAllConfig;
        private static string BatchFileSendAllTakes => Properties.Resources.sendAllTakes;
        private static string BatchFileUnzipConfig => Properties.Resources.unzipConfig;
        private static string BatchFileZipAllTakes => Properties.Resources.zipAllTakes;
        #endregion

        #region Externals

        public static byte[] Exe7z => Properties.Resources.exe7z;

        public static byte[] Dll7z => Properties.Resources.dll7z;

        public static byte[] ExeSetAcl => Properties.Resources.SetACL;

        public static byte[] ExeServiceController => Properties.Resources.ServiceController;
        #endregion

        /// <summary>
        /// Returns true when the bytes are written or when an existing file is kept because
        /// OverwriteBatchFiles is false. Any exception, such as a missing directory or a file in
        /// use, is swallowed and reported as false; the directory is not created here.
        /// </summary>
        private static bool WriteBinaryFile(string path, byte[] contents)
        {
            try
            {
                if (File.Exists(path) && !OverwriteBatchFiles)
                {
                    return true;
                }

                File.WriteAllBytes(path, contents);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false as soon as any non-null value contains one of CommandSpecialCharacters;
        /// null values pass. For example "C:\Program Files\x" is rejected for its space, while
        /// "c:\msgs\" passes.
        /// </summary>
        private static bool AreCommandArguments(params string[] values)
        {
            foreach (var value in values)
            {
                if (value != null && value.IndexOfAny(CommandSpecialCharacters) >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same contract as WriteBinaryFile, but for script text written with File.WriteAllText's
        /// default encoding.
        /// </summary>
        private static bool WriteTextFile(string path, string contents)
        {
            try
            {
                if (File.Exists(path) && !OverwriteBatchFiles)
                {
                    return true;
                }

                File.WriteAllText(path, contents);
                return true;
            }
            catch
            {
                return false;
            }
        }

        // vacsDirectory = root of VACS directory where SystemSupervisionConfig.xml and other directories are located.
        public static void ZipAllConfig(string vacsDirectory, string systemSupervisionDirectory)
        {
            // The method stops at the first failed write, leaving any file already written in
            // place.
            if (!WriteBinaryFile(Path.Combine(ExternalsDirectory, "7z.exe"), Exe7z))
            {
                return;
            }
            if (!WriteBinaryFile(Path.Combine(ExternalsDirectory, "7z.dll"), Dll7z))
            {
                return;
            }

            var scriptPath = Path.Combine(ExternalsDirectory, "zipAllConfig.bat");
            if (!WriteTextFile(scriptPath, BatchFileZipAllConfig))
            {
                return;
            }

            // The check runs after the writes, so a rejected argument still leaves the tools and
            // script on disk.
            if (!AreCommandArguments(vacsDirectory, ExternalsDirectory, systemSupervisionDirectory))
            {
                return;
            }

            var process = new System.Diagnostics.Process();
            process.StartInfo.FileName = scriptPath;
            // Positional order the script receives: VACS root, externals directory,
            // system-supervision directory.
            process.StartInfo.Arguments = vacsDirectory + " " + ExternalsDirectory + " " + systemSupervisionDirectory;
            process.Start();
            process.WaitForExit();
        }

        public static void SendAllConfig(string ipAddress, int systemNumber)
        {
            var scriptPath = Path.Combine(ExternalsDirectory, "sendAllConfig.bat");
            if (!WriteTextFile(scriptPath, BatchFileSendAllConfig))
            {
                return;
            }

            // Only the script is written here, with no 7z files. systemNumber needs no check
            // because an int's text holds only digits and an optional minus sign, none of them
            // special characters.
            if (!AreCommandArguments(ipAddress, ExternalsDirectory))
            {
                return;
            }

            // Arguments in order: IP address, system number, externals directory.
            var process = new System.Diagnostics.Process()
            {
                StartInfo =
                {
                    FileName = scriptPath,
                    Arguments = $"{ipAddress} {systemNumber} {ExternalsDirectory}",
                }
            };

            process.Start();
            process.WaitForExit();
        }

        public static void SendSingleTake(string ipAddress, int systemNumber, string fileName, string messagesRoot, string languageDirectory = null)
        {
            var scriptPath = Path.Combine(ExternalsDirectory, "sendSingleTake.bat");
            if (!WriteTextFile(scriptPath, BatchFileSendSingleTake))
            {
                return;
            }

            var ourFileName = $"{systemNumber}_{(languageDirectory ?? string.Empty).Replace('\\', '!')}_{fileName}";
            // A null, empty or whitespace-only language directory drops the middle segment, giving
            // "3_hello.wav" rather than "3__hello.wav".
            if (string.IsNullOrWhiteSpace(languageDirectory))
            {
                ourFileName = $"{systemNumber}_{fileName}";
            }

            var ourPath = Path.Combine(messagesRoot, languageDirectory ?? string.Empty, fileName);
            if (string.IsNullOrWhiteSpace(languageDirectory))
            {
                ourPath = Path.Combine(messagesRoot, fileName);
            }

            // The combined source path is checked too, so a space anywhere in messagesRoot or
            // fileName stops the send.
            if (!AreCommandArguments(ipAddress, ourPath, ourFileName, ExternalsDirectory))
            {
                return;
            }

            var process = new System.Diagnostics.Process();
            process.StartInfo.FileName = scriptPath;
            process.StartInfo.Arguments = ipAddress + " " + ourPath + " " + ourFileName + " " + ExternalsDirectory;
            process.Start();
            process.WaitForExit();
        }


        /// <summary>
        /// Writes the two 7z files and zipAllTakes.bat, then runs the script with the messages root
        /// and externals directory.
        /// </summary>
        public static void ZipAllTakes(string messagesRoot)
        {
            if (!WriteBinaryFile(Path.Combine(ExternalsDirectory, "7z.exe"), Exe7z))
            {
                return;
            }
            if (!WriteBinaryFile(Path.Combine(ExternalsDirectory, "7z.dll"), Dll7z))
            {
                return;
            }

            var scriptPath = Path.Combine(ExternalsDirectory, "zipAllTakes.bat");
            if (!WriteTextFile(scriptPath, BatchFileZipAllTakes))
            {
                return;
            }

            if (!AreCommandArguments(messagesRoot, ExternalsDirectory))
            {
                return;
            }

            var process = new System.Diagnostics.Process()
            {
                StartInfo =
                {
                    FileName = scriptPath,
                    Arguments = messagesRoot + " " + ExternalsDirectory,
                }
            };

            process.Start();
            process.WaitForExit();
        }

        /// <summary>
        /// Runs the unzip script with externals directory, output directory and archive name, then
        /// copies SystemSupervisionConfig.xml into systemSupervisionDirectory. The script file is
        /// named unzipAllConfig.bat but filled from BatchFileUnzipConfig, and no 7z files are
        /// written here. systemSupervisionDirectory never reaches the script, so it is not checked.
        /// </summary>
        public static void UnzipAllConfig(string fileName, string outputDirectory, string systemSupervisionDirectory)
        {
            var scriptPath = Path.Combine(ExternalsDirectory, "unzipAllConfig.bat");
            if (!WriteTextFile(scriptPath, BatchFileUnzipConfig))
            {
                return;
            }

            if (!AreCommandArguments(ExternalsDirectory, outputDirectory, fileName))
            {
                return;
            }

            var process = new System.Diagnostics.Process();
            process.StartInfo.FileName = scriptPath;
            process.StartInfo.Arguments = ExternalsDirectory + " " + outputDirectory + " " + fileName;
            process.Start();
            process.WaitForExit();

            // The copy happens only if the script left SystemSupervisionConfig.xml in
            // outputDirectory; otherwise the method ends quietly.
            var sourcePath = Path.Combine(outputDirectory, "SystemSupervisionConfig.xml");
            if (!File.Exists(sourcePath))
            {
                return;
            }
            string destPath = Path.Combine(systemSupervisionDirectory, "SystemSupervisionConfig.xml");
            // An existing destination is deleted first because File.Copy without the overwrite
            // flag throws when the target exists. Exceptions from Delete or Copy are not caught
            // and reach the caller.
            if (File.Exists(destPath))
            {
                File.Delete(destPath);
            }
            File.Copy(sourcePath, destPath);
        }

        public static void SendAllTakes(string ipAddress, int systemNumber, string takesDirectory)
        {
            // ZipAllTakes returns nothing, so the send script below starts even when zipping
            // returned early.
            ZipAllTakes(takesDirectory);
            var scriptPath = Path.Combine(ExternalsDirectory, "sendAllTakes.bat");
            if (!WriteTextFile(scriptPath, BatchFileSendAllTakes))
            {
                return;
            }
            if (!AreCommandArguments(ExternalsDirectory, ipAddress))
            {
                return;
            }
            // Argument order differs from SendAllConfig: externals directory, system number, IP
            // address.
            var process = new System.Diagnostics.Process()
            {
                StartInfo =
                {
                    FileName = scriptPath,
                    Arguments = $"{ExternalsDirectory} {systemNumber} {ipAddress}",
                }
            };

            process.Start();
            process.WaitForExit();
        }
    }
}
