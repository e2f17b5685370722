namespace Solratia.Common.Enumeration
{
    /// <summary>
    /// Need to define all exit codes that can occur in the normal program operation
    /// Don't use in clearingstelle!
    /// </summary>
    public enum enmExitCode
    {
        /// <summary>
        /// Nicht gesetzt
        /// </summary>
        None = -2,
        /// <summary>
        /// Ist noch am laufen
        /// </summary>
        Running = -1,
        /// <summary>
        /// Alles Ok
        /// </summary>
        ExitAutomatic = 0,
        /// <summary>
        /// Sonstige Fehler
        /// </summary>
        UnexpectedError = 5
    }
}//-- Ns
