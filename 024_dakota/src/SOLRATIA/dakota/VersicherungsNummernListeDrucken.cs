/*
 * Prints a list of returned insurance numbers over as many pages as needed. Each record fills two
 * text lines, file, date, health insurer and employer on the first and personnel number through
 * check result on the second, followed by a separator rule. Columns are placed by adding up widths
 * from _spaltenBreite. DruckeSeiten is the PrintPage handler and runs once per page. _index and
 * _aktuelleSeite keep their values between calls, so each page continues at the next record with
 * the next page number, while _zeile is the vertical cursor that header, rows and footer share
 * within a page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

using SOLRATIA.dakota.Properties;

namespace SOLRATIA.dakota
{
    using VersicherungsNummern;

    public class VersicherungsNummernListeDrucken
    {
        public string DakotaVersion { private get; set; }
        public List<RueckgemeldeteVersicherungsNummer> RueckgemeldeteVersicherungsNummern { private get; set; }

        private readonly DateTime _druckDatum = DateTime.Now;

        /// <summary>
        /// These constants are indexes into _spaltenBreite, not widths. Indexes 0 to 3 serve the
        /// first row of a record and 4 to 9 the second.
        /// </summary>
        private const int BreiteDatei = 0;
        private const int BreiteVom = 1;
        private const int BreiteKk = 2;
        private const int BreiteAg = 3;
        private const int BreitePeNr = 4;
        private const int BreiteName = 5;
        private const int BreiteVorName = 6;
        private const int BreiteGebDat = 7;
        private const int BreiteVsNr = 8;
        private const int BreiteBeschBeg = 9;
        /// <summary>
        /// Each offset is the sum of the widths to its left. In the second row Personal-Nr. starts
        /// at Left, Name at +120, Vorname at +300, Geb.-Datum at +400, Versicherungs-Nr. at +500,
        /// Besch.-Beginn at +680 and Prüfergebnis at +800. In the first row vom starts at +400,
        /// Krankenkasse at +500 and Arbeitgeber at +600.
        /// </summary>
        private readonly int[] _spaltenBreite = {400, 100, 100, 100, 120, 180, 100, 100, 180, 120};
        /// <summary>
        /// Gap between the header rule and the first record.
        /// </summary>
        private readonly int _abstandDetailBereich = PrintFont12.Height;
        private int _zeile;
        /// <summary>
        /// Index of the next record to print. It survives across PrintPage calls so a new page
        /// resumes where the last one stopped.
        /// </summary>
        private int _index;
        /// <summary>
        /// Page number shown in the footer, increased only when another page follows.
        /// </summary>
        private int _aktuelleSeite = 1;

        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            // Every page starts its header at the top margin, whatever the cursor was left at by
            // the previous page.
            _zeile = e.MarginBounds.Top;
            e.Graphics.DrawString("Rückgemeldete Versicherungsnummern", PrintFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
            e.Graphics.DrawImage(Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);
            _zeile += PrintFont14B.Height;
            _zeile += PrintFont14B.Height;

            var x = e.MarginBounds.Left;
            e.Graphics.DrawString("Datei", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteDatei];
            e.Graphics.DrawString("vom", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteVom];
            e.Graphics.DrawString("Krankenkasse", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteKk];
            e.Graphics.DrawString("Arbeitgeber", PrintFont9, Brushes.Black, x, _zeile);

            // The column headings use the same two-row layout and width offsets as the detail
            // rows, so headings and values line up.
            _zeile += PrintFont12.Height;
            x = e.MarginBounds.Left;
            e.Graphics.DrawString("Personal-Nr.", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreitePeNr];
            e.Graphics.DrawString("Name", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteName];
            e.Graphics.DrawString("Vorname", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteVorName];
            e.Graphics.DrawString("Geb.-Datum", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteGebDat];
            e.Graphics.DrawString("Versicherungs-Nr.", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteVsNr];
            e.Graphics.DrawString("Besch.-Beginn.", PrintFont9, Brushes.Black, x, _zeile);
            x += _spaltenBreite[BreiteBeschBeg];
            e.Graphics.DrawString("Prüfergebnis", PrintFont9, Brushes.Black, x, _zeile);

            _zeile += PrintFont9.Height;
            // The rule under the headings spans the full margin width.
            e.Graphics.DrawLine(BlackPen, e.MarginBounds.Left, _zeile, e.MarginBounds.Left + e.MarginBounds.Width, _zeile);
            _zeile += _abstandDetailBereich;
        }

        private void DruckeFusszeile(PrintPageEventArgs e)
        {
            // The footer rule sits one 9-point line above the bottom margin, and the footer text
            // starts at MarginBounds.Bottom.
            _zeile = e.MarginBounds.Bottom - PrintFont9.Height;
            e.Graphics.DrawLine(BlackPen, e.MarginBounds.Left, _zeile, e.MarginBounds.Left + e.MarginBounds.Width, _zeile);
            _zeile += PrintFont9.Height;

            e.Graphics.DrawString(DakotaVersion, PrintFont9, Brushes.Black, e.MarginBounds.Left, _zeile);

            var text = String.Format(StringHelper.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", _druckDatum);
            var r = new Rectangle(e.MarginBounds.Left, _zeile, e.MarginBounds.Width, PrintFont9.Height);
            var stringFormat = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};
            e.Graphics.DrawString(text, PrintFont9, Brushes.Black, r, stringFormat);

            // Only the current page number is shown, because no total page count is computed.
            text = String.Format(StringHelper.FormatProvider, "Seite: {0}", _aktuelleSeite);
            var rightLength = e.Graphics.MeasureString(text, PrintFont9).Width;
            e.Graphics.DrawString(text, PrintFont9, Brushes.Black, e.MarginBounds.Right-rightLength, _zeile);
        }

        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            var textHeight = (PrintFont14B.Height*2 ) + PrintFont9.Height + _abstandDetailBereich;
            var footerHeight = PrintFont9.Height;

            var bounds = RectangleF.Inflate(e.MarginBounds , 0, -textHeight - footerHeight);
            var anzahlZeilen = bounds.Height / PrintFont12.Height;
            bounds.Height = anzahlZeilen * PrintFont12.Height;

            // This format is passed to every detail cell drawn below.
            var stringFormat = new StringFormat { Trimming = StringTrimming.EllipsisCharacter };
            DruckeKopfzeile(e);

            // Continues from _index rather than from zero, so records already printed on earlier
            // pages are skipped.
            while (_index < RueckgemeldeteVersicherungsNummern.Count)
            {
                var rvsn = RueckgemeldeteVersicherungsNummern[_index];

                var x = e.MarginBounds.Left;
                e.Graphics.DrawString(rvsn.Dateiname, PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteDatei];
                e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", rvsn.ErstellDatum), PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteVom];
                e.Graphics.DrawString(rvsn.KrankenkassenBetriebsnummer, PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteKk];
                e.Graphics.DrawString(rvsn.ArbeitgeberBetriebsnummer, PrintFont9, Brushes.Black, x, _zeile, stringFormat);

                x = e.MarginBounds.Left;
                // Moves to the second line of the same record, starting again at the left margin.
                _zeile += PrintFont12.Height;
                e.Graphics.DrawString(rvsn.Personalnummer, PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreitePeNr];
                e.Graphics.DrawString(rvsn.Name, PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteName];
                e.Graphics.DrawString(rvsn.Vorname, PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteVorName];
                e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", rvsn.Geburtsdatum), PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteGebDat];
                e.Graphics.DrawString(rvsn.Versicherungsnummer, PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteVsNr];
                e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", rvsn.BeschaeftigungsBeginn), PrintFont9, Brushes.Black, x, _zeile, stringFormat);
                x += _spaltenBreite[BreiteBeschBeg];
                e.Graphics.DrawString(rvsn.PruefErgebnis, PrintFont9, Brushes.Black, x, _zeile, stringFormat);

                // Each record uses three 12-point heights: the first line, the second line, and
                // the space below the separator rule.
                _zeile += PrintFont12.Height;

                e.Graphics.DrawLine(BlackPen, e.MarginBounds.Left, _zeile, e.MarginBounds.Left + e.MarginBounds.Width, _zeile);
                _zeile += PrintFont12.Height;

                _index++;
                // A page break happens only when more records remain. When the last record crosses
                // the limit, the loop simply ends, so no empty trailing page is produced.
                if (_zeile > e.MarginBounds.Height && _index < RueckgemeldeteVersicherungsNummern.Count)
                {
                    DruckeFusszeile(e);
                    _aktuelleSeite++;
                    // Setting HasMorePages makes the print document raise PrintPage again, which
                    // calls this method with _index and _aktuelleSeite already advanced.
                    e.HasMorePages = true;
                    return;
                }
            }

            // Reached when every record is printed. The final page gets its footer and printing
            // stops.
            DruckeFusszeile(e);
            e.HasMorePages = false;
        }

        #region Fonts & Pens

        private static readonly Font PrintFont9 = new Font("Arial", 9);
        private static readonly Font PrintFont12 = new Font("Arial", 12);
        private static readonly Font PrintFont14B = new Font("Arial", 14, FontStyle.Bold);
        /// <summary>
        /// Single one-unit black pen used for the header, row and footer rules.
        /// </summary>
        private static readonly Pen BlackPen = new Pen(Color.Black, 1);

        #endregion
    }
}
