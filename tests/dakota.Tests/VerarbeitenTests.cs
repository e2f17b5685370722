using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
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
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.KonfigurationBase;
using SOLRATIA.dakota.KundenServer;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.Ostc;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.Zip;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Generator;

namespace dakota.Tests;

/// <summary>"Daten verarbeiten" (-x) wie der Programmstart: Dienste wie ProgramBase.RegisterServices (ohne GUI), Konfiguration lesen, Verarbeiten.</summary>
[Collection("FunktionenCore")]
public class VerarbeitenTests
{
    private const string Absender = "12345678";
    private const string Empfaenger = "87654321";
    private static readonly SecureString Kennwort = new NetworkCredential(string.Empty, "geheim1").SecurePassword;

    private static ServiceProvider Dienste(string systemVerzeichnis)
    {
        var configuration = new ConfigurationBuilder().Build();
        var services = new ServiceCollection().AddLogging();
        services.AddSingleton<IGetSystemVerzeichnis>(new TestSystemVerzeichnis(systemVerzeichnis, DakotaVariante.AG));
        services.AddTransient<IDateiVersand, DateiVersand>();
        services.AddSingleton<SOLRATIA.dakota.Helper.Helper>();
        services.AddSingleton<KonfigHelper>();
        services.AddSingleton<VerarbeitenService>();
        services.AddSingleton<Variante>();
        services.AddSingleton<IDakotaVariantenContext>(new DakotaVariantenContext(DakotaVariante.AG));
        services.AddTransient<IExtraRequestBuilderService, ExtraRequestBuilderService>();
        new ExtraGeneratorServiceDiModule().RegisterServices(services, configuration);
        new OstcDiModule().RegisterServices(services, configuration);
        new FunktionenCoreDiModule().RegisterServices(services, configuration);
        new ZertifikatDiModule().RegisterServices(services, configuration);
        new CryptHelperDiModule().RegisterServices(services, configuration);
        new EncryptionDiModule().RegisterServices(services, configuration);
        new CryptServicesDiModule().RegisterServices(services, configuration);
        new KonfigurationServiceDiModule().RegisterServices(services, configuration);
        new ZipDiModule().RegisterServices(services, configuration);
        return services.BuildServiceProvider();
    }

    /// <summary>Start wie ProgrammStart für "-x": Dienste, Argumente, Konfiguration, dann VerarbeiteDateien.</summary>
    private static int Verarbeite(ServiceProvider dienste, out string err)
    {
        var helper = dienste.GetRequiredService<SOLRATIA.dakota.Helper.Helper>();
        var systemVerzeichnis = dienste.GetRequiredService<IGetSystemVerzeichnis>();
        FunktionenCore.InitializeServices(dienste, systemVerzeichnis, dienste.GetRequiredService<ILoggerFactory>(), helper,
            dienste.GetRequiredService<CryptServices>(), dienste.GetRequiredService<KonfigurationService>());
        FunktionenCore.ProgrammAssembly = typeof(VerarbeitenTests).Assembly;
        FunktionenCore.ProgrammArgumente = new ProgArg(helper, systemVerzeichnis.Variante);
        FunktionenCore.ProgrammArgumente.ParseProgrammArgumente(ProgramKind.Dakota, ["-x"]);
        Assert.True(FunktionenCore.LeseKonfiguration(out err), err);
        var verarbeiten = dienste.GetRequiredService<Verarbeiten>();
        verarbeiten.DateiVersand.ZeigeFortschrittsFormularAn = FunktionenCore.ProgrammArgumente.FortschrittsDialogFuerExtraAnzeigen;
        return verarbeiten.VerarbeiteDateien(FunktionenCore.ProgrammArgumente.Programmfunktion, out err);
    }

    /// <summary>Zertifizierungsantrag mit 047 stellen, von einer Test-CA beantworten lassen und die Antwort einlesen.</summary>
    private static X509Certificate Zertifikat(string verzeichnis, string id)
    {
        var encryption = new Encryption();
        Assert.True(encryption.CreateCertRequest(verzeichnis, id, "Muster GmbH", "Max Mustermann", Kennwort, out var err, out var antrag, 2048), err);
        var generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
        var ca = generator.GenerateKeyPair();
        var csr = new Pkcs10CertificationRequest(antrag.CertRequest);
        var builder = new X509V3CertificateGenerator();
        builder.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
        builder.SetIssuerDN(new X509Name("C=DE,O=SOLRATIA TrustCenter fuer Arbeitgeber"));
        builder.SetSubjectDN(csr.GetCertificationRequestInfo().Subject);
        builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
        builder.SetNotAfter(DateTime.UtcNow.AddYears(3));
        builder.SetPublicKey(csr.GetPublicKey());
        var zertifikat = builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", ca.Private));
        var cms = new CmsSignedDataGenerator();
        cms.AddCertificates(CollectionUtilities.CreateStore(new[] { zertifikat }));
        var p7c = Path.Combine(verzeichnis, id + ".p7c");
        File.WriteAllBytes(p7c, cms.Generate(new CmsProcessableByteArray(Array.Empty<byte>()), false).GetEncoded());
        Assert.True(encryption.ImportCertificateReply(verzeichnis, id, null, p7c, Kennwort, out err), err);
        return zertifikat;
    }

