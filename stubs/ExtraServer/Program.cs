// Stand-in for the eXTra transfer server of the receiving offices (the GKV, DSRV and KV264
// communication servers that eXTra.ini names): an HTTP server on http://127.0.0.1:<port>/ that takes
// every POST as an eXTra request, whatever the path (eXTra.ini uses /extra/<GKV|DSRV|KV264>/<meldung|
// anfrage|quittung>). Start: mono ExtraServer.exe [port, default 8080] [storage folder, default
// ./ExtraAblage]. Requests are handled one after the other.
using System.IO;
using System.Net;

namespace ExtraServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            var verzeichnis = Path.GetFullPath(args.Length > 1 ? args[1] : "ExtraAblage");
            var dienst = new ExtraDienst(new Ablage(verzeichnis));

            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"eXTra-Server (Stand-in) auf http://127.0.0.1:{port}/, Ablage: {verzeichnis}");

            while (listener.IsListening)
            {
                dienst.Bearbeite(listener.GetContext());
            }
            return 0;
        }
    }
}
