using Solratia.Common.Fehlercodes;

namespace Solratia.Common
{
    /// <summary>
    /// Systemmeldung.
    /// </summary>
    public class SystemMessage : Message
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="errorCode">Fehlercode</param>
        /// <param name="variables">Variablenfelder</param>
        /// <remarks>Wird für den Fehlermanager benötigt</remarks>
        public SystemMessage(ErrorCode errorCode, params object[] variables)
            : base(errorCode, variables)
        {
        }

        /// <summary>
        /// Laufende Nummer
        /// </summary>
        public int Nr { get; set; }

        /// <summary>
        /// Wurde die Meldung bestätigt?
        /// </summary>
        public bool? Bestaetigt { get; set; }

        /// <summary>
        /// Dateipfad
        /// </summary>
        public string Verzeichnis { get; set; }

        /// <summary>
        /// Kennung
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// Testdaten in der Datenbank gespeichert.
        /// </summary>
        public bool IsTestData { get; set; }

        /// <summary>
        /// Freiwillige zusätzliche Informationen.
        /// </summary>
        public object ExtraInformation { get; set; }
    }
}
