/*
 * Reports that a certificate could not be loaded from the internal certificate store. The German
 * message names the certificate's identifier and serial.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class CertificateLoadInternalException : CryptException
    {
        public CertificateLoadInternalException(string identifier, string serial) : base($"Das Zertifikat für den Identifikator {identifier} mit der Serial {serial} konnte nicht aus dem internen Zertifikatsspeicher geladen werden.")
        {
        }
    }
}
