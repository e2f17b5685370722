using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Solratia.Common
{
    /// <inheritdoc cref="IFileSystemAsync"/>
    public class FileSystemAsync : FileSystem, IFileSystemAsync
    {
        #region private const Field
        /// <summary>
        /// Default buffer size (size of the buffer in bytes) (4K is optimum).
        /// </summary>
        /// <remarks>
        /// Source: http://www.codeproject.com/Articles/10182/The-fastest-C-file-copy .
        /// </remarks>
        internal const int BUFFER_SIZE = 4096;

        #endregion

        #region IFileSystemAsync Member: FileCopyAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.FileCopyAsync"/>.
        /// </summary>
        /// <param name="sourceFileName">Quelldatei, die kopiert werden soll.</param>
        /// <param name="destFileName">Der Name der Zieldatei.</param>
        /// <param name="overWrite">True, wenn eine vorhandene Datei überschrieben werden soll.</param>
        public async Task FileCopyAsync(string sourceFileName, string destFileName, bool overWrite)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(sourceFileName) || string.IsNullOrWhiteSpace(destFileName))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                if (!this.FileExists(sourceFileName))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileNotExists, sourceFileName));
                }

                // The existing target is deleted first because the destination stream is opened
                // with CreateNew; without overWrite an existing target makes that open fail and is
                // reported as FileCopyError. If the copy then fails, the old target is already
                // gone.
                if (overWrite && File.Exists(destFileName) && !string.Equals(Path.GetFullPath(sourceFileName), Path.GetFullPath(destFileName), StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(destFileName);
                }

                // http://msdn.microsoft.com/een-US/library/system.io.filestream.filestream.aspx
                using (var sourceStream = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE, FileOptions.Asynchronous | FileOptions.SequentialScan))
                using (var destinationStream = new FileStream(destFileName, FileMode.CreateNew, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.Asynchronous | FileOptions.SequentialScan))
                {
                    // ConfigureAwait(false) avoids resuming on a captured synchronisation context,
                    // so callers that block on this task cannot deadlock on it.
                    await sourceStream.CopyToAsync(destinationStream, BUFFER_SIZE).ConfigureAwait(false);
                }
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileCopyError, sourceFileName, ex.Message));
            }
        }
        #endregion

        #region IFileSystemAsync Member: FileDeleteAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.FileDeleteAsync"/>.
        /// </summary>
        /// <param name="path">Der Pfad.</param>
        public async Task FileDeleteAsync(string path)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                if (!this.FileExists(path))
                {
                    // wenn Datei nicht existiert, dann gibt es auch nichts zu tun
                    return;
                }

                if (this.IsReadOnly(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.ReadOnlyError, path));
                }

                // Truncate empties the file before deletion; FileShare.Delete allows File.Delete
                // on the path while this handle is still open. The file is actually removed once
                // the handle is closed.
                using (var stream = new FileStream(path, FileMode.Truncate, FileAccess.Write, FileShare.Delete, BUFFER_SIZE, true))
                {
                    await stream.FlushAsync().ConfigureAwait(false);
                    File.Delete(path);
                }
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileDeleteError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystemAsync Member: DirectoryCopyAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.DirectoryCopyAsync"/>.
        /// </summary>
        /// <param name="sourceDirectory">Name des Verzeichnis, das kopiert werden soll.</param>
        /// <param name="destDirectory">Name des Verzeichnis, das erstellt werden soll.</param>
        /// <returns>true, wenn kopiert wurde!</returns>
        public async Task<bool> DirectoryCopyAsync(string sourceDirectory, string destDirectory)
        {
            try
            {
                this.DirectoryCopyArgsValid(sourceDirectory, destDirectory);

                // Alle Dateien samt Unterverzeichnissen im QuellVz holen
                var files = Directory.GetFiles(sourceDirectory, "*", SearchOption.AllDirectories);
                // Same rule as the synchronous copy: an empty source tree still creates the
                // destination root.
                if (files.Length == 0)
                {
                    // wenn das leere Verzeichnis im Quellpfad existiert, im Zielpfad auch anlegen
                    this.DirectoryCreate(destDirectory);
                }

                var sourceRootLength = sourceDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length;
                foreach (var sourceFile in files)
                {
                    // Pfad der Quelldatei analysieren und dabei das SourceDirectory entfernen
                    var sourceFilePath = sourceFile.Substring(sourceRootLength + 1, sourceFile.Length - sourceRootLength - 1);
                    var destPath = Path.Combine(destDirectory, sourceFilePath);
                    if (string.IsNullOrWhiteSpace(destPath))
                    {
                        return false;
                    }

                    this.DirectoryCreate(Path.GetDirectoryName(destPath));
                    // Files are copied one after another, never in parallel.
                    await this.FileCopyAsync(sourceFile, destPath, true).ConfigureAwait(false);
                }

                return true;
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirCopyError, sourceDirectory, ex.Message));
            }
        }
        #endregion

        #region IFileSystemAsync Member: FileCreate

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.FileCreateAsync"/>.
        /// </summary>
        /// <param name="path">Der Pfad.</param>
        /// <returns>Das FileInfo-Objekt.</returns>
        public FileStream FileCreateAsync(string path)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                // Wenn die Datei existiert und nicht beschreibbar ist..
                if (this.FileExists(path) && this.IsReadOnly(path))
                {
                    Trace.Error(@"Die Datei ""{0}"" ist schreibgeschützt und kann nicht erstellt werden.", path);
                    return null;
                }

                return new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read, BUFFER_SIZE, true);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileCreateError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystemAsync Member: DirectoryDeleteAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.DirectoryDeleteAsync"/>.
        /// </summary>
        /// <param name="path">Der Verzeichnispfad.</param>
        /// <param name="recursive">True, wenn ein Verzeichnis mit Inhalt gelöscht werden soll, ansonst false.</param>
        public async Task DirectoryDeleteAsync(string path, bool recursive)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                if (!this.DirectoryExists(path))
                {
                    // Wenn das Verzeichnis nicht existiert, gibt es auch nichts zu löschen!
                    return;
                }

                if (this.IsReadOnly(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.ReadOnlyError, path));
                }

                // The delete has no async API, so it runs as a task on the thread pool; the path
                // is passed as state.
                await Task.Factory.StartNew(directoryPath => Directory.Delete((string)directoryPath, recursive), path).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirDeleteNotEmptyError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystemAsync Member: DirectoryMoveAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.DirectoryMoveAsync"/>.
        /// </summary>
        /// <param name="sourceDirName">Das zu verschiebende Verzeichnis.</param>
        /// <param name="destDirName">Das neue Verzeichnis.</param>
        public async Task DirectoryMoveAsync(string sourceDirName, string destDirName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(sourceDirName) || string.IsNullOrWhiteSpace(destDirName))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                // Verschieben in dasselbe Verzeichnis soll nicht ausgeführt werden!
                if (this.DirectoriesEqual(sourceDirName, destDirName))
                {
                    return;
                }

                var target = new DirectoryInfo(destDirName);
                var source = new DirectoryInfo(sourceDirName);

                // ZielPfad erstellen
                if (!Directory.Exists(target.FullName))
                {
                    Directory.CreateDirectory(target.FullName);
                }

                // Dateien in das Zielverzeichnis kopieren
                foreach (var fileInfo in source.GetFiles())
                {
                    await this.FileCopyAsync(fileInfo.FullName, Path.Combine(target.ToString(), fileInfo.Name), true).ConfigureAwait(false);
                }

                // Unterverzeichnisse in das Zielverzeichnis verschieben
                foreach (var subSourceDir in source.GetDirectories())
                {
                    var subDestDir = target.CreateSubdirectory(subSourceDir.Name);
                    await this.DirectoryMoveAsync(subSourceDir.FullName, subDestDir.FullName).ConfigureAwait(false);
                }

                // The source is removed only after all files and subfolders were copied; the
                // recursive calls have already deleted the subfolders.
                await Task.Factory.StartNew(path => Directory.Delete((string)path, true), sourceDirName).ConfigureAwait(false);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirMoveError, sourceDirName, ex.Message));
            }
        }

        #endregion

        #region IFileSystemAsync Member: WriteTextAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.WriteTextAsync"/>.
        /// </summary>
        /// <param name="path">Der Pfad zur Datei.</param>
        /// <param name="contents">Der Inhalt.</param>
        /// <param name="encoding">Das Encoding der zu schreibenden Datei.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="access">Die Zugriffsart.</param>
        /// <param name="share">Das Verhalten der anderen geteilen Instanzen.</param>
        public async Task WriteTextAsync(string path, string contents, Encoding encoding, FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                // A null encoding or content throws here and is wrapped as WriteTextError with the
                // path.
                var encodedText = encoding.GetBytes(contents);
                // The mode decides whether the file is created, truncated or appended; no
                // existence check is made.
                using (var sourceStream = new FileStream(path, mode, access, share, BUFFER_SIZE, true))
                {
                    // http://msdn.microsoft.com/en-us/library/system.io.filestream.writeasync.aspx
                    await sourceStream.WriteAsync(encodedText, 0, encodedText.Length);
                }
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.WriteTextError, path, ex.Message));
            }
        }

        #endregion

        #region IFileSystemAsync Member: FileOpenAsync

        /// <summary>
        /// Asynchrone Methode <see cref="IFileSystemAsync.FileOpenAsync"/>.
        /// </summary>
        /// <param name="path">Der Pfad zur Datei.</param>
        /// <param name="mode">Der Modus.</param>
        /// <param name="access">Der Access Mode.</param>
        /// <param name="share">Das Verhalten der anderen geteilen Instanzen.</param>
        public FileStream FileOpenAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                // https://msdn.microsoft.com/de-de/library/system.io.fileaccess(v=vs.110).aspx:
                // Sie können den Lese- und den Schreibbereich einer Dateistream-Instanz anhand der CanRead- und der CanWrite-Eigenschaft abfragen.
                if (!(mode == FileMode.CreateNew || mode == FileMode.Create || mode == FileMode.OpenOrCreate) && !((mode == FileMode.Append && access == FileAccess.Write) || this.FileExists(path)))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileNotExists, path));
                }

                return new FileStream(path, mode, access, share, BUFFER_SIZE, true);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileOpenError, path, ex.Message));
            }
        }
        #endregion
    }
}
