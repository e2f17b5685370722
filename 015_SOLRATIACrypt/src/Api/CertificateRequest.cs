/*
 * Pairs a hash string with the raw bytes of a certificate request.
 */
namespace SOLRATIA.Crypt.Api
{
    public class CertificateRequest
    {
        public string Hash { get; set; }
        public byte[] CertRequest { get; set; }
    }
}
