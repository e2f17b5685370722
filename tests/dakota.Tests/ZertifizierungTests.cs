using System.IO;
using System.Net;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.NorneNia;

namespace dakota.Tests;

public class ZertifizierungTests
{
    /// <summary>Die Test-CA signiert den Antrag und liefert die Antwort als PKCS#7 (.p7c); das Zertifikat gilt bis gueltigBis (sonst drei Jahre), ab gestern oder, wenn es schon abgelaufen ist, ab einem Jahr davor.</summary>
    internal static X509Certificate SchreibeAntwort(byte[] antrag, string datei, DateTime? gueltigBis = null)
    {
        var bis = gueltigBis ?? DateTime.UtcNow.AddYears(3);
        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        var ca = generator.GenerateKeyPair();
        var caName = new X509Name("C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber");
        var csr = new Pkcs10CertificationRequest(antrag);
        var builder = new X509V3CertificateGenerator();
        builder.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
        builder.SetIssuerDN(caName);
        builder.SetSubjectDN(csr.GetCertificationRequestInfo().Subject);
        builder.SetNotBefore(bis < DateTime.UtcNow ? bis.AddYears(-1) : DateTime.UtcNow.AddDays(-1));
        builder.SetNotAfter(bis);
        builder.SetPublicKey(csr.GetPublicKey());
        var zertifikat = builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", ca.Private));
        var cms = new CmsSignedDataGenerator();
        cms.AddCertificates(CollectionUtilities.CreateStore(new[] { zertifikat }));
        File.WriteAllBytes(datei, cms.Generate(new CmsProcessableByteArray(Array.Empty<byte>()), false).GetEncoded());
        return zertifikat;
    }

    [Fact]
    public void AntragUndZertifizierungsantwortKonfigurierenDasZertifikat()
    {
        using var verzeichnis = new TestVerzeichnis();
        var encryption = new Encryption();
        var kennwort = new NetworkCredential(string.Empty, "geheim1").SecurePassword;

        Assert.True(encryption.CreateCertRequest(verzeichnis.Path, "12345678", "Muster GmbH", "Max Mustermann", kennwort, out var err, out var antrag, 2048), err);
        Assert.Equal(CertificateStatus.ZertifizierungsAntwortNichtEingelesen, encryption.GetCertificateStatusFromId(verzeichnis.Path, "12345678", out err));

        var antwort = Path.Combine(verzeichnis.Path, "antwort.p7c");
        SchreibeAntwort(antrag.CertRequest, antwort);
        Assert.False(encryption.ImportCertificateReply(verzeichnis.Path, "12345678", null, antwort, new NetworkCredential(string.Empty, "falsch").SecurePassword, out err));
        Assert.Contains("Kennwort", err);
        Assert.True(encryption.ImportCertificateReply(verzeichnis.Path, "12345678", null, antwort, kennwort, out err), err);
        Assert.Equal(CertificateStatus.FertigKonfiguriert, encryption.GetCertificateStatusFromId(verzeichnis.Path, "12345678", out err));
    }
}
