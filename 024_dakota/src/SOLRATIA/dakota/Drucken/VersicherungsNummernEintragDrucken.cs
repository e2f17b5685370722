/*
 * Prints one reply of the insurance number service as a single page of label and value pairs.
 * DruckeSeite draws the header first, then one line per field with the label at the left margin
 * and the value 150 units to the right, and the footer last. The shared zeile field carries the
 * vertical position from one step to the next.
 */
using SOLRATIA.dakota.FunktionenCore;
using System.Drawing;
using System.Drawing.Printing;

namespace SOLRATIA.dakota.Drucken
{
    /// <summary>
    /// Diese Klasse dient zum Druck einer Rückmeldung des SOLRATIAVersicherungsnummernservice.
    /// </summary>
    public class VersicherungsNummernEintragDrucken : DruckenBase
    {

        /// <summary>
        /// Every printed field is read from this reply, so it must be set before DruckeSeite runs.
        /// </summary>
        public VersicherungsNummerRueckmeldung RueckgemeldeteVersicherungsNummer { private get; set; }

        /// <summary>
        /// Resets zeile to the top margin and leaves it two title heights lower, below the title
        /// and one blank line. The logo sits against the right margin, 10 units above the top.
        /// </summary>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            zeile = e.MarginBounds.Top;
            e.Graphics.DrawString("Rückgemeldete Versicherungsnummer", printFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
            e.Graphics.DrawImage(Properties.Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);
            zeile += printFont14B.Height;
            zeile += printFont14B.Height;
        }

        private void DruckeFusszeile(PrintPageEventArgs e)
        {
            // The two steps cancel out and leave zeile at MarginBounds.Bottom, so the footer text
            // starts exactly at the bottom margin, as in the Kurzprotokoll footer, but without a
            // separator rule.
            zeile = e.MarginBounds.Bottom - printFont9.Height;
            zeile += printFont9.Height;
            e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, e.MarginBounds.Left, zeile);
            string text = $"Druckdatum: {druckDatum:dd.MM.yyyy HH:mm:ss}";
            Rectangle rect = new Rectangle(e.MarginBounds.Left, zeile, e.MarginBounds.Width, printFont9.Height);
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(text, printFont9, Brushes.Black, rect, format);
            }

            // Unlike the Kurzprotokoll footer, this one shows the total page count from
            // anzahlSeiten after the current page.
            text = $"Seite: {aktuelleSeite} von {anzahlSeiten}";
            float breite = e.Graphics.MeasureString(text, printFont9).Width;
            e.Graphics.DrawString(text, printFont9, Brushes.Black, e.MarginBounds.Right - breite, zeile);
        }

        public void DruckeSeite(object sender, PrintPageEventArgs e)
        {
            DruckeKopfzeile(e);
            int rand = e.MarginBounds.Left;
            // All values share one column 150 units right of the left margin, whatever the label's
            // length.
            int einrueckung = 150;

            e.Graphics.DrawString("Datei:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Dateiname, printFont9, Brushes.Black, rand + einrueckung, zeile);
            // Lines are drawn in printFont9 but spaced by the printFont12 height, which leaves
            // extra room between them.
            zeile += printFont12.Height;

            e.Graphics.DrawString("Vom:", printFont9, Brushes.Black, rand, zeile);
            // Dates are printed as day.month.year without a time.
            e.Graphics.DrawString($"{RueckgemeldeteVersicherungsNummer.ErstellDatum:dd.MM.yyyy}", printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Krankenkasse:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.KrankenkassenBetriebsnummer, printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Betrieb:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.ArbeitgeberBetriebsnummer, printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Personalnummer:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Personalnummer, printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Name:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Name, printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Vorname:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Vorname, printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Geburtsdatum:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString($"{RueckgemeldeteVersicherungsNummer.Geburtsdatum:dd.MM.yyyy}", printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Versicherungsnummer:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Versicherungsnummer, printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Beschäftigungsbeginn:", printFont9, Brushes.Black, rand, zeile);
            e.Graphics.DrawString($"{RueckgemeldeteVersicherungsNummer.BeschaeftigungsBeginn:dd.MM.yyyy}", printFont9, Brushes.Black, rand + einrueckung, zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Prüfergebnis:", printFont9, Brushes.Black, rand, zeile);
            // The last field does not advance zeile, because the footer sets its own position.
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.PruefErgebnis, printFont9, Brushes.Black, rand + einrueckung, zeile);

            DruckeFusszeile(e);

            // The reply is always printed on exactly one page; HasMorePages false ends the job
            // after this call.
            e.HasMorePages = false;
        }
    }
}
