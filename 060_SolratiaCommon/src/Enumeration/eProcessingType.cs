namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Der Verarbeitungstyp.
    /// </summary>     
    public enum eProcessingType
    {
        /// <summary>
        /// Nicht gesetzt
        /// </summary>
        None = 0,
        /// <summary>
        /// Clearingstelle - Quittierungsnachrichten
        /// </summary>
        ClearingstelleQuittieren = 1,
        /// <summary>
        /// Clearingstelle - Versenden
        /// </summary>
        ClearingstelleVersand = 2,
        /// <summary>
        /// Clearingstelle - Statusanfrage
        /// </summary>
        ClearingstelleStatusanfrage = 3
    }
}//-- Ns
