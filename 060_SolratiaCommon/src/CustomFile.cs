using System;
using System.IO;
using Solratia.Common.Enumeration;

namespace Solratia.Common
{
    /// <summary>
    /// Base class for file entries. ExtendedFileName and ExtendedFullName add the Guid before the
    /// extension.
    /// </summary>
    public abstract class CustomFile
    {
        /// <summary>
        /// die Guid die zum eindeutigen Auffinden der Datei > in der Datenbank < verwendet wird
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// der Dateiname
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Der gesamt Verzeichnispfad zur Datei
        /// </summary>
        public string Directory { get; set; }

        /// <summary>
        /// der Typ des Verzeichnisses
        /// </summary>
        public eDirectoryType DirectoryType { get; set; }

        /// <summary>
        /// zusammengebauter Dateiname (Directory + Dateiname)
        /// </summary>
        public string FullName
        {
            get
            {
                // Returns null unless both Directory and FileName are set. ExtendedFullName then
                // returns null as well.
                if (FileName != null && Directory != null)
                {
                    return Path.Combine(Directory, FileName);
                }

                return null;
            }
        }

        /// <summary>
        /// Dateigröße
        /// </summary>
        public string FileSize { get; set; }

        /// <summary>
        /// letztes Schreib-Datum
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// Testdatei?
        /// </summary>
        public bool IsTestFile { get; set; }

        /// <summary>
        /// Die Datei wurde gelöscht
        /// </summary>
        public bool Deleted { get; set; } 

        /// <summary>
        /// methode zum Holen des Dateinames erweitert um die Guid
        /// </summary>
        /// <returns>der erweiterte Dateiname</returns>
        public string ExtendedFileName => AddFileNameSuffix(FileName, Guid);

        /// <summary>
        /// methode zum Holen des gesamten Dateinames erweitert um die Guid
        /// </summary>
        /// <returns>der erweiterte Dateiname</returns>
        public string ExtendedFullName => AddFileNameSuffix(FullName, Guid);

        /// <summary>
        /// hilfsmethode zum Hinzufügen eines Suffix vor der Dateierweiterung
        /// </summary>
        /// <param name="fileName">der Dateiname</param>
        /// <param name="suffix">der einzufügende Suffix</param>
        /// <returns>ein Dateiname</returns>
        private static string AddFileNameSuffix(string fileName, string suffix)
        {
            if(string.IsNullOrWhiteSpace(fileName))
            {
                return fileName;
            }

            if(string.IsNullOrWhiteSpace(suffix))
            {
                return fileName;
            }

            // A name that already contains the suffix is returned unchanged, so adding the suffix
            // again has no effect.
            if(fileName.Contains(suffix))
            {
                return fileName;
            } 

            string extension = Path.GetExtension(fileName);

            if(!string.IsNullOrEmpty(extension))
            {
                // For "data.xml" with Guid "g" the result is "data_g.xml".
                return fileName.Replace(extension, string.Empty) + "_" + suffix + extension;
            }
            else
            {
                // The extension is empty here, so only "_" and the suffix are appended, e.g.
                // "data" gives "data_g".
                return fileName + "_" + suffix + extension;
            }

        }
    }
}
