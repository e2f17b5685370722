/*
 * Tests certificate request and reply handling. SchreibeAntwort acts as a local certificate
 * authority: it signs a PKCS#10 request with a new RSA key and writes the certificate as a CMS
 * structure without content. The first test feeds such a reply straight into Encryption. The
 * second runs a full OSTC cycle over HTTP across two program starts that load global configuration
 * into FunktionenCore. For that reason the class belongs to the FunktionenCore collection, whose
 * tests xUnit does not run in parallel.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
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
using SOLRATIA.dakota;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Http;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.Ostc.Extra;
using SOLRATIA.dakota.OstcServer;
using SOLRATIA.dakota.ProgArg;
using Encryption = SOLRATIA.dakota.NorneNia.Encryption;

namespace dakota.Tests;

[Collection("FunktionenCore")]
public class ZertifizierungTests
{
    /// <summary>Die Test-CA signiert den Antrag und liefert die Antwort als PKCS#7 (.p7c); das Zertifikat gilt bis gueltigBis (sonst drei Jahre), ab gestern oder, wenn es schon abgelaufen ist, ab einem Jahr davor.</summary>
    internal static X509Certificate SchreibeAntwort(byte[] antrag, string datei, DateTime? gueltigBis = null)
    {
        // Without gueltigBis, the certificate ends three years from now (UTC).
        var bis = gueltigBis ?? DateTime.UtcNow.AddYears(3);
        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        // A new CA key pair is generated on every call, so each reply is signed by a different
        // issuer key under the same issuer name.
        var ca = generator.GenerateKeyPair();
        var caName = new X509Name("C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber");
        var csr = new Pkcs10CertificationRequest(antrag);
        var builder = new X509V3CertificateGenerator();
        // The serial number is taken from the local clock's tick count at the time of the call.
        builder.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
        builder.SetIssuerDN(caName);
        builder.SetSubjectDN(csr.GetCertificationRequestInfo().Subject);
        // If the end date is already in the past, validity starts one year before it; otherwise it
        // starts yesterday. For example, with bis ten days ago, validity runs from a year and ten
        // days ago to ten days ago, so NotBefore always stays before NotAfter.
        builder.SetNotBefore(bis < DateTime.UtcNow ? bis.AddYears(-1) : DateTime.UtcNow.AddDays(-1));
        builder.SetNotAfter(bis);
        // The public key is taken from the request, so only the holder of the request's private
        // key can use the certificate.
        builder.SetPublicKey(csr.GetPublicKey());
        var zertifikat = builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", ca.Private));
        var cms = new CmsSignedDataGenerator();
        cms.AddCertificates(CollectionUtilities.CreateStore(new[] { zertifikat }));
        // The certificate store is added and an empty content is generated without encapsulation,
        // so the file holds just the certificate set, as a .p7c reply does.
        File.WriteAllBytes(datei, cms.Generate(new CmsProcessableByteArray(Array.Empty<byte>()), false).GetEncoded());
        return zertifikat;
    }

    [Fact]
    public void AntragUndZertifizierungsantwortKonfigurierenDasZertifikat()
    {
        using var verzeichnis = new TestVerzeichnis();
        var encryption = new Encryption();
        // The password becomes a SecureString through NetworkCredential, and this same instance is
        // used both for the request and for the successful import.
        var kennwort = new NetworkCredential(string.Empty, "geheim1").SecurePassword;

        Assert.True(encryption.CreateCertRequest(verzeichnis.Path, "12345678", "Muster GmbH", "Max Mustermann", kennwort, out var err, out var antrag, 2048), err);
        // Once the request exists but no reply has been imported, the status for the id is
        // ZertifizierungsAntwortNichtEingelesen.
        Assert.Equal(CertificateStatus.ZertifizierungsAntwortNichtEingelesen, encryption.GetCertificateStatusFromId(verzeichnis.Path, "12345678", out err));

        var antwort = Path.Combine(verzeichnis.Path, "antwort.p7c");
        SchreibeAntwort(antrag.CertRequest, antwort);
        // An import with a different password fails with a message mentioning Kennwort. It does
        // not prevent the following import with the right password.
        Assert.False(encryption.ImportCertificateReply(verzeichnis.Path, "12345678", null, antwort, new NetworkCredential(string.Empty, "falsch").SecurePassword, out err));
        Assert.Contains("Kennwort", err);
        Assert.True(encryption.ImportCertificateReply(verzeichnis.Path, "12345678", null, antwort, kennwort, out err), err);
        Assert.Equal(CertificateStatus.FertigKonfiguriert, encryption.GetCertificateStatusFromId(verzeichnis.Path, "12345678", out err));
    }

    /// <summary>Sendet die Anfrage an den OSTC-Server und liest seine Antwort wie OstcVersandForm.</summary>
    private static void Sende(Installation installation, OstcFunction funktion, string url, int port, string anfrage)
    {
        // The server's answer is saved next to the request file with the suffix .antwort.xml. Ostc
        // then processes it for the given function. The test reads values such as AuftragsNummer
        // and OeffentlicherSchluessel from the Ostc it resolved itself, so both resolutions must
        // return the same instance.
        var antwort = anfrage + ".antwort.xml";
        Assert.Equal(SendFileResult.UebertragungErfolgreich, new Http(installation.Dienste).SendBinaryRequest(url, port, false, 60, null, null, HttpAuthMethod.Basic, anfrage, antwort, null, null, out var err));
        Assert.True(installation.Dienst<Ostc>().VerarbeiteResponse(funktion, antwort, out err), err);
    }

    /// <summary>Der Antrag geht wie im Assistenten an den OSTC-Server aus stubs/OstcServer; nach einem Neustart wird der Auftrag
    /// bestätigt (mit dem Hashwert des Schlüssels), die Zertifizierungsantwort abgeholt und eingelesen.</summary>
    [Fact]
    public async Task AntragAusEinemFrueherenLaufWirdBestaetigtAbgeholtUndEingelesen()
    {
        using var v = new TestVerzeichnis();
        var port = TestVerzeichnis.FreierPort();
        using var installation = new Installation();
        // Writes the OSTC settings for three operations. Each has a URL on the local port under
        // /ostc/, the same port and SSL off. The trust centre number matches the one given to
        // TestCa below.
        installation.Datei("OSTCAG.ini", "[PARAM_OSTC]\r\nTCBNIK=99999904\r\nTIMEOUT=60\r\n" + string.Concat(new[] { ("ANTRAG_SENDEN", "antrag"), ("ANTRAG_BESTAETIGEN", "bestaetigen"), ("ZERTIFIKAT_ABHOLEN", "zertifikat") }
            .Select(t => $"URL_{t.Item1}=http://127.0.0.1:{port}/ostc/{t.Item2}\r\nPORT_{t.Item1}={port}\r\nSSL_{t.Item1}=False\r\n")));
        var ca = new TestCa(Path.Combine(v.Path, "Ostc"), "99999904", "Test-Trustcenter");
        var trustCenter = new TrustCenter(ca, Path.Combine(v.Path, "Ostc", "Auftraege"), "Test-Trustcenter");
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // The server task handles exactly three requests, in order: send, confirm, fetch. The task
        // only completes after the third request.
        var server = Task.Run(() => { for (var i = 0; i < 3; i++) SOLRATIA.dakota.OstcServer.Program.Bearbeite(listener.GetContext(), trustCenter, ca); });

        // Erster Lauf wie AntragsDaten: Schlüssel erzeugen, Antrag senden, die Zert.ini mit der Auftragsnummer schreiben wie Zertifikat.SetZertifikat
        // (das die Lizenzdatei liest). Der 14. ist ein Tag, den DateTime.TryParse ohne Kultur nicht liest.
        installation.Starte(ProgramKind.Assistent, "-start:0");
        // These OSTC settings come from the global configuration loaded by Starte, so this line
        // must follow the first start.
        var ostcKonfiguration = FunktionenCore.KonfigurationGesamt.OstcKonfiguration;
        var ostc = installation.Dienst<Ostc>();
        var crypt = installation.Dienst<CryptServices>().CryptService;
        var verzeichnis = Path.Combine(installation.Path, "ZERT1");
        // A fixed request time fills the date and time fields of the request and the CREATED entry
        // of Zert.ini, both in dd.MM.yyyy order, so both places hold the same moment.
        var gestellt = new DateTime(2026, 12, 14, 9, 30, 0);
        // The key pair and the request are created in ZERT1 under the installation's number and
        // password. The request bytes are then Base64-encoded into RequestSchluessel.
        Assert.True(crypt.CreateCertRequest(verzeichnis, Installation.Bn, "Muster GmbH", "Max Mustermann", Installation.Kennwort, out var err, out var anfrage, 2048), err);
        var transport = new TransportDaten { Sender = { Id = Installation.Bn, Name = "Muster GmbH" }, Receiver = { Id = ostcKonfiguration.TrustCenterId },
            Application = { Product = "dakota Test", Manufacturer = "SOLRATIA" } };
        var erstantrag = new Erstantrag { Antrag = { Antragsteller = { Id = Installation.Bn, Firma = "Muster GmbH", Nachname = "Mustermann" },
            Antragsinfo = { VorgangsnummerGuid = "guid-1", Datum = $"{gestellt:dd.MM.yyyy}", Uhrzeit = $"{gestellt:HH:mm:ss}", RequestSchluessel = Base64Helper.Encode(anfrage.CertRequest) } } };
        var datei = Path.Combine(v.Path, "antrag.xml");
        // The request goes out first; the order number for Zert.ini is read from Ostc only after
        // its reply has been processed.
        Assert.True(ostc.AntragErzeugen(datei, Procedure.Arbeitgeberverfahren, erstantrag, transport, null, out err), err);
        Sende(installation, OstcFunction.AntragSenden, ostcKonfiguration.UrlAntragSenden, port, datei);
        // Zert.ini records the open order: the order number from the send reply, the number, the
        // firm, the encrypted password and the fixed creation time. The restart reads this file
        // back as the pending request.
        File.WriteAllText(Path.Combine(verzeichnis, "Zert.ini"), "[VERSAND]\r\nART=4\r\nSMTPLOGONTYPE=None\r\nEXTRAKONTAKT=max@127.0.0.1\r\n[TCANTRAG]\r\nENCART=PKCS\r\n" +
            $"AUFTRAGSNR={ostc.AuftragsNummer}\r\nBN={Installation.Bn}\r\nFIRMA=Muster GmbH\r\nAPEMAIL=max@127.0.0.1\r\nPWD={new VerschlWort { Unverschluesselt = "geheim1" }.Verschluesselt}\r\nCREATED={gestellt:dd.MM.yyyy HH:mm:ss}\r\n");
        // Zertifikat.ini lists ZERT1 as the only certificate, and also as the selected and the
        // default one, so the restart finds exactly one entry.
        installation.Datei("Zertifikat.ini", "[ZERTIFIKAT]\r\nZERT1=Muster GmbH\r\nSELECTED=ZERT1\r\nSTANDARD=ZERT1\r\n");

        // Neustart: der offene Antrag wird bestätigt wie OstcBestaetigeZertifizierungsAntrag, die Antwort abgeholt wie ZertifizierungsAntwortEinlesen
        installation.Starte(ProgramKind.Assistent, "-start:3");
        var beantragt = Assert.Single(FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe).Antrag;
        Assert.Equal(CertificateStatus.ZertifizierungsAntwortNichtEingelesen, beantragt.CertificateStatus);
        datei = Path.Combine(v.Path, "auftrag.xml");
        // The confirmation names the order number and id, and proves the key with the hash code
        // taken from the pending request.
        Assert.True(ostc.AuftragErzeugen(datei, Procedure.Arbeitgeberverfahren, new AuftragsDaten { Auftragsnummer = beantragt.AuftragsNummer, Id = beantragt.Id, Hashcode = beantragt.HashCode }, transport, out err), err);
        Sende(installation, OstcFunction.AntragBestaetigen, ostcKonfiguration.UrlAntragBestaetigen, port, datei);
        // ZertifizierungsAntwortSpeichern sichert die Bestätigung mit den Details des noch offenen Antrags
        Assert.Equal(SOLRATIA.dakota.Crypt.CertificateStatus.ZertifizierungsAntwortNichtEingelesen, crypt.GetCertificateDetailsFromId(verzeichnis, beantragt.Id, out err)?.CertificateStatus);
        datei = Path.Combine(v.Path, "schluessel.xml");
        // Fetching names the order and the id. After Ostc processes the reply, it holds the
        // certificate reply as Base64 in OeffentlicherSchluessel.
        Assert.True(ostc.SchluesselDateiAbholenErzeugen(datei, Procedure.Arbeitgeberverfahren, new SchluesselDaten { Auftragsnummer = beantragt.AuftragsNummer, Id = beantragt.Id }, transport, out err), err);
        Sende(installation, OstcFunction.ZertifizierungsAntwortAbholen, ostcKonfiguration.UrlZertifikatAbholen, port, datei);
        var p7c = Path.Combine(v.Path, beantragt.Id + ".p7c");
        // The decoded bytes are written as <id>.p7c in the test directory and imported into ZERT1.
        // The import uses the request's serial number, or an empty string when there is none.
        File.WriteAllBytes(p7c, Base64Helper.DecodeToBytes(ostc.OeffentlicherSchluessel));
        Assert.True(crypt.ImportCertificateReply(verzeichnis, beantragt.Id, beantragt.SerienNummer ?? string.Empty, p7c, Installation.Kennwort, out err), err);
        Assert.Equal(CertificateStatus.FertigKonfiguriert, crypt.GetCertificateStatusFromId(verzeichnis, beantragt.Id, out err));
        // Awaiting the server task rethrows any exception from a handler and ensures all three
        // requests were served before the listener is disposed.
        await server;
    }
}
