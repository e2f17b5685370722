/*
 * Log severities ordered from None through Verbose, increasingly detailed.
 */
namespace SOLRATIA.Crypt.Log
{
    public enum LogLevels
    {
        None,
        Error,
        Warn,
        Info,
        Verbose
    }
}
