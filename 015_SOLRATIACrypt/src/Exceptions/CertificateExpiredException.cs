using System;

namespace SOLRATIA.Crypt.Exceptions
{
    /// <summary>
    /// Das Zertifikat ist abgelaufen.
    /// </summary>
    public class CertificateExpiredException : CryptException
    {
        /// <summary>
        /// The dates are formatted with the current culture.
        /// </summary>
        public CertificateExpiredException(string serial, string subject, DateTime fromDate, DateTime toDate) : base($"Das Zertifikat mit der Serial {serial} und dem Subject {subject} ist abgelaufen - gültig war es von {fromDate} bis {toDate}")
        {
        }
    }
    /// <summary>
    /// Die gegebenen Daten konnten nicht verarbeitet werden - die Zertifikatskette des für die Signatur genutzten Zertifikats ist ungültig.
    /// </summary>
    public class InvalidCertificateChainException : CryptException
    {
        public InvalidCertificateChainException() : base("Die Zertifikatskette des zur Signatur genutzten Zertifikats ist ungültig!")
        {
        }
    }

}
