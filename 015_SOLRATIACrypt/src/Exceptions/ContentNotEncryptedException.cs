using System;

namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Die gegebenen Daten konnten nicht verarbeitet werden - sie sind wahrscheinlich nicht verschlüsselt!
    /// </summary>
    public class ContentNotEncryptedException : CryptException
    {
        /// <summary>
        /// Keeps the parser error as the inner exception, because the message only guesses that the
        /// data is unencrypted.
        /// </summary>
        public ContentNotEncryptedException(Exception innerException) : base("Die gegebenen Daten konnten nicht verarbeitet werden - sie sind wahrscheinlich nicht verschlüsselt!", innerException)
        {
        }
    }
}