    private static void SchreibeMfDat(string datei)
    {
        using var w = new BinaryWriter(File.Create(datei));
        for (var i = 0; i < 43; i++)
        {
            w.Write(i);
            w.Write(i == 41 ? 12345678 + 4711 : 0);
        }
    }

    /// <summary>Systemverzeichnis mit den Einstellungen (nach 027_dakota/System), aktivem Zertifikat ZERT1 und Schlüsselliste mit dem Empfänger.</summary>
    private static void Systemverzeichnis(TestVerzeichnis v, int port, X509Certificate empfaenger)
    {
        string Pfad(string name) => Path.Combine(v.Path, name);
        var verzeichnisse = new[] { "DATEN", "VERSAND", "ENCIN", "ENCOUT", "EXTRA", "PROTO", "BACKUP" };
        foreach (var name in verzeichnisse) Directory.CreateDirectory(Pfad(name));
        v.Datei("Konfig.ini", "[VERZEICHNIS]\r\n" + string.Concat(verzeichnisse.Select(s => $"{s}={Pfad(s)}\r\n")) +
            "[OPTIONEN]\r\nDATEIEN_ARCHIVIEREN=True\r\nSOURCE_FILE_ENCODING=I1\r\n[EXTRA_GKV]\r\nTIMEOUT=30\r\n");
        foreach (var (datei, inhalt) in new[] { ("Default.ini", "[OPTIONEN]"), ("Email.ini", "[NOTSUPPORTED]"), ("OSTCAG.ini", "[PARAM_OSTC]\r\nTIMEOUT=60"), ("OSTCErr.ini", "[ERR]"),
            ("Provider.ini", "[LOKAL]\r\nIP=127.0.0.1"), ("Verfahren.ini", "[VERFAHREN]\r\nDEUEV=Meldungen zur Sozialversicherung"), ("VerfahrenEncoding.ini", "[ENCODING]"),
            ("DavEncoding.ini", "[ENCODING]"), ("KuServerAg.ini", "[SETTING]\r\nUrl=http://127.0.0.1:1\r\nPort=1"), ("euBPSetting.ini", ""), ("Sperrliste.txt", "") })
            v.Datei(datei, inhalt + "\r\n");
        Assert.True(new SOLRATIA.dakota.AesCrypt.AesCrypt().VerschluessleDatei(Pfad("Sperrliste.txt"), Pfad("SPRLSTAG.ini"), out var err), err);
        v.Datei("Kennungen.txt", "Verfahrenskennung;Dateimuster;Variante\r\nEDUA0;EDUA0*;10\r\n");
        v.Datei("Annahmest.ini", $"[PKCSBN1]\r\nBN={Empfaenger}\r\nKASSENART=AOK\r\nNAME=Test-Annahmestelle\r\n");
        string Server(string kuerzel, string bnik) => $"[PARAM_{kuerzel}]\r\nBNIK={bnik}\r\n" + string.Concat(new[] { "MELDUNG", "ANFRAGE", "QUITTUNG" }.Select(teil =>
            $"URL_{teil}=http://127.0.0.1:{port}/extra/{kuerzel}/{teil.ToLowerInvariant()}\r\nPORT_{teil}={port}\r\nSSL_{teil}=False\r\nEXTRA_ENVELOPE_ENCODING_{teil}=U8\r\n"));
        v.Datei("eXTra.ini", Server("GKV", "99999901") + Server("DSRV", "99999902") + $"[VERFAHREN_DUA]\r\n{Empfaenger}=GKV\r\n");
        v.Datei("GKVCode.ini", "[TECHNISCHE_FEHLER]\r\n[FACHLICHE_FEHLER]\r\n");
        v.Datei("Zertifikat.ini", "[ZERTIFIKAT]\r\nZERT1=Test\r\nSELECTED=ZERT1\r\nSTANDARD=ZERT1\r\n");
        SchreibeMfDat(Pfad("mf.dat"));

        var zert1 = Pfad("ZERT1");
        Directory.CreateDirectory(zert1);
        SchreibeMfDat(Path.Combine(zert1, "mf.dat"));
        Zertifikat(zert1, Absender);
        var schluesselliste = v.Datei("annahme.key", Convert.ToBase64String(empfaenger.GetEncoded()) + "\r\n\r\n");
        Assert.True(new Encryption().ImportKeyFile(zert1, schluesselliste, out err), err);
        File.WriteAllText(Path.Combine(zert1, "Zert.ini"), "[VERSAND]\r\nART=4\r\nEXTRAKONTAKT=max@127.0.0.1\r\n" +
            $"[TCANTRAG]\r\nENCART=PKCS\r\nBN={Absender}\r\nFIRMA=Muster GmbH\r\nAPEMAIL=max@127.0.0.1\r\nPWD={new VerschlWort { Unverschluesselt = "geheim1" }.Verschluesselt}\r\n");
    }

