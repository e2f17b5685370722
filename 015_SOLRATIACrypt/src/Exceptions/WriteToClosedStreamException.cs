namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Es wurde versucht, in einen geschlossenen Stream zu schreiben.
    /// </summary>
    public class WriteToClosedStreamException : CryptException
    {
        /// <summary>
        /// Raised when data is written to a stream that is already closed.
        /// </summary>
        public WriteToClosedStreamException() : base("Es wurde versucht, in einen geschlossenen Stream zu schreiben.")
        {
        }
    }
}
