namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Die gegebenen Daten konnten nicht verarbeitet werden - Es wurde der Hash-Alogrithmus {actual} benutzt, es muss aber {expected} benutzt werden.
    /// </summary>
    public class InvalidSignatureHashAlgException : CryptException
    {
        /// <summary>
        /// Same layout as the encryption variant, with the actual algorithm named first in the
        /// text.
        /// </summary>
        public InvalidSignatureHashAlgException(string expected, string actual) : base($"Die gegebenen Daten konnten nicht verarbeitet werden - Es wurde der Hash-Alogrithmus {actual} benutzt, es muss aber {expected} benutzt werden.")
        {
        }
    }
}
