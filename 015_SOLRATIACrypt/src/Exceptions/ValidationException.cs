/*
 * General validation error based on CryptException. It offers the same two constructors as its
 * base: message only, and message with inner exception.
 */
using System;

namespace SOLRATIA.Crypt.Exceptions
{
    public class ValidationException : CryptException
    {
        public ValidationException(string message) : base(message)
        {
        }
        public ValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
