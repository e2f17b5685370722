using System;

namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Die gegebenen Daten konnten nicht verarbeitet werden - sie sind wahrscheinlich nicht signiert!
    /// </summary>
    public class ContentNotSignedException : CryptException
    {
        /// <summary>
        /// Keeps the parser error as the inner exception, because the message only guesses that the
        /// data is unsigned.
        /// </summary>
        public ContentNotSignedException(Exception innerException) : base("Die gegebenen Daten konnten nicht verarbeitet werden - sie sind wahrscheinlich nicht signiert!", innerException)
        {
        }
    }
}
