/*
 * Keeps a process-wide list of root certificates, seeded with known file names, and uses it to
 * validate certificate chains. WriteEmbeddedCertsToPath copies the bundled DER files into a
 * directory. ReadRootCerts then parses every file there, classifies it by subject as PCA or CA,
 * and either attaches it to the list entry with the same file name or adds a new entry. GetChain
 * tries each loaded PCA as the sole trust anchor to build a path to a given certificate.
 * CheckValidRoot accepts a certificate only if every other certificate in that path is one of the
 * loaded roots. Certificates stay null until ReadRootCerts has run, so chain checks find nothing
 * before that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SOLRATIA.Crypt.Exceptions;
using SOLRATIA.Crypt.Log;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;

namespace SOLRATIA.Crypt.Certificate
{
    /// <summary>
    /// Root-Zertifikate
    /// </summary>
    internal class RootCertManager
    {
        /// <summary>
        /// Static, so all instances share it. Each seeded entry starts with a null Certificate;
        /// ReadRootCerts fills it in, or appends an entry when a directory holds a file with
        /// another name, so the list can grow.
        /// </summary>
        private static readonly List<RootCertObject> CaCertObjects = new List<RootCertObject>()
        {
            new RootCertObject() { Filename = "CA-3D.der", Type = "CA" },
            new RootCertObject() { Filename = "CA-3E.der", Type = "CA" },
            new RootCertObject() { Filename = "CA-47.der", Type = "CA" },
            new RootCertObject() { Filename = "CA-48.der", Type = "CA" },
            new RootCertObject() { Filename = "CA-4A.der", Type = "CA" },
            new RootCertObject() { Filename = "CA-4B.der", Type = "CA" },
            new RootCertObject() { Filename = "PCA-3C.der", Type = "PCA" },
            new RootCertObject() { Filename = "PCA-46.der", Type = "PCA" },
            new RootCertObject() {Filename = "CA-51.der", Type = "CA"},
            new RootCertObject() {Filename = "CA-52.der", Type = "CA"},
            new RootCertObject() {Filename = "CA-53.der", Type = "CA"},
            new RootCertObject() {Filename = "CA-54.der", Type = "CA"},
            new RootCertObject() {Filename = "CA-55.der", Type = "CA"},
            new RootCertObject() {Filename = "PCA-50.der", Type = "PCA"},
            new RootCertObject() {Filename = "CA-5B.der", Type = "CA"},
            new RootCertObject() {Filename = "CA-5C.der", Type = "CA"},
            new RootCertObject() {Filename = "PCA-5A.der", Type = "PCA"},
        };

        internal RootCertManager()
        {
        }

        internal void WriteEmbeddedCertsToPath(string path)
        {
            var thisExe = typeof(RootCertManager).GetTypeInfo().Assembly;
            foreach (var file in CaCertObjects)
            {
                var embeddedFileName = Path.Combine(path, file.Filename);
                // Existing files are left untouched, so a file already on disk is never
                // overwritten, even if its content differs from the embedded one.
                if (!File.Exists(embeddedFileName))
                {
                    // The resource name is the fixed prefix plus the file name. Entries without a
                    // matching resource are skipped instead of causing an error.
                    using (var embeddedFileStream = thisExe.GetManifestResourceStream("SOLRATIA.Crypt.RootCerts." + file.Filename))
                    {
                        if (embeddedFileStream == null)
                            continue;

                        using (var embeddedFile = new FileStream(embeddedFileName, FileMode.Create, FileAccess.Write))
                        {
                            embeddedFileStream.CopyTo(embeddedFile);
                            embeddedFile.Flush();
                            embeddedFile.Close();
                        }
                    }
                }
            }
        }

        internal void ReadRootCerts(string path)
        {
            if (!Directory.Exists(path))
                throw new SecurePathNotExistsException(path);

            // Every file in the directory is tried, not only the seeded names. A file that fails
            // to read or parse as a certificate is only logged at Warn level, and the loop moves
            // on.
            var filenames = Directory.GetFiles(path);
            foreach (var filename in filenames)
            {
                try
                {
                    var cert = new X509Certificate(File.ReadAllBytes(filename));
                    var certType = DetermineCertType(cert, filename);
                    if (certType == null)
                        continue;

                    var independentFilename = Path.GetFileName(filename);
                    // Matching is by bare file name, so reading the same directory again replaces
                    // certificates instead of duplicating entries. A file named like a seeded
                    // entry keeps that entry's Type, not the type just determined.
                    var existingcert = CaCertObjects.FirstOrDefault(x => x.Filename == independentFilename);
                    if (existingcert == null)
                        CaCertObjects.Add(new RootCertObject() { Filename = independentFilename, Type = certType, Certificate = cert });
                    else
                        existingcert.Certificate = cert;
                }
                catch (Exception e)
                {
                    Globals.LogAction?.Invoke(@"Fehler beim Einlesen eines Root-Zertifikats (" + filename + "): " + e.Message,
                        LogLevels.Warn);
                }
            }
        }

        /// <summary>
        /// Classifies by exact string match on the subject DN: the first listed subject maps to
        /// PCA, the others to CA. An unknown subject returns null, which makes ReadRootCerts skip
        /// the file. With Globals.AllowTestPki set, a certificate whose subject equals its issuer
        /// counts as PCA instead, and any other as CA.
        /// </summary>
        private static string DetermineCertType(X509Certificate cert, string file)
        {
            switch (cert.SubjectDN.ToString())
            {
                case "C=DE,O=Datenaustausch im Gesundheits- und Sozialwesen":
                    return "PCA";
                case "C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber":
                    return "CA";
                case "C=DE,O=SOLRATIA TrustCenter fuer sonstige Leistungserbringer":
                    return "CA";
                case "C=DE,O=DKTIG TrustCenter fuer Krankenhaeuser und Leistungserbringer PKC":
                    return "CA";
                default:
                    if (Globals.AllowTestPki)
                    {
                        var testPkiType = cert.SubjectDN.Equivalent(cert.IssuerDN)
                            ? "PCA"
                            : "CA";
                        Globals.LogAction?.Invoke($@"TestPKI-Zertifikat wird akzeptiert ({file}): {cert.SubjectDN} als {testPkiType}",
                            LogLevels.Warn);
                        return testPkiType;
                    }
                    Globals.LogAction?.Invoke("Fehler beim Einlesen eines Root-Zertifikats (" + file + "): unbekannter Typ",
                        LogLevels.Warn);
                    return null;
            }
        }

        internal List<X509Certificate> GetRootCerts()
        {
            // Contains a null element for every entry whose file was never read, so there is one
            // element per list entry.
            return CaCertObjects.Select(x => x.Certificate).ToList();
        }

        internal bool CheckValidRoot(X509Certificate certificate)
        {
            List<X509Certificate> chain = null;
            try
            {
                // Goes through the instance held in Globals, which works on the same static list.
                // Any failure to build a chain yields false instead of an exception.
                chain = Globals.RootCertManager.GetChain(certificate);
            }
            catch
            {
                return false;
            }

            // A path holding only the certificate itself has no issuer that could be compared with
            // the list.
            if (chain.Count < 2)
                return false;

            // The checked certificate is dropped by serial number, and every remaining one must
            // equal a loaded root. For example, a path [end entity, CA-x] passes only if CA-x's
            // certificate was read by ReadRootCerts.
            var certs = chain.Where(x => !x.SerialNumber.Equals(certificate.SerialNumber)).ToList();

            foreach (var rootCert in certs)
            {
                if (!CaCertObjects.Any(x => x.Certificate != null && x.Certificate.Equals(rootCert)))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the trust chain for the given certificate and all trusted certificates
        /// </summary>
        /// <param name="certificate">Gets the trust chain for the given certificate and all trusted certificates</param>
        /// <returns>a found trusted chain</returns>
        /// <exception cref="Exceptions.InvalidCertificateChainException">
        /// Exception if no valid certificate
        /// </exception>
        internal List<X509Certificate> GetChain(X509Certificate certificate)
        {
            var validCerts = new List<X509Certificate>();
            var allCerts = new List<X509Certificate>();
            // The store holds every loaded root plus the target, so the builder can find CA
            // certificates from the list as intermediate steps.
            foreach (var cert in CaCertObjects.Where(x => x.Certificate != null).Select(x => x.Certificate))
                allCerts.Add(cert);
            allCerts.Add(certificate);

            var x509Crls = new List<X509Crl>();
            var storeWithCerts = CollectionUtilities.CreateStore<X509Certificate>(allCerts);
            var storeWithCrls = CollectionUtilities.CreateStore<X509Crl>(x509Crls);

            // Only PCA entries serve as trust anchors, one at a time in list order.
            foreach (var caCertObject in CaCertObjects.Where(x => x.Type == "PCA" && x.Certificate != null))
            {
                try
                {
                    // A PCA whose signature algorithm OID differs from the target's is skipped, so
                    // a target can only get a path under a PCA using the same algorithm.
                    if (caCertObject.Certificate.SigAlgOid != certificate.SigAlgOid)
                        continue;
                    var trustAnchorsToUse = new HashSet<TrustAnchor>();
                    trustAnchorsToUse.Add(new TrustAnchor(caCertObject.Certificate, null));

                    var builder = new PkixCertPathBuilder();

                    var targetConstraints = new X509CertStoreSelector();
                    // The target is selected by its subject DN alone.
                    targetConstraints.Subject = certificate.SubjectDN;

                    var parameters = new PkixBuilderParameters(trustAnchorsToUse, targetConstraints);
                    parameters.AddStoreCert(storeWithCerts);
                    parameters.AddStoreCrl(storeWithCrls);
                    parameters.Date = DateTime.UtcNow;
                    // The CRL store is empty and revocation checking is off, so the path is judged
                    // on signatures and on validity at the current UTC time.
                    parameters.IsRevocationEnabled = false;

                    var result = builder.Build(parameters);
                    // check summe is done automatically by api, so we skip here the check.
                    // if throws error this means not valid!

                    var certPath = result.CertPath;
                    if (certPath != null)
                    {
                        foreach (var cert in certPath.Certificates)
                        {
                            validCerts.Add(cert);
                        }
                        // The first anchor that yields a path wins. Exceptions other than
                        // PkixCertPathBuilderException are not caught and leave the method.
                        break;
                    }
                }
                catch (PkixCertPathBuilderException)
                {
                    // continue with next
                }
            }

            // If no PCA produced a path, the list is empty and the method throws
            // InvalidCertificateChainException.
            var validCertsWithValue = validCerts.Where(x => x != null).ToList();
            if (validCertsWithValue.Count > 0)
                return validCertsWithValue;
            throw new InvalidCertificateChainException();
        }

        public void CheckAki(byte[] aki)
        {

        }
    }

    /// <summary>
    /// Represents a root ca object with type, filename and cert
    /// </summary>
    public class RootCertObject
    {
        /// <summary>
        /// Either "PCA" or "CA" in the shown code; GetChain uses only PCA entries as trust anchors.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// The bare file name, used as the matching key in ReadRootCerts and as the suffix of the
        /// embedded resource name.
        /// </summary>
        public string Filename { get; set; }
        /// <summary>
        /// Null until ReadRootCerts loads the file of the same name.
        /// </summary>
        public X509Certificate Certificate { get; set; }
        public IdentifierTypes IdentifierType { get; set; }
    }
}
