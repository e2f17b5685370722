using System.Diagnostics.CodeAnalysis;

namespace SOLRATIA.dakota.Konfiguration
{
    #region public class VerfahrenProfil

    /// <summary>
    /// Kapselt die Bezeichnung des Exta-Profils für eXTra Health
    /// </summary>
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Dieser Zeichenketten-Code ist nicht lokalisierbar.")]
    public class VerfahrenProfil
    {
        /// <summary>
        /// Ruft die Profil ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Profil'-Parameters.
        /// </value>
        public string Profil { get; set; }

        /// <summary>
        /// Ruft die VerfahrensKuerzel ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'VerfahrensKuerzel'-Parameters.
        /// </value>
        public string VerfahrensKuerzel { get; set; }
    }

    #endregion
}