    /// <summary>DEÜV-Datei: Vorlaufsatz VOSZ mit Absender, Empfänger und Dateifolgenummer.</summary>
    private static string Nutzdaten() =>
        "VOSZDEUEV" + Absender.PadRight(15) + Empfaenger.PadRight(15) + "20240101" + "000001" + new string(' ', 50) + "\r\n" +
        "DSKO04" + new string(' ', 100) + "\r\n" + "NCSZ" + new string(' ', 100) + "\r\n";

    private static int FreierPort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static HttpListener Lausche(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        return listener;
    }

    /// <summary>eXTra-Empfänger auf 127.0.0.1: liest die Meldung mit 010 und antwortet wie stubs/ExtraServer mit angenommenem Paket.</summary>
    private static Task<byte[]> ExtraEmpfaenger(HttpListener listener, ExtraGeneratorService generator) => Task.Run(() =>
    {
        var context = listener.GetContext();
        var body = new MemoryStream();
        context.Request.InputStream.CopyTo(body);
        var content = new ByteArrayContent(body.ToArray());
        content.Headers.TryAddWithoutValidation("Content-Type", context.Request.ContentType);
        var mtom = new Dictionary<string, MulipartFile>();
        var xml = body.ToArray();
        if (content.IsMimeMultipartContent())
        {
            var teile = content.ReadAsMultipartAsync().GetAwaiter().GetResult().Contents;
            xml = teile[0].ReadAsByteArrayAsync().GetAwaiter().GetResult();
            for (var i = 1; i < teile.Count; i++)
                mtom[teile[i].Headers.GetValues("Content-ID").First().Trim('<', '>')] = new MulipartFile { FileStream = new MemoryStream(teile[i].ReadAsByteArrayAsync().GetAwaiter().GetResult()) };
        }

        var meldung = generator.ParseStream(new MemoryStream(xml), KomServerType.GKV, false, mtom);
        var paket = meldung.Packages.Single();
        var nutzdaten = !string.IsNullOrEmpty(paket.MtomContentID) ? ((MemoryStream)mtom[paket.MtomContentID].FileStream).ToArray() : paket.Base64Stream.ToArray();

        var antwort = new ExtraMeldung(KomServerType.GKV, false, meldung.IsTestData, meldung.ReceiverId, meldung.SenderId, CharacterEncoding.U8, false, true, true)
        {
            TrackingNummer = meldung.TrackingNummerRequest,
            Procedure = meldung.Procedure,
            Product = "eXTra-Empfänger (Test)",
        };
        antwort.AddPackage(new ExtraData
        {
            ReceiverId = paket.ReceiverId, TrackingNummer = paket.TrackingNummerRequest, DateifolgeNummer = paket.DateifolgeNummer, DataEncoding = paket.DataEncoding,
            NutzdatenDateiStream = new MemoryStream(), Procedure = paket.Procedure, Contacts = paket.Contacts, DataTransforms = paket.DataTransforms, DataContainer = paket.DataContainer,
        }).SenderId = meldung.SenderId;
        generator.CreateXml(antwort);
        var dokument = XDocument.Load(antwort.RequestStream);
        XNamespace xcpt = ExtraNamespace.xcpt.GetNamespace();
        var responseId = TrackingNumber.GetNumber(99, TrackingNumberType.TransportHeader);
        var kopfNummer = 0;
        foreach (var kopf in dokument.Descendants().Where(e => e.Name.LocalName is "TransportHeader" or "PackageHeader").ToList())
        {
            kopf.Elements().First(e => e.Name.LocalName == "RequestDetails").AddAfterSelf(new XElement(xcpt + "ResponseDetails",
                new XElement(xcpt + "ResponseID", kopfNummer == 0 ? responseId : TrackingNumber.GetPackageNumber(responseId, kopfNummer)),
                new XElement(xcpt + "TimeStamp", DateTime.Now.ToString(SOLRATIA.ExtraGenerator.Constant.Constant.DateTimeFormat)),
                new XElement(xcpt + "Report", new XAttribute("highestWeight", "http://www.extra-standard.de/weight/INFO"),
                    new XElement(xcpt + "Flag", new XAttribute("weight", "http://www.extra-standard.de/weight/INFO"),
                        new XElement(xcpt + "Code", "0"), new XElement(xcpt + "Text", "angenommen")))));
            kopfNummer++;
        }

        var ausgabe = new MemoryStream();
        using (var writer = XmlWriter.Create(ausgabe, SOLRATIA.ExtraGenerator.Constant.Constant.DefaultXmlWriterSettings(SOLRATIA.ExtraGenerator.Constant.Constant.Utf8Encoding)))
            dokument.Save(writer);
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.OutputStream.Write(ausgabe.ToArray(), 0, (int)ausgabe.Length);
        context.Response.Close();
        return nutzdaten;
    });

