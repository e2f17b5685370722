/*
 * Prints one returned insurance number entry on a single page through the PrintPage handler
 * DruckeSeite. The handler draws a header with title and logo, then one label and value line for
 * each field of RueckgemeldeteVersicherungsNummer, then a footer with version, print time and a
 * fixed page text. The field zeile carries the vertical position from the header through the rows
 * to the footer, so DruckeKopfzeile must run before the rows. DakotaVersion and
 * RueckgemeldeteVersicherungsNummer have to be set before printing starts.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

using Solratia.dakota.VersicherungsNummern;

namespace Solratia.dakota
{
    /// <summary>
    /// Drucken des Versicherungsnummerneintrages
    /// </summary>
    public class VersicherungsNummernEintragDrucken
    {
        /// <summary>
        /// Captured when the object is created, so the footer shows that moment, not the time of
        /// the PrintPage call.
        /// </summary>
        private readonly DateTime druckDatum = DateTime.Now;

        private static readonly Font printFont9 = new Font("Arial", 9);
        /// <summary>
        /// printFont12 is never drawn with. Its Height only sets the line step of the data rows,
        /// which gives the 9-point lines extra spacing.
        /// </summary>
        private static readonly Font printFont12 = new Font("Arial", 12);
        private static readonly Font printFont14B = new Font("Arial", 14, FontStyle.Bold);

        /// <summary>
        /// Vertical drawing position. DruckeKopfzeile sets it below the title, each data row
        /// advances it, and DruckeFusszeile moves it to the bottom margin.
        /// </summary>
        private int zeile;

        // Die Anzahl der Seitenzahl
        private const int AktuelleSeite = 1;
        /// <summary>
        /// The printout has a single page, so the footer text is always "Seite: 1 von 1".
        /// </summary>
        private const int AnzahlSeiten = 1;


        /// <summary>
        /// Version von DAKOTA
        /// </summary>
        public string DakotaVersion { private get; set; }

        /// <summary>
        /// Rückgemeldeter Versicherungsnummerneintrag
        /// </summary>
        public RueckgemeldeteVersicherungsNummer RueckgemeldeteVersicherungsNummer { private get; set; }

        /// <summary>
        /// Kopfbereich des Druckes
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            // Startposition setzen
            zeile = e.MarginBounds.Top;

            // Ausgabe Überschrift
            e.Graphics.DrawString("Rückgemeldete Versicherungsnummer", printFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);

            // Logo
            e.Graphics.DrawImage(Properties.Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);

            // Einzeilig abstand
            zeile += printFont14B.Height;

            // Einzelabstand
            zeile += printFont14B.Height;
        }

        /// <summary>
        /// Fußzeilenbereich
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        private void DruckeFusszeile(PrintPageEventArgs e)
        {
            // Startposition setzen
            zeile = e.MarginBounds.Bottom - printFont9.Height;

            // Moves zeile to MarginBounds.Bottom, so the footer text starts at the bottom margin
            // edge. No separator line is drawn here.
            zeile += printFont9.Height;

            // Ausgabe der Versionsnummer
            e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, e.MarginBounds.Left, zeile);

            // Ausgabe des Druckdatums
            var ausgabe = string.Format(DakotaConstant.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", druckDatum);
            // The print time is centred across the full margin width by drawing into a rectangle
            // with centred alignment.
            var rect = new Rectangle(e.MarginBounds.Left, zeile, e.MarginBounds.Width, printFont9.Height);
            var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            e.Graphics.DrawString(ausgabe, printFont9, Brushes.Black, rect, format);

            ausgabe = string.Format(DakotaConstant.FormatProvider, "Seite: {0} von {1}", AktuelleSeite, AnzahlSeiten);
            // The page text is measured so that its right end sits on the right margin.
            var size = e.Graphics.MeasureString(ausgabe, printFont9).Width;

            // Ausgabe der Seitenzahl
            e.Graphics.DrawString(ausgabe, printFont9, Brushes.Black, e.MarginBounds.Right - size, zeile);
        }

        /// <summary>
        /// Seitenweise drucken des Versicherungsnummerneintrages
        /// </summary>
        /// <param name="sender">Das sendende Objekt</param>
        /// <param name="e">PrintPageEventArgs, die für den Versicherungsnummerneintrag gesetzt werden</param>
        public void DruckeSeite(object sender, PrintPageEventArgs e)
        {
            // Kopfbereich drucken
            DruckeKopfzeile(e);

            // Labels start at the left margin and values 150 further right, giving two aligned
            // columns. A label wider than 150 would run into its value.
            var startSpalteX = e.MarginBounds.Left;
            const int MittelSpalteX = 150;

            e.Graphics.DrawString("Datei:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Dateiname, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            // Each row advances by printFont12.Height although the text is drawn in printFont9.
            zeile += printFont12.Height;

            e.Graphics.DrawString("Vom:", printFont9, Brushes.Black, startSpalteX, zeile);
            // Dates are formatted as day, month and year only, with DakotaConstant.FormatProvider.
            e.Graphics.DrawString(string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", RueckgemeldeteVersicherungsNummer.ErstellDatum), printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Krankenkasse:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.KrankenkassenBetriebsnummer, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Betrieb:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.ArbeitgeberBetriebsnummer, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Personalnummer:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Personalnummer, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Name:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Name, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;


            e.Graphics.DrawString("Vorname:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Vorname, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Geburtsdatum:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", RueckgemeldeteVersicherungsNummer.Geburtsdatum), printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;


            e.Graphics.DrawString("Versicherungsnummer:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.Versicherungsnummer, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Beschäftigungsbeginn:", printFont9, Brushes.Black, startSpalteX, zeile);
            e.Graphics.DrawString(string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy}", RueckgemeldeteVersicherungsNummer.BeschaeftigungsBeginn), printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);
            zeile += printFont12.Height;

            e.Graphics.DrawString("Prüfergebnis:", printFont9, Brushes.Black, startSpalteX, zeile);
            // Last row, so zeile is not advanced; DruckeFusszeile sets its own position.
            e.Graphics.DrawString(RueckgemeldeteVersicherungsNummer.PruefErgebnis, printFont9, Brushes.Black, (startSpalteX + MittelSpalteX), zeile);

            // Fusszeilenbereich drucken
            DruckeFusszeile(e);

            // Das Drucken hat nur einen Seite!
            e.HasMorePages = false;
        }
    }
}
