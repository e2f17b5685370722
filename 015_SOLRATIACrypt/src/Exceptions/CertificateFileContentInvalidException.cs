/*
 * Signals unusable certificate file content. It derives from Exception directly, so catching
 * CryptException does not catch it.
 */
using System;

namespace SOLRATIA.Crypt.Exceptions
{
    public class CertificateFileContentInvalidException : Exception
    {
        public CertificateFileContentInvalidException(string message) : base(message)
        {
        }
    }
}
