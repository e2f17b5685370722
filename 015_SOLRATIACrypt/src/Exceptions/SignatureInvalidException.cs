/*
 * Raised when a signature does not verify, with a fixed German message.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class SignatureInvalidException : CryptException
    {
        public SignatureInvalidException() : base("Die Signatur der Daten war ungültig!")
        {
        }
    }
}
