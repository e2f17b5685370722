namespace Solratia.Common.Enumeration {

    /// <summary>
    /// Kategorie fuer den Versand einer Email, zur Gruppierung
    /// </summary>
    public enum eMailCategory {

        /// <summary>
        /// kein Kategorie
        /// </summary>
        None = 0,

        /// <summary>
        /// Systemfehler
        /// </summary>
        SystemError = 1,
    }
}
