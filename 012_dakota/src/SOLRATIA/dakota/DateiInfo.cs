namespace SOLRATIA.dakota;

/// <summary>
/// Klasse zur Aufnahme von Infos aus einer Nutzdatendatei, welche für den Import benutzt werden.
/// </summary>
public class DateiInfo
{
    /// <summary>
    /// true bei einer Verarbeitungsbestätigung
    /// </summary>
    public bool VerarbeitungsBestaetigung { get; set; }

    /// <summary>
    /// Falls die Nutzdatendatei Weiterleitungen erlaubt, wird dieser Wert aus der Nutzdatendatei übernommen
    /// </summary>
    public string Ersteller { get; set; } = string.Empty;

    /// <summary>
    /// Verursacher
    /// </summary>
    public string Verursacher { get; set; } = string.Empty;

    /// <summary>
    /// Nutzer als Empfänger  <br/>
    /// - Elektronische Briefabteilung EBE / EBF (nutzt NCSZ-Eingabe-Umschlag und NCSZ-Ausgabe-Umschlag mit E-Satz Zeichencode="M")
    /// </summary>
    public string EmpfaengerNutzer { get; set; } = string.Empty;

    /// <summary>
    /// Physikalischer Empfänger
    /// </summary>
    public string EmpfaengerPhysikalisch { get; set; } = string.Empty;

    /// <summary>
    /// Dateifolgenummer der AG
    /// </summary>
    public string DateifolgeNummerAg { get; set; } = string.Empty;

    /// <summary>
    /// Dateifolgenummer des DAV
    /// </summary>
    public string DateifolgeNummerDav { get; set; } = string.Empty;
    
    /// <summary>
    /// Verfahren
    /// </summary>
    public string Verfahren { get; set; } = string.Empty;

    /// <summary>
    /// FolgeMessage
    /// </summary>
    public string EubpFolgeMessage { get; set; } = string.Empty;

    /// <summary>
    /// Sendung komplett
    /// </summary>
    public string EubpKennzeichenSendungKomplett { get; set; } = string.Empty;

    /// <summary>
    /// Stornierung
    /// </summary>
    public string EubpKennzeichenStornierung { get; set; } = string.Empty;

    /// <summary>
    /// EubpSchnittstellenVersion
    /// </summary>
    public string EubpSchnittstellenVersion { get; set; } = string.Empty;
    
    /// <summary>
    /// Aktenzeichen des Absenders
    /// </summary>
    public string EubpAktenzeichenAbsender { get; set; } = string.Empty;
}
