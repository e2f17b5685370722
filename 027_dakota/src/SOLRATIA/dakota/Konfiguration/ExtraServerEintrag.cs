using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;
using System.Diagnostics.CodeAnalysis;

namespace SOLRATIA.dakota.Konfiguration
{
    /// <summary>
    /// Kapselt die Daten eines Eintrags in der eXTra.MSG
    /// </summary>
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Dieser Zeichenketten-Code ist nicht lokalisierbar.")]
    public class ExtraServerEintrag
    {
        /// <summary>
        /// Ruft die ExtraServer ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'ExtraServer'-Parameters.
        /// </value>
        public ExtraServerType ExtraServer { get; set; }

        /// <summary>
        /// Ruft den Timeout ab bzw. legt ihn fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Timeout'-Parameters.
        /// </value>
        public int Timeout { get; set; }

        /// <summary>
        /// Ruft die QuittiereAutomatisch ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'QuittiereAutomatisch'-Parameters.
        /// </value>
        public bool QuittiereAutomatisch { get; set; }

        /// <summary>
        /// Ruft die MaximaleAnzahlAbzurufenderPackages ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'MaximaleAnzahlAbzurufenderPackages'-Parameters.
        /// </value>
        public int MaximaleAnzahlAbzurufenderPackages { get; set; }

        /// <summary>
        /// Ruft die MaximaleGroesseAbzurufenderPackages ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'MaximaleGroesseAbzurufenderPackages'-Parameters.
        /// </value>
        public string MaximaleGroesseAbzurufenderPackages { get; set; } = string.Empty;
    }
}
