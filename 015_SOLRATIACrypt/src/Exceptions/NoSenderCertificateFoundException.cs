using SOLRATIA.Crypt.Exceptions;

namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Für den Sender {identifier} konnte kein passender Schlüssel gefunden werden.
    /// </summary>
    public class NoSenderCertificateFoundException : CryptException
    {
        /// <summary>
        /// Also raised when keys exist but none of them is currently valid.
        /// </summary>
        public NoSenderCertificateFoundException(string identifier) : base($"Für den Absender mit Identifikator {identifier} konnte kein Zertifikat gefunden werden.")
        {
        }
    }
}
