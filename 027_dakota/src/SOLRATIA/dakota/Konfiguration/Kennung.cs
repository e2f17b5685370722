using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Datentypen.MessageContainer;
using SOLRATIA.dakota.Datentypen.Output;
using SOLRATIA.dakota.Variante;
using System.Diagnostics.CodeAnalysis;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Kapselt die Kennung der Verzeichnisausgabe für die einzelnen Verfahren
    /// </summary>
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Dieser Zeichenketten-Code ist nicht lokalisierbar.")]
    public class Kennung
    {
        /// <summary>
        /// Ruft die VerfahrensKennung ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Die VerfahrensKennung.
        /// </value>
        public string VerfahrensKennung { get; set; }
        /// <summary>
        /// Ruft die Dateimaske für diese VerfahrensKennung ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Die Dateimaske.
        /// </value>
        public string DateiMuster { get; set; }
        /// <summary>
        /// Ties this output ID to a product variant.
        /// </summary>
        public DakotaVariante DakotaVariante { get; set; }
    }
}
