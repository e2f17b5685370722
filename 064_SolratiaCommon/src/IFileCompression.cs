using System.Collections.ObjectModel;
using Solratia.Common;

namespace Solratia.Common
{
   /// <summary>
   /// Interface IFileCompression.
   /// </summary>
    public interface IFileCompression
   {
      /// <summary>
      /// Create a file archive.
      /// </summary>
      /// <param name="sourceFiles">Files that should be encoded, with filepath</param>
      /// <param name="archiveFile">Filename of the destination file</param>
      /// <returns>CustomFile-Objekt</returns>
      ArchivFile CreateArchive(CustomFile[] sourceFiles, string archiveFile);

        /// <summary>
        /// Create a file archive
        /// </summary>
        /// <param name="sourceFiles">Files that should be encode, with filepath</param>
        /// <param name="archiveFile">Filename of the destination file</param>
        /// <param name="extendedFilename">Set to true, if Extended filepath is true</param>
        /// <returns>CustomFile-Objekt</returns>
        ArchivFile CreateArchive(CustomFile[] sourceFiles, string archiveFile, bool extendedFilename);

        /// <summary>
        /// Decode file archive
        /// </summary>
        /// <param name="archiveFile">archive file</param>
        /// <param name="destinationPath">directory to decode</param>
        /// <returns>List of the decode fieles</returns>
      Collection<CustomFile> UnZipArchive(string archiveFile, string destinationPath);

        /// <summary>
        /// Provide the files from archive
        /// </summary>
        /// <param name="archiveFile">archve file</param>
        /// <returns>Liste of the files</returns>
      Collection<CustomFile> GetArchiveFiles(string archiveFile);
   }
}
