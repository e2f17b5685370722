namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Der private Schlüsselspeicher ist leer. Es muss ein Zertifikat in den privaten Schlüsselspeicher geladen werden.
    /// </summary>
    public class PrivateCertStoreEmptyException : CryptException
    {
        /// <summary>
        /// The type string identifies which configured store is empty.
        /// </summary>
        public PrivateCertStoreEmptyException(string type) : base("Der konfigurierte private Schlüsselspeicher (" + type + ") ist leer.")
        {
        }
    }
}
