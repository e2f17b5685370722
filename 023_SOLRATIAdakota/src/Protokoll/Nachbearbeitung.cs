namespace SOLRATIA.dakota.Protokoll;

/// <summary>
/// Verarbeitungsergebnis für Nachbearbeitungsvorgang
/// </summary>
public enum ProcessingResult
{
    /// <summary>
    /// Verarbeitungsergebnis unbekannt
    /// </summary>
    Unbekannt,
    /// <summary>
    /// Nachbearbeitung erfolgreich
    /// </summary>
    Erfolgreich,
    /// <summary>
    /// Nachbearbeitung auf den ServerShares fehlgeschlagen
    /// </summary>
    FehlGeschlagen,
    /// <summary>
    /// Datensatz nicht vorhanden
    /// </summary>
    DatensatzNichtVorhanden
}

/// <summary>
/// Ergebnis bzw. auszuführende Aktion
/// </summary>
public enum ActionResult
{
    /// <summary>
    /// Vorgang erfolgreich ausgeführt
    /// </summary>
    Erfolgreich,
    /// <summary>
    /// Vorgang fehlgeschlagen
    /// </summary>
    FehlGeschlagen,
    /// <summary>
    /// Vorgang wurde ignoriert
    /// </summary>
    Ignorieren,
    /// <summary>
    /// Vorgang wegen technischem Fehler gestoppt
    /// </summary>
    TechnischerFehler
}

/// <summary>
/// Sortierreihenfolge für GetEntry
/// </summary>
public enum SortOrder
{
    /// <summary>
    /// Von oben nach unten sortieren
    /// </summary>
    Aufsteigend,
    /// <summary>
    /// Von unten nach oben sortieren
    /// </summary>
    Absteigend
}
