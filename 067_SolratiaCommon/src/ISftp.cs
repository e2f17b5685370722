using System.Collections.Generic;

namespace Solratia.Common
{
    /// <summary>
    /// Contract for one SFTP session: call Connect first, then the upload, download and listing
    /// methods, then DisConnect. In Sftp, every failure inside these methods is rethrown as
    /// SolratiaException carrying the host and user.
    /// </summary>
    public interface ISftp
    {
        /// <summary>
        /// Verbindet sich mit dem übergegebenen Host.
        /// </summary>
        /// <param name="host">Hostname des Servers</param>
        /// <param name="port">Port des Servers</param>
        /// <param name="user">Username</param>
        /// <param name="password">Password</param>
        void Connect(string host, int port, string user, string password);

        /// <summary>
        /// Trennen der Verbindung
        /// </summary>
        void DisConnect();

        /// <summary>
        /// In Sftp this is false whenever no client exists: before Connect, after DisConnect, or
        /// after a failed Connect.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// In Sftp this is false whenever no client exists, even if a connection was opened
        /// earlier.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// Datei uploaden auf den übergebenen Pfad.
        /// </summary>
        /// <param name="uploadLocalFile">Datei welche auf den Remote-Path hochgeladen werden soll</param>
        /// <param name="remoteDirectory">Remote Path</param>
        void UploadFile(string uploadLocalFile, string remoteDirectory);

        /// <summary>
        /// Datei mit übergebenem Dateinamen auf den übergebenen Remote-Path uploaden
        /// </summary>
        /// <param name="localFullFileName">localFullFileName</param>
        /// <param name="remoteFullFileName">remoteFullFileName</param>
        void UploadFileFullName(string localFullFileName, string remoteFullFileName);

        /// <summary>
        /// Datei im übergegebenen Verzeichnis herunterladen.
        /// </summary>
        /// <param name="remoteDirectory">remoteDirectory</param>
        /// <param name="remoteFileName">remoteFileName</param>
        /// <param name="localDirectory">localDirectory</param>
        /// <param name="localFilename">localFilename</param>
        [System.Obsolete("This method will soon be deprecated. Use DownloadFileName instead.")]
        void DownloadFile(string remoteDirectory, string remoteFileName, string localDirectory, string localFilename);

        /// <summary>
        /// Datei im übergegebenen Verzeichnis herunterladen.
        /// <para><paramref name="remoteDirectory"/> + <paramref name="remoteFileName"/> wird zu remoteFullFileName zusammengefügt.</para>
        /// <para><paramref name="localDirectory"/> + <paramref name="localFilename"/> wird zu localFullFilename zusammengefügt.</para>
        /// </summary>
        /// <param name="remoteDirectory">remoteDirectory</param>
        /// <param name="remoteFileName">remoteFileName</param>
        /// <param name="localDirectory">localDirectory</param>
        /// <param name="localFilename">localFilename</param>
        void DownloadFileName(string remoteDirectory, string remoteFileName, string localDirectory, string localFilename);

        /// <summary>
        /// Datei im übergegebenen Verzeichnis herunterladen.
        /// </summary>
        /// <param name="remoteFullFileName">remoteFullFileName</param>
        /// <param name="localFullFilename">localFullFilename</param>
        void DownloadFileFullName(string remoteFullFileName, string localFullFilename);

        /// <summary>
        /// Übergebenen Pfad durchforsten.
        /// </summary>
        /// <param name="path">Pfad</param>
        List<PhysicallyFile> GetFiles(string path);
    }
}
