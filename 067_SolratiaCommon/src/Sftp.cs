/*
 * Wraps an SSH.NET SftpClient behind the ISftp contract: Connect builds the connection and keeps
 * the client as shared state, and the upload, download and listing methods all act on that client,
 * so Connect has to succeed before any of them is called. DisConnect and DisposeClient release the
 * client and set it back to null. Local files are opened and created only through the injected
 * IFileSystem, and the remote side works on streams. In every public method, failures become a
 * SolratiaException whose SystemMessage carries an error code plus host, user and the original
 * message, while a SolratiaException already in flight is rethrown unchanged.
 */
using Solratia.Common.Fehlercodes;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Solratia.Common
{
    public class Sftp : ISftp
    {
        /// <summary>
        /// Local reads and writes go through this abstraction, never through System.IO.File
        /// directly.
        /// </summary>
        private readonly IFileSystem filesystem;
        /// <summary>
        /// Host and User are set in Connect and then read by every catch block to build the error
        /// message, so they describe the last attempted connection even after a failure.
        /// </summary>
        private ConnectionInfo ConnNfo { get; set; }
        /// <summary>
        /// Null before Connect, after a failed Connect and after DisConnect; the transfer and
        /// listing methods call it without a null check, so using them then raises a
        /// NullReferenceException that the general catch turns into SftpConnectionError.
        /// </summary>
        private SftpClient SftpClient { get; set; }
        private string Host { get; set; }
        private int Port { get; set; }
        private string User { get; set; }
        private string Password { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filesystem"></param>
        public Sftp(IFileSystem filesystem)
        {
            this.filesystem = filesystem;
        }

        /// <summary>
        /// Verbindet sich mit dem übergegebenen Host.
        /// </summary>
        /// <param name="host">Hostname des Servers</param>
        /// <param name="port">Port des Servers</param>
        /// <param name="user">Username</param>
        /// <param name="password">Password</param>
        public void Connect(string host, int port, string user, string password)
        {
            // Stored before anything can fail, so the catch blocks below already have host and
            // user for their messages.
            this.Host = host;
            this.Port = port;
            this.User = user;
            this.Password = password;
            // Built outside the try, so any exception from building the connection info reaches
            // the caller untranslated and no client exists yet.
            this.ConnNfo = new ConnectionInfo(this.Host, this.Port, this.User, new PasswordAuthenticationMethod(this.User, this.Password));
            try
            {
                this.SftpClient = new SftpClient(this.ConnNfo);
                // Applied to the client's connection info before Connect, so the 30-second limit
                // already covers the connect attempt.
                this.SftpClient.ConnectionInfo.Timeout = TimeSpan.FromSeconds(30);
                this.SftpClient.HostKeyReceived += (sender, e) => { e.CanTrust = true; };
                this.SftpClient.Connect();
            }
            catch (InvalidOperationException ex)
            {
                // The specific SSH.NET and socket exceptions are caught before the general catch
                // so each gets its own error code; every path disposes the half-built client
                // first, so IsConnected reads false after a failed Connect.
                this.DisposeClient();
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                this.DisposeClient();
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                this.DisposeClient();
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                this.DisposeClient();
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                // Caught separately so that an already translated error is not wrapped a second
                // time by the general catch below.
                this.DisposeClient();
                throw;
            }
            catch (Exception ex)
            {
                this.DisposeClient();
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }

        /// <summary>
        /// Trennen der Verbindung
        /// </summary>
        public void DisConnect()
        {
            try
            {
                // Skipped when there is no client; because DisposeClient then nulls the field, a
                // second DisConnect call does nothing and does not throw.
                this.SftpClient?.Disconnect();
                this.DisposeClient();
            }
            catch (ObjectDisposedException ex)
            {
                // A client that was already disposed is reported with the SftpConnectionException
                // code rather than the general SftpConnectionError.
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }

        /// <summary>
        /// SFTP Client disposen und null setzen.
        /// </summary>
        private void DisposeClient()
        {
            // Setting the field to null afterwards is what makes IsConnected and IsAuthenticated
            // report false and lets DisConnect run again without effect.
            this.SftpClient?.Dispose();
            this.SftpClient = null;
        }

        /// <summary>
        /// False whenever no client exists, so it can be queried before Connect or after DisConnect
        /// without throwing.
        /// </summary>
        public bool IsConnected => this.SftpClient?.IsConnected ?? false;

        public bool IsAuthenticated => this.SftpClient?.ConnectionInfo.IsAuthenticated ?? false;

        /// <summary>
        /// Datei uploaden auf den übergebenen Pfad.
        /// </summary>
        /// <param name="uploadLocalFile">Datei welche auf den Remote-Path hochgeladen werden soll</param>
        /// <param name="remoteDirectory">Remote Path</param>
        public void UploadFile(string uploadLocalFile, string remoteDirectory)
        {
            try
            {
                // Changes the client's working directory, and the change stays in effect for later
                // calls that pass relative remote paths.
                this.SftpClient.ChangeDirectory(remoteDirectory);

                // The using block closes the local stream after the upload, also when the upload
                // throws.
                using (var uploadFileStream = filesystem.FileOpen(uploadLocalFile, FileMode.Open, FileAccess.Read))
                {
                    // Only the file name part of the local path is used remotely, e.g.
                    // "/tmp/out/a.txt" is uploaded as "a.txt" into remoteDirectory.
                    this.SftpClient.UploadFile(uploadFileStream, Path.GetFileName(uploadLocalFile));
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }

        /// <summary>
        /// Datei mit übergebenem Dateinamen auf den übergebenen Remote-Path uploaden
        /// </summary>
        /// <param name="localFullFileName">localFullFileName</param>
        /// <param name="remoteFullFileName">remoteFullFileName</param>
        public void UploadFileFullName(string localFullFileName, string remoteFullFileName)
        {
            try
            {
                using (var uploadFileStream = filesystem.FileOpen(localFullFileName, FileMode.Open, FileAccess.Read))
                {
                    // The remote name is passed unchanged; a relative name resolves against the
                    // client's current directory, which an earlier UploadFile or DownloadFile may
                    // have changed.
                    this.SftpClient.UploadFile(uploadFileStream, remoteFullFileName);
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }

        /// <summary>
        /// Datei im übergegebenen Verzeichnis herunterladen.
        /// </summary>
        /// <param name="remoteDirectory">remoteDirectory</param>
        /// <param name="remoteFileName">remoteFileName</param>
        /// <param name="localDirectory">localDirectory</param>
        /// <param name="localFilename">localFilename</param>
        [Obsolete("This method will soon be deprecated. Use DownloadFileName instead.")]
        public void DownloadFile(string remoteDirectory, string remoteFileName, string localDirectory, string localFilename)
        {
            // Makes the directory absolute from the server root, e.g. "data/in" becomes
            // "/data/in"; this check runs before the try, so a null directory fails untranslated.
            if (!remoteDirectory.StartsWith("/"))
            {
                remoteDirectory = "/" + remoteDirectory;
            }
            try
            {
                this.SftpClient.ChangeDirectory(remoteDirectory);

                // The local file is created before the remote read begins.
                using (Stream downloadFileStream = filesystem.FileCreate(Path.Combine(localDirectory, localFilename)))
                {
                    // The remote name is relative here, resolved against the directory just
                    // changed to.
                    this.SftpClient.DownloadFile(remoteFileName, downloadFileStream);
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }

        /// <summary>
        /// Datei im übergegebenen Verzeichnis herunterladen.
        /// <para><paramref name="remoteDirectory"/> + <paramref name="remoteFileName"/> wird zu remoteFullFileName zusammengefügt.</para>
        /// <para><paramref name="localDirectory"/> + <paramref name="localFilename"/> wird zu localFullFilename zusammengefügt.</para>
        /// </summary>
        /// <param name="remoteDirectory">remoteDirectory</param>
        /// <param name="remoteFileName">remoteFileName</param>
        /// <param name="localDirectory">localDirectory</param>
        /// <param name="localFilename">localFilename</param>
        public void DownloadFileName(string remoteDirectory, string remoteFileName, string localDirectory, string localFilename)
        {
            // Same root prefixing as DownloadFile, also outside the try.
            if (!remoteDirectory.StartsWith("/"))
            {
                remoteDirectory = "/" + remoteDirectory;
            }
            try
            {
                // The local path is joined with Path.Combine, e.g. "C:\in" and "a.txt" give
                // "C:\in\a.txt".
                using (Stream downloadFileStream = filesystem.FileCreate(Path.Combine(localDirectory, localFilename)))
                {
                    // Builds one absolute remote path without changing the working directory:
                    // "/data/out/" or "data/out" with "a.txt" both become "/data/out/a.txt" after
                    // TrimEnd removes the trailing slashes and one slash is added back.
                    this.SftpClient.DownloadFile(remoteDirectory.TrimEnd('/') + "/" + remoteFileName, downloadFileStream);
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }


        /// <summary>
        /// Datei im übergegebenen Verzeichnis herunterladen.
        /// </summary>
        /// <param name="remoteFullFileName">remoteFullFileName</param>
        /// <param name="localFullFilename">localFullFilename</param>
        public void DownloadFileFullName(string remoteFullFileName, string localFullFilename)
        {
            // Only a leading slash is added, e.g. "in/a.txt" becomes "/in/a.txt"; the rest of the
            // path is used exactly as given.
            if (!remoteFullFileName.StartsWith("/"))
            {
                remoteFullFileName = "/" + remoteFullFileName;
            }
            try
            {
                // Unlike DownloadFileName, the local path is not combined here; the caller
                // supplies the full local file name.
                using (Stream downloadFileStream = filesystem.FileCreate(localFullFilename))
                {
                    this.SftpClient.DownloadFile(remoteFullFileName, downloadFileStream);
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message));
            }
        }

        /// <summary>
        /// Übergebenen Pfad durchforsten.
        /// </summary>
        /// <param name="path">Pfad</param>
        public List<PhysicallyFile> GetFiles(string path)
        {
            try
            {
                // The full listing is fetched before filtering; an empty directory gives an empty
                // list, and entries that are not regular files never reach the result.
                var directories = this.SftpClient.ListDirectory(path);
                var list = new List<PhysicallyFile>();
                foreach (var directoryEntry in directories)
                {
                    //nur Dateien behandeln, Unterverzeichnisse nicht.
                    if (directoryEntry.IsRegularFile)                    
                    {
                        // Directory keeps the trailing slash: FullName "/data/out/a.txt" (15
                        // chars) minus Name "a.txt" (5 chars) gives Substring(0, 10) =
                        // "/data/out/"; only if FullName does not end with Name does Replace
                        // remove every occurrence of Name instead. FileSize is the byte count as a
                        // string.
                        list.Add(new PhysicallyFile
                        {
                            FileName = directoryEntry.Name,
                            //annahme: @"/var/opt/serviceflow/data/outbound" + @"/next_outbound_file.txt"
                            //wir möchten gerne aber nur .Directory, also muss "next_outbound_file.txt" herausgesplittet werden.
                            Directory = directoryEntry.FullName.EndsWith(directoryEntry.Name, StringComparison.Ordinal)
                                ? directoryEntry.FullName.Substring(0, directoryEntry.FullName.Length - directoryEntry.Name.Length)
                                : directoryEntry.FullName.Replace(directoryEntry.Name, ""),
                            FileSize = directoryEntry.Length.ToString(),
                            LastWriteTime = directoryEntry.LastWriteTime,
                        });
                    }

                }
                // The list keeps the order in which the server returned the entries.
                return list;
            }
            catch (InvalidOperationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (SocketException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpInvalidOperation, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshAuthenticationException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpAuthenticationException, this.Host, this.User, ex.Message));
            }
            catch (Renci.SshNet.Common.SshConnectionException ex)
            {
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionException, this.Host, this.User, ex.Message));
            }
            catch (SolratiaException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only this catch, in this method alone, appends the stack trace to the message,
                // so unexpected listing errors carry more detail than in the other methods.
                throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SftpConnectionError, this.Host, this.User, ex.Message + " " + ex.StackTrace));
            }
        }
    }
}
