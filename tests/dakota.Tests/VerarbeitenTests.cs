using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Org.BouncyCastle.X509;
using SOLRATIA.dakota;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.NorneNia;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Generator;

namespace dakota.Tests;

/// <summary>"Daten verarbeiten" (-x) wie der Programmstart.</summary>
[Collection("FunktionenCore")]
public class VerarbeitenTests
{
    private const string Absender = Installation.Bn;
    private const string Empfaenger = "87654321";

    /// <summary>Installation mit aktivem Zertifikat ZERT1, der Annahmestelle und deren Schlüssel; die Meldungen gehen an den eXTra-Server GKV auf dem Port.</summary>
    private static Installation Einrichten(int port, X509Certificate empfaenger)
    {
        var installation = new Installation(port, $"[PKCSBN1]\r\nBN={Empfaenger}\r\nKASSENART=AOK\r\nNAME=Test-Annahmestelle", $"{Empfaenger}=GKV");
        installation.Zertifikat(DateTime.UtcNow.AddYears(3));
        var schluesselliste = installation.Datei("annahme.key", Convert.ToBase64String(empfaenger.GetEncoded()) + "\r\n\r\n");
        Assert.True(new Encryption().ImportKeyFile(Path.Combine(installation.Path, "ZERT1"), schluesselliste, out var err), err);
        return installation;
    }

    /// <summary>Start wie ProgrammStart für "-x": Argumente, Konfiguration, dann VerarbeiteDateien.</summary>
    private static int Verarbeite(Installation installation, out string err)
    {
        installation.Starte(ProgramKind.Dakota, "-x");
        var verarbeiten = installation.Dienst<Verarbeiten>();
        verarbeiten.DateiVersand.ZeigeFortschrittsFormularAn = FunktionenCore.ProgrammArgumente.FortschrittsDialogFuerExtraAnzeigen;
        return verarbeiten.VerarbeiteDateien(FunktionenCore.ProgrammArgumente.Programmfunktion, out err);
    }

    /// <summary>DEÜV-Datei: Vorlaufsatz VOSZ mit Absender, Empfänger und Dateifolgenummer.</summary>
    private static string Nutzdaten() =>
        "VOSZDEUEV" + Absender.PadRight(15) + Empfaenger.PadRight(15) + "20240101" + "000001" + new string(' ', 50) + "\r\n" +
        "DSKO04" + new string(' ', 100) + "\r\n" + "NCSZ" + new string(' ', 100) + "\r\n";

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
        var port = TestVerzeichnis.FreierPort();
        using var installation = Einrichten(port, Installation.Zertifikat(empfaengerVerzeichnis, Empfaenger));
        File.WriteAllText(Path.Combine(installation.Path, "DATEN", "EDUA0001"), Nutzdaten());
        using var listener = Lausche(port);
        var empfangen = ExtraEmpfaenger(listener, installation.Dienst<ExtraGeneratorService>());

        var rc = Verarbeite(installation, out var err);
        Assert.True(rc == 0, $"{rc}: {err}");
        Assert.Same(empfangen, await Task.WhenAny(empfangen, Task.Delay(30000)));
        var nutzdaten = await empfangen;

        var verschluesselt = Path.Combine(installation.Path, "empfangen.p7m");
        File.WriteAllBytes(verschluesselt, nutzdaten);
        var klartext = Path.Combine(installation.Path, "klartext");
        Assert.True(new Encryption().FileDecrypt(empfaengerVerzeichnis, verschluesselt, klartext, null, out err), err);
        Assert.Equal(Nutzdaten(), File.ReadAllText(klartext));
        var archiv = Path.Combine(installation.Path, "ZERT1", "Archiv", "AOK");
        Assert.Equal(nutzdaten, File.ReadAllBytes(Assert.Single(Directory.GetFiles(archiv, "EDUA0001_*"), d => !d.EndsWith(".AUF"))));
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "VERSAND"), "*", SearchOption.AllDirectories));
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "DATEN")));
    }

    [Fact]
    public void DateiOhneZugelasseneKennungWirdAbgewiesen()
    {
        using var v = new TestVerzeichnis();
        var port = TestVerzeichnis.FreierPort();
        using var installation = Einrichten(port, Installation.Zertifikat(Path.Combine(v.Path, "Empfaenger"), Empfaenger));
        File.WriteAllText(Path.Combine(installation.Path, "DATEN", "XYZA0001"), Nutzdaten());
        using var listener = Lausche(port);
        var anfrage = listener.BeginGetContext(null, null);

        Assert.Equal(4, Verarbeite(installation, out _));
        Assert.False(anfrage.IsCompleted, "Die Datei wurde gesendet.");
        Assert.True(File.Exists(Path.Combine(installation.Path, "DATEN", "XYZA0001")));
        Assert.Empty(Directory.GetFiles(Path.Combine(installation.Path, "VERSAND"), "*", SearchOption.AllDirectories));
        Assert.Contains("Namenskonvention", File.ReadAllText(Path.Combine(installation.Path, "ZERT1", "Protokoll.xml")));
    }
}
