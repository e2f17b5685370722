/*
 * Reports a missing certificate file and appends the given path unchanged to an English message.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class CertificateFileNotFoundException : CryptException
    {
        public CertificateFileNotFoundException(string path) : base("Certificate file not found on given path: " + path)
        {
        }
    }
}
