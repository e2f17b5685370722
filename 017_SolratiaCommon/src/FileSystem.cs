using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;

namespace Solratia.Common
{
    /// <summary>
    ///     <p><b>Titel:</b> Dateisystem - FileSystem</p>
    /// </summary>
    public class FileSystem : IFileSystem
    {
        #region IFileSystem Member: FileCopy

        /// <summary>
        ///     Kopiert eine bestehende Datei an einen neuen Speicherort.
        /// </summary>
        /// <param name="sourceFileName">Quelldatei, die kopiert werden soll</param>
        /// <param name="destFileName">Der Name der Zieldatei</param>
        /// <param name="overWrite">True, wenn eine vorhandene Datei überschrieben werden soll</param>
        public void FileCopy(string sourceFileName, string destFileName, bool overWrite)
        {
            // Every failure leaves as a SolratiaException: coded errors raised inside the try pass
            // through the filter unchanged, and any other exception is wrapped as FileCopyError
            // with the source path and the original message.
            try
            {
                if (string.IsNullOrWhiteSpace(sourceFileName) || string.IsNullOrWhiteSpace(destFileName))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                // The source is checked before copying so a missing file reports FileNotExists
                // instead of a wrapped copy error.
                if (!this.FileExists(sourceFileName))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileNotExists, sourceFileName));
                }

                // With overWrite false an existing destination makes File.Copy throw, which
                // surfaces as FileCopyError.
                File.Copy(sourceFileName, destFileName, overWrite);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileCopyError, sourceFileName, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: DirectoryCopy



