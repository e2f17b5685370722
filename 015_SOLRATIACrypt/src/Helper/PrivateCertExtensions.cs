/*
 * Converts a private store entry into a CertificateObject, the type used for certificates in
 * general, so own certificates can be handled like external ones.
 */
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Model;

namespace SOLRATIA.Crypt.Helper
{
    internal static class PrivateCertExtensions
    {
        public static CertificateObject ToCertificateObject(this PrivateCertItem privateCert)
        {
            // Fields are copied one to one, the certificate bytes become CertificateContent, and
            // Provider is always set to "Intern". A null privateCert causes a
            // NullReferenceException because it is dereferenced directly.
            var result = new CertificateObject()
            {
                Identifier = privateCert.Identifier,
                IdentifierType = privateCert.IdentifierType,
                Organisation = privateCert.Organisation,
                PrivateKeyAvailable = privateCert.PrivateKeyAvailable,
                ResponsiblePerson = privateCert.ResponsiblePerson,
                Serial = privateCert.Serial,
                TrustCenter = privateCert.TrustCenter,
                ValidFrom = privateCert.ValidFrom,
                ValidUntil = privateCert.ValidUntil,
                Algorithm = privateCert.Algorithm,
                KeyLength = privateCert.KeyLength,
                Provider = "Intern",
                CertificateContent = privateCert.CertificateBytes
            };
            return result;
        }
    }
}
