/*
 * End-to-end tests for CryptasHealth50 on real certificate directories. A test CA and three
 * participants are built, each with its own directory and a PKCS#12 key. Each certificate store is
 * initialised from a shared PEM key list. A file encrypted from the first participant to the
 * second must decrypt only for the second. Encrypting to a number missing from the key list must
 * yield RecipientHasNoKey.
 */
using System.IO;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota;
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptasHealth50;

namespace dakota.Tests;

public class CryptasHealth50Tests
{
    private const string Kennwort = "geheim";
    /// <summary>
    /// This static counter gives each certificate a distinct serial number (1, 2, 3, …). It keeps
    /// counting across all tests in the class.
    /// </summary>
    private static int seriennummer = 1;

    private static AsymmetricCipherKeyPair Schluessel()
    {
        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        return generator.GenerateKeyPair();
    }

    /// <summary>
    /// Issues an RSA certificate with a critical BasicConstraints extension, signed with SHA-256 by
    /// the given key. Set ca to true only for the CA's own certificate.
    /// </summary>
    private static X509Certificate Zertifikat(X509Name aussteller, X509Name inhaber, AsymmetricKeyParameter oeffentlich, AsymmetricKeyParameter signierer, bool ca = false)
    {
        var builder = new X509V3CertificateGenerator();
        builder.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(ca));
        builder.SetSerialNumber(BigInteger.ValueOf(seriennummer++));
        builder.SetIssuerDN(aussteller);
        builder.SetSubjectDN(inhaber);
        builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        builder.SetNotAfter(DateTime.UtcNow.AddYears(1));
        builder.SetPublicKey(oeffentlich);
        return builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", signierer));
    }

    /// <summary>Eine Test-CA, zwei Teilnehmer mit eigenem Zertifikatsverzeichnis und eine Schlüsselliste mit allen Zertifikaten.</summary>
    private static (string a, string b, string fremd) Aufbau(TestVerzeichnis verzeichnis)
    {
        var caSchluessel = Schluessel();
        // The issuer name sets C and O, so each participant certificate can be matched to one of
        // the connector's known trust centres by country and organisation.
        var caName = new X509Name("C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber");
        var ca = Zertifikat(caName, caName, caSchluessel.Public, caSchluessel.Private, true);
        var liste = new StringWriter();
        // The key list is written as PEM blocks, each followed by a blank line, with the CA
        // certificate first.
        var pem = new PemWriter(liste);
        pem.WriteObject(ca);
        liste.WriteLine();

        var verzeichnisse = new List<string>();
        foreach (var id in new[] { "12345678", "87654321", "11111111" })
        {
            var schluessel = Schluessel();
            var zertifikat = Zertifikat(caName, new X509Name($"C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber,OU=Firma,OU=BN{id},CN=Test {id}"), schluessel.Public, caSchluessel.Private);
            var store = new Pkcs12StoreBuilder().Build();
            // The chain holds the participant certificate first and the CA second. It is stored
            // under the id as alias and protected with the shared password.
            store.SetKeyEntry(id, new AsymmetricKeyEntry(schluessel.Private), new[] { new X509CertificateEntry(zertifikat), new X509CertificateEntry(ca) });
            var zielVerzeichnis = Path.Combine(verzeichnis.Path, id);
            Directory.CreateDirectory(Path.Combine(zielVerzeichnis, "UserKeys"));
            using (var datei = File.Create(Path.Combine(zielVerzeichnis, "UserKeys", id + ".p12")))
                store.Save(datei, Kennwort.ToCharArray(), new SecureRandom());
            // The third participant is left out of the key list, so it has its own key but is not
            // a listed recipient. It serves as the wrong receiver below.
            if (id != "11111111")
            {
                pem.WriteObject(zertifikat);
                liste.WriteLine();
            }
            verzeichnisse.Add(zielVerzeichnis);
        }

        var schluesselliste = verzeichnis.Datei("annahme.key", liste.ToString());
        var crypt = Dienst();
        foreach (var (zielVerzeichnis, id) in verzeichnisse.Zip(new[] { "12345678", "87654321", "11111111" }, (v, i) => (v, i)))
        {
            // Each directory is initialised with its own id and password, importing the key list
            // with prefix BN. Any result other than Ok fails the setup and shows the error text.
            var ergebnis = crypt.AktualisiereUndInitialisiereZertifikatsSpeicher(
                zielVerzeichnis, id, new VerschlWort { Unverschluesselt = Kennwort }, schluesselliste, ProcedurePrefix.BN, null, false, out var err);
            Assert.True(ergebnis == UpdateCertificateStoreResult.Ok, ergebnis + ": " + err);
        }
        return (verzeichnisse[0], verzeichnisse[1], verzeichnisse[2]);
    }

    private static CryptasHealth50 Dienst() => new(new CryptHelper(new SOLRATIA.dakota.Helper.Helper()));

    [Fact]
    public void DateiWirdFuerDenEmpfaengerVerschluesseltUndNurVonIhmEntschluesselt()
    {
        using var verzeichnis = new TestVerzeichnis();
        var (a, b, fremd) = Aufbau(verzeichnis);
        var crypt = Dienst();
        // 100,000 random bytes with seed 1, large enough that the output clearly differs from the
        // input.
        var inhalt = new byte[100_000];
        new Random(1).NextBytes(inhalt);
        var quelle = Path.Combine(verzeichnis.Path, "EDUA0000001");
        File.WriteAllBytes(quelle, inhalt);
        var verschluesselt = Path.Combine(verzeichnis.Path, "EDUA0000001.enc");

        Assert.Equal(EncryptionResult.Ok, crypt.VerschluesseleDatei(a, "12345678", new VerschlWort { Unverschluesselt = Kennwort }, ProcedurePrefix.BN,
            quelle, verschluesselt, "87654321", null, "", out var err));
        Assert.NotEqual(inhalt, File.ReadAllBytes(verschluesselt));

        var falsch = Path.Combine(verzeichnis.Path, "falsch");
        // Decrypting with the third participant's key must not return Ok. Any output file it
        // leaves must not equal the plaintext.
        Assert.NotEqual(DecryptionResult.Ok, crypt.EntschluessleDatei(fremd, "11111111", new VerschlWort { Unverschluesselt = Kennwort }, verschluesselt, falsch, null, "", out err));
        Assert.False(File.Exists(falsch) && File.ReadAllBytes(falsch).SequenceEqual(inhalt));

        var klar = Path.Combine(verzeichnis.Path, "klar");
        // Only the intended recipient, with its own directory, id and password, gets the original
        // bytes back.
        Assert.Equal(DecryptionResult.Ok, crypt.EntschluessleDatei(b, "87654321", new VerschlWort { Unverschluesselt = Kennwort }, verschluesselt, klar, null, "", out err));
        Assert.Equal(inhalt, File.ReadAllBytes(klar));
    }

    [Fact]
    public void UnbekannterEmpfaengerHatKeinenSchluessel()
    {
        using var verzeichnis = new TestVerzeichnis();
        var (a, _, _) = Aufbau(verzeichnis);
        var quelle = verzeichnis.Datei("EDUA0000002", "Daten");
        // 99999999 is in no key list, so encryption must stop with RecipientHasNoKey before any
        // output is relied on.
        Assert.Equal(EncryptionResult.RecipientHasNoKey, Dienst().VerschluesseleDatei(a, "12345678", new VerschlWort { Unverschluesselt = Kennwort }, ProcedurePrefix.BN,
            quelle, quelle + ".enc", "99999999", null, "", out _));
    }
}
