namespace SOLRATIA.dakota.ProgArg;

/// <summary>
/// Exitcodes des Programms (siehe <see cref="ProgArg.ExitCode"/>):
/// 0 = ohne Fehler beendet, 3 = Fehler beim Einlesen der Annahmestellen,
/// 6 = Dialog nicht mit OK beendet, 11 = fehlerhafte Programmargumente, 14 = generischer Fehler
/// </summary>
public enum ExitCode
{
    /// <summary>
    /// Programm wurde ohne Fehler beendet
    /// </summary>
    Ok = 0,

    /// <summary>
    /// Fehler beim Import neuer Annahmestellenschlüssel bzw. AnnahmestellenEinlesen
    /// </summary>
    HintergrundFehler = 3,

    /// <summary>
    /// Die Registrierung wurde vom Anwender abgebrochen (Dialog nicht mit OK beendet)
    /// </summary>
    RegistrierungAbgebrochen = 6,

    /// <summary>
    /// Fehlerhafte Programmargumente
    /// </summary>
    ErrorProgramArguments = 11,

    /// <summary>
    /// Generischer Fehler (Fehler ohne genauere Spezifikation)
    /// </summary>
    Error = 14,

    /// <summary>
    /// Die Konfiguration kann nicht gelesen werden (generischer Fehler)
    /// </summary>
    ErrorAccessKonfigurationstabelleNeo = 14,
}
