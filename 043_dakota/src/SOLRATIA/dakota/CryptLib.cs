namespace SOLRATIA.dakota
{
    /// <summary>
    /// Die Klasse stellt das Verschlüsselungsverfahren bereit.
    /// </summary>
    public partial class Crypt
    {
        /// <summary>
        /// Definiert das Ergebnis beim Löschen eines Zertifikats.
        /// </summary>
        public enum LoescheZertifikatErgebnis
        {
            /// <summary>
            /// Das Zertifikat wurde gelöscht.
            /// </summary>
            Ok = 0,

            /// <summary>
            /// Ein Parameter ist nicht gültig.
            /// </summary>
            ParameterNichtGueltig = 1,

            /// <summary>
            /// Ein Fehler ist aufgetreten.
            /// </summary>
            FehlerAufgetreten = 2,

            /// <summary>
            /// Das Zertifikat wurde nicht gefunden.
            /// </summary>
            ZertifikatNichtGefunden = 3
        }
    }
}
