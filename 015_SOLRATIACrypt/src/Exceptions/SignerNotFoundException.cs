/*
 * Reports that no certificate matches the signer named in a signature. When the identifier is null
 * or empty, the message mentions only the serial.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class SignerNotFoundException : CryptException
    {
        public SignerNotFoundException(string identifier, string serial) : base(string.IsNullOrEmpty(identifier) ? $"Zum in der Signatur angegebenen Absender mit der Serial {serial} konnte kein Zertifikat gefunden werden." : $"Der in der Signatur angegebene Absender mit dem Identifikator {identifier} und der Serial {serial} konnte nicht gefunden werden.")
        {
        }
    }
}
