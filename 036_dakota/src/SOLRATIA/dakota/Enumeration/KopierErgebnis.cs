namespace Solratia.dakota.Enumeration;

/// <summary>
/// Ergebnis einer Kopieraktivität
/// </summary>
public enum KopierErgebnis
{
    /// <summary>
    /// Zero is the default of an unassigned field, so None means no copy result was set; it is not
    /// a success value.
    /// </summary>
    None = 0,
    /// <summary> es existiert schon eine Datei mit dem Namen </summary>
    DateiExistiert = 1,
    /// <summary> Kopie war erfolgreich </summary>
    Kopiert = 2,
    /// <summary> Kopie hat einen Fehler verursacht </summary>
    Fehlgeschlagen = 3,
    /// <summary> die zu kopierende Datei existiert nicht </summary>
    DateiExistiertNicht = 4
}
