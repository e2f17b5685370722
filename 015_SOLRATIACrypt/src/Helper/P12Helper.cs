/*
 * Builds PKCS#12 stores from a BouncyCastle certificate and an optional private key, and
 * serialises them. Each builder uses the identifier from the certificate subject as the entry
 * alias, found through CertificateHelper.ExtractIdentifier and IdentifierWrapper. The two apsec
 * variants append "?c=apsec" to that alias. CreateP12StoreDotNet saves the BouncyCastle store,
 * loads the bytes into an X509Certificate2, and exports them again as PFX through .NET, using the
 * same password both times.
 */
using SOLRATIA.Crypt.Exceptions;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace SOLRATIA.Crypt.Helper
{
    internal static class P12Helper
    {
        /// <summary>
        /// With a private key, the alias gets a key entry whose chain is only this certificate.
        /// Without one, only a certificate entry is stored. Identifier extraction throws if the
        /// subject carries no usable identifier.
        /// </summary>
        internal static Pkcs12Store CreateP12Store(X509Certificate certificate, AsymmetricKeyParameter privateKey)
        {
            var certEntry = new X509CertificateEntry(certificate);
            var identifier = new IdentifierWrapper(CertificateHelper.ExtractIdentifier(certificate.SubjectDN.ToString()));
            var p12Alias = identifier.Identifier;

            var storeBuilder = new Pkcs12StoreBuilder();
            storeBuilder.SetUseDerEncoding(true);
            
            var store = storeBuilder.Build();

            //if certificate is the own certificate store it with it's private key
            if (privateKey != null)
            {
                var keyEntry = new AsymmetricKeyEntry(privateKey);
                store.SetKeyEntry(p12Alias, keyEntry, new[] { certEntry });
            }
            else
            {
                //else store it without private key because it belongs to someone else
                store.SetCertificateEntry(p12Alias, certEntry);
            }
            
            return store;
        }

        internal static (Pkcs12Store, string) CreateP12StoreApsec(X509CertificateEntry certificate, AsymmetricKeyParameter privateKey)
        {
            var certEntry = certificate;

            var identifier = new IdentifierWrapper(CertificateHelper.ExtractIdentifier(certEntry.Certificate.SubjectDN.ToString()));
            // Example: a subject whose identifier resolves to "101010101" gives the alias
            // "101010101?c=apsec". The alias is returned with the store so callers can find the
            // entry.
            var p12Alias = identifier.Identifier + "?c=apsec";

            var storeBuilder = new Pkcs12StoreBuilder();
            storeBuilder = storeBuilder.SetUseDerEncoding(true);

            // Private keys are protected with PBE using SHA-1 and three-key Triple-DES. The
            // certificate algorithm is cleared instead of left at the builder default.
            storeBuilder.SetKeyAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc);
            storeBuilder.SetCertAlgorithm(null);

            var store = storeBuilder.Build();

            store.SetCertificateEntry(p12Alias, certEntry);

            // Copies every bag attribute of the given certificate entry onto the new key entry, so
            // both entries under the alias carry the same attributes.
            var attrs = certEntry.BagAttributeKeys;
            var dict = new System.Collections.Generic.Dictionary<DerObjectIdentifier, Org.BouncyCastle.Asn1.Asn1Encodable>();
            foreach (var attr in attrs)
            {
                dict.Add(attr, certEntry[attr]);
            }

            var keyEntry = new AsymmetricKeyEntry(privateKey, dict);
            store.SetKeyEntry(p12Alias, keyEntry, new[] { certEntry });

            return (store, p12Alias);
        }

        internal static byte[] CreateP12StoreDotNet(X509CertificateEntry certificate, AsymmetricKeyParameter privateKey, SecureString password)
        {
            // Unlike the other builders, this store keeps the builder's default settings.
            var store = new Pkcs12StoreBuilder().Build();

            var certEntry = certificate;
            var identifier = new IdentifierWrapper(CertificateHelper.ExtractIdentifier(certEntry.Certificate.SubjectDN.ToString()));
            var p12Alias = identifier.Identifier + "?c=apsec";

            byte[] storeOutput;

            //if certificate is the own certificate store it with it's private key
            if (privateKey != null)
            {
                store.SetCertificateEntry(p12Alias, certEntry);
                store.SetKeyEntry(p12Alias, new AsymmetricKeyEntry(privateKey), new[] { certEntry });

                // Round trip: the BouncyCastle bytes are loaded into X509Certificate2 as
                // Exportable, which Export needs in order to include the private key. .NET then
                // writes the PFX.
                var bytes = GetP12BytesDerEncoded(store, password);

                //reimport
                using (var stream = new MemoryStream(bytes))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    var x509cert = new X509Certificate2(stream.ToArray(), password, X509KeyStorageFlags.Exportable);
                    // Export takes the password as a plain string, so the SecureString content is
                    // copied into a managed string here.
                    var pwString = new string(GetPassword(password));
                    storeOutput = x509cert.Export(X509ContentType.Pfx, pwString);
                }
            }
            else
            {
                // Without a key, the store holds only the certificate and is returned as saved,
                // with no .NET round trip.
                store.SetCertificateEntry(p12Alias, certificate);
                storeOutput = GetP12BytesDerEncoded(store, password);
            }

            return storeOutput;
        }
        /// <summary>
        /// Saves the store under the password with fresh randomness.
        /// Pkcs12Utilities.ConvertToDefiniteLength then re-encodes the output using definite
        /// lengths only.
        /// </summary>
        internal static byte[] GetP12BytesDerEncoded(Pkcs12Store store, SecureString password)
        {
            var pwChar = GetPassword(password);

            using (var appendedStream = new MemoryStream())
            {
                store.Save(appendedStream, pwChar, new SecureRandom());
                return Pkcs12Utilities.ConvertToDefiniteLength(appendedStream.ToArray());
            }
        }

        internal static char[] GetPassword(SecureString password)
        {
            // A null SecureString yields a null password, which is passed on as is.
            if (password == null) return null;
            return SecureStringHelper.GetString(password).ToCharArray();
        }

    }
}
