using System.Diagnostics.CodeAnalysis;
using static SOLRATIA.dakota.Konstanten.DakotaConstant.Extra;

namespace SOLRATIA.dakota.Konfiguration
{
    #region public class ExtraKommunikation

    /// <summary>
    /// Kapselt die Kommunikationsdaten, untergliedert in Meldung, Statusabfrage und Quittung, zu den Extra-Servern.
    /// </summary>
    [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Dieser Zeichenketten-Code ist nicht lokalisierbar.")]
    public class ExtraKommunikation
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ExtraKommunikation"/> Klasse.
        /// </summary>
        public ExtraKommunikation()
        {
            // All three channels always exist, so callers can dereference Meldung, Statusabfrage
            // and Quittung without null checks, even on the placeholder instance.
            this.Meldung = new Url();
            this.Statusabfrage = new Url();
            this.Quittung = new Url();
        }

        /// <summary>
        /// Ruft die ExtraServer ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'ExtraServer'-Parameters.
        /// </value>
        public ExtraServerType ExtraServer { get; set; }

        /// <summary>
        /// Ruft die Id ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Id'-Parameters.
        /// </value>
        public string Id { get; set;}

        /// <summary>
        /// Ruft die Meldung ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Meldung'-Parameters.
        /// </value>
        public Url Meldung { get; }

        /// <summary>
        /// Ruft die Quittung ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Quittung'-Parameters.
        /// </value>
        public Url Quittung { get; }

        /// <summary>
        /// Ruft die Statusabfrage ab bzw. legt sie fest.
        /// </summary>
        /// <value>
        /// Der Wert des 'Statusabfrage'-Parameters.
        /// </value>
        public Url Statusabfrage { get; }
    }

    #endregion
}
