using System.IO;
using System.Threading.Tasks;

namespace Solratia.Common {

    /// <summary>
    /// Async Interface für Solratia.Common.Dateisystem
    /// </summary>
    public interface IFileSystemAsync : IFileSystem {

        /// <summary>
        /// Mit dieser Methode können einzelne Dateien von einem Ort zum anderen kopiert werden, sowie die Datei. mit oder ohne 
        /// einer erweiterung, sowie die kopie umbenannt oder verschoben werden.
        /// </summary>
        /// <param name="sourceFileName">Pfad des Dateinamens der zu kopierenden Datei.(inkl. Datei und Endung)</param>
        /// <param name="destFileName">neuer Pfad des Dateinamens der kopierten Datei (inkl. neuem Dateinamen und Endung)</param>
        /// <param name="overWrite"><c>True</c> Wenn überschrieben werden darf, sonst <c>False</c></param>
        /// <returns>Task</returns>
        Task FileCopyAsync(string sourceFileName, string destFileName, bool overWrite);

        /// <summary>
        /// Löscht eine Datei
        /// </summary>
        /// <param name="path">Pfad zu löschenden Datei</param>
        /// <returns>Task</returns>
        Task FileDeleteAsync(string path);

        /// <summary>
        /// Mit dieser Methode können Verzeichnisse von einem Ort zum anderen kopiert werden
        /// </summary>
        /// <param name="sourceDirectory">Pfad des zu kopierenden verzeichnisses</param>
        /// <param name="destDirectory">Neuer Pfad das erstellt werden soll</param>
        /// <returns><c>True</c> wenn das erstellen erfolgreich war, sonst <c>False</c></returns>
        Task<bool> DirectoryCopyAsync(string sourceDirectory, string destDirectory);

        /// <summary>
        /// erstellt anhand des File-Pfades eine FileStream Async-Instanz
        /// </summary>
        /// <param name="path">Pfad der zu erstellenden Datei</param>
        /// <returns>file stream auf die erstellte Datei</returns>
        FileStream FileCreateAsync(string path);

        /// <summary>
        /// Verschiebt ein Verzeichnis an einen anderen Ort
        /// </summary>
        /// <param name="sourceDirName">das zu verschiebende Verzeichnis</param>
        /// <param name="destDirName">Neuer Pfad in den verschoben werden soll</param>
        /// <returns>Task</returns>
        Task DirectoryMoveAsync(string sourceDirName, string destDirName);

        /// <summary>
        /// Schreibt eine Datei asynchron in einem gewünschten Modus und gewünschten Berechtigungen
        /// </summary>
        /// <param name="path">Pfad der zu öffnenden/schreibenden Datei</param>
        /// <param name="contents">Der zu schreibende Inhalt</param>
        /// <param name="encoding">Format der zu schreibenden Datei</param>
        /// <param name="mode">Berechtigungsmodus (erstellen, ersetzen, lesen,...)</param>
        /// <param name="access">Berechtigungsart (lesen, schreiben, beides)</param>
        /// <param name="share">Berechtigung für andere Nutzer</param>
        /// <returns>Task</returns>
        Task WriteTextAsync(string path, string contents, System.Text.Encoding encoding, FileMode mode, FileAccess access, FileShare share);

        /// <summary>
        /// Öffnet ein Filestream Async im angegebenen Modus. Dabei kann die FileShare-Eigenschaft 
        /// angegeben werden.
        /// </summary>
        /// <param name="path">Pfad der zu öffnenden Datei</param>
        /// <param name="mode">FileMode: gibt an wie die Datei geöffnet werden soll</param>
        /// <param name="access">FileAccess: gibt an welche Privilegien auf der Datei gelten</param>
        /// <param name="share">FileShare: definiert, welche Rechte andere User auf der Datei besitzen</param>
        /// <returns>FileStream der geöffneten Datei in einer bestimmten FileAccess-Rolle</returns>
        FileStream FileOpenAsync(string path, FileMode mode, FileAccess access, FileShare share);

        /// <summary>
        /// Löscht einen Ordner und optional auch alle Unterordner, sofern diese enthalten ist.
        /// </summary>
        /// <param name="path">Pfad des zu löschenden Ordners</param>
        /// <param name="recursive">True: Rekursiv, User wird bei nicht leeren Verzeichnissen nicht gefragt;
        /// False: Verzeichnis muss leer sein, um zu löschen. Wenn nicht leer, wird eine IOException geworfen</param>
        /// <returns>Task</returns>
        Task DirectoryDeleteAsync(string path, bool recursive);
    }
}
