namespace Solratia.dakota
{
    /// <summary>
    /// Datentyp für die Fehlermeldung des ZotC
    /// </summary>
    public class OstcFehlerMeldung
    {
        /// <summary>
        /// Fehlernummer
        /// </summary>
        public string Nummer { get; set; }

        /// <summary>
        /// Letzter Fehlertext
        /// </summary>
        public string Text { get; set; }
    }
}
