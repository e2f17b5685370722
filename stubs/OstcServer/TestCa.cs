// Stand-in for the certification authority of the SOLRATIA trust centre (not available): one test CA per
// trust centre ("SOLRATIA TrustCenter fuer Arbeitgeber" for BN, "... fuer sonstige Leistungserbringer" for
// IK), created with its key on first start in the data folder, that signs the PKCS#10 requests of the
// applications; and the trust centre's own encryption key, for which the program encrypts follow-up
// applications. Its certificate is written as key list "Trustcenter.key" (Base64 blocks, blank line after each).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace SOLRATIA.dakota.OstcServer
{
    /// <summary>
    /// Test-CA der beiden TrustCenter und Verschlüsselungsschlüssel des TrustCenters.
    /// </summary>
    internal class TestCa
    {
        public const string TrustCenterArbeitgeber = "SOLRATIA TrustCenter fuer Arbeitgeber";
        public const string TrustCenterLeistungserbringer = "SOLRATIA TrustCenter fuer sonstige Leistungserbringer";

        private const int SchluesselLaenge = 4096;

        private static readonly SecureRandom Zufall = new();

        private readonly (AsymmetricKeyParameter Schluessel, X509Certificate Zertifikat) caArbeitgeber;
        private readonly (AsymmetricKeyParameter Schluessel, X509Certificate Zertifikat) caLeistungserbringer;
        private readonly (AsymmetricKeyParameter Schluessel, X509Certificate Zertifikat) trustCenter;

        /// <summary>
        /// Lädt die Schlüssel aus dem Datenverzeichnis; fehlende werden erzeugt.
        /// </summary>
        public TestCa(string verzeichnis, string trustCenterId, string trustCenterName)
        {
            Directory.CreateDirectory(verzeichnis);
            caArbeitgeber = LadeOderErzeuge(verzeichnis, "CaArbeitgeber", () => ErzeugeCa(TrustCenterArbeitgeber));
            caLeistungserbringer = LadeOderErzeuge(verzeichnis, "CaLeistungserbringer", () => ErzeugeCa(TrustCenterLeistungserbringer));
            trustCenter = LadeOderErzeuge(verzeichnis, "Trustcenter", () =>
            {
                AsymmetricCipherKeyPair paar = ErzeugeSchluessel(SchluesselLaenge);
                bool istBn = trustCenterId.Length == 8;
                var subject = Name(istBn ? TrustCenterArbeitgeber : TrustCenterLeistungserbringer, trustCenterName, (istBn ? "BN" : "IK") + trustCenterId, trustCenterName);
                var ca = istBn ? caArbeitgeber : caLeistungserbringer;
                return (paar.Private, Zertifikat(subject, paar.Public, ca, false));
            });

            SchluesselListe = Path.Combine(verzeichnis, "Trustcenter.key");
            if (!File.Exists(SchluesselListe))
            {
                string base64 = System.Convert.ToBase64String(trustCenter.Zertifikat.GetEncoded(), System.Base64FormattingOptions.InsertLineBreaks);
                File.WriteAllText(SchluesselListe, base64 + "\r\n\r\n", Encoding.ASCII);
            }
        }

        /// <summary>
        /// Schlüsselliste mit dem Verschlüsselungszertifikat des TrustCenters
        /// </summary>
        public string SchluesselListe { get; }

        /// <summary>
        /// Stellt das Zertifikat für die Anfrage aus (Subject und Schlüssel aus der Anfrage; BN: Arbeitgeber-CA,
        /// IK: Leistungserbringer-CA) und gibt die Zertifizierungsantwort als PKCS#7 (.p7c, DER) mit der CA zurück.
        /// </summary>
        public byte[] StelleAus(Pkcs10CertificationRequest anfrage, bool istBn)
        {
            var ca = istBn ? caArbeitgeber : caLeistungserbringer;
            X509Certificate zertifikat = Zertifikat(anfrage.GetCertificationRequestInfo().Subject, anfrage.GetPublicKey(), ca, false);

            var zertifikate = new Asn1EncodableVector(
                X509CertificateStructure.GetInstance(zertifikat.GetEncoded()),
                X509CertificateStructure.GetInstance(ca.Zertifikat.GetEncoded()));
            var signedData = new SignedData(new DerSet(), new ContentInfo(CmsObjectIdentifiers.Data, null), new DerSet(zertifikate), null, new DerSet());
            return new ContentInfo(CmsObjectIdentifiers.SignedData, signedData).GetEncoded(Asn1Encodable.Der);
        }

        /// <summary>
        /// Entschlüsselt einen für das TrustCenter verschlüsselten Antrag (CMS EnvelopedData); ist der Inhalt
        /// signiert, wird die Signatur geprüft (ungültig: Ausnahme) und der Inhalt ausgepackt.
        /// </summary>
        public byte[] Entschluessele(byte[] daten)
        {
            var umschlag = new CmsEnvelopedData(daten);
            RecipientInformation empfaenger = umschlag.GetRecipientInfos().GetRecipients().FirstOrDefault(r => r.RecipientID.Match(trustCenter.Zertifikat))
                ?? throw new CmsException("Der Antrag ist nicht für das Zertifikat des TrustCenters verschlüsselt.");
            byte[] inhalt = empfaenger.GetContent(trustCenter.Schluessel);

            CmsSignedData signiert;
            try
            {
                signiert = new CmsSignedData(inhalt);
            }
            catch (System.Exception)
            {
                return inhalt;
            }

            foreach (SignerInformation unterzeichner in signiert.GetSignerInfos().GetSigners())
            {
                X509Certificate zertifikat = signiert.GetCertificates().EnumerateMatches(unterzeichner.SignerID).FirstOrDefault();
                if (zertifikat == null || !unterzeichner.Verify(zertifikat))
                {
                    throw new CmsException("Die Signatur des Antrags ist ungültig.");
                }
            }

            using var strom = new MemoryStream();
            signiert.SignedContent.Write(strom);
            return strom.ToArray();
        }

        private static (AsymmetricKeyParameter, X509Certificate) ErzeugeCa(string trustCenterName)
        {
            AsymmetricCipherKeyPair paar = ErzeugeSchluessel(SchluesselLaenge);
            var name = Name(trustCenterName, "Test-CA", null, trustCenterName + " Test-CA");
            return (paar.Private, Zertifikat(name, paar.Public, (paar.Private, null), true));
        }

        private static AsymmetricCipherKeyPair ErzeugeSchluessel(int laenge)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), Zufall, laenge, 100));
            return generator.GenerateKeyPair();
        }

        private static X509Name Name(string trustCenterName, string einheit, string id, string name)
        {
            var oids = new List<DerObjectIdentifier> { X509Name.C, X509Name.O, X509Name.OU };
            var werte = new List<string> { "DE", trustCenterName, einheit };
            if (id != null)
            {
                oids.Add(X509Name.OU);
                werte.Add(id);
            }

            oids.Add(X509Name.CN);
            werte.Add(name);
            return new X509Name(oids, werte);
        }

        /// <summary>
        /// Zertifikat für 3 Jahre; ohne CA-Zertifikat selbst unterzeichnet. Schlüssel ab 4096 Bit werden mit
        /// RSASSA-PSS (SHA-256) unterzeichnet, kleinere mit SHA256withRSA.
        /// </summary>
        private static X509Certificate Zertifikat(X509Name subject, AsymmetricKeyParameter oeffentlich,
                                                  (AsymmetricKeyParameter Schluessel, X509Certificate Zertifikat) aussteller, bool istCa)
        {
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(new BigInteger(63, Zufall).Add(BigInteger.One));
            generator.SetIssuerDN(aussteller.Zertifikat?.SubjectDN ?? subject);
            generator.SetSubjectDN(subject);
            generator.SetNotBefore(System.DateTime.UtcNow.AddMinutes(-5));
            generator.SetNotAfter(System.DateTime.UtcNow.AddYears(istCa ? 10 : 3));
            generator.SetPublicKey(oeffentlich);
            generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(istCa));
            generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(istCa
                ? KeyUsage.KeyCertSign | KeyUsage.CrlSign
                : KeyUsage.DigitalSignature | KeyUsage.NonRepudiation | KeyUsage.KeyEncipherment | KeyUsage.DataEncipherment));
            generator.AddExtension(X509Extensions.SubjectKeyIdentifier, false, new SubjectKeyIdentifierStructure(oeffentlich));
            if (aussteller.Zertifikat != null)
            {
                generator.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(aussteller.Zertifikat));
            }

            bool pss = ((RsaKeyParameters)oeffentlich).Modulus.BitLength > 4000;
            return generator.Generate(new Asn1SignatureFactory(pss ? "SHA256WITHRSAANDMGF1" : "SHA256WITHRSA", aussteller.Schluessel, Zufall));
        }

        /// <summary>
        /// &lt;name&gt;.pem (privater Schlüssel) und &lt;name&gt;.cer (Zertifikat, DER) im Datenverzeichnis.
        /// </summary>
        private static (AsymmetricKeyParameter, X509Certificate) LadeOderErzeuge(string verzeichnis, string name,
                                                                               System.Func<(AsymmetricKeyParameter, X509Certificate)> erzeuge)
        {
            string schluesselDatei = Path.Combine(verzeichnis, name + ".pem");
            string zertifikatsDatei = Path.Combine(verzeichnis, name + ".cer");
            if (File.Exists(schluesselDatei) && File.Exists(zertifikatsDatei))
            {
                using var leser = new StreamReader(schluesselDatei);
                var paar = (AsymmetricCipherKeyPair)new PemReader(leser).ReadObject();
                return (paar.Private, new X509CertificateParser().ReadCertificate(File.ReadAllBytes(zertifikatsDatei)));
            }

            System.Console.WriteLine($"Erzeuge {name} ...");
            var (schluessel, zertifikat) = erzeuge();
            using (var schreiber = new StreamWriter(schluesselDatei))
            {
                new PemWriter(schreiber).WriteObject(schluessel);
            }

            File.WriteAllBytes(zertifikatsDatei, zertifikat.GetEncoded());
            return (schluessel, zertifikat);
        }
    }
}
