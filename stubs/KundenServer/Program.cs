// Stand-in for the SOLRATIA customer/master-data server (not available) that 041 StammdatenServerAnbindung
// talks to: listens on http://127.0.0.1:<port>/ (default 8082, as 027 System\KuServerAg.ini / KuServerLe.ini say).
//   HEAD /                               -> 200 (server reachable)
//   POST /Stammdaten/GetStammdatenAg|Le  -> newest master-data file (.dua / .due) of the master-data folder, 404 if none
//   POST /upload                         -> licence and registration answer: always a refusal (see Registrierung.cs)
// Usage: KundenServer.exe [--port 8082] [--stammdaten <folder>]
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace SOLRATIA.dakota.KundenServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 8082;
            string stammdaten = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stammdaten");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--stammdaten": stammdaten = Path.GetFullPath(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("Aufruf: KundenServer.exe [--port 8082] [--stammdaten <Verzeichnis>]");
                        return 1;
                }
            }

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"Kunden-/Stammdatenserver auf http://127.0.0.1:{port}/, Stammdaten: {stammdaten}");

            while (true)
            {
                HttpListenerContext kontext = listener.GetContext();
                try
                {
                    Bearbeite(kontext, stammdaten);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"{kontext.Request.Url.AbsolutePath}: {ex}");
                    try
                    {
                        Sende(kontext.Response, 500, null, Array.Empty<byte>());
                    }
                    catch (Exception)
                    {
                        // Die Antwort ist schon geschlossen (z.B. 411 von HttpListener bei POST ohne Länge).
                    }
                }
            }
        }

        private static void Bearbeite(HttpListenerContext kontext, string stammdaten)
        {
            string pfad = kontext.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            string methode = kontext.Request.HttpMethod;
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {methode} {kontext.Request.Url.AbsolutePath}");

            if (methode == "HEAD" && pfad == string.Empty)
            {
                Sende(kontext.Response, 200, null, Array.Empty<byte>());
                return;
            }

            if (methode != "POST")
            {
                Sende(kontext.Response, 404, null, Array.Empty<byte>());
                return;
            }

            switch (pfad)
            {
                case "/stammdaten/getstammdatenag":
                case "/stammdaten/getstammdatenle":
                {
                    string erweiterung = pfad.EndsWith("ag") ? ".dua" : ".due";
                    LeseDatei(kontext.Request, out byte[] anfrage);
                    FileInfo datei = Directory.Exists(stammdaten)
                        ? new DirectoryInfo(stammdaten).GetFiles("*" + erweiterung).Where(f => f.Extension.Equals(erweiterung, StringComparison.OrdinalIgnoreCase))
                            .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()
                        : null;
                    Console.WriteLine($"  Programmversion {System.Text.Encoding.Default.GetString(anfrage ?? Array.Empty<byte>()).Trim()}: {datei?.Name ?? "keine Stammdatendatei"}");
                    if (datei == null)
                    {
                        Sende(kontext.Response, 404, null, Array.Empty<byte>());
                        return;
                    }

                    Sende(kontext.Response, 200, datei.Name, File.ReadAllBytes(datei.FullName));
                    return;
                }

                case "/upload":
                {
                    string dateiName = LeseDatei(kontext.Request, out byte[] registrierung);
                    byte[] antwort = Registrierung.Beantworte(dateiName, registrierung, out string antwortName);
                    Sende(kontext.Response, 200, antwortName, antwort);
                    return;
                }

                default:
                    Sende(kontext.Response, 404, null, Array.Empty<byte>());
                    return;
            }
        }

        /// <summary>
        /// Inhalt und Dateiname des Multipart-Felds "file"; null, wenn es fehlt.
        /// </summary>
        private static string LeseDatei(HttpListenerRequest anfrage, out byte[] inhalt)
        {
            inhalt = null;
            var rumpf = new StreamContent(anfrage.InputStream);
            rumpf.Headers.ContentType = MediaTypeHeaderValue.Parse(anfrage.ContentType ?? "application/octet-stream");
            if (!rumpf.IsMimeMultipartContent())
            {
                return null;
            }

            MultipartMemoryStreamProvider teile = rumpf.ReadAsMultipartAsync().GetAwaiter().GetResult();
            HttpContent datei = teile.Contents.FirstOrDefault(t => t.Headers.ContentDisposition?.Name?.Trim('"') == "file");
            if (datei == null)
            {
                return null;
            }

            inhalt = datei.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            return datei.Headers.ContentDisposition.FileName?.Trim('"') ?? string.Empty;
        }

        /// <summary>
        /// Sendet den Inhalt; mit Dateiname als Anhang (Content-Disposition), den 041 als Namen der Antwortdatei nimmt.
        /// </summary>
        private static void Sende(HttpListenerResponse antwort, int status, string dateiName, byte[] inhalt)
        {
            antwort.StatusCode = status;
            if (dateiName != null)
            {
                antwort.ContentType = "application/octet-stream";
                antwort.AddHeader("Content-Disposition", $"attachment; filename=\"{dateiName}\"");
            }

            antwort.ContentLength64 = inhalt.Length;
            antwort.OutputStream.Write(inhalt, 0, inhalt.Length);
            antwort.Close();
        }
    }
}
