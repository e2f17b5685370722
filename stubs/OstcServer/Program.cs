// Stand-in for the OSTC server of the SOLRATIA trust centre (not available): listens on
// http://127.0.0.1:<port>/ (default 8081) at the URLs that 027 System\OSTCAG.ini / OSTCLE.ini name:
//   POST /ostc/antrag          certificate application (URL_ANTRAG_SENDEN)       -> order number
//   POST /ostc/bestaetigen     order confirmation (URL_ANTRAG_BESTAETIGEN)
//   POST /ostc/zertifikat      collect the certificate answer (URL_ZERTIFIKAT_ABHOLEN) -> .p7c
//   GET|POST /ostc/annahmestellen  key list with the trust centre's certificate (URL_ANNAHMESTELLEN_ABHOLEN)
// Usage: OstcServer.exe [--port 8081] [--daten <folder>] [--id 99999904] [--name Test-Trustcenter]
using System.IO;
using System.Net;

namespace SOLRATIA.dakota.OstcServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 8081;
            string daten = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OstcDaten");
            string id = "99999904";
            string name = "Test-Trustcenter";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--daten": daten = Path.GetFullPath(args[i + 1]); break;
                    case "--id": id = args[i + 1]; break;
                    case "--name": name = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Aufruf: OstcServer.exe [--port 8081] [--daten <Verzeichnis>] [--id 99999904] [--name Test-Trustcenter]");
                        return 1;
                }
            }

            var ca = new TestCa(daten, id, name);
            var trustCenter = new TrustCenter(ca, Path.Combine(daten, "Auftraege"), name);

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"OSTC-Server ({name}, {id}) auf http://127.0.0.1:{port}/ostc/, Daten: {daten}");
            Console.WriteLine($"Schluesselliste des TrustCenters: {ca.SchluesselListe}");

            while (true)
            {
                HttpListenerContext kontext = listener.GetContext();
                try
                {
                    Bearbeite(kontext, trustCenter, ca);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"{kontext.Request.Url.AbsolutePath}: {ex}");
                    try
                    {
                        Sende(kontext.Response, 400, "text/plain", System.Text.Encoding.UTF8.GetBytes("Die Nachricht kann nicht verarbeitet werden: " + ex.Message));
                    }
                    catch (Exception)
                    {
                        // Die Antwort ist schon geschlossen (z.B. 411 von HttpListener bei POST ohne Länge).
                    }
                }
            }
        }

        internal static void Bearbeite(HttpListenerContext kontext, TrustCenter trustCenter, TestCa ca)
        {
            string pfad = kontext.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            string methode = kontext.Request.HttpMethod;
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {methode} {pfad}");

            if (pfad == "/ostc/annahmestellen" && methode is "GET" or "POST")
            {
                Sende(kontext.Response, 200, "application/octet-stream", File.ReadAllBytes(ca.SchluesselListe));
                return;
            }

            if (methode != "POST")
            {
                Sende(kontext.Response, pfad.StartsWith("/ostc/") ? 405 : 404, "text/plain", Array.Empty<byte>());
                return;
            }

            byte[] nachricht;
            using (var strom = new MemoryStream())
            {
                kontext.Request.InputStream.CopyTo(strom);
                nachricht = strom.ToArray();
            }

            byte[] antwort = pfad switch
            {
                "/ostc/antrag" => trustCenter.AntragSenden(nachricht),
                "/ostc/bestaetigen" => trustCenter.AntragBestaetigen(nachricht),
                "/ostc/zertifikat" => trustCenter.ZertifikatAbholen(nachricht),
                _ => null
            };

            if (antwort == null)
            {
                Sende(kontext.Response, 404, "text/plain", Array.Empty<byte>());
                return;
            }

            Sende(kontext.Response, 200, "text/xml; charset=utf-8", antwort);
        }

        private static void Sende(HttpListenerResponse antwort, int status, string typ, byte[] inhalt)
        {
            antwort.StatusCode = status;
            antwort.ContentType = typ;
            antwort.ContentLength64 = inhalt.Length;
            antwort.OutputStream.Write(inhalt, 0, inhalt.Length);
            antwort.Close();
        }
    }
}
