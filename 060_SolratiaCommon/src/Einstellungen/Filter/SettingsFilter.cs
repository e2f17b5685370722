namespace Solratia.Common.Einstellungen.Filter
{
    /// <summary>
    /// Basisklasse für Settings-Filter. Eine Settings-Filter-Klasse definiert die Parameter, die zum
    /// Ausfiltern von Datenbank-Settings aus einem Settings-Provider angegeben werden müssen.
    /// Sollen für neue Parameter neue Filter erzeugt werden, muss von dieser Klasse abgeleitet werden.
    /// </summary>
    public class SettingsFilter
    {
    }
}
