using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using IO = System.IO;
using Solratia.Common.Fehlercodes;
using Solratia.Common;

namespace Solratia.Common
{
   /// <summary>
   /// Provide the methods CreateArchive, UnZipArchive, GetArchiveFiles.
   /// </summary>
   public class FileCompression : IFileCompression
   {
      private readonly IFileSystem fileSystem;

      /// <summary>
      /// Constructor
      /// </summary>
      public FileCompression(IFileSystem fileSystem)
      {
         this.fileSystem = fileSystem;
        }

      /// <summary>
      /// Create a file archive.
      /// </summary>
      /// <param name="sourceFiles">Files that should be encoded, with filepath</param>
      /// <param name="archiveFile">Filename of the destination file</param>
      /// <returns>CustomFile-Objekt</returns>
      public ArchivFile CreateArchive(CustomFile[] sourceFiles, string archiveFile)
      {
         return CreateArchive(sourceFiles, archiveFile, false);
      }

        /// <summary>
        /// Create a file archive
        /// </summary>
        /// <param name="sourceFiles">Files that should be encode, with filepath</param>
        /// <param name="archiveFile">Filename of the destination file</param>
        /// <param name="extendedFilename">Set to true, if Extended filepath is true</param>
        /// <returns>CustomFile-Objekt</returns>
        public ArchivFile CreateArchive(CustomFile[] sourceFiles, string archiveFile, bool extendedFilename)
      {
         // Archiv-File anlegen
         ZipArchive archiveDatei = null;

         //check Index destination archive file
         if (string.IsNullOrWhiteSpace(archiveFile))
         {
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ArchivFileMissed));
         }

         //delete archive file
         if (this.fileSystem.FileExists(archiveFile))
         {
            // An existing archive is removed before the source list is validated, so a call with
            // no source files still deletes the old archive and then throws.
            this.fileSystem.FileDelete(archiveFile);
         }

