/*
 * Prints the list of returned insurance-number records page by page from a PrintPage event.
 * DruckeSeiten is the handler. On each call it draws the header with DruckeKopfzeile, then records
 * starting at the inherited index, and closes the page with DruckeFusszeile. All three methods
 * share the inherited zeile cursor, which holds the current vertical position. index and
 * aktuelleSeite carry progress from one page call to the next, so a new print run needs them at
 * their starting values.
 */
using SOLRATIA.dakota.FunktionenCore;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Drucken;

public class VersicherungsNummernListeDrucken : DruckenBase
{
    /// <summary>
    /// Must be set before printing, because DruckeSeiten reads Count without a null check and a
    /// null list throws there. The getter is private, so only this class reads the list.
    /// </summary>
    public List<VersicherungsNummerRueckmeldung> RueckgemeldeteVersicherungsNummern
    {
        private get;
        set;
    }

    // Breite der Spalten
    private readonly int[] spaltenBreite = new int[10] { 400, 100, 100, 100, 120, 180, 100, 100, 180, 120 };
    /// <summary>
    /// These indices select widths from spaltenBreite. A column's x is the left margin plus the
    /// widths of the columns before it on that line. Header and detail rows add the same widths in
    /// the same order, so their columns line up.
    /// </summary>
    private const int BreiteDatei = 0;
    private const int BreiteVom = 1;
    private const int BreiteKk = 2;
    private const int BreitePeNr = 4;
    private const int BreiteName = 5;
    private const int BreiteVorName = 6;
    private const int BreiteGebDat = 7;
    private const int BreiteVsNr = 8;
    private const int BreiteBeschBeg = 9;

    /// <summary>
    /// A field initializer can't read instance members, so printFont12 is a static font from the
    /// base class.
    /// </summary>
    private readonly int abstandDetailBereich = printFont12.Height;

    /// <summary>
    /// Ausgabe des Kopfbereichs
    /// </summary>
    /// <param name="e"></param>
    private void DruckeKopfzeile(PrintPageEventArgs e)
    {
        // Oberer Rand
        zeile = e.MarginBounds.Top;

        // Drucken der Überschrift und des Logos
        e.Graphics.DrawString("Rückgemeldete Versicherungsnummern", printFont14B, Brushes.Black,
            e.MarginBounds.Left, e.MarginBounds.Top);
        // The 90x44 logo is right-aligned to the margin and raised 10 units above the top margin.
        e.Graphics.DrawImage(Properties.Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90,
            44);

        // Two title-font heights leave a blank line below the title before the column headings.
        zeile += printFont14B.Height;
        zeile += printFont14B.Height;

        // Spalten-Überschriften
        var x = e.MarginBounds.Left;
        e.Graphics.DrawString("Datei", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteDatei];
        e.Graphics.DrawString("vom", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteVom];
        e.Graphics.DrawString("Krankenkasse", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteKk];
        e.Graphics.DrawString("Betrieb", printFont9, Brushes.Black, x, zeile);

        zeile += printFont12.Height;

        // Second heading line. With the current widths: Name starts at Left+120, Vorname at +300,
        // Geb.-Datum at +400, Versicherungs-Nr. at +500, Besch.-Beginn at +680 and Prüfergebnis at
        // +800.
        x = e.MarginBounds.Left;
        e.Graphics.DrawString("Personal-Nr.", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreitePeNr];
        e.Graphics.DrawString("Name", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteName];
        e.Graphics.DrawString("Vorname", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteVorName];
        e.Graphics.DrawString("Geb.-Datum", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteGebDat];
        e.Graphics.DrawString("Versicherungs-Nr.", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteVsNr];
        e.Graphics.DrawString("Besch.-Beginn.", printFont9, Brushes.Black, x, zeile);
        x += spaltenBreite[BreiteBeschBeg];
        e.Graphics.DrawString("Prüfergebnis", printFont9, Brushes.Black, x, zeile);

        zeile += printFont9.Height;

        // Linie
        e.Graphics.DrawLine(blackPen, e.MarginBounds.Left,
            zeile,
            e.MarginBounds.Left + e.MarginBounds.Width, zeile);

        // This leaves a gap after the rule, so zeile ends where the first record begins.
        zeile += abstandDetailBereich;
    }


    /// <summary>
    /// Ausgabe des Fussbereichs
    /// </summary>
    /// <param name="e"></param>
    private void DruckeFusszeile(PrintPageEventArgs e)
    {
        // The footer is placed from the bottom margin, whatever zeile held before. The rule sits
        // one 9pt height above the bottom margin, and the text line starts at the margin itself.
        zeile = e.MarginBounds.Bottom - printFont9.Height;
        e.Graphics.DrawLine(blackPen, e.MarginBounds.Left,
            zeile,
            e.MarginBounds.Left + e.MarginBounds.Width, zeile);
        zeile += printFont9.Height;

        // Version links
        e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black,
            e.MarginBounds.Left, zeile);

        // Druck-Datum zentriert
        string str = $"Druckdatum: {druckDatum:dd.MM.yyyy HH:mm:ss}";
        // The date is centred within a box as wide as the margins and one 9pt line tall.
        var rect = new Rectangle(e.MarginBounds.Left, zeile, e.MarginBounds.Width, printFont9.Height);
        using (var formatierung = new StringFormat
               {
                   Alignment = StringAlignment.Center,
                   LineAlignment = StringAlignment.Center
               })
        {
            e.Graphics.DrawString(str, printFont9, Brushes.Black, rect, formatierung);
        }


