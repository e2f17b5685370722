// Stand-in for the outgoing mail server (SMTP) that Provider.ini names (127.0.0.1, port 2525): a minimal
// SMTP server that delivers nothing but writes every message it receives, as sent, as an .eml file into
// a folder; the envelope comes first as Return-Path and X-Envelope-To lines (so Bcc recipients show).
// It knows HELO/EHLO, AUTH LOGIN/PLAIN (any user and password are taken), MAIL FROM, RCPT TO, DATA,
// RSET, NOOP and QUIT; STARTTLS is refused, so a client that only tries TLS when offered sends in plain.
// Start: mono SmtpSink.exe [port, default 2525] [folder, default ./Mails].
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpSink
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 2525;
            var verzeichnis = Path.GetFullPath(args.Length > 1 ? args[1] : "Mails");
            Directory.CreateDirectory(verzeichnis);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SMTP-Sink (Stand-in) auf 127.0.0.1:{port}, Ablage: {verzeichnis}");

            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new SmtpSitzung(client, verzeichnis).Fuehre()) { IsBackground = true }.Start();
            }
        }
    }

    internal sealed class SmtpSitzung
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        private static int zaehler;

        private readonly TcpClient client;

        private readonly string verzeichnis;

        private Stream lesen;

        private Stream schreiben;

        private string absender;

        private readonly List<string> empfaenger = new List<string>();

        public SmtpSitzung(TcpClient client, string verzeichnis)
        {
            this.client = client;
            this.verzeichnis = verzeichnis;
        }

        public void Fuehre()
        {
            try
            {
                using (client)
                {
                    schreiben = client.GetStream();
                    lesen = new BufferedStream(schreiben);
                    Antworte("220 localhost SmtpSink ESMTP bereit");
                    while (Befehl())
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} Verbindung abgebrochen: {ex.Message}");
            }
        }

        /// <summary>
        /// Liest und beantwortet einen Befehl; false, wenn die Sitzung endet.
        /// </summary>
        private bool Befehl()
        {
            var zeile = LiesZeile();
            if (zeile == null)
                return false;

            var text = Latin1.GetString(zeile);
            var teile = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (teile.Length > 0 ? teile[0].ToUpperInvariant() : string.Empty)
            {
                // HELO and EHLO leave an open transaction untouched here, whereas RFC 5321 has a
                // later greeting clear the sender and recipients as RSET does.
                case "HELO":
                    Antworte("250 localhost");
                    break;
                case "EHLO":
                    Antworte("250-localhost", "250-AUTH LOGIN PLAIN", "250 8BITMIME");
                    break;
                case "AUTH":
                    Anmelden(teile);
                    break;
                case "MAIL":
                    absender = Adresse(text);
                    empfaenger.Clear();
                    Antworte("250 2.1.0 Ok");
                    break;
                case "RCPT":
                    if (absender == null)
                    {
                        Antworte("503 5.5.1 Zuerst MAIL FROM");
                        break;
                    }
                    empfaenger.Add(Adresse(text));
                    Antworte("250 2.1.5 Ok");
                    break;
                case "DATA":
                    if (empfaenger.Count == 0)
                    {
                        Antworte("503 5.5.1 Zuerst RCPT TO");
                        break;
                    }
                    Antworte("354 Nachricht senden, Ende mit <CRLF>.<CRLF>");
                    Antworte($"250 2.0.0 Ok: gespeichert als {Speichere()}");
                    absender = null;
                    empfaenger.Clear();
                    break;
                case "RSET":
                    absender = null;
                    empfaenger.Clear();
                    Antworte("250 2.0.0 Ok");
                    break;
                case "NOOP":
                    Antworte("250 2.0.0 Ok");
                    break;
                case "QUIT":
                    Antworte("221 2.0.0 Bye");
                    return false;
                case "STARTTLS":
                    Antworte("454 4.7.0 TLS nicht verfügbar");
                    break;
                default:
                    Antworte("502 5.5.2 Befehl nicht bekannt");
                    break;
            }
            return true;
        }

        /// <summary>
        /// AUTH LOGIN und AUTH PLAIN, auch mit der ersten Antwort in der Befehlszeile; jede Anmeldung gilt.
        /// </summary>
        private void Anmelden(string[] teile)
        {
            var verfahren = teile.Length > 1 ? teile[1].ToUpperInvariant() : string.Empty;
            if (verfahren == "LOGIN")
            {
                if (teile.Length < 3)
                {
                    Antworte("334 " + Convert.ToBase64String(Encoding.ASCII.GetBytes("Username:")));
                    LiesZeile();
                }
                Antworte("334 " + Convert.ToBase64String(Encoding.ASCII.GetBytes("Password:")));
                LiesZeile();
            }
            else if (verfahren == "PLAIN")
            {
                if (teile.Length < 3)
                {
                    Antworte("334 ");
                    LiesZeile();
                }
            }
            else
            {
                Antworte("504 5.5.4 Nur AUTH LOGIN und AUTH PLAIN");
                return;
            }
            Antworte("235 2.7.0 Anmeldung erfolgreich");
        }

        /// <summary>
        /// Liest die Nachricht bis zur Zeile "." (Punkte am Zeilenanfang werden entdoppelt) und schreibt
        /// sie mit dem Umschlag davor als .eml-Datei.
        /// </summary>
        private string Speichere()
        {
            var nachricht = new MemoryStream();
            var umschlag = Latin1.GetBytes($"Return-Path: <{absender}>\r\nX-Envelope-To: {string.Join(", ", empfaenger)}\r\n");
            nachricht.Write(umschlag, 0, umschlag.Length);
            while (true)
            {
                var zeile = LiesZeile() ?? throw new IOException("Verbindung während DATA beendet.");
                if (zeile.Length == 1 && zeile[0] == '.')
                    break;
                var start = zeile.Length > 0 && zeile[0] == '.' ? 1 : 0;
                nachricht.Write(zeile, start, zeile.Length - start);
                nachricht.Write(new byte[] { 13, 10 }, 0, 2);
            }

            var name = $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref zaehler):D4}.eml";
            File.WriteAllBytes(Path.Combine(verzeichnis, name), nachricht.ToArray());
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} Nachricht von <{absender}> an {string.Join(", ", empfaenger)} ({nachricht.Length} Bytes) -> {name}");
            return name;
        }

        private static string Adresse(string befehl)
        {
            var wert = befehl.Substring(befehl.IndexOf(':') + 1).Trim();
            if (wert.StartsWith("<"))
            {
                var ende = wert.IndexOf('>');
                return ende > 0 ? wert.Substring(1, ende - 1) : wert.Substring(1);
            }
            var leer = wert.IndexOf(' ');
            return leer > 0 ? wert.Substring(0, leer) : wert;
        }

        /// <summary>
        /// Eine Zeile ohne CR/LF, als Bytes (die Nachricht wird unverändert abgelegt); null am Ende der Verbindung.
        /// </summary>
        private byte[] LiesZeile()
        {
            var zeile = new MemoryStream();
            int b;
            // A bare LF also ends a line here, even without a preceding CR, whereas RFC 5321
            // recognises only CRLF as a line terminator.
            while ((b = lesen.ReadByte()) != -1 && b != '\n')
            {
                zeile.WriteByte((byte)b);
            }
            if (b == -1 && zeile.Length == 0)
                return null;

            var bytes = zeile.ToArray();
            return bytes.Length > 0 && bytes[bytes.Length - 1] == '\r' ? bytes.Take(bytes.Length - 1).ToArray() : bytes;
        }

        private void Antworte(params string[] zeilen)
        {
            var bytes = Latin1.GetBytes(string.Join("\r\n", zeilen) + "\r\n");
            schreiben.Write(bytes, 0, bytes.Length);
            schreiben.Flush();
        }
    }
}
