namespace SOLRATIA.Crypt.Exceptions
{
    public class NoKeyFoundException : CryptException
    {
        /// <summary>
        /// Für die angegebene Serial {serial} konnte kein Schlüssel gefunden werden.
        /// </summary>
        public NoKeyFoundException(string serial) : base($"Für die angegebene Serial {serial} konnte kein Schlüssel gefunden werden.")
        {
        }
    }
}
