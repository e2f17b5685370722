/*
 * Wraps an unexpected failure during signature verification and keeps the original exception as
 * the inner exception.
 */
using System;

namespace SOLRATIA.Crypt.Exceptions
{
    public class UnknownSignatureVerificationException : CryptException
    {
        public UnknownSignatureVerificationException(Exception inner) : base($"Bei der Signaturprüfung ist eine unbekannte Ausnahme aufgetreten.", inner)
        {
        }
    }
}
