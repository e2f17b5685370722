namespace NORBEMEX.Trace
{
    /// <summary>
    /// Traceausgabe bei den einzelnen Ausgabekanälen (gesamt/Info)
    /// </summary>
    public enum Tracelevel
    {
        /// <summary>
        /// Ausgabe unterdrücken
        /// </summary>
        Aus = 0,
        /// <summary>
        /// Fehlermeldungen schreiben
        /// </summary>
        Fehler = 1,
        /// <summary>
        /// Warnmeldungen schreiben
        /// </summary>
        Warnung = 2,
        /// <summary>
        /// Infomeldungen schreiben
        /// </summary>
        Info = 3,
        /// <summary>
        /// Debug-Meldungen schreiben
        /// </summary>
        Debug = 4,
        /// <summary>
        /// Alle Meldungen schreiben
        /// </summary>
        Alles = 5
    }
}
