namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Ergebnis von <see cref="ZertifizierungsAntrag.ZertifizierungsAntragStellen"/>; der Wert wird als
/// Exitcode des Programms verwendet (siehe ProgArg.ExitCode).
/// </summary>
public enum SartartResult
{
    /// <summary>
    /// Die Antragsdaten wurden ohne Dialog aus der anwender.dat übernommen (0 = ohne Fehler)
    /// </summary>
    Ok = 0,

    /// <summary>
    /// Der Zertifizierungsantrag wurde gestellt (0 = ohne Fehler)
    /// </summary>
    ZertifikatBeantragt = 0,

    /// <summary>
    /// Der Zertifizierungsantrag konnte nicht angestoßen werden (5)
    /// </summary>
    Abbruch = 5,

    /// <summary>
    /// Der Anwender hat den Zertifizierungsantrag abgebrochen (9)
    /// </summary>
    AntragAbgebrochen = 9,

    /// <summary>
    /// Keine gültige Lizenz (14 = generischer Fehler)
    /// </summary>
    KeineLizenz = 14,
}
