using SOLRATIA.Crypt.Exceptions;

namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Für den Empfänger {identifier} konnte kein passender Schlüssel gefunden werden.
    /// </summary>
    public class NoReceiverCertificateFoundException : CryptException
    {
        /// <summary>
        /// Also raised when certificates exist but none of them is currently valid.
        /// </summary>
        public NoReceiverCertificateFoundException(string identifier) : base($"Für den Empfänger mit Identifikator {identifier} konnte kein Zertifikat gefunden werden.")
        {
        }
    }
}
