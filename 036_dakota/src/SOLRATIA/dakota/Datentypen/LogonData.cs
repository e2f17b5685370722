namespace SOLRATIA.dakota.Datentypen;

/// <summary>
/// Datenstruktur zur Abbildung der LogOn-Informationen
/// </summary>
public class LogonData
{
    /// <summary>
    /// Konstruktor, der die Basisinitialierung durchführt.
    /// </summary>
    public LogonData()
    {
        Password = new VerschlWort();
    }

    /// <summary>
    /// Nutzerkennung
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// Passwort
    /// </summary>
    public VerschlWort Password { get; set; }
}
