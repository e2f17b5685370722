namespace NORBEMEX.Trace
{
    /// <summary>
    /// Initialisieren defaults to Sync. Only Async and Parallel add a forwarding appender.
    /// </summary>
    public enum LoggingMode
    {
        /// <summary>
        /// Schreibt die Logeinträge im gleichen Thread
        /// </summary>
        Sync = 0,
        /// <summary>
        /// Erledigt das Schreiben der Logs in einem eigenen Thread
        /// </summary>
        Async = 1,
        /// <summary>
        /// Erledigt das Schreiben der Logs parallel in der Queue
        /// </summary>
        Parallel = 2  
    }
}
