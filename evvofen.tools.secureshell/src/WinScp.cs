namespace evvofen.tools.secureshell 
{
    using System;
    using System.Diagnostics.Eventing;
    using System.Security.Cryptography;
    using WinSCP;

    /// <summary>
    /// Each call opens and disposes its own WinSCP session. No state is shared between calls.
    /// </summary>
    public class WinScp
    {
        #region Properties
        /// <summary>
        /// Error Location in why class
        /// </summary>
        private static string ClassLocation
        {
            get { return "evvofen.tools.secureshell.WinScp"; }
        }

        /// <summary>
        /// Build an Error Message
        /// </summary>
        /// <param name="sLocation">Error Location, e.g. Function, Sub, Value etc.</param>
        /// <param name="ex">Exception</param>
        private static string ErrorMessage(string sLocation, Exception ex)
        {
            // Yields e.g. "evvofen.tools.secureshell.WinScp.Aws.UploadFile - <exception message>".
            return ClassLocation + "." + sLocation + " - " + ex.Message;
        }
        #endregion
        #region Functions
        /// <summary>
        /// Upload a File to remote Host (private internal use generic Class AWS and WinScp )
        /// </summary>
        /// <param name="hostName">IP Address, the connection from</param>
        /// <param name="userName">User Name for Login to the Server; default = root</param>
        /// <param name="password">Password</param>
        /// <param name="sshHostKeyFingerprint">SSH Host Key Fingerprint, e.g. ssh-rsa 3072 SHA256:xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx</param>
        /// <param name="localFile">Path and Name of the file to upload, e.g. C:\tmp\test.txt</param>
        /// <param name="remoteFile">Path and Name of File to be stored remote, e.g. /usr/data/test.txt</param>
        /// <param name="errOut">Out String if any exception occurs</param>
        /// <param name="preserveTimestamp">Timestamp from Source (On Premise) or set new truth</param>
        /// <param name="deleteLocalFileAfterUpload">Bool flag to delete local file after upload;Default - False </param>
        /// <returns>True/False</returns>
        private static bool UploadFile(string hostName,
                                        string userName,
                                        string password,
                                        string sshHostKeyFingerprint,
                                        string localFile,
                                        string remoteFile,
                                        out string errOut,
                                        bool preserveTimestamp = false,
                                        bool deleteLocalFileAfterUpload = false,
                                        string sshPrivateKeyPath = null,
                                        string privateKeyPassphrase = null)
        {
            bool bReturn = false;
            errOut = "";
            try
            {
                // Session.Open fails when the server's host key does not match
                // sshHostKeyFingerprint. The call then returns false with the reason in errOut.
                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Scp,
                    HostName = hostName,
                    UserName = userName,
                    Password = password,
                    SshHostKeyFingerprint = sshHostKeyFingerprint,
                    SshPrivateKeyPath = sshPrivateKeyPath,
                    PrivateKeyPassphrase = privateKeyPassphrase
                };

                TransferOptions transferOptions = new TransferOptions();
                // With null permissions, no mode is set on the uploaded file, so the server's
                // default applies.
                transferOptions.FilePermissions = null;
                // When false, the remote file gets the time of the upload instead of the local
                // file's timestamp.
                transferOptions.PreserveTimestamp = preserveTimestamp;

                using (Session session = new Session())
                {
                    session.Open(sessionOptions);

                    // Upload files
                    TransferOperationResult transferResult =
                        session.PutFiles(localFile, remoteFile, deleteLocalFileAfterUpload, transferOptions);

                    // Throw on any error
                    transferResult.Check();
                    // Reached only when Check found no failed transfer, so true means every
                    // matched file was sent.
                    bReturn = true;
                }
            }
            catch (Exception ex)
            {
                errOut = ErrorMessage("UploadFile", ex);
            }
            return bReturn;
        }
        public static bool Upload(string hostName,
                                    string userName,
                                    string password,
                                    string sshHostKeyFingerprint,
                                    string sshPrivateKeyPath,
                                    string privateKeyPassphrase,
                                    string localFile,
                                    string remoteFile,
                                    out string errOut)
        {
            // Named arguments skip the two flags, so timestamp preservation and local deletion
            // stay off in this overload.
            return UploadFile(hostName, userName, password, sshHostKeyFingerprint, localFile, remoteFile, out errOut,
                              sshPrivateKeyPath: sshPrivateKeyPath, privateKeyPassphrase: privateKeyPassphrase);
        }
        public static bool Upload(string hostName,
                                    string userName,
                                    string password,
                                    string sshHostKeyFingerprint,
                                    string localFile,
                                    string remoteFile,
                                    out string errOut,
                                    bool preserveTimestamp = false,
                                    bool deleteLocalFileAfterUpload = false)
        {
            // No key path or passphrase is passed, so only password authentication is configured.
            return UploadFile(hostName, userName, password, sshHostKeyFingerprint, localFile, remoteFile, out errOut, preserveTimestamp, deleteLocalFileAfterUpload);
        }
        #endregion

        #region Internal Class for one Simple Function: Upload a File to AWS since 06.11.2022

        public class Aws
        {

            #region Event Handler

            /// <summary>
            /// These are public delegate fields, not events. Outside code can replace a subscriber
            /// list by plain assignment, not only add to it.
            /// </summary>
            public EventHandler<string> CurrentStatus;

            public EventHandler<string> CurrentStatusFileOnly;
            public EventHandler<string> CurrentStatusPercentOnly;

            protected virtual void SetCurrentStatus(string e)
            {
                CurrentStatus?.Invoke(this, e);
            }
            protected virtual void SetCurrentStatusFileOnly(string e)
            {
                CurrentStatusFileOnly?.Invoke(this, e);
            }
            protected virtual void SetCurrentStatusPercentOnly(string e)
            {
                CurrentStatusPercentOnly?.Invoke(this, e);
            }
            #endregion

            /// <summary>
            /// Upload a File to remote Host (private internal use)
            /// </summary>
            /// <param name="hostName">IP Address, the connection from</param>
            /// <param name="userName">User Name for Login to the Server; default = root</param>
            /// <param name="password">Password</param>
            /// <param name="sshHostKeyFingerprint">SSH Host Key Fingerprint, e.g. ssh-rsa 3072 SHA256:xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx</param>
            /// <param name="sshPrivateKeyPath">SSH Privat Key Path/Name, P/S: P/Invoke To call putty.exe just to retrieve the SSH Host Key Fingerprint wasn't successfull.</param>
            /// <param name="privateKeyPassphrase">aka -pw option</param>
            /// <param name="localFile">Path and Name of the file to upload, e.g. C:\tmp\test.txt</param>
            /// <param name="remoteFile">Path and Name of File to be stored remote, e.g. /usr/data/test.txt</param>
            /// <param name="errOut">Out String if any exception occurs</param>
            /// <param name="fsProtocol">The actual default to use SCP should be 2, else winscp would launch sftp .</param>
            /// <param name="shell">default "/bin/bash"  If you want to use another shell, simply replace the shell meta character with the desired value. Only bash, sh and ksh are supported at the moment. This is meant to be used with Server software that forcibly replaces the configured shell with another, like Huawei.</param>
            /// <param name="listingCommand">allows you to redefine what command will be used to list directory contents.By default ls -la if that fails, ls -l is used If you change the default command, you may break WinSCP's directory listing logic.</param>
            /// <param name="preserveTimestamp">Timestamp from Source (On Premise) or set new truth</param>
            /// <param name="deleteLocalFileAfterUpload">Bool flag to delete local file after upload;Default - False </param>
            /// <returns>True/False</returns>
            private static bool UploadFile(string hostName,
                                            string userName,
                                            string password,
                                            string sshHostKeyFingerprint,
                                            string sshPrivateKeyPath,
                                            string privateKeyPassphrase,
                                            string localFile,
                                            string remoteFile,
                                            out string errOut,
                                            string fsProtocol = "2",
                                            string considerDst = "0",
                                            string shell = "/bin/bash",
                                            string listingCommand = "ls%20-gla",
                                            bool preserveTimestamp = false,
                                            bool deleteLocalFileAfterUpload = false)
            {
                bool bReturn = false;
                errOut = "";
                try
                {
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = hostName,
                        UserName = userName,
                        Password = password,
                        SshHostKeyFingerprint = sshHostKeyFingerprint
                        , SshPrivateKeyPath = sshPrivateKeyPath
                        , PrivateKeyPassphrase = privateKeyPassphrase
                    };
                    // Raw settings are passed to WinSCP by name, with every value as a string. In
                    // listingCommand, "%20" stands for a space.
                    sessionOptions.AddRawSettings("FSProtocol", fsProtocol);
                    sessionOptions.AddRawSettings("ConsiderDST", considerDst);
                    sessionOptions.AddRawSettings("Shell", shell);
                    sessionOptions.AddRawSettings("ListingCommand", listingCommand);

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.FilePermissions = null;
                    transferOptions.PreserveTimestamp = preserveTimestamp;

                    using (Session session = new Session())
                    {
                        // Being static, this method has no instance to raise status through.
                        // Callers that need progress use UploadFileObject.
                        session.FileTransferProgress += (ss, ee) =>
                        {
                            String filename = ee.FileName;
                        };
                        // The progress handler is attached before Open and PutFiles so that the
                        // first file's progress is seen.
                        session.Open(sessionOptions);

                        // Upload files
                        TransferOperationResult transferResult =
                            session.PutFiles(localFile, remoteFile, deleteLocalFileAfterUpload, transferOptions);

                        // Throw on any error
                        transferResult.Check();
                        bReturn = true;
                    }
                }
                catch (Exception ex)
                {
                    errOut = ErrorMessage("Aws.UploadFile", ex);
                }
                return bReturn;
            }
            public bool UploadFileObject(string hostName,
                                            string userName,
                                            string password,
                                            string sshHostKeyFingerprint,
                                            string sshPrivateKeyPath,
                                            string privateKeyPassphrase,
                                            string localFile,
                                            string remoteFile,
                                            out string errOut,
                                            string fsProtocol = "2",
                                            string considerDst = "0",
                                            string shell = "/bin/bash",
                                            string listingCommand = "ls%20-gla",
                                            bool preserveTimestamp = false,
                                            bool deleteLocalFileAfterUpload = false)
            {
                bool bReturn = false;
                errOut = "";
                try
                {
                    SessionOptions sessionOptions = new SessionOptions
                    {
                        Protocol = Protocol.Sftp,
                        HostName = hostName,
                        UserName = userName,
                        Password = password,
                        SshHostKeyFingerprint = sshHostKeyFingerprint
                        , SshPrivateKeyPath = sshPrivateKeyPath
                        , PrivateKeyPassphrase = privateKeyPassphrase
                    };
                    sessionOptions.AddRawSettings("FSProtocol", fsProtocol);
                    sessionOptions.AddRawSettings("ConsiderDST", considerDst);
                    sessionOptions.AddRawSettings("Shell", shell);
                    sessionOptions.AddRawSettings("ListingCommand", listingCommand);

                    TransferOptions transferOptions = new TransferOptions();
                    transferOptions.FilePermissions = null;
                    transferOptions.PreserveTimestamp = preserveTimestamp;

                    using (Session session = new Session())
                    {
                        session.FileTransferProgress += (ss, ee) =>
                        {
                            // Progress reports without a file name are skipped, so subscribers
                            // never receive a null name.
                            if (ee.FileName != null)
                            {
                                SetCurrentStatusFileOnly(ee.FileName);
                                // FileProgress is a fraction from 0 to 1, so 0.25 is sent as "25".
                                // Fractions that are not whole percentages keep their decimals,
                                // e.g. "33.3333333333333".
                                SetCurrentStatusPercentOnly(String.Format("{0}", ee.FileProgress * 100));

                                // Combined text, e.g. "data.csv 25%". It is raised on every
                                // progress report, so subscribers should expect many calls per
                                // file.
                                SetCurrentStatus(String.Format("{0} {1}%", ee.FileName, ee.FileProgress * 100));
                            }
                        };
                        session.Open(sessionOptions);

                        // Upload files
                        TransferOperationResult transferResult =
                            session.PutFiles(localFile, remoteFile, deleteLocalFileAfterUpload, transferOptions);

                        // Throw on any error
                        transferResult.Check();
                        bReturn = true;
                    }
                }
                catch (Exception ex)
                {
                    // The location names the method, so messages read
                    // "evvofen.tools.secureshell.WinScp.Aws.UploadFileObject - <exception
                    // message>".
                    errOut = ErrorMessage("Aws.UploadFileObject", ex);
                }
                return bReturn;
            }

            public static bool Upload(string hostName,
                                        string userName,
                                        string password,
                                        string sshHostKeyFingerprint,
                                        string sshPrivateKeyPath,
                                        string privateKeyPassphrase,
                                        string localFile,
                                        string remoteFile,
                                        out string errOut,
                                        string fsProtocol = "2",
                                        string considerDst = "0",
                                        string shell = "/bin/bash",
                                        string listingCommand = "ls%20-gla",
                                        bool preserveTimestamp = false,
                                        bool deleteLocalFileAfterUpload = false)
            {
                // Forwards every argument unchanged, including the raw setting values.
                return UploadFile(hostName, userName, password, sshHostKeyFingerprint, sshPrivateKeyPath, privateKeyPassphrase, localFile, remoteFile, out errOut, fsProtocol, considerDst, shell, listingCommand, preserveTimestamp, deleteLocalFileAfterUpload);
            }
            public static bool Upload(string hostName,
                                        string userName,
                                        string password,
                                        string sshHostKeyFingerprint,
                                        string sshPrivateKeyPath,
                                        string privateKeyPassphrase,
                                        string localFile,
                                        string remoteFile,
                                        out string errOut)
            {
                // All raw settings and both flags take their defaults: FSProtocol "2", ConsiderDST
                // "0", shell "/bin/bash", listing "ls%20-gla", no timestamp preservation, no local
                // deletion.
                return UploadFile(hostName, userName, password, sshHostKeyFingerprint, sshPrivateKeyPath, privateKeyPassphrase, localFile, remoteFile, out errOut);
            }

        }
        #endregion
    }
}