        /// <summary>
        ///     Kopiert ein Verzeichnis samt Unterverzeichnissen und Dateien an einen neuen Speicherort.
        /// </summary>
        /// <param name="sourceDirectory">Name des Verzeichnis, das kopiert werden soll</param>
        /// <param name="destDirectory">Name des Verzeichnis, das erstellt werden soll</param>
        /// <returns>true, wenn kopiert wurde!</returns>
        public bool DirectoryCopy(string sourceDirectory, string destDirectory)
        {
            // Returns false only when a combined destination path comes out blank; every other
            // failure throws a SolratiaException.
            try
            {
                this.DirectoryCopyArgsValid(sourceDirectory, destDirectory);

                // Alle Dateien samt Unterverzeichnissen im QuellVz holen
                var files = Directory.GetFiles(sourceDirectory, "*", System.IO.SearchOption.AllDirectories);
                // With no files anywhere below the source, the loop below would create nothing, so
                // the destination root is created here to keep an empty source from vanishing.
                if (!files.Any())
                {
                    // wenn das leere Verzeichnis im Quellpfad existiert, im Zielpfad auch anlegen
                    this.DirectoryCreate(destDirectory);
                }

                // Only files are enumerated, so an empty subfolder inside a source that holds
                // files elsewhere is not recreated at the destination.
                foreach (var sourceFile in files)
                {
                    // Pfad der Quelldatei analysieren und dabei das SourceDirectory entfernen
                    var sourceFilePath = sourceFile.Substring(sourceDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length + 1);
                    var destPath = Path.Combine(destDirectory, sourceFilePath);
                    if (string.IsNullOrWhiteSpace(destPath))
                    {
                        return false;
                    }

                    // The parent folder of every target file is created first because File.Copy
                    // does not create directories; DirectoryCreate returns null for a blank name
                    // and does nothing then.
                    this.DirectoryCreate(Path.GetDirectoryName(destPath));
                    // Existing files at the destination are always overwritten.
                    this.FileCopy(sourceFile, destPath, true);
                }
                return true;
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirCopyError, sourceDirectory, ex.Message));
            }
        }

        /// <summary>
        ///     Prüft die eingabeparameter
        /// </summary>
        /// <param name="sourceDirectory">quell pfadd</param>
        /// <param name="destDirectory">ziel pfad</param>
        internal void DirectoryCopyArgsValid(string sourceDirectory, string destDirectory)
        {
            if (string.IsNullOrWhiteSpace(sourceDirectory) || string.IsNullOrWhiteSpace(destDirectory))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
            }

            if (!this.DirectoryExists(sourceDirectory))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirNotExists, sourceDirectory));
            }
        }
        #endregion

        #region IFileSystem Member: DirectoryCreate

        /// <summary>
        ///     Erstellt ein Verzeichnis.
        /// </summary>
        /// <param name="path">Der Verzeichnispfad</param>
        public DirectoryInfo DirectoryCreate(string path)
        {
            try
            {
                // A blank path yields null instead of an exception, so callers must handle a null
                // result.
                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                // Directory.CreateDirectory also creates missing parents and does not fail when
                // the folder already exists.
                return Directory.CreateDirectory(path);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirCreateError, path, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: FileCreate

        /// <summary>
        ///     Erstellt eine Datei mit dem angegebenen Pfad und gibt eine FileInfo-Objekt zurück, wenn die Operation erfolgreich
        ///     war.
        /// </summary>
        /// <param name="path">Der Pfad.</param>
        /// <returns>Das FileInfo-Objekt</returns>
        public FileStream FileCreate(string path)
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

                // Append mode creates a missing file and keeps an existing file's content, placing
                // the write position at its end, so this call never truncates.
                return new FileStream(path, FileMode.Append);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileCreateError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: DirectoryDelete

        /// <summary>
        ///     Löscht ein Verzeichnis und alle seine Unterverzeichnisse (falls erforderlich).
        /// </summary>
        /// <param name="path">Der Verzeichnispfad</param>
        /// <param name="recursive">True, wenn ein Verzeichnis mit Inhalt gelöscht werden soll, ansonst false</param>
        public void DirectoryDelete(string path, bool recursive)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                // A missing directory counts as already deleted and returns without error.
                if (!this.DirectoryExists(path))
                {
                    // Wenn das Verzeichnis nicht existiert, gibt es auch nichts zu löschen!
                    return;
                }

                // IsReadOnly reads the FileInfo read-only flag of the given path.
                if (this.IsReadOnly(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.ReadOnlyError, path));
                }

                Directory.Delete(path, recursive);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                // Every wrapped failure is reported as DirDeleteNotEmptyError, whatever its cause,
                // for example also access denied.
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirDeleteNotEmptyError, path, ex.Message));
            }

        }
        #endregion

        #region IFileSystem Member: FileDelete

        /// <summary>
        ///     Löscht die angegebene Datei.
        /// </summary>
        /// <param name="path">Der Pfad der zu löschenden Datei</param>
        public void FileDelete(string path)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
                }

                // A missing file counts as already deleted and returns without error.
                if (!this.FileExists(path))
                {
                    // wenn Datei nicht existiert, dann gibt es auch nichts zu tun
                    return;
                }

                // Read-only files are refused with a coded error instead of letting File.Delete
                // fail.
                if (this.IsReadOnly(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.ReadOnlyError, path));
                }

                File.Delete(path);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileDeleteError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: Ausfuehren

        /// <summary>
        ///     Prüft die Existenz eines Verzeichnisses.
        /// </summary>
        /// <param name="path">Der Pfad zum Verzeichnis</param>
        /// <returns>True, wenn das Verzeichnis exisitiert</returns>
        public bool DirectoryExists(string path)
        {
            // Blank input is answered with false here, so callers may pass null or whitespace.
            return !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);
        }

        /// <summary>
        ///     Prüft, ob die angegebene Datei existiert.
        /// </summary>
        /// <param name="path">Der Pfad der zu prüfenden Datei</param>
        /// <returns>True, wenn die geprüfte Datei existiert</returns>
        public bool FileExists(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
        }

        /// <summary>
        ///     Gibt die Länge der Datei an.
        /// </summary>
        /// <param name="path">Der Pfad zur Datei</param>
        /// <returns>Die Länge der Datei in Bytes</returns>
        public long FileLength(string path)
        {
            // A missing file or blank path is reported as VariableLeer, thrown outside the try.
            if (!this.FileExists(path))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
            }

            try
            {
                var info = new FileInfo(path);
                return info.Length;
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileLengthError, path, ex.Message));
            }
        }

        /// <summary>
        ///     Verschiebt ein Verzeichnis (inkl. Dateien + Unterverzeichnisse) an einen neuen Ort.
        /// </summary>
        /// <param name="sourceDirName">Das zu verschiebende Verzeichnis.</param>
        /// <param name="destDirName">Das neue Verzeichnis.</param>
        public void DirectoryMove(string sourceDirName, string destDirName)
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

                var destinationDir = new DirectoryInfo(destDirName);
                var sourceDir = new DirectoryInfo(sourceDirName);

                // ZielPfad erstellen
                if (!Directory.Exists(destinationDir.FullName))
                {
                    Directory.CreateDirectory(destinationDir.FullName);
                }

                // Dateien in das Zielverzeichnis kopieren
                foreach (var fileInfo in sourceDir.GetFiles())
                {
                    // Top-level files are copied with overwrite; the originals go with the final
                    // recursive delete.
                    fileInfo.CopyTo(Path.Combine(destinationDir.ToString(), fileInfo.Name), true);
                }

                // Unterverzeichnisse in das Zielverzeichnis verschieben
                foreach (var subSourceDir in sourceDir.GetDirectories())
                {
                    // Each subfolder is recreated under the target and handled by a recursive
                    // call, which deletes the source subfolder itself.
                    var subDestDir = destinationDir.CreateSubdirectory(subSourceDir.Name);
                    this.DirectoryMove(subSourceDir.FullName, subDestDir.FullName);
                }

                // The source is only deleted after everything was copied; if a copy fails before
                // this, the source stays complete and the target may be partly filled.
                Directory.Delete(sourceDirName, true);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirMoveError, sourceDirName, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: FileMove

        /// <summary>
        ///     Verschiebt die angegebene Datei an einen neuen Ort. Im Falle des Überschreibens einer schreibgeschützten Datei
        ///     passiert nichts.
        /// </summary>
        /// <param name="sourceFileName">Der neue Name der zu verschiebenden Datei.</param>
        /// <param name="destFileName">Der neue Name der zu verschiebenden Datei.</param>
        public void FileMove(string sourceFileName, string destFileName)
        {
            // Without overwrite an existing destination makes the move fail.
            this.FileMove(sourceFileName, destFileName, false);
        }

        /// <summary>
        ///     Verschiebt die angegebene Datei an einen neuen Ort. Im Falle des Überschreibens einer schreibgeschützten Datei
        ///     passiert nichts.
        /// </summary>
        /// <param name="sourceFileName">Der neue Name der zu verschiebenden Datei.</param>
        /// <param name="destFileName">Der neue Name der zu verschiebenden Datei.</param>
        /// <param name="overWrite">True, wenn eine vorhandene Datei überschrieben werden soll, ansonsten false</param>
        public void FileMove(string sourceFileName, string destFileName, bool overWrite)
        {
            try
            {
                // Copy then delete: if the delete fails, for example because the source is
                // read-only, the file exists at both places and the error is thrown.
                this.FileCopy(sourceFileName, destFileName, overWrite);
                this.FileDelete(sourceFileName);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileMoveError, sourceFileName, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: FileMoveToRecycleBin

        /// <summary>
        ///     Moves the file to the recycle bin.
        /// </summary>
        /// <param name="path">The path to the file to move.</param>
        public void FileMoveToRecycleBin(string path)
        {
            try
            {
                // A missing file is silently ignored.
                if (this.FileExists(path))
                {
                    // Goes through the Visual Basic file API because only it can send the file to
                    // the recycle bin; with UICancelOption.ThrowException a cancelled error dialog
                    // raises an exception that is wrapped as FileDeleteError.
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
                }
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileDeleteError, path, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: FileOpen
        /// <summary>
        ///     Öffnet eine Datei mit einem Modus und einer Access.
        /// </summary>
        /// <param name="path">Der Pfad zur Datei</param>
        /// <param name="mode">Der Modus.</param>
        /// <param name="access">Der Access Mode</param>
        /// <returns>Eine FileStream Instanz.</returns>
        public FileStream FileOpen(string path, FileMode mode, FileAccess access)
        {
            try
            {
                // Blank path returns null; a missing file throws, so modes that would create the
                // file are never reached here.
                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                if (!this.FileExists(path))
                {
                    throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileNotExists, path));
                }

                return new FileStream(path, mode, access);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileOpenError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: FileOpen
        /// <summary>
        ///     Öffnet eine Datei mit einem Modus und einer Access. Ev. wird FileShare verwendet
        /// </summary>
        /// <param name="path">Der Pfad zur Datei</param>
        /// <param name="mode">Der Modus.</param>
        /// <param name="access">Der Access Mode</param>
        /// <param name="share">Das Verhalten der anderen geteilen Instanzen</param>
        /// <returns>Eine FileStream Instanz.</returns>
        public FileStream FileOpen(string path, FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                // These modes create the file themselves, so the existence check is skipped for
                // them.
                var openFileModes = new[] { FileMode.CreateNew, FileMode.Create, FileMode.OpenOrCreate };
                if (!openFileModes.Contains(mode))
                {
                    // Append with write-only access also creates a missing file, so it is exempted
                    // as well; every other mode requires the file to exist.
                    if (!(mode == FileMode.Append && access == FileAccess.Write) && !this.FileExists(path))
                    {
                        throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileNotExists, path));
                    }
                }

                return new FileStream(path, mode, access, share);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileOpenError, path, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: IsPathValid
        /// <summary>
        ///     Prüft, ob der übergebene Pfad gültig ist.
        /// </summary>
        /// <param name="path">Der zu prüfenden Pfad</param>
        /// <returns>True, wenn der Pfad gültig ist.</returns>
        public bool IsPathValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            try
            {
                // Counts occurrences of a double backslash: one is allowed only at the start, as a
                // UNC prefix; a double backslash anywhere else, or more than one, makes the path
                // invalid.
                var regExStart = new Regex(Regex.Escape(@"\\")).Matches(path).Count;
                if ((regExStart == 1 && !path.StartsWith(@"\\", StringComparison.Ordinal)) || regExStart > 1)
                {
                    return false;
                }

                // Pfad aus leeren User-Eingaben
                var root = Path.GetPathRoot(path);
                // Relative paths have no root and are rejected before GetFullPath could resolve
                // them against the current directory.
                if (string.IsNullOrWhiteSpace(root))
                {
                    return false;
                }

                var fullPath = Path.GetFullPath(path);
                // Accepts a drive letter or a leading backslash, followed by either a lone
                // backslash or segments that start with any non-backslash character and then
                // contain none of / : * ? < > " |.
                var regEx = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

                return regEx.IsMatch(fullPath);
            }
            catch (Exception)
            {
                // Nicht geeigneter Pfad,
                // kann nicht zu einer Exception in Trace-Logs führen
                return false;
            }
        }
        #endregion

        #region IFileSystem Member: DirectoryContainsFiles
        /// <summary>
        ///     Prüft, ob ein Verzeichnis Dateien (oder Unterverzeichnisse mit Dateien) enthält.
        /// </summary>
        /// <param name="directory">Das zu prüfende Verzeichnis</param>
        /// <returns>true, wenn Dateien enthalten sind, ansonsten false</returns>
        public bool DirectoryContainsFiles(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory) || !this.DirectoryExists(directory))
            {
                return false;
            }

            try
            {
                // Searches all subfolders, so a tree of empty folders counts as containing no
                // files.
                return Directory.GetFiles(directory, "*", System.IO.SearchOption.AllDirectories).Any();
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirFileCheckError, directory, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: HasWritePermissions
        /// <summary>
        ///     Prüft, ob man in ein Verzeichnis schreiben darf.
        /// </summary>
        /// <param name="path">Das zu prüfende Verzeichnis</param>
        /// <returns>True, wenn der aktuelle User ordentliche Schreibrechte hat, ansonsten false.</returns>
        public bool HasWritePermissions(string path)
        {
            if (!this.DirectoryExists(path))
            {
                return false;
            }

            // Checks code access security permissions of the current AppDomain first; the ACLs of
            // the folder are then tested by creating a file with a random name, deleted on close.
            var writePermission = new PermissionSet(PermissionState.None);
            var directoryFullPath = Path.GetFullPath(path);

            // Write permission for the current folder.
            var fileIOPermission = new FileIOPermission(FileIOPermissionAccess.Write, directoryFullPath);
            writePermission.AddPermission(fileIOPermission);

            // Permission check only for this folder as its path has been hardcoded above.
            if (!writePermission.IsSubsetOf(AppDomain.CurrentDomain.PermissionSet))
            {
                return false;
            }

            try
            {
                using (File.Create(Path.Combine(directoryFullPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        #endregion

        #region IFileSystem Member: IsReadOnly
        /// <summary>
        ///     Prüft, ob die Datei schreibgeschützt ist.
        /// </summary>
        /// <param name="file">Der Dateiname der zu prüfenden Datei.</param>
        /// <returns>True, wenn die Datei schreibgeschützt ist.Ansonsten false</returns>
        public bool IsReadOnly(string file)
        {
            try
            {
                // Any failure to read the attribute, including a blank path, becomes
                // AuthCheckError without the original message.
                var info = new FileInfo(file);
                return info.IsReadOnly;
            }
            catch (Exception)
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.AuthCheckError, file));
            }
        }

        #endregion

        #region IFileSystem Member: GetLastWriteTime

        /// <summary>
        ///     Liefert den Zeitpunkt des letzten Schreibzugriffes auf die Datei.
        /// </summary>
        /// <param name="file">Der Dateiname der abzufragenden Datei.</param>
        /// <returns>Zeitpunkt des letzten Schreibzugriffes. Oder null, wenn die Datei nicht existiert</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.DateTime.ToString", Justification = "rewrite!")]
        public DateTime? GetLastWriteTime(string file)
        {
            // A missing file gives null instead of an error.
            if (string.IsNullOrWhiteSpace(file) || !this.FileExists(file))
            {
                return null;
            }

            try
            {
                var info = new FileInfo(file);
                // LastWriteTime is returned in local time.
                return info.LastWriteTime;
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.ChangeDateError, file, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: GetCreationTime
        /// <summary>
        ///     Liefert den Zeitpunkt der Dateierstellung ab!
        /// </summary>
        /// <param name="fileName">Der Name der Datei</param>
        /// <returns>Datum der Dateierstellung oder null, wenn die Datei nicht existiert</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.DateTime.ToString", Justification = "OK!")]
        public DateTime? GetCreationTime(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !this.FileExists(fileName))
            {
                return null;
            }

            try
            {
                var info = new FileInfo(fileName);
                // CreationTime is in local time; failures reuse the ChangeDateError code.
                return info.CreationTime;
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.ChangeDateError, fileName, ex.Message));
            }
        }

        #endregion

        #region IFileSystem Member: GetAllFilesFromDirectory

        /// <summary>
        ///     Returniert alle Dateien aus einem Verzeichnis
        /// </summary>
        /// <param name="sourceDirectory">abfrage Verzeichnis</param>
        /// <returns>liste der Dateien im Verzeichnis</returns>
        public IList<string> GetAllFilesFromDirectory(string sourceDirectory)
        {
            return this.GetAllFilesFromDirectory(sourceDirectory, true);
        }

        /// <summary>
        ///     Returniert alle Dateien aus einem Verzeichnis
        /// </summary>
        /// <param name="sourceDirectory">abfrage Verzeichnis</param>
        /// <param name="withSubFolders">Alle darunterliegenden Verzeichnisse</param>
        /// <returns>liste der Dateien im Verzeichnis</returns>
        public IList<string> GetAllFilesFromDirectory(string sourceDirectory, bool withSubFolders)
        {
            // Unlike the existence methods, a blank directory throws, while a missing one returns
            // an empty list.
            if (string.IsNullOrWhiteSpace(sourceDirectory))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
            }

            try
            {
                if (!this.DirectoryExists(sourceDirectory))
                {
                    return new List<string>();
                }

                // Only this overload honours withSubFolders; the pattern "*" returns files only,
                // never folders.
                return Directory.GetFiles(sourceDirectory, "*", withSubFolders ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly).ToList();
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirGetFilesError, sourceDirectory, ex.Message));
            }
        }

        /// <summary>
        ///     Returniert alle Dateien aus einem Verzeichnis
        /// </summary>
        /// <param name="sourceDirectory">abfrage Verzeichnis</param>
        /// <param name="withSubFolders">Alle darunterliegenden Verzeichnisse</param>
        /// <param name="excludeExtension">Eine auszuschließende Dateiendung</param>
        /// <returns>liste der Dateien im Verzeichnis</returns>
        public IList<string> GetAllFilesFromDirectory(string sourceDirectory, bool withSubFolders, string excludeExtension)
        {
            if (string.IsNullOrWhiteSpace(sourceDirectory))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
            }

            try
            {
                if (!this.DirectoryExists(sourceDirectory))
                {
                    return new List<string>();
                }

                // Lists the top level only; the withSubFolders argument is not used in this
                // overload.
                var filesInDirectory = Directory.GetFiles(sourceDirectory);
                // The extension comparison is ordinal and so case-sensitive, e.g. excluding ".tmp"
                // keeps "a.TMP".
                return filesInDirectory.Where(name => !name.EndsWith(excludeExtension, StringComparison.Ordinal)).ToList();
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.DirGetFilesError, sourceDirectory, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: FileSetAttributes

        /// <summary>
        ///     Setzt die Attribute der angegebenen Datei.
        /// </summary>
        /// <param name="file">Die Datei.</param>
        /// <param name="fileAttributes">Die übergebenen Datei-Attribute. Wenn leer, werden die Attribute gelöscht.</param>
        public void FileSetAttributes(string file, FileAttributes fileAttributes)
        {
            if (string.IsNullOrWhiteSpace(file))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.VariableLeer));
            }

            if (!this.FileExists(file))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileNotExists, file));
            }

            try
            {
                // The attributes replace the current set; passing zero clears them.
                File.SetAttributes(file, fileAttributes);
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.FileSetAttributesError, file, ex.Message));
            }
        }
        #endregion

        #region IFileSystem Member: PathsAreEqual
        /// <summary>
        ///     Prüft, ob die beiden Verzeichnisse auf die identische Netzwerkfreigabe zeigen
        /// </summary>
        /// <param name="path1">Pfad 1 zum testen, sonst Rückgabewert auf false</param>
        /// <param name="path2">Pfad 2 zum zu vergleichender</param>
        /// <returns>true, wenn beide Verzeichnis auf die gleiche Netzwerkfreigabe zeigen</returns>
        public bool PathsAreEqual(string path1, string path2)
        {
            // Decides equality by creating a random file via path1 and looking for it via path2,
            // which also detects two different names for the same share.
            var result = false;
            var createdPath1 = false;
            var createdPath2 = false;

            try
            {
                // Prüfe ob die Instanz bisher existierte
                if (!DirectoryExists(path1))
                {
                    // Erstelle das Verzeichnis
                    DirectoryCreate(path1);
                    createdPath1 = true;
                }

                if (!DirectoryExists(path2))
                {
                    // Erstelle das Verzeichnis
                    DirectoryCreate(path2);
                    createdPath2 = true;
                }

                // Create random file name
                var randomFileName = Path.GetRandomFileName();
                var file = Path.Combine(path1, randomFileName);

                // Erzeuge Datei
                using (FileCreate(file))
                {
                    // Prüfe, ob die Datei auch mit dem 2. Pfad erreichbar ist
                    result = FileExists(Path.Combine(path2, randomFileName));
                }

                // Lösche die Datei wieder
                FileDelete(file);

                // Lösche Verzeichnis, wenn nicht vorher existierten.
                if (createdPath1)
                {
                    // Lösche das Verzeichnis
                    DirectoryDelete(path1, false);
                }

                if (createdPath2)
                {
                    // Lösche das Verzeichnis
                    DirectoryDelete(path2, false);
                }
            }
            catch (SolratiaException ex)
            {
                Trace.Error(ex.ToString());
            }

            return result;
        }

        #endregion

        #region IFileSystem Member: RemoveReadOnly

        /// <summary>
        ///     Entfernt die Read Only Eigenschaft einer Datei.
        /// </summary>
        /// <param name="file">Die Datei, für welche der ReadOnly Modus entfernt werden soll.</param>
        public void RemoveReadOnly(string file)
        {
            // A blank or invalid path makes the FileInfo constructor throw unwrapped.
            var source = new FileInfo(file);
            if (source.IsReadOnly)
            {
                // XOR clears the flag because it was just found set, and keeps all other
                // attributes.
                source.Attributes ^= FileAttributes.ReadOnly;
            }
        }
        #endregion

        #region IFileSystem Member: IsRemovableDrive

        /// <summary>
        ///     Prüft, ob das übergebene Verzeichnis auf einem wechselbaren Laufwerk liegt?
        /// </summary>
        /// <param name="path">Das zu prüfende Verzeichnis</param>
        /// <returns>true, wenn es ein wechselbares Laufwerk ist</returns>
        public bool IsRemovableDrive(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            try
            {
                // Only the first character is used as drive name, so UNC and relative paths give
                // an error or a non-removable result, both answered with false.
                var drive = new DriveInfo(path.Substring(0, 1));
                return drive.DriveType == DriveType.Removable;
            }
            catch (Exception ex) when (!(ex is SolratiaException))
            {
                Trace.Error(string.Format(Constant.FormatProvider, @"{0}", ex.Message));
                return false;
            }
        }

        #endregion

        #region IFileSystem Member: DirectoriesEqual

        /// <summary>
        ///     Prüft, ob die beiden mitgegebenen Verzeichnisse identisch sind.
        /// </summary>
        /// <param name="dirA">Das Verzeichnis A</param>
        /// <param name="dirB">Das Verzeichnis B</param>
        /// <returns>true, wenn es die gleichen Verzeichnisse sind.</returns>
        public bool DirectoriesEqual(string dirA, string dirB)
        {
            // Detects equality by creating a random file in dirA and checking whether it appears
            // in dirB. Only dirA is created when missing; if dirB did not exist the result is
            // false.
            var result = false;

            // Create random file name
            var randomFileName = Path.GetRandomFileName();

            // Path.Combine throws for null before the try, so a null argument escapes unwrapped.
            var fileA = Path.Combine(dirA, randomFileName);
            var fileB = Path.Combine(dirB, randomFileName);

            try
            {
                // Wenn die Datei im Quellverzeichnis liegen soll, existiert das Verzeichnis ggf nicht,
                // welches auf einer evtl. angegebenen Netzwerkfreigabe liegt.
                var existedPathA = this.DirectoryExists(dirA);
                var existedPathB = this.DirectoryExists(dirB);
                if (!existedPathA)
                {
                    // Erstelle das Verzeichnis
                    this.DirectoryCreate(dirA);
                }

                using (this.FileCreate(fileA))
                {
                    // Wenn die Quell- und Zieldatei im gleichen Verzeichnis liegen, ist die
                    // Prüfung mit FileExists möglich. Sind es beide aber Netzwerkfreigaben, wurden sie bei
                    // manueller Ablage getrennt erzeugt und haben somit unterschiedliche Attribute -->
                    // FileExits liefert den Wert false.
                    //
                    // fileA und fileB liegen auf der gleichen Ziel! - Bei Netzwerkfreigabe liegen sie auf der
                    // gleichen Freigabe
                    if (existedPathB && this.FileExists(fileB))
                    {
                        // Existiert die Datei im Zieldirectory, war der Pfad vorher auch schon verbunden!
                        result = true;
                    }
                }

                // A folder created for the probe is removed again, with its content.
                if (!existedPathA)
                {
                    // Verzeichnis löschen, wenn es vorher nicht existiert hat.
                    this.DirectoryDelete(dirA, true);
                }

                // The finally block still runs after this return; FileDelete ignores the file once
                // it is gone.
                return result;
            }
            finally
            {
                // Die Datei wurde auf jeden Fall im Quellverzeichnis erstellt soll da auch wieder raus
                this.FileDelete(fileA);
            }
        }

        #endregion

        #region IFileSystem Member: GetTempDirectory
        /// <summary>
        ///     Gibt den temporären Pfad aus.
        /// </summary>
        /// <returns>Pfadname</returns>
        public string GetTempDirectory()
        {
            try
            {
                // Only a SecurityException is converted; other exceptions pass through.
                return Path.GetTempPath();
            }
            catch (SecurityException ex)
            {
                throw new SolratiaException(new SystemMessage(Fehlercodes.ErrorCodesSolratiaCommon.GetTempPathError, ex.Message));
            }
        }

        #endregion
    }
}
