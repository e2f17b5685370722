using System.Diagnostics.CodeAnalysis;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Ostc Fehlermeldung
    /// </summary>
    public class OstcFehlerMeldung
    {
        /// <summary>
        /// Fehlernummer
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:Bezeichner darf keinen Typnamen enthalten", MessageId = "Nummer")]
        public string Nummer { get; set; }
        /// <summary>
        /// Fehlertext
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:Bezeichner darf keinen Typnamen enthalten", MessageId = "Text")]
        public string Text { get; set; }
    }
}
