namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Die gegebenen Daten konnten nicht verarbeitet werden - Es wurde der Verschlüsselungs-Alogrithmus {actual} benutzt, es muss aber {expected} benutzt werden.
    /// </summary>
    public class InvalidEncryptionAlgException : CryptException
    {
        /// <summary>
        /// Expected and actual are inserted as given, in that order in the text, which is the
        /// reverse of the parameter order.
        /// </summary>
        public InvalidEncryptionAlgException(string expected, string actual) : base($"Die gegebenen Daten konnten nicht verarbeitet werden - Es wurde der Verschlüsselungs-Alogrithmus {actual} benutzt, es muss aber {expected} benutzt werden.")
        {
        }
    }
}
