using System.Collections.Generic;
using System.IO;

namespace Solratia.Common {

    /// <summary>
    /// Zusammenfassungen für IFileSystem.
    /// </summary>
    public interface IFileSystem {

        /// <summary>
        /// Mit dieser Methode können einzelne Dateien von einem Ort zum anderen kopiert werden, sowie die Datei. mit oder ohne 
        /// einer erweiterung, sowie die kopie umbenannt oder verschoben werden.
        /// </summary>
        /// <param name="sourceFileName">Pfad des Dateinamens der zu kopierenden Datei.(inkl. Datei und Endung)</param>
        /// <param name="destFileName">neuer Pfad des Dateinamens der kopierten Datei (inkl. neuem Dateinamen und Endung)</param>
        /// <param name="overWrite"><c>True</c> Wenn überschrieben werden darf, sonst <c>False</c></param>
        void FileCopy(string sourceFileName, string destFileName, bool overWrite);

        /// <summary>
        /// Mit dieser Methode können Verzeichnisse von einem Ort zum anderen kopiert werden
        /// </summary>
        /// <param name="sourceDirectory">Pfad des zu kopierenden verzeichnisses</param>
        /// <param name="destDirectory">Neuer Pfad der Kopie verzeichnisses</param>
        /// <returns><c>True</c> wenn das erstellen erfolgreich war, sonst <c>False</c></returns>
        bool DirectoryCopy(string sourceDirectory, string destDirectory);

        /// <summary>
        /// Stellt fest, dass ein bestimmtes Verzeichnis Dateien enthält
        /// </summary>
        /// <param name="directory">das Verzeichnis</param>
        /// <returns><c>True</c> wenn das Verzeichnis Dateien enthält, sonst <c>False</c></returns>
        bool DirectoryContainsFiles(string directory);

        /// <summary>
        /// Mit dieser Methode können einzelne Dateien von einem Ort zum anderen verschoben werden, sowie die Datei. mit oder ohne 
        /// einer erweiterung, sowie die Datei umbenannt werden.
        /// </summary>
        /// <param name="sourceFileName">Pfad des Dateinamens der zu verschiebenden Datei.(inkl. Datei und Endung)</param>
        /// <param name="destFileName">neuer Pfad des Dateinamens der verschobenen Datei (inkl. neuem Dateinamen und Endung)</param>
        void FileMove(string sourceFileName, string destFileName);

        /// <summary>
        /// Mit dieser Methode können einzelne Dateien von einem Ort zum anderen verschoben werden, sowie die Datei. mit oder ohne 
        /// einer erweiterung, sowie die Datei umbenannt werden.
        /// </summary>
        /// <param name="sourceFileName">Pfad des Dateinamens der zu verschiebenden Datei.(inkl. Datei und Endung)</param>
        /// <param name="destFileName">neuer Pfad des Dateinamens der verschobenen Datei (inkl. neuem Dateinamen und Endung)</param>
        /// <param name="overWrite"><c>True</c> wenn überschrieben werden darf, sonst <c>False</c></param>
        void FileMove(string sourceFileName, string destFileName, bool overWrite);

        /// <summary>
        /// Mit dieser Methode können Dateien in den Papierkorb gelegt werden
        /// </summary>
        /// <param name="path">Pfad der Datei, die in den Papierkorb gelegt wird</param>
        void FileMoveToRecycleBin(string path);

        /// <summary>
        /// erstellt anhand des File-Pfades eine FileStream-Instanz
        /// </summary>
        /// <param name="path">Pfad der zu erstellenden Datei</param>
        /// <returns>file stream auf die erstellte Datei</returns>
        FileStream FileCreate(string path);

        /// <summary>
        /// Löscht eine Datei
        /// </summary>
        /// <param name="path">Pfad zu löschenden Datei</param>
        void FileDelete(string path);

        /// <summary>
        /// Überprüft ob eine Datei unter einem bestimmten Pfad exisitiert
        /// </summary>
        /// <param name="path">Path der gesuchten Datei</param>
        /// <returns><c>True</c>Wenn die Datei existiert, <c>False</c>Wenn die Datei nicht gefunden wurde</returns>
        bool FileExists(string path);

