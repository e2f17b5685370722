/*
 * Tests the key list provider together with CMS encryption. A self-signed RSA certificate with an
 * IK number in its OU is imported from a Base64 key list and registered in the global public
 * stores. CmsEncryptStream then encrypts to that number, and the enveloped data opens only with
 * the matching private key. A second test checks that the last list entry is read even without a
 * trailing blank line.
 */
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using SOLRATIA.Crypt;
using SOLRATIA.Crypt.CertStore.KeyList;
using SOLRATIA.Crypt.Processing;

namespace dakota.Tests;

public class CryptTests
{
    /// <summary>
    /// Creates a fresh 2048-bit RSA key and a self-signed SHA-256 certificate whose subject carries
    /// the given OU. The serial number is taken from the current ticks.
    /// </summary>
    private static (X509Certificate zertifikat, AsymmetricKeyParameter schluessel) ErzeugeZertifikat(string ou)
    {
        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        var paar = generator.GenerateKeyPair();
        var name = new X509Name("CN=Test,OU=" + ou + ",O=Test,C=DE");
        var builder = new X509V3CertificateGenerator();
        builder.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
        builder.SetIssuerDN(name);
        builder.SetSubjectDN(name);
        builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        builder.SetNotAfter(DateTime.UtcNow.AddYears(1));
        builder.SetPublicKey(paar.Public);
        return (builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", paar.Private)), paar.Private);
    }

    [Fact]
    public void DateiWirdFuerEmpfaengerDerSchluessellisteVerschluesseltUndNurMitSeinemSchluesselEntschluesselt()
    {
        using var verzeichnis = new TestVerzeichnis();
        var (zertifikat, schluessel) = ErzeugeZertifikat("IK123456789");
        // Entries in the key list are Base64 blocks separated by a blank line.
        var liste = verzeichnis.Datei("annahme.key", Convert.ToBase64String(zertifikat.GetEncoded()) + "\r\n\r\n");

        var provider = new KeyListProvider(Path.Combine(verzeichnis.Path, "work"));
        Assert.True(provider.ImportCertificateList(liste).Success);
        // Globals.PublicCertStores is shared static state, so the finally block removes the
        // provider again and other tests don't see it.
        Globals.PublicCertStores.Add(provider);
        try
        {
            var klartext = Encoding.UTF8.GetBytes("Nutzdaten für die Annahmestelle");
            var ausgabe = new MemoryStream();
            // The recipient is addressed by the number without its IK prefix. The output is read
            // only after the stream is disposed.
            using (var stream = new CmsEncryptStream("123456789", ausgabe))
            {
                stream.Write(klartext, 0, klartext.Length);
            }

            // Single() also asserts that exactly one recipient was written.
            var empfaenger = new CmsEnvelopedData(ausgabe.ToArray()).GetRecipientInfos().GetRecipients().Cast<RecipientInformation>().Single();
            Assert.Equal(klartext, empfaenger.GetContent(schluessel));
            // A key from another certificate must fail to unwrap the content.
            Assert.ThrowsAny<CmsException>(() => empfaenger.GetContent(ErzeugeZertifikat("IK987654321").schluessel));
        }
        finally
        {
            Globals.PublicCertStores.Remove(provider);
        }
    }

    [Fact]
    public void LetztesZertifikatDerSchluessellisteOhneAbschliessendeLeerzeileWirdImportiert()
    {
        using var verzeichnis = new TestVerzeichnis();
        var liste = verzeichnis.Datei("annahme.key", Convert.ToBase64String(ErzeugeZertifikat("IK123456789").zertifikat.GetEncoded()) + "\r\n\r\n"
            + Convert.ToBase64String(ErzeugeZertifikat("IK987654321").zertifikat.GetEncoded()) + "\r\n");

        var provider = new KeyListProvider(Path.Combine(verzeichnis.Path, "work"));
        Assert.True(provider.ImportCertificateList(liste).Success);
        // The lookup uses the bare number, with the IK prefix removed.
        Assert.NotNull(provider.GetCertificatesByIdentifier("123456789"));
        Assert.NotNull(provider.GetCertificatesByIdentifier("987654321"));
    }
}
