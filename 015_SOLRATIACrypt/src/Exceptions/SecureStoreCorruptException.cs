/*
 * Reports a corrupt secure store at the given path and keeps the underlying failure as the inner
 * exception.
 */
using System;

namespace SOLRATIA.Crypt.Exceptions
{
    public class SecureStoreCorruptException : CryptException
    {
        public SecureStoreCorruptException(string path, Exception innerException) : base("The secure store at path " + path + " is corrupt!", innerException)
        {
        }
    }
}