        str = $"Seite: {aktuelleSeite}";
        // Measuring the text lets its right edge meet the right margin.
        var width = e.Graphics.MeasureString(str, printFont9).Width;
        e.Graphics.DrawString(str, printFont9, Brushes.Black,
            e.MarginBounds.Right - width, zeile);
    }


    public void DruckeSeiten(object sender, PrintPageEventArgs e)
    {
        // Header-Footer-Bereich berücksichtigen
        int headerFooterBereichsHoeheMeasureText = printFont14B.Height * 2 +
                                                   printFont9.Height +
                                                   abstandDetailBereich;
        int headerFooterBereichsHoeheManuellerFaktor = printFont9.Height;
        var groesseDetailBereich = RectangleF.Inflate(e.MarginBounds, default,
            -headerFooterBereichsHoeheMeasureText - headerFooterBereichsHoeheManuellerFaktor);

        // Berechnen der Anzahl der Zeilen auf der Seite
        var anzahlZeilenAufSeite = groesseDetailBereich.Height / printFont12.Height;
        groesseDetailBereich.Height = anzahlZeilenAufSeite * printFont12.Height;

        // Format fuer die Abschneidung von Texten
        using (var formatierung = new StringFormat {Trimming = StringTrimming.EllipsisCharacter})
        {
            //Druck der Kopfzeile
            DruckeKopfzeile(e);

            // The loop resumes at the inherited index, not at zero, so each page call continues
            // where the last page stopped. An empty list prints only the header and footer.
            while (index < RueckgemeldeteVersicherungsNummern.Count)
            {
                var rueckmeldung = RueckgemeldeteVersicherungsNummern[index];

                //Ersten beide Zeilen drucken
                var x = e.MarginBounds.Left;
                e.Graphics.DrawString(rueckmeldung.Dateiname, printFont9, Brushes.Black, x, zeile, formatierung);
                x += spaltenBreite[BreiteDatei];
                e.Graphics.DrawString($"{rueckmeldung.ErstellDatum:dd.MM.yyyy}", printFont9, Brushes.Black, x, zeile,
                    formatierung);
                x += spaltenBreite[BreiteVom];
                e.Graphics.DrawString(rueckmeldung.KrankenkassenBetriebsnummer, printFont9, Brushes.Black, x, zeile,
                    formatierung);
                x += spaltenBreite[BreiteKk];
                e.Graphics.DrawString(rueckmeldung.ArbeitgeberBetriebsnummer, printFont9, Brushes.Black, x, zeile,
                    formatierung);
                // The second line of the record returns to the left margin and is one 12pt height
                // lower.
                x = e.MarginBounds.Left;
                zeile += printFont12.Height;
                e.Graphics.DrawString(rueckmeldung.Personalnummer, printFont9, Brushes.Black, x, zeile, formatierung);
                x += spaltenBreite[BreitePeNr];
                e.Graphics.DrawString(rueckmeldung.Name, printFont9, Brushes.Black, x, zeile, formatierung);
                x += spaltenBreite[BreiteName];
                e.Graphics.DrawString(rueckmeldung.Vorname, printFont9, Brushes.Black, x, zeile, formatierung);
                x += spaltenBreite[BreiteVorName];
                e.Graphics.DrawString($"{rueckmeldung.Geburtsdatum:dd.MM.yyyy}", printFont9, Brushes.Black, x, zeile,
                    formatierung);
                x += spaltenBreite[BreiteGebDat];
                e.Graphics.DrawString(rueckmeldung.Versicherungsnummer, printFont9, Brushes.Black, x, zeile,
                    formatierung);
                x += spaltenBreite[BreiteVsNr];
                e.Graphics.DrawString($"{rueckmeldung.BeschaeftigungsBeginn:dd.MM.yyyy}", printFont9, Brushes.Black, x,
                    zeile, formatierung);
                x += spaltenBreite[BreiteBeschBeg];
                e.Graphics.DrawString(rueckmeldung.PruefErgebnis, printFont9, Brushes.Black, x, zeile, formatierung);

                // Each record takes three 12pt heights: two text lines, then the rule drawn after
                // the second line, then a gap before the next record.
                zeile += printFont12.Height;

                // Linie
                e.Graphics.DrawLine(blackPen, e.MarginBounds.Left,
                    zeile,
                    e.MarginBounds.Left + e.MarginBounds.Width, zeile);

                zeile += printFont12.Height;

                // Pruefung ob die Zeilen nicht mehr auf die Seite passen
                if (zeile > e.MarginBounds.Height)
                {
                    // The check runs only after a record is fully drawn, so a record is never
                    // split across pages. The footer is drawn first, while zeile still holds the
                    // content position.
                    DruckeFusszeile(e);
                    aktuelleSeite++;
                    // Advancing index before returning keeps the record just drawn from being
                    // printed again at the top of the next page.
                    index++;

                    // es folgt noch eine weitere Seite
                    e.HasMorePages = true;
                    return;
                }

                index++;
            }
        }

        // Reached only when the list is exhausted. The last page gets its footer, and HasMorePages
        // set to false ends the print job.
        DruckeFusszeile(e);

        // wir haben keine Seite mehr
        e.HasMorePages = false;
    }
}
