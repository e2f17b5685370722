using SOLRATIA.dakota.ZertifizierungsAntrag;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// A receiving office as read from one section of an Annahmest.??? or AnnahmestZusatz.ini file;
    /// certificate fields come from ZertifikatsDaten.
    /// </summary>
    public class Annahmestelle : ZertifikatsDaten
    {
        /// <summary>
        /// Bei OSCI5 wird die Kassenart \aus dem Empfänger Information File gelesen.
        /// Bei den anderen Vorgeängerversionen wird die Beschreibung aus der Aktuellen Version verwendet.
        /// </summary>
        public string KassenArt { get; set; }

        /// <summary>
        /// Über den physikalischen Empfänger können sich zwei Eintragungen mit dem gleichen physikalischen Empfänger abgelegt werden
        /// und der physikalische Empfänger informiert DAKOTA, wohin die Nachricht versandt werden muss.
        /// </summary>
        public string IdPhysikalischerEmpfaenger { get; set; }


        /// <summary>
        /// Set when the entry's Id also appears in AnnahmestZusatz.ini, or when it was read
        /// directly from that file.
        /// </summary>
        public bool IsAdditional { get; set; }

        /// <summary>
        /// Der Eintrag kann leer oder das Wort ziffernweise enthalten.
        /// Wird der Inhalt auf "ziffernweise" gesetzt, wird die DakotaEmpfaengernummer in die Zeitstempelregel übertragen.
        /// </summary>
        public string Postfach { get; set; }
    }
}
