using System.Diagnostics;

namespace NORBEMEX.Trace
{
    /// <summary>
    /// Zugriff auf die Ereignisanzeige, um im Fehlerfall einen Eintrag in die Ereignisanzeige (Lokaler Computer->Anwendungsprotokoll)  schreiben zu können
    /// </summary> 
    class Ereignisanzeige
    {
        /// <summary>
        ///  Name des Protokolls in der Ereignisanzeige ("Anwendung/Application")
        /// </summary>
        private const string LOG = "Application";
        /// <summary>
        /// Liegt die Instanz initialisiert vor?
        /// </summary>
        private bool initialisiert;

        /// <summary>
        /// Anwendungsname unter dem geloggt wird
        /// </summary>
        public string Quelle { get; set; }

        /// <summary>
        /// Initialisierung der Ereignisanzeige
        /// </summary>
        private void Initialisieren()
        {
            // Creating the source needs administrator rights. Each instance checks for it and
            // creates it only once, on the first error entry.
            if (!EventLog.SourceExists(Quelle))
            {
                EventLog.CreateEventSource(Quelle, LOG);
            }
            // Set only after both calls succeed, so a failed registration is tried again on the
            // next entry.
            initialisiert = true;
        }

        /// <summary>
        /// Fehler in Ereignisanzeige schreiben
        /// </summary>
        /// <param name="text">Meldung</param>
        public void SchreibeFehlereintrag(string text)
        {
            if (!initialisiert)
            {
                Initialisieren();
            }
            EventLog.WriteEntry(Quelle, text, EventLogEntryType.Error);
        }
    }
}
