namespace Solratia.dakota
{
    /// <summary>
    /// Klasse mit allen Eigenschaften/Methoden des Kurzprotokollformulars (DarotaGui.dll)
    /// </summary>
    public partial class DakotaGui
    {
        /// <summary>
        /// Klasse mit allen Eigenschaften/Methoden des KurzProtokoll
        /// </summary>
        public class KurzProtokoll
        {
            /// <summary>
            /// Alle Spalten im KurzProtokoll/AG
            /// </summary>
            public enum ColumnsAg
            {
                /// <summary>
                /// Id der Datei
                /// </summary>
                Id = 0, // DateiId

                /// <summary>
                /// zu übertragene Datei
                /// </summary>
                Datei = 1, // Dateiname der zu übertragenden Datei

                /// <summary>
                /// Art der Kasse, z.B. AOK, BKK usw.
                /// </summary>
                Kassenart = 2,

                /// <summary>
                /// die Dateifolgenummer
                /// </summary>
                Dateifolgenummer = 3,

                /// <summary>
                /// Prüfung auf Verträglichkeit
                /// </summary>
                Pruefen = 4,

                /// <summary>
                /// Status der Prüfung auf Verträglichkeit
                /// </summary>
                PruefenInfo = 5,

                /// <summary>
                /// Entschlüsselung (bei der Annahmestelle Entschlüsselung)
                /// </summary>
                VerEntschluesseln = 6,

                /// <summary>
                /// Status der Entschlüsselung
                /// </summary>
                VerEntschluesselnInfo = 7,

                /// <summary>
                /// Empfang der Dateien
                /// </summary>
                UebertragenEmpfangen = 8,

                /// <summary>
                /// Status des Empfangs der Dateien
                /// </summary>
                UebertragenEmpfangenInfo = 9,

                /// <summary>
                /// Übertragungsart
                /// </summary>
                Uebertragungsart = 10,

                /// <summary>
                /// Verarbeitungsbestätigung
                /// </summary>
                Verarbeitungsbestaetigung = 11,

                /// <summary>
                /// Status der Verarbeitungsbestätigung
                /// </summary>
                VerarbeitungsbestaetigungInfo = 12,

                /// <summary>
                /// Löschauftrag
                /// </summary>
                Loeschauftrag = 13,

                /// <summary>
                /// Status des Löschauftrags
                /// </summary>
                LoeschauftragInfo = 14,

                /// <summary>
                /// Empfänger-Nutzer
                /// </summary>
                EmpfaengerNutzer = 15
            }

            /// <summary>
            /// Alle Spalten im KurzProtokoll/Leistungserbringer
            /// </summary>
            public enum ColumnsLe
            {
                /// <summary>
                /// Id der Datei
                /// </summary>
                Id = 0, // DateiId

                /// <summary>
                /// zu übertragene Datei
                /// </summary>
                Datei = 1, // Dateiname der zu übertragenden Datei

                /// <summary>
                /// Absender
                /// </summary>
                Absender = 2,

                /// <summary>
                /// Empfänger
                /// </summary>
                Empfaenger = 3,

                /// <summary>
                /// Prüfung auf Verträglichkeit
                /// </summary>
                Pruefen = 4,

                /// <summary>
                /// Status der Prüfung auf Verträglichkeit
                /// </summary>
                PruefenInfo = 5,

                /// <summary>
                /// Entschlüsselung (bei der Annahmestelle Entschlüsselung)
                /// </summary>
                VerEntschluesseln = 6,

                /// <summary>
                /// Status der Entschlüsselung
                /// </summary>
                VerEntschluesselnInfo = 7,

                /// <summary>
                /// Empfang der Dateien
                /// </summary>
                UebertragenEmpfangen = 8,

                /// <summary>
                /// Status des Empfangs der Dateien
                /// </summary>
                UebertragenEmpfangenInfo = 9,

                /// <summary>
                /// Übertragungsart
                /// </summary>
                Uebertragungsart = 10,

                /// <summary>
                /// Empfänger-Nutzer
                /// </summary>
                EmpfaengerNutzer = 11
            }
        }
    }
}
