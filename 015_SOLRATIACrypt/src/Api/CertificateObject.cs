/*
 * Plain data holder describing one certificate: its identifier and type, owner and issuer details,
 * serial, validity window, algorithm, key length and raw bytes, with flags for private key and
 * request status.
 */
using System;

namespace SOLRATIA.Crypt.Api
{
    public class CertificateObject
    {
        public string Identifier { get; set; }
        public IdentifierTypes IdentifierType { get; set; }

        public string Organisation { get; set; }
        public string ResponsiblePerson { get; set; }
        public string TrustCenter { get; set; }
        public string Issuer { get; set; }
        public string Serial { get; set; }

        public DateTime ValidFrom { get; set; }
        public DateTime ValidUntil { get; set; }

        public string Algorithm { get; set; }

        public int Version { get; set; }

        public int KeyLength { get; set; }

        /// <summary>
        /// Both ends are inclusive, the comparison uses local time, and the current time is read
        /// twice.
        /// </summary>
        public bool IsValidNow => ValidFrom <= DateTime.Now && DateTime.Now <= ValidUntil;

        public byte[] CertificateContent { get; set; }

        public bool PrivateKeyAvailable { get; set; }
        public bool IsCertRequest { get; set; } = false;

        public string Provider { get; set; } = "Intern";
    }
}
