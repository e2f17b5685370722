namespace Solratia.Common
{
    /// <summary>
    /// Klasse, die einen Zugriff auf eine Datei im Archivordner darstellt
    /// </summary>
    public class ArchivFile : CustomFile
    {
    }
}
