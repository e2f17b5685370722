/*
 * Defines the abstract base for this library's crypto errors, with one constructor for a message
 * and one for a message plus an inner exception. It also defines the error raised when no
 * identifier can be taken from a certificate subject.
 */
using System;

namespace SOLRATIA.Crypt.Exceptions
{
    public abstract class CryptException : Exception
    {
        public CryptException(string message) : base(message)
        {
        }
        public CryptException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class IdentifierExtractException : CryptException
    {
        public IdentifierExtractException(string subject) : base($"Aus dem gegebenen Subject '{subject}' konnte kein Identifier extrahiert werden.")
        {
        }
    }
}
