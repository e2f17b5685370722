namespace NORBEMEX.Trace
{
    /// <summary>
    /// Schnittstellenbeschreibung für die Logging-Klasse 
    /// </summary>
    public interface ITrace
    {
        /// <summary>
        /// Trace-Level, mit dem gesteuert wird, welche Meldungen geschrieben werden sollen.
        /// </summary>
        Tracelevel TraceLevel { get; set; }

        /// <summary>
        /// Pfad zur Datei, in die die Traces geschrieben werden
        /// </summary>
        string TraceDatei { get; set; }

        /// <summary>
        /// Optinaler Eintrag in die Ereignisanzeige(Anwendungsprotokoll). Dazu sind Admin-Rechte im System nötig, um untern einen entsprechende "Quelle" einzutragen.
        /// </summary>
        string QuelleEreignisanzeige { get; set; }

        /// <summary>
        /// Infomeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        void LogInfo(string text);

        /// <summary>
        /// Debugmeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        void LogDebug(string text);

        /// <summary>
        /// Warnmeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        void LogWarnung(string text);

        /// <summary>
        /// Fehlermeldung in die Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        void LogFehler(string text);

        /// <summary>
        /// Statusmeldung in Trace-Datei schreiben
        /// </summary>
        /// <param name="text">Text</param>
        void LogStatus(string text);
    }
}
