/*
 * Wraps SSH.NET to give one-call operations against a remote host: a connection test, running a
 * shell command and reading its output, SCP download into a string, a local file or a local
 * directory, and SCP upload of one file or a whole directory tree. Every operation builds its own
 * connection from host, user, password and the Port property, catches any exception, and reports
 * it through an out string built by ErrorMessage, returning false or a string instead of throwing.
 * The static helpers create a fresh instance per call, so they always use port 22 and nobody can
 * subscribe to their progress events. Downloads raise CurrentFile and DownloadStatus, uploads
 * raise CurrentFile and UploadStatus, with percentages from CalcPercentage.
 */
namespace evvofen.tools.secureshell 
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Diagnostics.Eventing;
    using Renci.SshNet;
    using Renci.SshNet.Common;

    /// <summary>
    /// Holds only a configurable Port and, during a single download call, the SCP client in
    /// _scpClient; every public method can be called repeatedly on the same instance.
    /// </summary>
    public class Ssh
    {
        #region Member
        /// <summary>
        /// ScpClient
        /// </summary>
        private ScpClient _scpClient;
        #endregion

        #region Property
        /// <summary>
        /// Error Location in why class
        /// </summary>
        private string ClassLocation
        {
            // Prefix used by ErrorMessage so every reported error names this class.
            get { return "evvofen.tools.secureshell.Ssh"; }
        }

        /// <summary>
        /// Build an Error Message
        /// </summary>
        /// <param name="sLocation">Error Location, e.g. Function, Sub, Value etc.</param>
        /// <param name="ex">Exception</param>
        private string ErrorMessage(string classLocation, string sLocation, Exception ex)
        {
            // Example: location "GetFile" and an exception message "Connection refused" give
            // "evvofen.tools.secureshell.Ssh.GetFile - Connection refused".
            return classLocation + "." + sLocation + " - " + ex.Message;
        }

        /// <summary>
        /// Build an unique rsa key bases on actual DateTime
        /// </summary>
        private string Rsakey
        {
            // Concatenates year, month, day, hour, minute and second with no separators or zero
            // padding, each taken from its own DateTime.Now read; every ConnectionInfo here passes
            // this string as the user name of the second authentication method.
            get { return string.Format("{0}{1}{2}{3}{4}{5}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second); }
        }

        /// <summary>
        /// SSH Port of the Host
        /// </summary>
        public int Port { get; set; } = 22;
        #endregion
        #region Functions
        #region Connection Functions
        /// <summary>
        /// Test if we can connect to host
        /// </summary>
        public bool CanConnect(string host, string user, string password, out string errMsg)
        {
            // Result stays false unless both Connect and shell start return without throwing.
            bool bReturn = false;
            errMsg = "";
            try
            {
                // The connection offers password authentication first and a key-based method
                // second, built the same way in every method of this class.
                var conInfo = new ConnectionInfo(host, Port, user, new PasswordAuthenticationMethod(user, password), new PrivateKeyAuthenticationMethod(Rsakey));
                using (var sshclient = new SshClient(conInfo))
                {
                    PipeStream pipe = new PipeStream();
                    sshclient.Connect();
                    // Shell input is an empty PipeStream, its output goes to the process console
                    // and extended output to a throwaway MemoryStream; opening it proves a channel
                    // can be created, not just that login worked.
                    var shell = sshclient.CreateShell(pipe, Console.OpenStandardOutput(), new MemoryStream());
                    shell.Start();
                    sshclient.Disconnect();
                }
                // Reached only after Disconnect, so a true result means a full connect, shell and
                // disconnect cycle succeeded.
                bReturn = true;
            }
            catch (Exception ex)
            {
                errMsg = ErrorMessage(ClassLocation, "CanConnect", ex);
            }

            return bReturn;
        }

        /// <summary>
        /// Test if the Connection from the beginning is alive.
        /// </summary>
        public static bool ConnectionAlive(string host, string user, string password, out string errMsg )
        {
            // A new instance is used, so Port is the default 22 whatever port another instance was
            // given.
            Ssh ssh = new Ssh();
            return ssh.CanConnect(host, user, password, out errMsg );
        }

        /// <summary>
        /// Test if we can connect to host
        /// </summary>
        /// <param name="tryXTimes"> Times to check if the connection is alive, based on internal Test Connection function</param>
        public bool CanConnect(string host, string user, string password, out string errMsg, int tryXTimes)
        {
            bool bReturn = false;
            errMsg = "";
            try
            {
                // Attempts run back to back with no delay; tryXTimes of zero or less skips the
                // loop and returns false with an empty errMsg. Example: three tries where the
                // first two fail and the third succeeds return true with errMsg "" from the last
                // attempt; if all fail, errMsg holds only the last failure.
                for (int count = 0; count < tryXTimes; count++)
                {
                    if (CanConnect(host, user, password, out errMsg))
                    {
                        bReturn = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ErrorMessage(ClassLocation, "CanConnect", ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Connect to Host and Run Command
        /// </summary>
        /// <returns>Result of Command</returns>
        public string ConnectRunCommand(string host, string user, string password, string runCommand, out string errMsg)
        {
            string sReturn = "";
            errMsg = "";
            try
            {
                var conInfo = new ConnectionInfo(host, Port, user, new PasswordAuthenticationMethod(user, password), new PrivateKeyAuthenticationMethod(Rsakey));

                // Receive Output from Command and convert to String
                var memStream = new MemoryStream();

                using (var sshClient = new SshClient(conInfo))
                {
                    PipeStream pipe = new PipeStream();

                    sshClient.Connect();
                    // A shell is opened just as in CanConnect; the command itself then runs on its
                    // own channel created from the same client.
                    var shell = sshClient.CreateShell(pipe, Console.OpenStandardOutput(), new MemoryStream());
                    shell.Start();
                    SshCommand sshCommand = sshClient.CreateCommand(runCommand);

                    // The command is started asynchronously and the wait handle blocks until it
                    // completes, so OutputStream holds its full standard output before it is
                    // copied.
                    var asy = sshCommand.BeginExecute();

                    asy.AsyncWaitHandle.WaitOne();
                    sshCommand.OutputStream.CopyTo(memStream);

                    // EndExecute finishes the asynchronous call after the output has been
                    // captured, then the client disconnects before the result is decoded.
                    sshCommand.EndExecute(asy);
                    sshClient.Disconnect();
                }

                // CopyTo leaves the position at the end; without rewinding, ReadToEnd would return
                // an empty string.
                memStream.Position = 0;
                StreamReader rdr = new StreamReader(memStream);
                sReturn = rdr.ReadToEnd();
                rdr.Dispose();
                memStream.Dispose();
            }
            catch (Exception ex)
            {
                // On failure the return value stays "", which looks the same as a command with no
                // output, so callers must check errMsg.
                errMsg = ErrorMessage(ClassLocation, "ConnectRunCommand", ex);
            }
            return sReturn;
        }

        /// <summary>
        /// Run Command on Host with a new connection
        /// </summary>
        public static string RunCommand(string host, string user, string password, string runCommand, out string errMsg)
        {
            Ssh ssh = new Ssh();
            // Opens and closes a connection on port 22 for this one command.
            return ssh.ConnectRunCommand(host, user, password, runCommand, out errMsg);
        }


        #endregion

        #region GetFile Functions
        /// <summary>
        /// Get File From a Host
        /// </summary>
        /// <returns>File Content</returns>
        public string GetFile(string host, string user, string password, string runCommand, out string errMsg)
        {
            // runCommand is not run as a command here; it is passed to Download as the remote file
            // path.
            string content = string.Empty;
            errMsg = "";
            try
            {
                using (MemoryStream mstream = new MemoryStream())
                {
                    // Because finally always disposes and nulls _scpClient, this branch creates a
                    // fresh client on every call.
                    if (_scpClient == null)
                    {
                        var conInfo = new ConnectionInfo(host, Port, user, new PasswordAuthenticationMethod(user, password), new PrivateKeyAuthenticationMethod(Rsakey));
                        _scpClient = new ScpClient(conInfo);
                        _scpClient.Connect();
                    }
                    // Guards the case where a client exists but is no longer connected.
                    if (!_scpClient.IsConnected)
                        _scpClient.Connect();
                    // The handler is attached to a client that is disposed in finally, so handlers
                    // do not pile up across calls.
                    _scpClient.Downloading += (sender, e) =>
                    {
                        OnCurrentFile(e.Filename);
                        OnDownloadStatus(CalcPercentage(e.Downloaded, e.Size));
                    };

                    using (mstream)
                    {
                        // The whole remote file is buffered in memory and then decoded as text, so
                        // this suits small text files.
                        _scpClient.Download(runCommand, mstream);
                        mstream.Position = 0;

                        StreamReader sRdr = new StreamReader(mstream);
                        content = sRdr.ReadToEnd();
                        sRdr.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, a failure returns the exception message as content, so
                // a non-empty result alone does not mean success; check errMsg.
                content = ex.Message;
                errMsg = ErrorMessage(ClassLocation, "GetFile", ex);
            }
            finally
            {
                // Runs on success and failure so the connection is closed and the next call starts
                // from a null field.
                _scpClient?.Dispose();
                _scpClient = null;
            }
            return content;
        }
        public static string GetFileFromHost(string host, string user, string password, string runCommand, out string errMsg)
        {
            Ssh ssh = new Ssh();
            // Uses a fresh instance on port 22, so no progress events can be observed.
            return ssh.GetFile(host, user, password, runCommand, out errMsg);
        }


        /// <summary>
        /// Download a File from Host
        /// </summary>
        public bool DownloadFile(string host, string user, string password, string remoteFileAndPath, string localFileAndPath, out string errorMsg)    
        {
            bool bReturn = false;
            errorMsg = "";
            try
            {
                // Create The File Info of the localPath folder and file
                FileInfo fileInfo = new FileInfo(localFileAndPath);

                if (_scpClient == null)
                {
                    // Created fresh on each call for the same reason as in GetFile, since finally
                    // clears the field.
                    var conInfo = new ConnectionInfo(host, Port, user, new PasswordAuthenticationMethod(user, password), new PrivateKeyAuthenticationMethod(Rsakey));
                    _scpClient = new ScpClient(conInfo);
                    _scpClient.Connect();
                }

                _scpClient.Downloading += (sender, e) =>
                {
                    OnCurrentFile(e.Filename);
                    OnDownloadStatus(CalcPercentage(e.Downloaded, e.Size));
                };

                // Writes the remote file to the local path given by fileInfo; bReturn becomes true
                // only if this returns without throwing.
                _scpClient.Download(remoteFileAndPath, fileInfo);
                bReturn = true;
            }
            catch(Exception ex)
            {
                errorMsg = ErrorMessage(ClassLocation, "DownloadFile", ex);
            }
            finally
            {
                // Releases the client whether the download succeeded or failed.
                _scpClient?.Dispose();
                _scpClient = null;
            }
            return bReturn;
        }
        public static bool DownloadFileFromHost(string host, string user, string password, string remoteFileAndPath, string localFileAndPath, out string errorMsg)
        {
            Ssh ssh = new Ssh();
            return ssh.DownloadFile(host, user, password, remoteFileAndPath, localFileAndPath, out errorMsg);
        }

        /// <summary>
        /// Download a Directory from Host Path
        /// </summary>
        public bool DownloadDirectory(string host, string user, string password, string remotePath, string localPath, out string errorMsg)    
        {
            bool bReturn = false;
            errorMsg = "";
            try
            {
                // Create The Directory Info of the localPath folder and file
                DirectoryInfo directoryInfo = new DirectoryInfo(localPath);

                if (_scpClient == null)
                {
                    // A new client per call; the field is cleared again in finally.
                    var conInfo = new ConnectionInfo(host, Port, user, new PasswordAuthenticationMethod(user, password), new PrivateKeyAuthenticationMethod(Rsakey));
                    _scpClient = new ScpClient(conInfo);
                    _scpClient.Connect();
                }

                _scpClient.Downloading += (sender, e) =>
                {
                    OnCurrentFile(e.Filename);
                    OnDownloadStatus(CalcPercentage(e.Downloaded, e.Size));
                };

                // Copies the remote directory into the local directory named by localPath.
                _scpClient.Download(remotePath, directoryInfo);
                bReturn = true;
            }
            catch(Exception ex)
            {
                // The reported location reads DownloadFile, so messages from this method carry the
                // same prefix as those from DownloadFile.
                errorMsg = ErrorMessage(ClassLocation, "DownloadFile", ex);
            }
            finally
            {
                _scpClient?.Dispose();
                _scpClient = null;
            }
            return bReturn;
        }
        public static bool DownloadDirectoryFromHost(string host, string user, string password, string remotePath, string localPath, out string errMsg)
        {
            Ssh ssh = new Ssh();
            return ssh.DownloadDirectory(host, user, password, remotePath, localPath, out errMsg);
        }
        #endregion

        #region Upload Functions
        public static bool UploadLocalDirectoryToHostDirectory(string ipAddress, string uid, string pwd, DirectoryInfo localPath, string pathOnHost, out string errMsg)
        {
            Ssh ssh = new Ssh();
            // Static entry taking a DirectoryInfo; runs the recursive upload on a new instance
            // with port 22.
            return ssh.UploadDirectoryToHost(ipAddress, uid, pwd, localPath, pathOnHost, out errMsg);
        }

        /// <summary>
        /// Upload a local Directory Path to an Remote Path
        /// </summary>
        /// <param name="localPath">String Path will convert to DirectoryInfo</param>
        public static bool UploadLocalDirectoryToHostDirectory(string ipAddress, string uid, string pwd, string localPath, string pathOnHost, out string errMsg)
        {
            Ssh ssh = new Ssh();
 
            // Only wraps the path; whether the directory exists is found out when
            // UploadDirectoryToHost lists its files.
            DirectoryInfo localPathInfo = new DirectoryInfo(localPath);
            
            return ssh.UploadDirectoryToHost(ipAddress, uid, pwd, localPathInfo, pathOnHost, out errMsg);
        }



        /// <summary>
        /// Upload A File
        /// </summary>
        /// <param name="host">Ip Address</param>
        /// <param name="user">User</param>
        /// <param name="password">Password</param>
        /// <param name="localPath">Local Folder, e.g. C:/tmp/</param>
        /// <param name="localFileName">File Name for Upload from Local Folder, e.g. temp.txt</param>
        /// <param name="remoteFile">Destination File, e.g. temp.txt</param>
        /// <param name="remoteFilePath">Remote Folder, e.g. /temp/</param>
        /// <param name="errorMsg">Error Message</param>
        public bool UploadFile(string host, string user, string password, string localPath, string localFileName, string remoteFile, string remoteFilePath, out string errorMsg)
        {
            bool bReturn = false;
            errorMsg = "";
            try
            {
                ConnectionInfo conInfo = new ConnectionInfo(host, Port, user, new PasswordAuthenticationMethod(user, password), new PrivateKeyAuthenticationMethod(Rsakey));
                // Folder and file name are joined by plain concatenation, so localPath needs a
                // trailing separator: "C:/tmp/" + "temp.txt" gives "C:/tmp/temp.txt".
                FileInfo fileInfo = new FileInfo(localPath + localFileName);

                if(fileInfo != null)
                {
                    using (var sshClient = new ScpClient(conInfo))
                    {
                        sshClient.Connect();
                        Exception transferError = null;
                        // Transfer errors raised through the event are captured here and rethrown
                        // after Upload, so they end up in errorMsg and the method returns false.
                        sshClient.ErrorOccurred += (sender,e) => {
                            transferError = e.Exception;
                        };
                        sshClient.Uploading += (sender, e) =>
                        {
                            OnCurrentFile(e.Filename);
                            OnUploadStatus(CalcPercentage(e.Uploaded, e.Size));
                        };

                        // No separator is inserted: "/temp/" + "temp.txt" gives "/temp/temp.txt",
                        // so remoteFilePath must end with "/".
                        string remoteFileAndPath = remoteFilePath + remoteFile;
                        sshClient.Upload(fileInfo, remoteFileAndPath);
                        if (transferError != null)
                            throw new Exception(transferError.Message);
                        // Disconnect is reached only when no transfer error was recorded;
                        // otherwise the using block closes the client.
                        sshClient.Disconnect();
                        bReturn = true;
                    }
                }
            }
            catch(Exception ex)
            {
                errorMsg = ErrorMessage(ClassLocation, "UploadFile", ex);
            }
            return bReturn;
        }

        /// <summary>
        /// Upload a Directory from an Local Folder to the Host
        /// </summary>
        /// <param name="localPath">Source Directory on Local File System</param>
        /// <param name="pathOnHost">Means to becomes the Files are in directory (Destination Path)</param>
        public bool UploadDirectoryToHost(string ipAddress, string uid, string pwd, DirectoryInfo localPath, string pathOnHost, out string errMsg)
        {
            bool bReturn = false;
            errMsg = "";
            try
            {
                // Get Files from directory
                FileInfo[] fInfo = localPath.GetFiles("*.*");

                if(fInfo == null)
                {
                    throw new Exception("No Files in Path to upload!");
                }

                // Each file opens its own connection through UploadFile; the first failure returns
                // false with that file's errMsg, and files already uploaded stay on the host.
                foreach (FileInfo fI in fInfo)
                {
                    string localFileName = fI.Name;
                    // The local folder gets "/" appended so UploadFile's concatenation yields a
                    // valid file path; pathOnHost must likewise end with "/".
                    string localFilePath = localPath.FullName + "/";
                    
                    if (!UploadFile(ipAddress, uid, pwd, localFilePath, localFileName, localFileName, pathOnHost, out errMsg))
                        return false;
                }

                // Check if a subdirectory has a file to upload
                DirectoryInfo[] dInfo = localPath.GetDirectories();

                // Subdirectories are handled after the files of the current folder, depth first.
                foreach(DirectoryInfo dI in dInfo)
                {
                    // A subdirectory goes to a folder of its name on the host, made when missing
                    string subPathOnHost = pathOnHost + dI.Name + "/";
                    // Each single quote in the path is replaced by '\'' so the whole path stays
                    // one quoted shell argument; example: /a/b'c/ becomes '/a/b'\''c/'. The result
                    // and errMsg of this call are overwritten by the recursive call, so a failed
                    // mkdir shows up only through the uploads that follow.
                    ConnectRunCommand(ipAddress, uid, pwd, "mkdir -p '" + subPathOnHost.Replace("'", "'\\''") + "'", out errMsg);
                    if (!UploadDirectoryToHost(ipAddress, uid, pwd, dI, subPathOnHost, out errMsg))
                        return false;
                }
                // Only reached when every file in this folder and every subfolder uploaded.
                bReturn = true;
            }
            catch(Exception ex)
            {
                errMsg = ErrorMessage(ClassLocation, "UploadDirectoryToHost", ex);
            }
            return bReturn;
        }
        public static bool UploadFileToHost(string host, string user, string password, string localPath, string localFileName, string remoteFile, string remoteFilePath, out string errorMsg)
        {
            Ssh ssh = new Ssh();
            // Fresh instance on port 22, so upload progress events cannot be observed.
            return ssh.UploadFile(host, user, password, localPath, localFileName, remoteFile, remoteFilePath, out errorMsg);
        }
        #endregion
        #endregion

        #region EventHandler
        /// <summary>
        /// Both status events carry a percentage from CalcPercentage, raised on each progress
        /// notification of the SCP client.
        /// </summary>
        public event EventHandler<int> UploadStatus;
        public event EventHandler<int> DownloadStatus;
        public event EventHandler<string> CurrentFile;
        protected virtual void OnUploadStatus(int e)
        {
            UploadStatus?.Invoke(this, e);
        }
        protected virtual void OnDownloadStatus(int e)
        {
            DownloadStatus?.Invoke(this, e);
        }
        protected virtual void OnCurrentFile(string e)
        {
            CurrentFile?.Invoke(this, e);
        }

        /// <summary>
        /// Integer division truncates: 1023 of 1024 bytes gives 99, and 512 of 2048 gives 25.
        /// </summary>
        private int CalcPercentage(long current, long size)
        {
            int result = 0;
            try
            {
                // A size of zero makes the long division throw DivideByZeroException, which is
                // reported as 100 so an empty file shows as complete.
                result = Convert.ToInt32((current * 100) / size);
            }
            catch (System.DivideByZeroException)
            { result = 100;  }
            return result;
        }
        #endregion
    }
}
