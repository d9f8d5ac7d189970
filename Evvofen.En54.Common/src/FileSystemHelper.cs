/*
 * Windows file-system helpers for cleaning file names, stripping quotes from a path, copying a
 * directory tree, and deleting a directory with rollback. ForceDeleteDirectory builds on
 * CopyAllFilesAndFolders. The top-level call first copies the directory to a timestamped backup,
 * then deletes files, then subdirectories, then the root. If a step fails with an in-use or
 * permission error, it copies what was removed back from the backup, deletes the backup and
 * returns a message instead of throwing. Paths are joined with literal backslashes.
 */
using System;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Evvofen.En54.Common
{
    public static class FileSystemHelper
    {
        /// <summary>
        /// For invalid file we will replace them with _ to make them valid.
        /// </summary>
        /// <param name="name">Name of file to check</param>
        /// <returns>Valid file name</returns>
        public static string MakeValidFileName(string name)
        {
            // Escaping keeps characters such as backslash literal inside the character class
            // below.
            var invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            // The first alternative matches invalid characters followed by trailing dots at the
            // end of the name as one match, and the second collapses each run of invalid
            // characters. For example, "a//b." becomes "a_b_": "//" is one run, and the final "."
            // matches the end-of-name branch.
            var invalidRegexString = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            return Regex.Replace(name, invalidRegexString, "_");
        }

        /// <summary>
        /// Returns the path without starting and ending quotes.
        /// If already escaped then returns as is.
        /// </summary>
        public static string EscapeFullPathWithQuotes(string path)
        {
            // Each end is checked on its own, so a path quoted at only one end still loses that
            // quote, and at most one quote is removed per end.
            if (path.StartsWith("\""))
            {
                path = path.Substring(1, path.Length - 1);
            }

            if (path.EndsWith("\""))
            {
                path = path.Remove(path.Length - 1);
            }
            return path;
        }

        /// <summary>
        /// Copies the files and folders from directory to another directory.
        /// </summary>
        /// <param name="sourceDirectory">directory to copy from</param>
        /// <param name="targetDirectory">directory to copy to</param>
        public static void CopyAllFilesAndFolders(string sourceDirectory, string targetDirectory)
        {
            // A missing source is not an error, and nothing is copied.
            if (!Directory.Exists(sourceDirectory))
            {
                return;
            }

            if (!Directory.Exists(targetDirectory))
            {
                Directory.CreateDirectory(targetDirectory);
            }

            foreach (var file in Directory.GetFiles(sourceDirectory))
            {
                // File.Copy is called without overwrite, so a file of the same name already in the
                // target makes it throw IOException.
                File.Copy(file, Path.Combine(targetDirectory, Path.GetFileName(file)));
            }

            // The skip below matches only when the subdirectory path string equals targetDirectory
            // exactly as passed in, which covers a target created directly inside the source.
            foreach (var subDirectory in Directory.GetDirectories(sourceDirectory))
            {
                //Prevent Infinite loop
                if (subDirectory != targetDirectory)
                    CopyAllFilesAndFolders(subDirectory, Path.Combine(targetDirectory, Path.GetFileName(subDirectory)));
            }
        }

        /// <summary>
        /// Deletes the directory forcefully, if could not then restores old content and return error.
        /// </summary>
        /// <param name="directory">directory to be deleted.</param>
        /// <returns>returns null for no error, else error message.</returns>
        public static string ForceDeleteDirectory(string directory)
        {
            return ForceDeleteDirectory(directory, false);
        }

        /// <summary>
        /// Deletes the directory forcefully, if could not then restores old content and return error.
        /// </summary>
        /// <param name="directory">directory to be deleted.</param>
        /// <param name="isBackup">is it a ForceDeletion recursive call, meaning backup is done</param>
        /// <returns>returns null for no error, else error message.</returns>
        private static string ForceDeleteDirectory(string directory, bool isBackup = false)
        {
            // This is also the exit for the empty backupDir passed at the end of a backup-cleanup
            // call, since Directory.Exists("") is false.
            if (!Directory.Exists(directory))
            {
                return null;
            }

            var backupDir = "";
            if (!isBackup)
            {
                // The backup goes into the parent directory, named by the current time down to
                // milliseconds. With isBackup true, backupDir stays empty and the empty checks
                // below skip every restore.
                backupDir = directory + "\\..\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                CopyAllFilesAndFolders(directory, backupDir);
            }

            string error = null;
            // Setting Normal clears ReadOnly and similar flags that would stop Delete.
            var directoryInfo = new DirectoryInfo(directory)
            {
                Attributes = FileAttributes.Normal
            };
            // This records the files already removed, so only those are copied back on failure.
            var deletedFiles = new List<FileInfo>();
            foreach (var file in directoryInfo.GetFiles())
            {
                try
                {
                    file.Attributes = FileAttributes.Normal;
                    file.Delete();
                    deletedFiles.Add(file);
                }
                catch (IOException)
                {
                    error = "There was a problem deleting file, file \"" + file.Name + "\" is in use";
                    break;
                }
                catch (Exception e)
                {
                    // Only in-use and permission failures become a returned message, and any other
                    // exception propagates.
                    if (e is SecurityException || e is UnauthorizedAccessException)
                    {
                        error = "There was a problem deleting file, file \"" + file.Name +
                                "\" has invalid permissions";
                        break;
                    }
                    throw;
                }
            }

            if (error != null)
            {
                if (backupDir != "")
                {
                    foreach (var file in deletedFiles)
                    {
                        // Files are restored by name from the backup taken above, and then the
                        // backup is removed.
                        File.Copy(backupDir + "\\" + file.Name, directory + "\\" + file.Name);
                    }
                    ForceDeleteDirectory(backupDir, true);
                }
                return error;
            }

            var deletedDirectoryInfo = new List<DirectoryInfo>();
            foreach (var subDirectory in directoryInfo.GetDirectories())
            {
                if (subDirectory.FullName != backupDir)
                {
                    // The caller's isBackup flag is passed on, so during a top-level call each
                    // subdirectory call takes and cleans up its own backup and rolls back only its
                    // own contents if it fails.
                    error = ForceDeleteDirectory(subDirectory.FullName, isBackup);
                    if (error != null)
                    {
                        break;
                    }
                    deletedDirectoryInfo.Add(subDirectory);
                }
            }

            if (error != null)
            {
                if (backupDir != "")
                {
                    // Only subdirectories that were fully removed are copied back, because the
                    // failing one has already rolled itself back.
                    foreach (var subDirectory in deletedDirectoryInfo)
                    {
                        CopyAllFilesAndFolders(backupDir + "\\" + subDirectory.Name,
                            directory + "\\" + subDirectory.Name);
                    }
                    ForceDeleteDirectory(backupDir, true);
                }
                return error;
            }

            try
            {
                directoryInfo.Attributes = FileAttributes.Normal;
                // This recursively deletes whatever remains, including the root itself.
                directoryInfo.Delete(true);
            }
            catch (IOException)
            {
                if (backupDir != "")
                {
                    // On failure here, the whole backup is copied back into the directory before
                    // the backup is removed.
                    CopyAllFilesAndFolders(backupDir, directory);
                    ForceDeleteDirectory(backupDir, true);
                }
                return "There was a problem deleting root directory, directory \"" + directoryInfo.Name +
                       "\" is in use";
            }
            catch (Exception e)
            {
                if (e is SecurityException || e is UnauthorizedAccessException)
                {
                    if (backupDir != "")
                    {
                        CopyAllFilesAndFolders(backupDir, directory);
                        ForceDeleteDirectory(backupDir, true);
                    }
                    return "There was a problem deleting root directory, directory \"" + directoryInfo.Name +
                           "\" has invalid permissions";
                }
                throw;
            }

            // On success the backup is no longer needed. For a backup-cleanup call backupDir is
            // empty, so this returns at once.
            ForceDeleteDirectory(backupDir, true);
            return null;
        }
    }
}
