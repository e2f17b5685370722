namespace Solratia.dakota.Enumeration;

/// <summary>
///   Enthält die Gewichtung (Implementiert als Erweiterung von.NET's Enum-Typ)
/// </summary>
public enum eXTraReportType
{
    /// <summary> Standardantwort für ungültige Enum</summary>
    UnbekannterFehler,

    /// <summary> Abfrage erfolgreich gelaufen, keine Meldungen</summary>
    Ok,

    /// <summary> Abfrage erfolgreich gelaufen, INFO</summary>
    Information,

    /// <summary> Abfrage erfolgreich gelaufen, WARNING</summary>
    Warnung,

    /// <summary> Abfrage fehlerhaft gelaufen, ERROR</summary>
    Fehler
}

/// <summary>
///   Enum der erlaubten Error-Reason für das Aufbewahren der Informationen eines Errors bei Dakota-Antworten.
/// </summary>
public enum eXTraErrorReason
{
    /// <summary> Standardantwort für ungültige Enum</summary>
    UnbekannterFehler,

    /// <summary> Temporäres Problem</summary>
    DienstIstTemporaerNichtVerfuegbar,

    /// <summary> Dauerndes Problem</summary>
    DienstIstNichtVerfuegbar,

    /// <summary> Dienst-Fehler</summary>
    DienstFehler,

    /// <summary> Anfrage ungültig, z.B. wenn ein Service verlangt wird den es nicht gibt</summary>
    UngueltigeAnfrage,

    /// <summary> Unspezifischer Fehler</summary>
    UnspezifischerFehler
}
