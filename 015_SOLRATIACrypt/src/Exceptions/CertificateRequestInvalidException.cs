/*
 * Raised when no valid certificate request could be built. It carries only a fixed message.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class CertificateRequestInvalidException : CryptException
    {
        public CertificateRequestInvalidException() : base("Es konnte keine gültige Zertifikatsanfrage erstellt werden.")
        {
        }
    }
}