    [Fact]
    public async Task DatenWerdenVerschluesseltGesendetUndImVersandarchivAbgelegt()
    {
        using var v = new TestVerzeichnis();
        var empfaengerVerzeichnis = Path.Combine(v.Path, "Empfaenger");
        var port = FreierPort();
        Systemverzeichnis(v, port, Zertifikat(empfaengerVerzeichnis, Empfaenger));
        File.WriteAllText(Path.Combine(v.Path, "DATEN", "EDUA0001"), Nutzdaten());

        using var dienste = Dienste(v.Path);
        using var listener = Lausche(port);
        var empfangen = ExtraEmpfaenger(listener, dienste.GetRequiredService<ExtraGeneratorService>());

        var rc = Verarbeite(dienste, out var err);
        Assert.True(rc == 0, $"{rc}: {err}");
        Assert.Same(empfangen, await Task.WhenAny(empfangen, Task.Delay(30000)));
        var nutzdaten = await empfangen;

        var verschluesselt = Path.Combine(v.Path, "empfangen.p7m");
        File.WriteAllBytes(verschluesselt, nutzdaten);
        var klartext = Path.Combine(v.Path, "klartext");
        Assert.True(new Encryption().FileDecrypt(empfaengerVerzeichnis, verschluesselt, klartext, null, out err), err);
        Assert.Equal(Nutzdaten(), File.ReadAllText(klartext));
        var archiv = Path.Combine(v.Path, "ZERT1", "Archiv", "AOK");
        Assert.Equal(nutzdaten, File.ReadAllBytes(Assert.Single(Directory.GetFiles(archiv, "EDUA0001_*"), d => !d.EndsWith(".AUF"))));
        Assert.Empty(Directory.GetFiles(Path.Combine(v.Path, "VERSAND"), "*", SearchOption.AllDirectories));
        Assert.Empty(Directory.GetFiles(Path.Combine(v.Path, "DATEN")));
    }

    [Fact]
    public void DateiOhneZugelasseneKennungWirdAbgewiesen()
    {
        using var v = new TestVerzeichnis();
        var port = FreierPort();
        Systemverzeichnis(v, port, Zertifikat(Path.Combine(v.Path, "Empfaenger"), Empfaenger));
        File.WriteAllText(Path.Combine(v.Path, "DATEN", "XYZA0001"), Nutzdaten());

        using var dienste = Dienste(v.Path);
        using var listener = Lausche(port);
        var anfrage = listener.BeginGetContext(null, null);

        Assert.Equal(4, Verarbeite(dienste, out _));
        Assert.False(anfrage.IsCompleted, "Die Datei wurde gesendet.");
        Assert.True(File.Exists(Path.Combine(v.Path, "DATEN", "XYZA0001")));
        Assert.Empty(Directory.GetFiles(Path.Combine(v.Path, "VERSAND"), "*", SearchOption.AllDirectories));
        Assert.Contains("Namenskonvention", File.ReadAllText(Path.Combine(v.Path, "ZERT1", "Protokoll.xml")));
    }
}