        /// <summary>
        /// Ermittelt die Dateigröße einer Datei.
        /// </summary>
        /// <param name="path">Pfad zu einer Datei</param>
        /// <returns>Die Dateigröße in Bytes</returns>
        long FileLength(string path);
        
        /// <summary>
        /// Öffnet ein FileStream auf dem angegebenen Pfad, in einem anzugebenden Access-Modus, 
        /// mit FileShare.None als Standard.
        /// </summary>
        /// <param name="path">Pfad der zu öffnenden Datei</param>
        /// <param name="mode">FileMode: gibt an wie die Datei geöffnet werden soll</param>
        /// <param name="access">FileAccess: gibt an welche Privilegien auf der Datei gelten</param>
        /// <returns>FileStream im angegebenen Modus</returns>
        FileStream FileOpen(string path, FileMode mode, FileAccess access);
        
        /// <summary>
        /// Öffnet ein Filestream im angegebenen Modus. Dabei kann die FileShare-Eigenschaft 
        /// angegeben werden.
        /// </summary>
        /// <param name="path">Pfad der zu öffnenden Datei</param>
        /// <param name="mode">FileMode: gibt an wie die Datei geöffnet werden soll</param>
        /// <param name="access">FileAccess: gibt an welche Privilegien auf der Datei gelten</param>
        /// <param name="share">FileShare: definiert, welche Rechte andere User auf der Datei besitzen</param>
        /// <returns>FileStream der geöffneten Datei in einer bestimmten FileAccess-Rolle</returns>
        FileStream FileOpen(string path, FileMode mode, FileAccess access, FileShare share);

        /// <summary>
        /// Erstellt alle Ordner und Unterordner des angegebenen Pfades, sofern diese noch nicht 
        /// existieren
        /// </summary>
        /// <param name="path">Pfad des zu erstellenden Ordners</param>
        /// <returns>DirectoryInfo von Pfad</returns>
        DirectoryInfo DirectoryCreate(string path);

        /// <summary>
        /// Löscht einen Ordner und optional auch alle Unterordner, sofern diese enthalten ist.
        /// </summary>
        /// <param name="path">Pfad des zu löschenden Ordners</param>
        /// <param name="recursive">True: Rekursiv, User wird bei nicht leeren Verzeichnissen nicht gefragt;
        /// False: Verzeichnis muss leer sein, um zu löschen. Wenn nicht leer, wird eine IOException geworfen</param>
        void DirectoryDelete(string path, bool recursive);

        /// <summary>
        /// Verschiebt ein Verzeichnis an einen anderen Ort
        /// </summary>
        /// <param name="sourceDirName">das zu verschiebende Verzeichnis</param>
        /// <param name="destDirName">Neuer Pfad</param>
        void DirectoryMove(string sourceDirName, string destDirName);

        /// <summary>
        /// Überprüft ob das angegebenen Verzeichnis existiert.
        /// </summary>
        /// <param name="path">Pfad des zu prüfenden Verzeichnisses</param>
        /// <returns>True: Falls es existiert; False wenn es nicht existiert</returns>
        bool DirectoryExists(string path);

        /// <summary>
        /// Überprüft ob der angegebene Pfad ein valider Systempfad ist.
        /// </summary>
        /// <param name="path">Pfad der zu überprüfenden Datei</param>
        /// <returns>True wenn der Pfad ein gültiger Pfad ist, sonst False</returns>
        bool IsPathValid(string path);

        /// <summary>
        /// Ermittelt ob Schreibrechte auf einen bestimmten Pfad vorhanden sind.
        /// </summary>
        /// <param name="path">Pfad dessen Berechtigungen anhand der Berechtigungen des aufrufenden Users aufgelöst werden sollen.</param>
        /// <returns>True wenn der Pfad beschrieben werden kann, sonst False.</returns>
        bool HasWritePermissions(string path);

        /// <summary>
        /// gibt das letzte änderungs-Datum einer Datei zurück
        /// </summary>
        /// <param name="file">Datei (absoluter Pfad) deren Datum gewünscht wird</param>
        /// <returns>Datum der letzten änderung; <c>NULL</c> wenn Fehler auftritt</returns>
        /// <remarks><para>Fehler: nicht vorhanden, kein Zugriff, ...</para></remarks>
        System.DateTime? GetLastWriteTime(string file);

