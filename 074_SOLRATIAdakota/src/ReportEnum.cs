namespace SOLRATIA.dakota
{
    public partial class eXTraDsvv
    {
        /// <summary>
        /// Gibt das Niveau der in der Antwort enthaltenen Berichte an
        /// </summary>
        public enum ReportEnum
        {
            /// <summary>
            /// Unbekannter Fehler
            /// </summary>
            UnbekannterFehler = 0,
            /// <summary>
            /// Keine Fehler
            /// </summary>
            Ok = 1,
            /// <summary>
            /// Informationen
            /// </summary>
            Information = 2,
            /// <summary>
            /// Warnung
            /// </summary>
            Warnung = 3,
            /// <summary>
            /// Fehler
            /// </summary>
            Fehler = 4
        }
    }
}
