/*
 * Collects certificates for a BN/IK identifier or a serial, first from the private store and
 * optionally from every public store. Private certificates come first in the result, and
 * AddPublicCertificates skips any public certificate whose serial is already present.
 * GetMostRecentCertificateByIdentifier builds on the identifier search and picks the certificate
 * with the latest ValidFrom.
 */
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.X509;
using SOLRATIA.Crypt.Api;
using SOLRATIA.Crypt.Helper;
using SOLRATIA.Crypt.Interfaces;

namespace SOLRATIA.Crypt
{
    /// <summary>
    /// Sucht Zertifikate im privaten Schlüsselspeicher (Globals.PrivateCertStore) und, wenn
    /// gewünscht, in den öffentlichen Speichern (Globals.PublicCertStores).
    /// </summary>
    internal static class CertificateManager
    {
        /// <param name="identifier">BN/IK mit oder ohne Präfix</param>
        /// <param name="includePublicCertificates">false: nur eigene Zertifikate (privater Speicher)</param>
        internal static List<CertificateObject> GetCertificatesByIdentifier(string identifier, bool includePublicCertificates)
        {
            // The identifier is normalized by IdentifierWrapper so that it can be compared with
            // the Identifier of each CertificateObject.
            var bareIdentifier = new IdentifierWrapper(identifier).Identifier;
            // Private matches are added first, so they take precedence over public certificates
            // with the same serial.
            var result = GetPrivateCertificates().Where(x => x.Identifier == bareIdentifier).ToList();

            if (includePublicCertificates)
            {
                // Stores are queried in list order, so an earlier store's certificate wins over a
                // later store's certificate with the same serial.
                foreach (var store in Globals.PublicCertStores)
                    AddPublicCertificates(result, store, store.GetCertificatesByIdentifier(bareIdentifier));
            }

            return result;
        }

        internal static List<CertificateObject> GetCertificatesBySerial(string serial, bool includePublicCertificates)
        {
            var result = GetPrivateCertificates().Where(x => x.Serial == serial).ToList();

            if (includePublicCertificates)
            {
                foreach (var store in Globals.PublicCertStores)
                {
                    // A null result means the store has no certificate with this serial; a hit is
                    // wrapped in a one-element list for AddPublicCertificates.
                    var certificate = store.GetCertificateBySerial(serial);
                    if (certificate != null)
                        AddPublicCertificates(result, store, new List<byte[]> { certificate });
                }
            }

            return result;
        }

        /// <summary>
        /// Neuestes Zertifikat (nach ValidFrom), auch wenn es nicht mehr gültig ist; null wenn keins
        /// </summary>
        internal static CertificateObject GetMostRecentCertificateByIdentifier(string identifier, bool includePublicCertificates)
        {
            // If there is no match, FirstOrDefault returns null. OrderByDescending is stable, so
            // when ValidFrom values are equal, the certificate that was added earlier wins, which
            // puts private certificates ahead of public ones.
            return GetCertificatesByIdentifier(identifier, includePublicCertificates).OrderByDescending(x => x.ValidFrom).FirstOrDefault();
        }

        private static IEnumerable<CertificateObject> GetPrivateCertificates()
        {
            // A store that is not configured, or a load that returns null, gives an empty sequence
            // instead of an exception.
            var certificates = Globals.PrivateCertStore?.LoadCertificates();
            if (certificates == null)
                return Enumerable.Empty<CertificateObject>();
            // Certificate requests are skipped because they are not issued certificates.
            return certificates.Where(x => !x.IsCertRequest).Select(x => x.ToCertificateObject());
        }

        /// <summary>
        /// Eigene Zertifikate gehen vor; ein öffentliches mit derselben Serial wird übergangen.
        /// </summary>
        private static void AddPublicCertificates(List<CertificateObject> result, IPublicCertStore store, List<byte[]> certificates)
        {
            if (certificates == null)
                return;

            foreach (var bytes in certificates)
            {
                var certificate = CertificateHelper.ExtractCertificateInfo(new X509CertificateParser().ReadCertificate(bytes));
                // The serial check also covers certificates added from earlier public stores, not
                // just private ones.
                if (result.Any(x => x.Serial == certificate.Serial))
                    continue;
                // Provider records which public store supplied the certificate.
                certificate.Provider = store.CertStoreName;
                result.Add(certificate);
            }
        }
    }
}
