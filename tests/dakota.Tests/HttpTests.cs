/*
 * Sends a small XML file through Http.SendBinaryRequest to a local HttpListener. The listener
 * records the request body and answers with a fixed XML body. The test then checks the transfer
 * result, that the listener received the file content, and that the answer was saved to the given
 * output path.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using SOLRATIA.dakota.Http;

namespace dakota.Tests;

public class HttpTests
{
    [Fact]
    public void DateiWirdGesendetUndDieAntwortGespeichert()
    {
        using var verzeichnis = new TestVerzeichnis();
        var anfrage = verzeichnis.Datei("req.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><a/>");
        var antwort = Path.Combine(verzeichnis.Path, "resp.xml");
        var port = TestVerzeichnis.FreierPort();

        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        string empfangen = null;
        var server = Task.Run(() =>
        {
            var context = listener.GetContext();
            // The received body is stored in a captured local, which is read only after
            // server.Wait so the assertion sees what the listener got.
            empfangen = new StreamReader(context.Request.InputStream).ReadToEnd();
            var body = System.Text.Encoding.UTF8.GetBytes("<ok/>");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        });

        var services = new ServiceCollection().AddLogging().AddSingleton<SOLRATIA.dakota.Helper.Helper>().BuildServiceProvider();
        // Host and port are passed separately; err becomes the assertion message if the result is
        // not UebertragungErfolgreich.
        var ergebnis = new Http(services).SendBinaryRequest("http://127.0.0.1", port, false, 10, null, null, HttpAuthMethod.Basic, anfrage, antwort, null, null, out var err);
        server.Wait(10000);

        Assert.True(ergebnis == SendFileResult.UebertragungErfolgreich, err);
        Assert.Contains("<a/>", empfangen);
        Assert.Contains("<ok/>", File.ReadAllText(antwort));
    }
}
