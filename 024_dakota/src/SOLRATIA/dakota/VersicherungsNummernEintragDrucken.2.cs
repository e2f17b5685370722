/*
 * Prints one returned insurance-number record on a single page, as a titled header with a logo, a
 * label/value block and a footer. DruckeSeite is the PrintPage handler: DruckeKopfzeile resets the
 * shared vertical cursor _zeile to the top margin and moves it below the title, each field then
 * moves it down, and DruckeFusszeile finally moves it to the bottom margin. DakotaVersion and
 * RueckgemeldeteVersicherungsNummer are read while drawing, so both must be set before printing
 * starts.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

using SOLRATIA.dakota.Properties;

namespace SOLRATIA.dakota
{
    using VersicherungsNummern;

    public class VersicherungsNummernEintragDrucken
    {
        public string DakotaVersion { private get; set; }
        public RueckgemeldeteVersicherungsNummer RueckgemeldeteVersicherungsNummer { private get; set; }

        /// <summary>
        /// Captured once when the object is created, so the footer shows the creation time rather
        /// than the moment the page is rendered.
        /// </summary>
        private readonly DateTime _druckDatum = DateTime.Now;
        /// <summary>
        /// Vertical drawing cursor in page coordinates; header, body and footer each read and move
        /// it in that order.
        /// </summary>
        private int _zeile;
        /// <summary>
        /// Both page constants are 1 because the whole record fits on one page, so the footer
        /// always reads "Seite: 1 von 1".
        /// </summary>
        private const int AktuelleSeite = 1;
        private const int AnzahlSeiten = 1;

        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            // Starts every page at the top margin, so the cursor does not depend on any earlier
            // state.
            _zeile = e.MarginBounds.Top;
            e.Graphics.DrawString("Rückgemeldete Versicherungsnummer", PrintFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
            // The 90x44 logo is right-aligned inside the margin and raised 10 units above it, so
            // it sits level with the title.
            e.Graphics.DrawImage(Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);
            _zeile += PrintFont14B.Height;
            // The second title height leaves an empty line between the title and the first field.
            _zeile += PrintFont14B.Height;
        }

        private void DruckeFusszeile(PrintPageEventArgs e)
        {
            // Subtracting and then adding the same height leaves the footer text starting exactly
            // at MarginBounds.Bottom.
            _zeile = e.MarginBounds.Bottom - PrintFont9.Height;
            _zeile += PrintFont9.Height;

            e.Graphics.DrawString(DakotaVersion, PrintFont9, Brushes.Black, e.MarginBounds.Left, _zeile);

            var text = String.Format(StringHelper.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", _druckDatum);
            // The rectangle spans the full margin width at one line height, so centre alignment
            // puts the timestamp mid-page, whatever the length of the version text on the left.
            var r = new Rectangle(e.MarginBounds.Left, _zeile, e.MarginBounds.Width, PrintFont9.Height);
            var stringFormat = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};
            e.Graphics.DrawString(text, PrintFont9, Brushes.Black, r, stringFormat);

            text = String.Format(StringHelper.FormatProvider, "Seite: {0} von {1}", AktuelleSeite, AnzahlSeiten);
            // The measured width right-aligns the page text, for example a text 80 wide ends at
            // MarginBounds.Right when drawn at Right - 80.
            var rightLength = e.Graphics.MeasureString(text, PrintFont9).Width;
            e.Graphics.DrawString(text, PrintFont9, Brushes.Black, e.MarginBounds.Right-rightLength, _zeile);
        }

        public void DruckeSeite(object sender, PrintPageEventArgs e)
        {
            DruckeKopfzeile(e);

            // Labels are drawn at x and values at x + 150, which gives a fixed two-column layout.
            var x = e.MarginBounds.Left;
            e.Graphics.DrawString("Datei:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Dateiname, PrintFont9, Brushes.Black, x + 150, _zeile);
            // The cursor moves by the 12-point height while the text is 9-point, which leaves
            // extra space between fields.
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Vom:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", RueckgemeldeteVersicherungsNummer.ErstellDatum), PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Krankenkasse:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.KrankenkassenBetriebsnummer, PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Arbeitgeber:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.ArbeitgeberBetriebsnummer, PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Personalnummer:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Personalnummer, PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Name:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Name, PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Vorname:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Vorname, PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Geburtsdatum:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", RueckgemeldeteVersicherungsNummer.Geburtsdatum), PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Versicherungsnummer:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Versicherungsnummer, PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Beschäftigungsbeginn:", PrintFont9, Brushes.Black, x, _zeile);
            e.Graphics.DrawString(String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy}", RueckgemeldeteVersicherungsNummer.BeschaeftigungsBeginn), PrintFont9, Brushes.Black, x + 150, _zeile);
            _zeile += PrintFont12.Height;

            e.Graphics.DrawString("Prüfergebnis:", PrintFont9, Brushes.Black, x, _zeile);
            // The last field does not move the cursor because the footer sets its own position.
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.PruefErgebnis, PrintFont9, Brushes.Black, x + 150, _zeile);

            DruckeFusszeile(e);

            // The document ends after this single page.
            e.HasMorePages = false;
        }

        #region Fonts

        private static readonly Font PrintFont9 = new Font("Arial", 9);
        private static readonly Font PrintFont12 = new Font("Arial", 12);
        private static readonly Font PrintFont14B = new Font("Arial", 14, FontStyle.Bold);

        #endregion
    }
}
