namespace SOLRATIA.Crypt.Log
{
    /// <summary>
    /// Gibt Meldungen der Bibliothek an den konfigurierten Globals.LogAction weiter; ohne
    /// LogAction werden sie verworfen.
    /// </summary>
    internal static class Logger
    {
        internal static void Debug(string message)
        {
            Globals.LogAction?.Invoke(message, LogLevels.Verbose);
        }

        internal static void Info(string message)
        {
            Globals.LogAction?.Invoke(message, LogLevels.Info);
        }

        internal static void Warn(string message)
        {
            Globals.LogAction?.Invoke(message, LogLevels.Warn);
        }
    }
}
