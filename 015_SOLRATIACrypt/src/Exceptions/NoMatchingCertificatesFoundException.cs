namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Für die Kombination von Absender und Empfänger konnten keine passenden Zertifikate gefunden werden.
    /// </summary>
    public class NoMatchingCertificatesFoundException : CryptException
    {
        /// <summary>
        /// Raised only after both sides have valid certificates but share no listed
        /// algorithm/length pair.
        /// </summary>
        public NoMatchingCertificatesFoundException(string senderIdentifier, string receiverIdentifier) : base($"Für die Kombination von Absender {senderIdentifier} und Empfänger {receiverIdentifier} konnten keine passenden Zertifikate gefunden werden.")
        {
        }
    }
}
