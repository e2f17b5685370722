using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.StammdatenServer;
using SOLRATIA.dakota.Variante;

namespace dakota.Tests;

public class StammdatenServerTests
{
    private static (StammdatenServerAnbindung anbindung, KuServer server) Anbindung(TestVerzeichnis verzeichnis, int port)
    {
        verzeichnis.Datei("KuServerAg.ini", $"[SETTING]\r\nURL=http://127.0.0.1\r\nPORT={port}\r\n");
        var system = new TestSystemVerzeichnis(verzeichnis.Path, DakotaVariante.AG);
        var helper = new SOLRATIA.dakota.Helper.Helper();
        var services = new ServiceCollection().AddLogging().AddSingleton(helper).BuildServiceProvider();
        var server = new KuServer(system, helper);
        // The server configuration must load before the KuServer is used; if it fails, the error
        // text becomes the assertion message.
        Assert.True(server.GetConfiguration(null, out var err), err);
        return (new StammdatenServerAnbindung(services, system, helper, NullLogger<StammdatenServerAnbindung>.Instance), server);
    }

    [Fact]
    public void ServerInWartungUndNichtErreichbarerServerWerdenErkannt()
    {
        using var verzeichnis = new TestVerzeichnis();
        // The port was free when probed and nothing listens on it yet, so the first check reports
        // Offline.
        var port = TestVerzeichnis.FreierPort();
        var (anbindung, server) = Anbindung(verzeichnis, port);
        Assert.Equal(ServerResponseResult.Offline, anbindung.StammdatenServerErreichbar(server, out _));

        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // Answers exactly one request with HTTP status 503, which the connection reports as
        // WartungsArbeiten. The handler runs on a separate task so that the synchronous
        // reachability call on the test thread can be answered.
        var antwort = Task.Run(() =>
        {
            var context = listener.GetContext();
            context.Response.StatusCode = 503;
            context.Response.Close();
        });
        Assert.Equal(ServerResponseResult.WartungsArbeiten, anbindung.StammdatenServerErreichbar(server, out _));
        // Waits up to ten seconds for the responder to finish before the listener is disposed at
        // the end of the method.
        antwort.Wait(10000);
    }

    [Theory]
    [InlineData(LicenceValidationResult.LizenzFreigeschaltet, true)]
    [InlineData(LicenceValidationResult.Testversion, false)]
    [InlineData(LicenceValidationResult.LizenzGesperrt, false)]
    public void NurEineFreigeschalteteLizenzGiltAlsGueltig(LicenceValidationResult ergebnis, bool gueltig)
    {
        using var verzeichnis = new TestVerzeichnis();
        var (anbindung, _) = Anbindung(verzeichnis, TestVerzeichnis.FreierPort());
        var err = string.Empty;
        // Only LizenzFreigeschaltet returns true and leaves err empty. Testversion and
        // LizenzGesperrt return false and write a message into err, which is why err is passed by
        // reference and starts empty.
        Assert.Equal(gueltig, anbindung.VerarbeiteLizenzPruefungsErgebnis(new StammdatenServerResponse { LizenzPruefung = ergebnis }, ref err));
        Assert.Equal(gueltig, string.IsNullOrEmpty(err));
    }
}
