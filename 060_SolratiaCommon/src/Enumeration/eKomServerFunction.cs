using System.ComponentModel;

namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Die möglichen Funktionen des Komservers.
    /// </summary>
    [Description("extraFunktion")]
    public enum eKomServerFunction
    {
        /// <summary>
        /// Default value when no function is set; it has no Description, unlike the other members,
        /// which carry the extraFunktion names.
        /// </summary>
        None = 0,
        /// <summary>
        /// Einen Aufruf zum Senden einer Meldung an den Komserver.
        /// </summary>
        [Description("Meldung")]
        Meldung = 1,
        /// <summary>
        /// Einen Aufruf zum Versenden einer Statusanfrage an den Komserver.
        /// </summary>
        [Description("Statusanfrage")]
        Statusanfrage = 2,
        /// <summary>
        /// Einen Aufruf zum Versenden einer Quittung an den Komserver.
        /// </summary>
        [Description("Quittung")]
        Quittung = 3,
        /// <summary>
        /// Einen Aufruf zur Prüfung der Erreichbarkeit eines Komservers.
        /// </summary>
        [Description("ErreichbarkeitsPruefung")]
        ErreichbarkeitsPruefung = 4
    }
}//-- Ns
