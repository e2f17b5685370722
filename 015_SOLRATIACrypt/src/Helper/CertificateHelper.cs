/*
 * Turns X.509 certificates into CertificateObject values, using BouncyCastle for parsing. The .NET
 * overload re-parses the raw bytes through the BouncyCastle overload and then adds only whether a
 * private key is present. LoadCertificateFromBytes works the other way: it rebuilds a BouncyCastle
 * certificate from a CertificateObject. If the stored content cannot be read and Provider is
 * "Intern", it falls back to the WorkingStore. GetSerial and GetAlgorithmName produce the Serial
 * and Algorithm strings that other code compares.
 */
using System;
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Exceptions;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace SOLRATIA.Crypt.Helper
{
    /// <summary>
    /// Lesen von Zertifikaten und ihren Angaben (Identifikator, Serial, Gültigkeit, Algorithmus)
    /// </summary>
    public static class CertificateHelper
    {
        private const string OidRsaSsaPss = "1.2.840.113549.1.1.10";
        private const string OidSha256WithRsa = "1.2.840.113549.1.1.11";

        /// <summary>
        /// Liest die Zertifikatsangaben; Serial wird wie X509Certificate2.SerialNumber geschrieben
        /// (Hex, Großbuchstaben).
        /// </summary>
        public static CertificateObject ExtractCertificateInfo(this X509Certificate2 certificate)
        {
            // Both overloads share one extraction path; only PrivateKeyAvailable comes from the
            // .NET object, because the BouncyCastle overload always sets it to false.
            var result = ExtractCertificateInfo(new X509CertificateParser().ReadCertificate(certificate.RawData));
            result.PrivateKeyAvailable = certificate.HasPrivateKey;
            return result;
        }

        internal static CertificateObject ExtractCertificateInfo(X509Certificate certificate)
        {
            // The identifier and its type are taken from the subject name by IdentifierWrapper.
            var identifier = IdentifierWrapper.ExtractFromX509Name(certificate.SubjectDN);
            var subject = certificate.SubjectDN;

            // The first OU that is not a BN or IK number wins, for example OU values "BN12345678"
            // and "Abteilung" give "Abteilung". If there is no such OU, the first O is used, and
            // null if neither exists.
            var organisation = subject.GetValueList(X509Name.OU).FirstOrDefault(x => !Constants.BnRegEx.IsMatch(x) && !Constants.IkRegEx.IsMatch(x))
                               ?? subject.GetValueList(X509Name.O).FirstOrDefault();

            return new CertificateObject
            {
                Identifier = identifier.Identifier,
                IdentifierType = identifier.IdentifierType,
                Organisation = organisation,
                ResponsiblePerson = subject.GetValueList(X509Name.CN).FirstOrDefault(),
                TrustCenter = certificate.IssuerDN.GetValueList(X509Name.O).FirstOrDefault() ?? identifier.TrustCenter,
                Issuer = certificate.IssuerDN.ToString(),
                Serial = GetSerial(certificate),
                ValidFrom = certificate.NotBefore.ToLocalTime(),
                ValidUntil = certificate.NotAfter.ToLocalTime(),
                Algorithm = GetAlgorithmName(certificate),
                Version = certificate.Version,
                KeyLength = (certificate.GetPublicKey() as RsaKeyParameters)?.Modulus.BitLength ?? 0,
                CertificateContent = certificate.GetEncoded(),
                PrivateKeyAvailable = false
            };
        }

        /// <summary>
        /// Gibt den Identifikator (mit Präfix BN/IK) aus der OU des Subjects zurück.
        /// </summary>
        internal static string ExtractIdentifier(string subject)
        {
            return IdentifierWrapper.ExtractFromX509Name(new X509Name(subject)).IdentifierPrefixed;
        }

        /// <summary>
        /// Lädt das X.509-Zertifikat aus CertificateContent. Zertifikate aus dem privaten Speicher
        /// (Provider "Intern") tragen dort den PKCS#12-Container; ihr Zertifikat kommt aus dem
        /// WorkingStore.
        /// </summary>
        internal static X509Certificate LoadCertificateFromBytes(CertificateObject certificateObject)
        {
            // Content that fails to parse is treated like missing content, so both cases reach the
            // fallback below.
            X509Certificate certificate = null;
            try
            {
                if (certificateObject.CertificateContent != null)
                    certificate = new X509CertificateParser().ReadCertificate(certificateObject.CertificateContent);
            }
            catch (Exception)
            {
                certificate = null;
            }

            if (certificate != null)
                return certificate;

            // Here CertificateContent holds the PKCS#12 container, not a DER certificate, so the
            // certificate is taken from the loaded WorkingSet, found by serial and identifier.
            if (certificateObject.Provider == "Intern")
            {
                try
                {
                    Globals.EnsurePrivateCertificates();
                    return Globals.WorkingStore.GetWorkingSet(certificateObject.Serial, certificateObject.Identifier).X509CertificateEntry.Certificate;
                }
                catch (CryptException)
                {
                    // A CryptException during loading or lookup is replaced by an exception that
                    // names this certificate's identifier and serial.
                    throw new CertificateLoadInternalException(certificateObject.Identifier, certificateObject.Serial);
                }
            }

            // This is reached whenever parsing failed and the provider is not "Intern".
            throw new CertificateFileContentInvalidException($"Das Zertifikat mit der Serial {certificateObject.Serial} konnte nicht gelesen werden.");
        }

        private static string GetSerial(X509Certificate certificate)
        {
            // BouncyCastle's Hex gives lowercase digits, which are converted to uppercase; for
            // example, serial 0x1A2B gives bytes 1A 2B, then "1a2b", then "1A2B".
            return Hex.ToHexString(certificate.SerialNumber.ToByteArray()).ToUpperInvariant();
        }

        /// <summary>
        /// Namen wie .NET (SignatureAlgorithm.FriendlyName), die der CertificateMatcher vergleicht
        /// </summary>
        private static string GetAlgorithmName(X509Certificate certificate)
        {
            // Only these two OIDs are mapped to fixed names; every other algorithm keeps
            // BouncyCastle's SigAlgName.
            switch (certificate.SigAlgOid)
            {
                case OidRsaSsaPss:
                    return "RSASSA-PSS";
                case OidSha256WithRsa:
                    return "sha256RSA";
                default:
                    return certificate.SigAlgName;
            }
        }
    }
}
