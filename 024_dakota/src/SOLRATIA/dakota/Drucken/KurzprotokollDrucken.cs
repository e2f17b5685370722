/*
 * Prints the short protocol as a table of protocol entries, one row for each unfiltered entry,
 * through a PrintPage handler that is called once per page. Each page call draws the header with
 * its column titles. It then walks the entries from the shared index field, measuring each row's
 * height with ZeilenHoehe before drawing its cells with DruckeSpalte, while the shared zeile field
 * tracks the vertical position. DakotaVariante decides the columns: AG prints nine, any other
 * variant prints seven, and SpaltenBreite gives their widths. When a row would overrun the page,
 * the footer is drawn, the page counter is advanced and HasMorePages is set, so the next call
 * resumes at that same entry.
 */
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Protokoll;
using SOLRATIA.dakota.Variante;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace SOLRATIA.dakota.Drucken
{

    /// <summary>
    /// Dieser Drucker ist für den Druck eines Kurzprotokoll-Eintrages, also in der Regel einer Zeile, zuständig.
    /// </summary>
    public class KurzprotokollDrucken : DruckenBase
    {
        /// <summary>
        /// The property of this type is invoked directly for the Absender and Empfänger cells of
        /// every non-AG row, both when measuring and when drawing. It must therefore be set before
        /// such a variant is printed, or a NullReferenceException follows.
        /// </summary>
        public delegate string ErmittleNameDesAbsendersOderEmpfaengers(string id);

        // Im Protokoll (Abgabenachweis) stehen die Absender und Empfängerkennungsnummern. Im Druck soll aber der sprechende Name des
        // Absenders/Empfängers auftreten.
        public ErmittleNameDesAbsendersOderEmpfaengers ErmittleName { private get; set; }

        /// <summary>
        /// Entries are printed in list order, and those with IsGefiltert set are skipped and take
        /// no space. The list is read by position through the shared index across page calls, so it
        /// must not change while printing is under way.
        /// </summary>
        public List<ProtokollItem> ProtokollEintraege { private get; set; }

        /// <summary>
        /// AG prints Kasse, Dateifolgenummer, Verarbeitungsbestätigung and Löschauftrag; any other
        /// value prints Absender and Empfänger instead.
        /// </summary>
        public DakotaVariante DakotaVariante { private get; set; }

        /// <summary>
        /// Vertical gap between the rule under the column headers and the first row.
        /// </summary>
        private const int AbstandDetailBereich = 30;


        /// <summary>
        /// Resets zeile to the top margin and leaves it just below the header, so it must run first
        /// on every page. Each header is placed by summing SpaltenBreite over the columns before
        /// it, the same way the cells are placed, so headers and cells stay aligned only while both
        /// use the same column order.
        /// </summary>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            zeile = e.MarginBounds.Top;
            e.Graphics.DrawString("Kurzprotokoll", printFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
            // The logo is 90 by 44 units, flush with the right margin and 10 units above the top
            // margin, so it sits beside the title rather than pushing the table down.
            e.Graphics.DrawImage(Properties.Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);
            // Two title heights are skipped: one for the title itself and one as blank space
            // before the column headers.
            zeile += printFont14B.Height;
            zeile += printFont14B.Height;
            int x = e.MarginBounds.Left;
            // AG example: the headers start at 0, 120, 220, 320, 520, 720, 920, 1120 and 1220 from
            // the left margin, so the nine columns need 1420 units.
            if (DakotaVariante == DakotaVariante.AG)
            {
                e.Graphics.DrawString("Datei", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(1);
                e.Graphics.DrawString("Kasse", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(2);
                e.Graphics.DrawString("Dateifolgenummer", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(3);
                e.Graphics.DrawString("Prüfen", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(4);
                e.Graphics.DrawString("Ver-/Entschlüsseln", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(5);
                e.Graphics.DrawString("Übertragen/Empfangen", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(6);
                e.Graphics.DrawString("Versandart", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(7);
                e.Graphics.DrawString("Verarbeitungsbestätigung", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(8);
                e.Graphics.DrawString("Löschauftrag", printFont9, Brushes.Black, x, zeile);
            }
            else
            {
                // Other variants: the headers start at 0, 120, 240, 360, 560, 760 and 960, and
                // Versandart gets width 100 as column 7, so the table needs 1060 units.
                e.Graphics.DrawString("Datei", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(1);
                e.Graphics.DrawString("Absender", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(2);
                e.Graphics.DrawString("Empfänger", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(3);
                e.Graphics.DrawString("Prüfen", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(4);
                e.Graphics.DrawString("Ver-/Entschlüsseln", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(5);
                e.Graphics.DrawString("Übertragen/Empfangen", printFont9, Brushes.Black, x, zeile);
                x += SpaltenBreite(6);
                e.Graphics.DrawString("Versandart", printFont9, Brushes.Black, x, zeile);
            }

            // The rule sits one printFont9 line below the header text, and the first row starts
            // AbstandDetailBereich below the rule.
            zeile += printFont9.Height;
            e.Graphics.DrawLine(blackPen, e.MarginBounds.Left, zeile, e.MarginBounds.Left + e.MarginBounds.Width, zeile);
            zeile += AbstandDetailBereich;
        }

        /// <summary>
        /// Draws the footer at the bottom margin wherever the rows ended. The rule goes one
        /// printFont9 line above MarginBounds.Bottom, and the text line starts exactly at Bottom.
        /// It overwrites zeile, so it is called only after the page's last row.
        /// </summary>
        private void DruckeFusszeile(PrintPageEventArgs e)
        {
            zeile = e.MarginBounds.Bottom - printFont9.Height;
            e.Graphics.DrawLine(blackPen, e.MarginBounds.Left, zeile, e.MarginBounds.Left + e.MarginBounds.Width, zeile);
            zeile += printFont9.Height;
            e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, e.MarginBounds.Left, zeile);
            // The print date is centred across the full margin width, between the version on the
            // left and the page number on the right.
            string text = $"Druckdatum: {druckDatum:dd.MM.yyyy HH:mm:ss}";
            Rectangle rect = new Rectangle(e.MarginBounds.Left, zeile, e.MarginBounds.Width, printFont9.Height);
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(text, printFont9, Brushes.Black, rect, format);
            }

            text = $"Seite: {aktuelleSeite}";
            // The page number is right-aligned: its width is measured and it starts that far to
            // the left of the right margin.
            float breite = e.Graphics.MeasureString(text, printFont9).Width;
            e.Graphics.DrawString(text, printFont9, Brushes.Black, e.MarginBounds.Right - breite, zeile);
        }

        /// <summary>
        /// Returns the width of a 1-based column for the current variant. AG: column 1 is 120 and
        /// columns 2, 3 and 8 are 100. Other variants: columns 1 to 3 are 120 and column 7 is 100.
        /// Every index not listed, including out-of-range ones, gets 200. The header, ZeilenHoehe
        /// and DruckeSpalte all use this, so changing one width shifts every later column.
        /// </summary>
        private int SpaltenBreite(int spaltenIndex)
        {
            if (DakotaVariante == DakotaVariante.AG)
            {
                switch (spaltenIndex)
                {
                    case 1: return 120;
                    case 2:
                    case 3:
                    case 8: return 100;
                }
            }
            else
            {
                switch (spaltenIndex)
                {
                    case 1:
                    case 2:
                    case 3: return 120;
                    case 7: return 100;
                }
            }
            return 200;
        }

        /// <summary>
        /// Draws one cell wrapped to its column width. The rectangle is as tall as the measured
        /// wrapped text, rounded up, so the last line is not cut off.
        /// </summary>
        private void DruckeSpalte(PrintPageEventArgs e, int spaltenIndex, int x, int y, string text, Font font)
        {
            int breite = SpaltenBreite(spaltenIndex);

            SizeF groesse = e.Graphics.MeasureString(text, font, breite);
            Rectangle rect = new Rectangle(x, y, breite, (int)System.Math.Ceiling(groesse.Height));
            e.Graphics.DrawString(text, printFont9, Brushes.Black, rect);
        }

        /// <summary>
        /// Measures the same rectangle DruckeSpalte would draw into and returns only its height; x
        /// and y do not affect the result.
        /// </summary>
        private int DruckeSpaltenHoehe(PrintPageEventArgs e, int spaltenIndex, int x, int y, string text, Font font)
        {
            int breite = SpaltenBreite(spaltenIndex);

            SizeF groesse = e.Graphics.MeasureString(text, font, breite);
            Rectangle rect = new Rectangle(x, y, breite, (int)System.Math.Ceiling(groesse.Height));
            return rect.Height;
        }

        /// <summary>
        /// Computes the height a row will take as the largest wrapped height among its cells. It
        /// builds the same texts in the same column order as DruckeSeiten, so a column added or
        /// changed there must be changed here too, or the page-fit check uses a wrong height.
        /// Example: cells of one, three and two lines yield the three-line height.
        /// </summary>
        private int ZeilenHoehe(PrintPageEventArgs e, ProtokollItem protokollEintrag, int x, int y)
        {
            int StartSpalte = 1;
            int hoehe = 0;
            int xHoehe = x;

            hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, x, y, protokollEintrag.GetDateinamenWert(), printFont9));
            xHoehe += SpaltenBreite(StartSpalte);

            if (DakotaVariante == DakotaVariante.AG)
            {
                StartSpalte++;
                hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, protokollEintrag.GetKassenartWert(), printFont9));
                xHoehe += SpaltenBreite(StartSpalte);

                StartSpalte++;
                hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, protokollEintrag.GetDateifolgeNummerWert(), printFont9));
                xHoehe += SpaltenBreite(StartSpalte);
            }
            else
            {
                StartSpalte++;
                // Sender and receiver IDs go through ErmittleName, so the height measured is that
                // of the printed text, not of the ID.
                hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, ErmittleName(protokollEintrag.GetAbsenderWert()), printFont9));
                xHoehe += SpaltenBreite(StartSpalte);

                StartSpalte++;
                hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, ErmittleName(protokollEintrag.GetEmpfaengerWert()), printFont9));
                xHoehe += SpaltenBreite(StartSpalte);
            }

            StartSpalte++;
            // A timestamp cell shows the date and time followed by a space when one is returned,
            // then the information text. With no date only the information text appears, and with
            // neither the cell is empty.
            string text = protokollEintrag.GetPruefZeitpunkt(out ActionResult resultPruefen, out string information) is System.DateTime pruefDateTime ? $"{pruefDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
            text += information;
            hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, text, printFont9));
            xHoehe += SpaltenBreite(StartSpalte);

            StartSpalte++;
            text = protokollEintrag.GetVerEntschluesselnZeitpunkt(out ActionResult resultVerEntschluesseln, out information) is System.DateTime versandDateTime ? $"{versandDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
            text += information;
            hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, text, printFont9));
            xHoehe += SpaltenBreite(StartSpalte);

            StartSpalte++;
            text = protokollEintrag.GetUebertragenZeitpunkt(out ActionResult resultVersand, out information) is System.DateTime receiveDateTime ? $"{receiveDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
            text += information;
            hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, text, printFont9));
            xHoehe += SpaltenBreite(StartSpalte);

            StartSpalte++;
            hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, protokollEintrag.GetUebertragungsArtWert(), printFont9));
            xHoehe += SpaltenBreite(StartSpalte);

            if (DakotaVariante == DakotaVariante.AG)
            {
                StartSpalte++;
                text = protokollEintrag.GetVerarbeitungsBestaetigungZeitpunkt(out ActionResult resultVerarbeitungsBest, out information) is System.DateTime verarbeitungsBestDateTime ? $"{verarbeitungsBestDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                text += information;
                hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, text, printFont9));
                xHoehe += SpaltenBreite(StartSpalte);

                StartSpalte++;
                text = protokollEintrag.GetLoeschAuftragZeitpunkt(out ActionResult resultLoeschAuftrag, out information) is System.DateTime loeschauftragsDateTime ? $"{loeschauftragsDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                text += information;
                hoehe = System.Math.Max(hoehe, DruckeSpaltenHoehe(e, StartSpalte, xHoehe, y, text, printFont9));
            }

            return hoehe;
        }

        /// <summary>
        /// PrintPage handler that prints as many rows as fit on the current page. The index field
        /// carries the position between calls, so each later page starts at the entry that did not
        /// fit on the page before.
        /// </summary>
        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            DruckeKopfzeile(e);

            // Print each line of the file.
            bool allePassen = false;
            // The loop has no initializer because it continues from the index left by the previous
            // page call.
            for (; index < ProtokollEintraege.Count; index++)
            {
                ProtokollItem protokollEintrag = ProtokollEintraege[index];
                // Filtered entries neither print nor use height, and they do not count as the
                // page's first row.
                if (!protokollEintrag.IsGefiltert)
                {
                    int spalten = 0;
                    int xInZeile = e.MarginBounds.Left;
                    // The height is measured before anything is drawn, so a row that does not fit
                    // is never partly printed.
                    int szeilenHoehe = ZeilenHoehe(e, protokollEintrag, xInZeile, zeile);
                    // Wenn noch nicht alle in die Seite gepasst haben wird geprüft ob die jetzige Zeile noch drauf passt.
                    // Wenn ja passen alle drauf
                    if (allePassen)
                    {
                        // The first unfiltered row on each page is drawn without this check,
                        // because allePassen starts false on every call. A row taller than the
                        // page therefore still prints and cannot hold up the loop, while every
                        // later row is checked against MarginBounds.Height.
                        if (szeilenHoehe + zeile > e.MarginBounds.Height)
                        {
                            // Wenn die Zeile nicht mehr passt kommt sie auf die nächste Seite
                            DruckeFusszeile(e);
                            // Returning before the loop increments index keeps this entry as the
                            // first row of the next page.
                            ++aktuelleSeite;
                            e.HasMorePages = true;
                            return;
                        }
                    }
                    else
                    {
                        allePassen = true;
                    }
                    // spalten holds the 1-based column number, so each cell gets its SpaltenBreite
                    // width and the next cell's x offset.
                    spalten++;
                    DruckeSpalte(e, spalten, xInZeile, zeile, protokollEintrag.GetDateinamenWert(), printFont9);
                    xInZeile += SpaltenBreite(spalten);

                    if (DakotaVariante == DakotaVariante.AG)
                    {
                        spalten++;
                        DruckeSpalte(e, spalten, xInZeile, zeile, protokollEintrag.GetKassenartWert(), printFont9);
                        xInZeile += SpaltenBreite(spalten);

                        spalten++;
                        DruckeSpalte(e, spalten, xInZeile, zeile, protokollEintrag.GetDateifolgeNummerWert(), printFont9);
                        xInZeile += SpaltenBreite(spalten);
                    }
                    else
                    {
                        spalten++;
                        // Absender and Empfänger print the names returned by ErmittleName rather
                        // than the raw IDs.
                        DruckeSpalte(e, spalten, xInZeile, zeile, ErmittleName(protokollEintrag.GetAbsenderWert()), printFont9);
                        xInZeile += SpaltenBreite(spalten);

                        spalten++;
                        DruckeSpalte(e, spalten, xInZeile, zeile, ErmittleName(protokollEintrag.GetEmpfaengerWert()), printFont9);
                        xInZeile += SpaltenBreite(spalten);
                    }

                    spalten++;
                    string text = protokollEintrag.GetPruefZeitpunkt(out ActionResult resultPruefen, out string information) is System.DateTime pruefDateTime ? $"{pruefDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                    text += information;
                    DruckeSpalte(e, spalten, xInZeile, zeile, text, printFont9);
                    xInZeile += SpaltenBreite(spalten);

                    spalten++;
                    text = protokollEintrag.GetVerEntschluesselnZeitpunkt(out ActionResult resultVerEntschluesseln, out information) is System.DateTime versandDateTime ? $"{versandDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                    text += information;
                    DruckeSpalte(e, spalten, xInZeile, zeile, text, printFont9);
                    xInZeile += SpaltenBreite(spalten);

                    spalten++;
                    text = protokollEintrag.GetUebertragenZeitpunkt(out ActionResult resultVersand, out information) is System.DateTime receiveDateTime ? $"{receiveDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                    text += information;
                    DruckeSpalte(e, spalten, xInZeile, zeile, text, printFont9);
                    xInZeile += SpaltenBreite(spalten);

                    spalten++;
                    DruckeSpalte(e, spalten, xInZeile, zeile, protokollEintrag.GetUebertragungsArtWert(), printFont9);
                    xInZeile += SpaltenBreite(spalten);
                    if (DakotaVariante == DakotaVariante.AG)
                    {
                        spalten++;
                        text = protokollEintrag.GetVerarbeitungsBestaetigungZeitpunkt(out ActionResult resultVerarbeitungsBest, out information) is System.DateTime verarbeitungsBestDateTime ? $"{verarbeitungsBestDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                        text += information;
                        DruckeSpalte(e, spalten, xInZeile, zeile, text, printFont9);
                        xInZeile += SpaltenBreite(spalten);

                        spalten++;
                        text = protokollEintrag.GetLoeschAuftragZeitpunkt(out ActionResult resultLoeschAuftrag, out information) is System.DateTime loeschauftragsDateTime ? $"{loeschauftragsDateTime:dd.MM.yyyy HH:mm:ss} " : string.Empty;
                        text += information;
                        DruckeSpalte(e, spalten, xInZeile, zeile, text, printFont9);
                    }
                    // zeile moves down by the measured height, so the next row starts below this
                    // row's tallest cell.
                    zeile += szeilenHoehe;

                    // Wenn alle passen dann muss nicht weiter geprüft werden
                    if (allePassen) continue;
                    if (zeile > e.MarginBounds.Height)
                    {
                        DruckeFusszeile(e);
                        ++aktuelleSeite;
                        e.HasMorePages = true;
                        return;
                    }
                }
            }

            // Reached once every remaining entry has been printed: the footer closes the last
            // page, and HasMorePages false ends the print job. With no printable entries the page
            // shows only header and footer.
            DruckeFusszeile(e);
            e.HasMorePages = false;
        }
    }

}
