/*
 * Reports that the configured private key store could not be opened. The message names the store's
 * type and location.
 */
namespace SOLRATIA.Crypt.Exceptions
{
    public class PrivateCertStoreOpenException : CryptException
    {
        public PrivateCertStoreOpenException(string type, string location) : base("Der konfigurierte private Schlüsselspeicher (" + type + ") konnte nicht geöffnet werden (" + location + ")")
        {
        }
    }
}
