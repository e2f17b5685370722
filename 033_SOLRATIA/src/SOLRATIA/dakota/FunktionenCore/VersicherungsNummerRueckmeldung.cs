namespace SOLRATIA.dakota.FunktionenCore;

/// <summary>
/// Eine von der Krankenkasse rückgemeldete Versicherungsnummer (VEsA) mit den Angaben des Beschäftigten.
/// </summary>
public class VersicherungsNummerRueckmeldung
{
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Die Versicherungsnummerndatei, in der der Eintrag steht.
    /// </summary>
    public string Path { get; set; } = string.Empty;

    public string Dateiname { get; set; } = string.Empty;

    public DateTime? ErstellDatum { get; set; }

    public string KrankenkassenBetriebsnummer { get; set; } = string.Empty;

    public string ArbeitgeberBetriebsnummer { get; set; } = string.Empty;

    public string Personalnummer { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string Vorname { get; set; } = string.Empty;

    public DateTime? Geburtsdatum { get; set; }

    public string Versicherungsnummer { get; set; } = string.Empty;

    public DateTime? BeschaeftigungsBeginn { get; set; }

    public string PruefErgebnis { get; set; } = string.Empty;

    /// <summary>
    /// Als gelöscht markierte Einträge bleiben in der Liste, werden aber weder angezeigt noch gedruckt.
    /// </summary>
    public bool IsDeleted { get; set; }
}
