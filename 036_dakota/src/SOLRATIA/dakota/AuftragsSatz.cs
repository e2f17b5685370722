namespace Solratia.dakota
{
    /// <summary>
    /// Klasse für den DAKOTA-Auftragssatz
    /// </summary>
    public partial class AuftragsSatz
    {
        /// <summary>
        /// Hilfsklasse.
        /// </summary>
        private class Element
        {
            /// <summary>
            /// Aktuell gesetzter Wert des Elementes
            /// </summary>
            internal string elementValue;


            /// <summary>
            /// Gibt den Elementtypen an.
            /// </summary>
            public ElementTypes ElementType { get; set; }


            /// <summary>
            /// Länge des Elementes
            /// </summary>
            public int ElementLength { get; set; }


            /// <summary>
            /// Datentyps des Elementes
            /// </summary>
            public DataTypes DataType { get; set; }
        }


        /// <summary>
        /// Mögliche Datentypen
        /// </summary>
        private enum DataTypes
        {
            /// <summary>
            /// Kein gültiger Datentyp
            /// </summary>
            None,

            /// <summary>
            /// Nummerisch
            /// </summary>
            Numeric,

            /// <summary>
            /// Alphanumerisch
            /// </summary>
            Alphanumeric
        }


        /// <summary>
        /// Mögliche Elementtypen
        /// </summary>
        public enum ElementTypes
        {
            /// <summary>
            /// kein gültiger Typ
            /// </summary>
            None,

            /// <summary>
            /// Byte positions come from the element list built in the constructor, not from this
            /// enum order. Its lengths sum to Length: 6+2+8+3+5+3+5+4×15+6+6+11+4×14+… ends at 348.
            /// A member here without an element there makes SetElement and GetElement throw
            /// ArgumentException.
            /// </summary>
            IDENTIFIKATOR,
            VERSION,
            LAENGE_AUFTRAG,
            SEQUENZ_NR,
            VERFAHREN_KENNUNG,
            TRANSFER_NUMMER,
            VERFAHREN_KENNUNG_SPEZIFIKATION,
            ABSENDER_EIGNER,
            ABSENDER_PHYSIKALISCH,
            EMPFAENGER_NUTZER,
            EMPFAENGER_PHYSIKALISCH,
            FEHLER_NUMMER,
            FEHLER_MASSNAHME,
            DATEINAME,
            DATUM_ERSTELLUNG,
            DATUM_UEBERTRAGUNG_GESENDET,
            DATUM_UEBERTRAGUNG_EMPFANGEN_START,
            DATUM_UEBERTRAGUNG_EMPFANGEN_ENDE,
            DATEIVERSION,
            KORREKTUR,
            DATEIGROESSE_NUTZDATEN,
            DATEIGROESSE_UEBERTRAGUNG,
            ZEICHENSATZ,
            KOMPRIMIERUNG,
            VERSCHLUESSELUNGSART,
            /// <summary>
            /// Its element sets no DataType, so it stays None and is padded with leading '0' like a
            /// numeric field.
            /// </summary>
            ELEKTRONISCHE_UNTERSCHRIFT,
            SATZFORMAT,
            SATZLAENGE,
            BLOCKLAENGE,
            STATUS,
            WIEDERHOLUNG,
            UEBERTRAGUNGSWEG,
            VERZOEGERTER_VERSAND,
            INFO_UND_FEHLERFELDER,
            VARIABLES_INFO_FELD,
            DATEINAME_PHYSIKALISCH_ODER_EMAIL,
            DATEI_BEZEICHNUNG
        }
    }
}
