/*
 * Checks the eXTra generator stack end to end. A message with one package is turned into XML by
 * the generator and posted over HTTP to a local HttpListener that echoes the body back. The echoed
 * stream is then parsed again to compare sender, receiver and procedure. Two further tests check
 * that AddPackage throws for a too-short file name and that the I8 encoding round-trips
 * backslashes and an umlaut. Generator builds a fresh service collection on every call, so the
 * tests share no state.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using SOLRATIA.ExtraGenerator.Datentypen;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;
using SOLRATIA.ExtraGenerator.Generator;
using SOLRATIA.ExtraGenerator.Http;

namespace dakota.Tests;

public class ExtraTests
{
    private static ExtraGeneratorService Generator()
    {
        var services = new ServiceCollection().AddLogging();
        new ExtraGeneratorServiceDiModule().RegisterServices(services, null);
        return services.BuildServiceProvider().GetRequiredService<ExtraGeneratorService>();
    }

    private static ExtraMeldung Meldung()
    {
        var meldung = new ExtraMeldung(KomServerType.GKV, false, true, "12345678", "87654321", CharacterEncoding.I1, false, true, false);
        meldung.AddPackage(new ExtraData
        {
            ReceiverId = "87654321",
            TrackingNummer = TrackingNumber.GetNumber(1, TrackingNumberType.TransportHeader),
            DateifolgeNummer = 1,
            Procedure = "deuev",
            NutzdatenDateiStream = new MemoryStream(Encoding.ASCII.GetBytes("DSKO...")),
            DataContainer = { DateiName = "EDUA0000001" },
        });
        return meldung;
    }

    [Fact]
    public void MeldungWirdUeberHttpGesendetUndDieAntwortGelesen()
    {
        var generator = Generator();
        var meldung = Meldung();
        generator.CreateXml(meldung);

        // A free port is picked on each run, so concurrent runs do not collide on a fixed port.
        var port = TestVerzeichnis.FreierPort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/extra/");
        listener.Start();
        // Der Server gibt die empfangene Anfrage als Antwort zurück.
        var server = Task.Run(() =>
        {
            // GetContext blocks until the one expected request arrives; the server task handles
            // exactly that request and then ends.
            var context = listener.GetContext();
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            context.Response.ContentType = "text/xml";
            // Because the request is echoed, the parsed answer must contain the values the request
            // carried.
            context.Response.OutputStream.Write(body.ToArray(), 0, (int)body.Length);
            context.Response.Close();
        });

        var transfer = new HttpTransfer(NullLogger<HttpTransfer>.Instance)
        {
            ServerSettings = new HttpServerSettings { Url = $"http://127.0.0.1:{port}/extra/", Port = port, ConnectionTimeOut = 5, ReadTimeOut = 10 },
        };
        // The request stream is rewound to position 0 so the XML produced by CreateXml is sent
        // from its start.
        meldung.RequestStream.Position = 0;
        var antwort = transfer.SendBinaryRequest(meldung.RequestStream, false, null);
        // The wait is limited to 10 seconds, so a request that never reaches the listener cannot
        // hang the test.
        server.Wait(10000);

        Assert.True(transfer.IsSuccessStatusCode);
        var gelesen = generator.ParseStream(antwort, KomServerType.GKV, true, null);
        Assert.Equal("12345678", gelesen.SenderId);
        Assert.Equal("87654321", gelesen.ReceiverId);
        // The procedure was given as "deuev" and must come back upper-cased as "DEUEV" after the
        // round trip.
        Assert.Equal("DEUEV", Assert.Single(gelesen.Packages).Procedure);
    }

    [Fact]
    public void PaketMitZuKurzemDateinamenWirdAbgelehnt()
    {
        var meldung = new ExtraMeldung(KomServerType.GKV, false, true, "12345678", "87654321", CharacterEncoding.I1, false, true, false);
        // "EDU" has three characters, against eleven in the valid Meldung; ThrowsAny accepts any
        // exception type.
        Assert.ThrowsAny<Exception>(() => meldung.AddPackage(new ExtraData
        {
            ReceiverId = "87654321",
            DateifolgeNummer = 1,
            Procedure = "deuev",
            NutzdatenDateiStream = new MemoryStream(new byte[1]),
            DataContainer = { DateiName = "EDU" },
        }));
    }

    [Fact]
    public void I8KodierungGibtDenRueckstrichUnveraendertZurueck()
    {
        var kodierung = new EncodingMapper().GetCharacterEncoding(CharacterEncoding.I8);
        // Encoding and then decoding must return the identical string, including both backslashes
        // and the umlaut.
        Assert.Equal(@"C:\Daten\Ö.txt", kodierung.GetString(kodierung.GetBytes(@"C:\Daten\Ö.txt")));
    }
}
