namespace Solratia.Common
{
    /// <summary>
    /// Klasse, die einen Zugriff auf eine physikalische Datei im angegebenen Ordner darstellt
    /// </summary>
    public class PhysicallyFile : CustomFile
    {
    }
}
