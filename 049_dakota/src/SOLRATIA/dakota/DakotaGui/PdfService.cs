/*
 * Converts an HTML file into a PDF file: it reads the HTML as UTF-8, creates the target directory
 * if it is missing, converts with PdfPecker and writes the bytes.
 */
using System;
using System.IO;
using System.Text;
using PdfPecker;

namespace SOLRATIA.dakota.DakotaGui
{
    public class PdfService
    {
        public void GenPdfFile(string htmlFilePath, string pdfFilePath)
        {
            // HTML einlesen
            // Wichtig: Encoding explizit angeben, damit Umlaute erhalten bleiben
            var html = File.ReadAllText(htmlFilePath, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));

            // GetFullPath gives relative paths a directory. A root path yields null, so nothing is
            // created.
            var dir = Path.GetDirectoryName(Path.GetFullPath(pdfFilePath));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Conversion
            var pdfBytes = PdfPecker.HtmlToPdf.Convert(html);

            File.WriteAllBytes(pdfFilePath, pdfBytes);
        }
    }
}
