/*
 * Signals that an imported .p7c certificate response has no matching request in the internal
 * store.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class CertificateRequestNotInStoreException : CryptException
    {
        public CertificateRequestNotInStoreException() : base("Zur importierten Zertifikatsantwort (.p7c) existiert im internen Speicher keine Anfrage.")
        {
        }
    }
}
