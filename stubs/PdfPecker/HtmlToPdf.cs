// Stand-in for the PdfPecker library (not served by any registry): HtmlToPdf.Convert, used by 049
// PdfService for the printable certificate application. The HTML is reduced to its text (block
// elements and <br> start a new line, tags are dropped, entities decoded), wrapped and written as a
// plain PDF 1.4 with the Helvetica base font, so the layout of the HTML is not kept.
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace PdfPecker
{
    public static class HtmlToPdf
    {
        private const int ZeichenProZeile = 95;
        private const int ZeilenProSeite = 60;

        /// <summary>
        /// Wandelt HTML in ein PDF-Dokument um.
        /// </summary>
        public static byte[] Convert(string html)
        {
            var seiten = new List<List<string>> { new List<string>() };
            foreach (var zeile in UmbrecheZeilen(HtmlZuText(html ?? string.Empty)))
            {
                if (seiten[seiten.Count - 1].Count == ZeilenProSeite) seiten.Add(new List<string>());
                seiten[seiten.Count - 1].Add(zeile);
            }
            return SchreibePdf(seiten);
        }

        private static string HtmlZuText(string html)
        {
            var text = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</?(p|div|tr|table|h[1-6]|li|ul|ol)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", "  ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = WebUtility.HtmlDecode(text);
            text = Regex.Replace(text, @"[ \t\u00A0]*\n[ \t\u00A0]*", "\n");
            return Regex.Replace(text, @"\n{3,}", "\n\n").Trim('\n', ' ');
        }

        private static IEnumerable<string> UmbrecheZeilen(string text)
        {
            foreach (var absatz in text.Split('\n'))
            {
                var rest = absatz;
                while (rest.Length > ZeichenProZeile)
                {
                    var umbruch = rest.LastIndexOf(' ', ZeichenProZeile);
                    if (umbruch <= 0) umbruch = ZeichenProZeile;
                    yield return rest.Substring(0, umbruch);
                    rest = rest.Substring(umbruch).TrimStart();
                }
                yield return rest;
            }
        }

        private static byte[] SchreibePdf(List<List<string>> seiten)
        {
            var ansi = Encoding.GetEncoding(1252);
            var objekte = new List<byte[]>();
            int seitenBaum = 2, schrift = 3;
            var seitenNummern = new List<int>();
            objekte.Add(ansi.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objekte.Add(null);
            objekte.Add(ansi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            foreach (var seite in seiten)
            {
                var inhalt = new StringBuilder("BT /F1 10 Tf 12 TL 50 800 Td\n");
                foreach (var zeile in seite)
                {
                    inhalt.Append('(').Append(zeile.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                }
                inhalt.Append("ET");
                var strom = ansi.GetBytes(inhalt.ToString());
                objekte.Add(Verbinde(ansi.GetBytes($"<< /Length {strom.Length} >>\nstream\n"), strom, ansi.GetBytes("\nendstream")));
                objekte.Add(ansi.GetBytes($"<< /Type /Page /Parent {seitenBaum} 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 {schrift} 0 R >> >> /Contents {objekte.Count} 0 R >>"));
                seitenNummern.Add(objekte.Count);
            }
            objekte[seitenBaum - 1] = ansi.GetBytes($"<< /Type /Pages /Kids [{string.Join(" ", seitenNummern.Select(n => n + " 0 R"))}] /Count {seitenNummern.Count} >>");

            using var ausgabe = new MemoryStream();
            var positionen = new List<long>();
            void Schreibe(string s) { var b = ansi.GetBytes(s); ausgabe.Write(b, 0, b.Length); }
            Schreibe("%PDF-1.4\n");
            for (int i = 0; i < objekte.Count; i++)
            {
                positionen.Add(ausgabe.Position);
                Schreibe($"{i + 1} 0 obj\n");
                ausgabe.Write(objekte[i], 0, objekte[i].Length);
                Schreibe("\nendobj\n");
            }
            long xref = ausgabe.Position;
            Schreibe($"xref\n0 {objekte.Count + 1}\n0000000000 65535 f \n");
            foreach (var position in positionen) Schreibe(position.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            Schreibe($"trailer\n<< /Size {objekte.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return ausgabe.ToArray();
        }

        private static byte[] Verbinde(params byte[][] teile)
        {
            var ergebnis = new byte[teile.Sum(t => t.Length)];
            int offset = 0;
            foreach (var teil in teile)
            {
                Buffer.BlockCopy(teil, 0, ergebnis, offset, teil.Length);
                offset += teil.Length;
            }
            return ergebnis;
        }
    }
}