         if (sourceFiles == null || sourceFiles.Length < 1)
         {
           throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.SourceFileMissed));
         }

         try
         {
            // Archiv-File anlegen
            archiveDatei = ZipFile.Open(archiveFile, ZipArchiveMode.Create);
            foreach (CustomFile customFile in sourceFiles)
            {
               try
               {
                  if (extendedFilename == false)
                  {
                     archiveDatei.CreateEntryFromFile(customFile.FullName, customFile.FileName, CompressionLevel.Optimal);
                  }
                  else
                  {
                     archiveDatei.CreateEntryFromFile(customFile.ExtendedFullName, customFile.FileName, CompressionLevel.Optimal);
                  }

                }
               catch(Exception ex)
               {
                    // The first failing file aborts the whole archive; the partially written zip
                    // stays on disk after the exception.
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ZipError, ex.Message));
               }
            }

            try
            {
               ArchivFile zipFile = new ArchivFile();
               zipFile.FileName = Path.GetFileName(archiveFile);
               zipFile.Directory = Path.GetDirectoryName(archiveFile);
               // The archive is disposed before the size is read, because the central directory
               // is only written on Dispose.
               archiveDatei.Dispose();
               var zipFileInfo = new FileInfo(archiveFile);
               // The length is formatted with the shared FormatProvider, while the unzip and list
               // methods use the current culture.
               zipFile.FileSize = zipFileInfo.Length.ToString(Constant.FormatProvider);
               return zipFile;
            }
            catch (Exception ex)
            {
               throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ZipError,  ex.Message));
            }
         }
         catch (Exception ex)
         {
            // This also catches the SolratiaException thrown inside the loop, so callers always
            // see a ZipError whose text wraps the inner message.
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ZipError,  ex.Message));
         }
         finally
         {
            // Dispose flushes and closes the zip; it runs on success and on failure, and
            // archiveDatei is null when Open itself threw.
            archiveDatei?.Dispose();
         }
      }

      /// <summary>
      /// Decode file archive
      /// </summary>
      /// <param name="archiveFile">archive file</param>
      /// <param name="destinationPath">directory to decode</param>
      /// <returns>List of the decode fieles</returns>
      public Collection<CustomFile> UnZipArchive(string archiveFile, string destinationPath)
      {
         //check Index destination archive file
         if (string.IsNullOrWhiteSpace(archiveFile))
         {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ArchivFileMissed));
         }

         if (!this.fileSystem.FileExists(archiveFile))
         {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ArchivFileNotExist, archiveFile));
         }

         if (string.IsNullOrWhiteSpace(destinationPath))
         {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.DestinationDirectoryMissed));
         }

         // exist directory destination?
         if (!this.fileSystem.DirectoryExists(destinationPath))
         {
            // no then create destination directory
            try
            {
               this.fileSystem.DirectoryCreate(destinationPath);
            }
            catch(Exception ex)
            {
               // A SolratiaException from the file system keeps only its error code; any other
               // exception passes on its message text.
               var item = ex as SolratiaException;
               if (item != null)
               {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.DestinationDirectoryCanNotCreate, destinationPath, item.Msg.ErrorCode));
               }
               else
               {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.DestinationDirectoryCanNotCreate, destinationPath, ex.Message));
               }
            }
         }

         // Archive-File
         ZipArchive archiveDatei = null;
         var files = new Collection<CustomFile>();

         try
         {
            // archive file open
            archiveDatei = ZipFile.Open(archiveFile, System.IO.Compression.ZipArchiveMode.Read);

            // The destination is normalised to an absolute path so that every resolved entry path
            // can be compared against it as a plain string prefix.
            string destinationRoot = IO.Path.GetFullPath(destinationPath);
            if (!destinationRoot.EndsWith(IO.Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
               destinationRoot += IO.Path.DirectorySeparatorChar;
            }

            // all Entries of archive file decodes
            foreach (ZipArchiveEntry archiveEntry in archiveDatei.Entries)
            {
               try
               {
                  // entries must stay inside the destination directory
                  string targetFile = IO.Path.GetFullPath(IO.Path.Combine(destinationRoot, archiveEntry.FullName));
                  // Appending the separator before this prefix test is what makes it exact:
                  // without it a root of "C:\out" would also accept "C:\outside\x". An entry name
                  // with ".." or a rooted path resolves outside the root and aborts the whole
                  // extraction.
                  if (!targetFile.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                  {
                     throw new IOException("Archive entry '" + archiveEntry.FullName + "' is outside of the destination directory.");
                  }

                  // create missing subdirectories; directory entries have no file content
                  IO.Directory.CreateDirectory(IO.Path.GetDirectoryName(targetFile));
                  if (string.IsNullOrEmpty(archiveEntry.Name))
                  {
                     continue;
                  }

                  // all files from archive file write to destination on disc
                  archiveEntry.ExtractToFile(targetFile, true);

                  // file information to return list
                  files.Add(
                  new PhysicallyFile()
                  {
                     FileName = archiveEntry.FullName,
                     Directory = destinationPath,
                     FileSize = archiveEntry.Length.ToString()
                  });
               }
                catch (Exception ex)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.UnzipError, ex.Message));
                }
            }
         }
         catch (Exception ex)
         {
            // Files already extracted before an error stay on disk; the returned list is lost
            // because the exception replaces it.
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.UnzipError, ex.Message));
         }
         finally
         {
            archiveDatei?.Dispose();
         }
         // An archive with no entries returns an empty collection, not an error.
         return files;
      }

        /// <summary>
        /// Provide the files from archive
        /// </summary>
        /// <param name="archiveFile">archve file</param>
        /// <returns>Liste of the files</returns>
        public Collection<CustomFile> GetArchiveFiles(string archiveFile)
      {
         // check Index archive file
         if (string.IsNullOrWhiteSpace(archiveFile))
         {
           throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ArchivFileMissed));
         }

         if (!this.fileSystem.FileExists(archiveFile))
         {
          throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.ArchivFileNotExist, archiveFile));
         }

         // Archive-File
         ZipArchive archiveDatei = null;

         var files = new Collection<CustomFile>();

         try
         {
            // Archiv-File open
            archiveDatei = ZipFile.Open(archiveFile, System.IO.Compression.ZipArchiveMode.Read);

            // all entries of archive file
            foreach (ZipArchiveEntry archiveEntry in archiveDatei.Entries)
            {
               try
               {
                  // file information under return list
                  files.Add(
                  new PhysicallyFile()
                  {
                     FileName = archiveEntry.FullName,
                     FileSize = archiveEntry.Length.ToString()
                  });
               }
                catch (Exception ex)
                {
                    throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.GetArchiveFilesError, archiveFile, ex.Message));
                }
            }
         }
         catch (Exception ex)
         {
            // Wraps both open failures (file not a valid zip) and per-entry failures under the
            // same error code with the archive name.
            throw new SolratiaException(new SystemMessage(ErrorCodesSolratiaCommon.GetArchiveFilesError, archiveFile, ex.Message));
         }
         finally
         {
            archiveDatei?.Dispose();
         }
         return files;
      }
   }
}
