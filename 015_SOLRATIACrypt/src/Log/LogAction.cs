/*
 * Callback signature that receives a log message and its severity.
 */
namespace SOLRATIA.Crypt.Log
{
    public delegate void LogAction(string message, LogLevels level);
}
