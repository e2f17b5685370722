namespace SOLRATIA.dakota.Konfiguration.Enumeration
{
    /// <summary>
    /// Logischer Verzeichnistyp.
    /// </summary>
    public enum DirectoryType
    {
        /// <summary>
        /// Kein Verzeichnistyp spezifiziert.
        /// </summary>
        None = 0,

        /// <summary>
        /// Daten-Verzeichnis.
        /// </summary>
        Daten = 1,

        /// <summary>
        /// Protokoll-Verzeichnis.
        /// </summary>
        Protokoll = 2,

        /// <summary>
        /// Versand-Verzeichnis.
        /// </summary>
        Versand = 3,

        /// <summary>
        /// Backup-Verzeichnis.
        /// </summary>
        Backup = 4,

        /// <summary>
        /// Eingangsverzeichnis für verschlüsselte Daten.
        /// </summary>
        EingangVerschluesselt = 5,

        /// <summary>
        /// Ausgangsverzeichnis für entschlüsselte Daten.
        /// </summary>
        AusgangEntschluesselt = 6,

        /// <summary>
        /// Zusätzliches Verzeichnis.
        /// </summary>
        Extra = 7,

        /// <summary>
        /// Zusätzliches Info-Verzeichnis.
        /// </summary>
        ExtraInfo = 8,

        /// <summary>
        /// Ausgabe-Verzeichnis.
        /// </summary>
        AusgabeVerzeichnis = 9,

        /// <summary>
        /// Image-Verzeichnis.
        /// </summary>
        ImgVerzeichnis = 10,
    }
}
