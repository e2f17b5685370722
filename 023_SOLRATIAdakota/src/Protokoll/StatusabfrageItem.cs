using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Protokoll;


/// <summary>
/// StatusabfrageItem
/// </summary>
public class StatusabfrageItem
{
    /// <summary>
    /// Use with Tag
    /// </summary>
    public DakotaConstant
           .Extra
           .ExtraServerType
           ExtraServer { get; set; }

    /// <summary>
    /// URL des Zielpostfachs
    /// </summary>
    public string Url { get; set; } = string.Empty;

    /// <summary>
    /// ID des Absenders am Verfahren
    /// </summary>
    public string AbsenderId { get; set; } = string.Empty;

    /// <summary>
    /// Kennzeichen, ob die Datenannahmestelle den Empfang bestätigt hat
    /// </summary>
    public bool AnnahmeBestaetigt { get; set; } = false;

    /// <summary>
    /// ID der Datenannahmestelle
    /// </summary>
    public string DatenannahmeStelle { get; set; } = string.Empty;

    /// <summary>
    /// Verfahren
    /// </summary>
    public string Verfahren { get; set; } = string.Empty;

    /// <summary>
    /// UUID der Anfrage
    /// </summary>
    public string RequestId { get; set; } = string.Empty;

    /// <summary>
    /// UUID der Antwort
    /// </summary>
    public string ResponseId { get; set; } = string.Empty;

    /// <summary>
    /// BusinessProcessId Zeitstempel
    /// </summary>
    public string BusinessProcessId { get; set; } = string.Empty;

    /// <summary>
    /// Gesamtbearbeitungscode
    /// </summary>
    public string ReportCode { get; set; } = string.Empty;

    /// <summary>
    /// Gesamtbearbeitungsstatus
    /// </summary>
    public string ReportText { get; set; } = string.Empty;

    /// <summary>
    /// Übergreifender Fehlercode
    /// </summary>
    public string TransportReportCode { get; set; } = string.Empty;

    /// <summary>
    /// Übergreifender Fehlertext
    /// </summary>
    public string TransportReportText { get; set; } = string.Empty;

    /// <summary>
    /// Fachliches Verfahren aus TransportHeader
    /// </summary>
    public string TransportHeaderProcedure { get; set; } = string.Empty;
}