        /// <summary>
        /// Holt das Creation Timestamp wann die File erstellt wurde
        /// </summary>
        /// <param name="fileName">absoluter Dateiname</param>
        /// <returns>Datum der Erstellung; <c>NULL</c> wenn nicht vorhanden</returns>
        System.DateTime? GetCreationTime(string fileName);

        /// <summary>
        /// Ermittelt alle Dateien in einem Verzeichnis und gibt diese als Liste zurück
        /// </summary>
        /// <param name="sourceDirectory">das Quelldirectory</param>
        /// <returns>Liste von Dateien im Quelldirectory</returns>
        IList<string> GetAllFilesFromDirectory(string sourceDirectory);

        /// <summary>
        /// Ermittelt alle Dateien in einem Verzeichnis und ggf. auch in Unterverzeichnissen
        /// (wenn das gewünscht ist)
        /// </summary>
        /// <param name="sourceDirectory">das Quelldirectory</param>
        /// <param name="withSubFolders">gibt an, ob Unterverzeichnisse auch eingeschlossen werden sollen</param>
        /// <returns>Liste der Dateien im Quelldirectory</returns>
        IList<string> GetAllFilesFromDirectory(string sourceDirectory, bool withSubFolders);

        /// <summary>
        /// Ermittelt alle Dateien in einem Verzeichnis und ggf. auch in Unterverzeichnissen
        /// (wenn das gewünscht ist) und schließt ggf. noch die exkl. Endung aus
        /// </summary>
        /// <param name="sourceDirectory">das Quelldirectory</param>
        /// <param name="withSubFolders">gibt an, ob Unterverzeichnisse auch eingeschlossen werden sollen</param>
        /// <param name="excludeExtension">gibt an welche Erweiterung exkludiert werden soll</param>
        /// <returns>Liste der Dateien im Quelldirectory</returns>
        IList<string> GetAllFilesFromDirectory(string sourceDirectory, bool withSubFolders, string excludeExtension);

        /// <summary>
        /// Setzt die mitgelieferten Dateiattribute auf der Datei
        /// </summary>
        /// <param name="file">Datei</param>
        /// <param name="fileAttributes">Dateiattribut aus der Enumeration FileAttributes Member</param>
        void FileSetAttributes(string file, FileAttributes fileAttributes);

        /// <summary>
        /// Ermittelt ob die Datei Schreibgeschützt ist oder nicht
        /// </summary>
        /// <param name="file">Datei</param>
        /// <returns>Wahrheitswert ob die Datei schreibgeschützt ist</returns>
        bool IsReadOnly(string file);

        /// <summary>
        /// Stellt fest, ob beide Dateisystempfade identisch sind
        /// </summary>
        /// <param name="path1">1. Dateipfad</param>
        /// <param name="path2">2. Dateipfad</param>
        /// <returns><c>True</c> bei gleichen Pfaden oder <c>False</c>wenn die Pfade nicht identisch sind</returns>
        bool PathsAreEqual(string path1, string path2);

        /// <summary>
        /// Schreibschutz auf <paramref name="file"/> aufheben
        /// </summary>
        /// <param name="file">Datei</param>
        void RemoveReadOnly(string file);

        /// <summary>
        /// Stellt fest ob ein Laufwerk entfernbar ist (wie CD, USB-Stick, etc.)
        /// </summary>
        /// <param name="path">Dateipfad</param>
        /// <returns>Wahrheitswert</returns>
        bool IsRemovableDrive(string path);

        /// <summary>
        /// Stellt fest ob beide Verzeichnisse gleich sind
        /// </summary>
        /// <param name="dirA">Verzeichnis A</param>
        /// <param name="dirB">Verzeichnis B</param>
        /// <returns>Wahrheitswert</returns>
        bool DirectoriesEqual(string dirA, string dirB);

        /// <summary>
        /// Wurzelverzeichnis für Temp Dateien herauslesen
        /// </summary>
        /// <returns>Pfad Temp Verzeichnis</returns>
        string GetTempDirectory();
    }
}
