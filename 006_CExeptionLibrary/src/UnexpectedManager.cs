namespace CExeptionLibrary
{
    /// <summary>
    /// Einstellungen des ExceptionDialog: welche Schaltflächen er zeigt, die Hilfe und der Text der
    /// unerwarteten Ausnahme.
    /// </summary>
    public static class UnexpectedManager
    {
        #region public properties
        /// <summary>Text der unerwarteten Ausnahme (wird gedruckt, wenn kein behandelter Mailtext gesetzt ist)</summary>
        public static string Exception { get; set; } = "";

        /// <summary>Schaltfläche "Speichern..." (Analysedatei) anzeigen</summary>
        public static bool Analysedatei { get; set; } = true;

        /// <summary>Schaltfläche "Drucken..." anzeigen</summary>
        public static bool Print { get; set; } = true;

        /// <summary>Schaltfläche "Senden" anzeigen</summary>
        public static bool SendEmail { get; set; } = true;

        /// <summary>Hilfe (Datei oder Adresse), leer = Schaltfläche "Hilfe" ausblenden</summary>
        public static string Help { get; set; } = "";

        /// <summary>Schaltfläche "Debuggen" anzeigen</summary>
        public static bool BShowDebugButton { get; set; }

        /// <summary>Ausnahmen werden in die Ereignisanzeige geschrieben (zeigt die Schaltfläche "Letzten 3 Ereignisse")</summary>
        public static bool LogToEventLog { get; set; }
        #endregion
    }
}
