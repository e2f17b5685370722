using Solratia.Common.Enumeration;

namespace Solratia.Common.Einstellungen.Editierbar
{
    /// <summary>
    /// Abbildung für einen Dateipfad
    /// </summary>
    public class Directory : EditableSetting<string>
    {
        /// <summary>
        /// Bekommt den FileType.
        /// </summary>
        public eFileType FileType { get; }

        /// <summary>
        /// Bekommt das DirectoryGroup.
        /// </summary>
        public eDirectoryGroup DirectoryGroup { get; }

        /// <summary>
        /// Bekommt das DirectoryType.
        /// </summary>
        public eDirectoryType DirectoryType { get; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Directory(string value, bool required, string description)
            : this(value, required, description, eFileType.None, eDirectoryGroup.None, eDirectoryType.None) { }

        /// <summary>
        /// Konstruktor mit Dateityp, Verzeichnisgruppe und Verzeichnistyp.
        /// </summary>
        /// <param name="value">Wert </param>
        /// <param name="required">Erforder</param>
        /// <param name="description">Beschreibung</param>
        /// <param name="fileType">Typ des Dateinamen</param>
        /// <param name="group">Gruppe des Verzeichnisses</param>
        /// <param name="directoryType">Typ des Verzeichnisses</param>
        public Directory(string value, bool required, string description, eFileType fileType, eDirectoryGroup group, eDirectoryType directoryType)
            : base(value, required, description)
        {
            // All constructors end here. The three-argument form passes None for file type, group
            // and type. The four-argument form passes None for file type and group. The path is
            // the value and also becomes the backup for a reset.
            FileType = fileType;
            DirectoryGroup = group;
            DirectoryType = directoryType;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="value">Datei/Dateiverzeichnis (VZ)</param>
        /// <param name="required">Lese/Schreibrechte</param>
        /// <param name="description">Beschreibung des Dateinamen</param>
        /// <param name="directoryType">Typ des Verzeichnisses</param>
        public Directory(string value, bool required, string description, eDirectoryType directoryType)
            : this(value, required, description, eFileType.None, eDirectoryGroup.None, directoryType)
        {
            // Only the directory type is given in this form. File type and group stay None.
            DirectoryType = directoryType;
        }
    }
}
