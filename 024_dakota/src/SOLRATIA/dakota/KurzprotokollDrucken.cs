/*
 * Prints the short protocol as a table through a PrintPage handler, DruckeSeiten, which the print
 * system calls once per page. Each call draws the header with the column titles, then the
 * unfiltered protocol entries row by row, then a footer with version, print time and page number.
 * The fields zeile (current vertical position), index (next entry) and aktuelleSeite carry state
 * between the helper methods and across page calls, so one instance serves one print run. Before a
 * row is drawn, ZeilenHoehe computes its height by walking the same column sequence that the
 * drawing code uses. The column layout depends on DakotaVariante.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Solratia.dakota
{
    /// <summary>
    /// Drucken des Kurzprotokolls
    /// </summary>
    public class KurzprotokollDrucken
    {
        /// <summary>
        /// Captured once when the object is created, so every page of the run shows the same print
        /// time in its footer.
        /// </summary>
        private readonly DateTime druckDatum = DateTime.Now;
        /// <summary>
        /// Page number shown in the footer. It starts at 1 and is raised in DruckeSeiten only when
        /// a page ends full and another page is requested.
        /// </summary>
        private int aktuelleSeite = 1;

        /// <summary>
        /// Vertical gap between the separator line under the column titles and the first entry row
        /// of each page.
        /// </summary>
        private const int AbstandDetailBereich = 30;

        /// <summary>
        /// The fonts are static, so all instances share them. printFont9 is used for column titles,
        /// cell text and footer, and its Height also sets the header and footer spacing.
        /// </summary>
        private static readonly Font printFont9 = new Font("Arial", 9);
        private static readonly Font printFont14B = new Font("Arial", 14, FontStyle.Bold);
        private static readonly Pen blackPen = new Pen(Color.Black, 1);

        /// <summary>
        /// Current vertical drawing position. DruckeKopfzeile resets it to the top margin, each
        /// printed row advances it by the row height, and DruckeFusszeile moves it to the bottom
        /// margin.
        /// </summary>
        private int zeile;
        /// <summary>
        /// Position in ProtokollEintraege of the next entry to consider. It keeps its value between
        /// PrintPage calls, so each page continues where the previous one stopped, and nothing in
        /// this class sets it back for a second run.
        /// </summary>
        private int index;

        /// <summary>
        /// Liefert den Name des Absenders/Empfängers anhand des Krankenkassennamen/EGK-Kartennummer
        /// </summary>
        public delegate string ErmittleNameDesAbsendersOderEmpfaengers(string id);

        /// <summary>
        /// Methode, um Anhand des Krankenkassennamen/EGK-Kartennummer den Absender/Empfänger zu ermitteln
        /// </summary>
        public ErmittleNameDesAbsendersOderEmpfaengers ErmittleName { private get; set; }

        /// <summary>
        /// Version von DAKOTA
        /// </summary>
        public string DakotaVersion { private get; set; }

        /// <summary>
        /// Liste der Protokolleinträge
        /// </summary>
        public List<Protokoll.ProtokollEintrag> ProtokollEintraege { private get; set; }

        /// <summary>
        /// Variante von DAKOTA
        /// </summary>
        public Variante.DakotaVariante DakotaVariante { private get; set; }

        /// <summary>
        /// Kopfbereich des Druckes
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            // Startposition setzen
            zeile = e.MarginBounds.Top;

            // Ausgabe Überschrift
            e.Graphics.DrawString("Kurzprotokoll", printFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);

            // Logo
            e.Graphics.DrawImage(Properties.Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);

            // Einzeilig abstand
            zeile += printFont14B.Height;

            // Einzelabstand
            zeile += printFont14B.Height;

            // Spaltenbereich
            Int32 startSpalteX = e.MarginBounds.Left;
            // The KsP layout has nine columns: Kasse and Dateifolgenummer replace Absender and
            // Empfänger, and Verarbeitungsbestätigung and Löschauftrag are added. The other layout
            // has seven. Each title is placed at a running X that adds the SpaltenBreite of the
            // previous column, the same arithmetic the row code uses, so titles line up with
            // cells.
            if (DakotaVariante == Variante.DakotaVariante.KsP)
            {
                // Worked for KsP: the titles start at Left plus 0, 120, 220, 320, 520, 720, 920,
                // 1120 and 1220, because columns 2 and 3 are 100 wide, columns 4 to 7 are 200 wide
                // and column 8 is 100 wide.
                e.Graphics.DrawString("Datei", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(1);
                e.Graphics.DrawString("Kasse", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(2);
                e.Graphics.DrawString("Dateifolgenummer", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(3);
                e.Graphics.DrawString("Prüfen", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(4);
                e.Graphics.DrawString("Ver-/Entschlüsseln", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(5);
                e.Graphics.DrawString("Übertragen/Empfangen", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(6);
                e.Graphics.DrawString("Versandart", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(7);
                e.Graphics.DrawString("Verarbeitungsbestätigung", printFont9, Brushes.Black, startSpalteX, zeile);
                // Verarbeitungsbestätigung is column 8 here and in the row code, so the 100 width
                // of SpaltenBreite(8) applies to it. Löschauftrag, as column 9, falls to the
                // default of 200.
                startSpalteX += SpaltenBreite(8);
                e.Graphics.DrawString("Löschauftrag", printFont9, Brushes.Black, startSpalteX, zeile);
            }
            else
            {
                // Worked for this layout: the titles start at Left plus 0, 120, 240, 360, 560, 760
                // and 960, since columns 1 to 3 are 120 wide and columns 4 to 6 are 200 wide.
                e.Graphics.DrawString("Datei", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(1);
                e.Graphics.DrawString("Absender", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(2);
                e.Graphics.DrawString("Empfänger", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(3);
                e.Graphics.DrawString("Prüfen", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(4);
                e.Graphics.DrawString("Ver-/Entschlüsseln", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(5);
                e.Graphics.DrawString("Übertragen/Empfangen", printFont9, Brushes.Black, startSpalteX, zeile);
                startSpalteX += SpaltenBreite(6);
                e.Graphics.DrawString("Versandart", printFont9, Brushes.Black, startSpalteX, zeile);
            }

            // The titles are a single line of printFont9, so one font height moves zeile below
            // them before the separator line is drawn.
            zeile += printFont9.Height;

            // Trenne Kopf- und Detailbereich mit einer Linie
            e.Graphics.DrawLine(blackPen, e.MarginBounds.Left, zeile, e.MarginBounds.Left + e.MarginBounds.Width, zeile);
            // After this gap, zeile is where the first entry row of the page starts.
            zeile += AbstandDetailBereich;
        }

        /// <summary>
        /// Fußzeilenbereich
        /// </summary>
        /// <param name="e">PrintPageEventArgs</param>
        private void DruckeFusszeile(PrintPageEventArgs e)
        {
            // Startposition setzen
            zeile = e.MarginBounds.Bottom - printFont9.Height;

            // Trenne Detail- und Fusszeilenbereich mit einer Linie
            e.Graphics.DrawLine(blackPen, e.MarginBounds.Left, zeile, e.MarginBounds.Left + e.MarginBounds.Width, zeile);
            // After this step zeile equals MarginBounds.Bottom. Version, date and page number are
            // therefore drawn from the bottom margin edge down, below the line that sits one font
            // height above it.
            zeile += printFont9.Height;

            // Ausgabe der Versionsnummer
            e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, e.MarginBounds.Left, zeile);

            // Ausgabe des Druckdatums
            var ausgabe = string.Format(DakotaConstant.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", druckDatum);
            // The date is centred over the full margin width by drawing it into a rectangle with
            // centred alignment, whatever its length.
            var rect = new Rectangle(e.MarginBounds.Left, zeile, e.MarginBounds.Width, printFont9.Height);
            var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            e.Graphics.DrawString(ausgabe, printFont9, Brushes.Black, rect, format);

            ausgabe = string.Format(DakotaConstant.FormatProvider, "Seite: {0}", aktuelleSeite);
            // The page text is measured so that it ends flush with the right margin, with its X
            // set to Right minus its measured width.
            var size = e.Graphics.MeasureString(ausgabe, printFont9).Width;

            // Ausgabe der Seitenzahl
            e.Graphics.DrawString(ausgabe, printFont9, Brushes.Black, e.MarginBounds.Right - size, zeile);
        }

        /// <summary>
        /// Returns the width of a column by its 1-based index for the current variant; the value is
        /// added to positions taken from MarginBounds.Left. For KsP, index 1 is 120, indexes 2, 3
        /// and 8 are 100, and all others are 200. Otherwise, indexes 1 to 3 are 120, index 7 is
        /// 100, and all others are 200. Header, row height and row drawing all take their X offsets
        /// and wrap widths from here, so a change here moves all three together.
        /// </summary>
        private int SpaltenBreite(int spaltenIndex)
        {
            if (DakotaVariante == Variante.DakotaVariante.KsP)
            {
                switch (spaltenIndex)
                {
                    case 1: // Dateinamen
                        return 120;
                    case 2: // Kasse
                    case 3: // Dateifolgennummer
                    case 8: // Löschauftrag
                        return 100;
                }
            }
            else
            {
                switch (spaltenIndex)
                {
                    case 1: // Dateinamen
                    case 2: // Absender
                    case 3: // Empfänger
                        return 120;
                    case 7: // Versandart
                        return 100;
                }
            }

            return 200; // Default
        }

        /// <summary>
        /// Draws one cell. The text is measured with the column width as the wrap limit and then
        /// drawn into a rectangle of that width and the rounded-up measured height, so long text
        /// wraps inside its column instead of running into the next one. Drawing uses printFont9
        /// whatever the font argument is; the argument only affects measurement, and every caller
        /// passes printFont9.
        /// </summary>
        private void DruckeSpalte(PrintPageEventArgs e, int spaltenIndex, int x, int y, string text, Font font)
        {
            var breite = SpaltenBreite(spaltenIndex);

            var size = e.Graphics.MeasureString(text, font, breite);
            var rect = new Rectangle(x, y, breite, (int)Math.Ceiling(size.Height));

            e.Graphics.DrawString(text, printFont9, Brushes.Black, rect);
        }

        /// <summary>
        /// Does the same measurement as DruckeSpalte without drawing and returns the height the
        /// cell would take; x and y do not change the result. The measured height is rounded up, so
        /// 28.2 becomes 29, and a row is never shorter than its tallest wrapped text.
        /// </summary>
        private int DruckeSpaltenHoehe(PrintPageEventArgs e, int spaltenIndex, int x, int y, string text, Font font)
        {
            var breite = SpaltenBreite(spaltenIndex);

            var size = e.Graphics.MeasureString(text, font, breite);
            var rect = new Rectangle(x, y, breite, (int)Math.Ceiling(size.Height));
            return rect.Height;
        }

        /// <summary>
        /// Computes an entry's row height as the maximum of the wrapped heights of all its cells.
        /// It walks the columns in the same order and with the same texts as DruckeSeiten, so the
        /// fit test there matches what is then drawn. A column added or changed in one of the two
        /// places must be changed in the other as well, or rows will overlap or leave gaps.
        /// </summary>
        private int ZeilenHoehe(PrintPageEventArgs e, Protokoll.ProtokollEintrag protokollEintrag, int x, int y)
        {
            int spaltenIndex = 1;
            int maxHoehe = 0;
            int theX = x;

            #region Dateiname
            // Each column passes its own index so that the measurement wraps at that column's
            // width. The running theX only mirrors the drawing code and has no effect on the
            // height.
            maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, x, y, Protokoll.ProtokollEintrag.DateinamenWert(protokollEintrag), printFont9));

            theX += SpaltenBreite(spaltenIndex);
            #endregion

            if (DakotaVariante == Variante.DakotaVariante.KsP)
            {
                #region Kassenart
                spaltenIndex++;
                maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, Protokoll.ProtokollEintrag.KassenartWert(protokollEintrag), printFont9));
                theX += SpaltenBreite(spaltenIndex);
                #endregion

                #region Dateifolgenummer
                spaltenIndex++;
                maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, Protokoll.ProtokollEintrag.DateifolgeNummerWert(protokollEintrag), printFont9));
                theX += SpaltenBreite(spaltenIndex);
                #endregion
            }
            else
            {
                #region Absender
                spaltenIndex++;
                // In the non-KsP variant ErmittleName must be set. It turns the sender and
                // receiver identifiers into display names and is called again when the row is
                // drawn.
                maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, ErmittleName(Protokoll.ProtokollEintrag.AbsenderWert(protokollEintrag)), printFont9));
                theX += SpaltenBreite(spaltenIndex);
                #endregion

                #region Empfänger
                spaltenIndex++;
                maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, ErmittleName(Protokoll.ProtokollEintrag.EmpfaengerWert(protokollEintrag)), printFont9));
                theX += SpaltenBreite(spaltenIndex);
                #endregion
            }

            #region Prüfzeitpunkt
            spaltenIndex++;
            var pruefZeit = Protokoll.ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out var resultPruefen, out var textPruefen);

            // The cell text is the formatted time followed by a space and the status text, or only
            // the status text when no time is returned. The result out values are not used in this
            // class.
            var text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}{1}", 
                pruefZeit.HasValue ? String.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", pruefZeit) : String.Empty, 
                textPruefen);
            maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, text, printFont9));
            theX += SpaltenBreite(spaltenIndex);
            #endregion

            #region Ver/-Entschluesselungszeitpunkt
            spaltenIndex++;
            var aktualisierungZeit = Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out var resultVerEntschl, out var textVerEntschl);
            text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                aktualisierungZeit.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", aktualisierungZeit) : String.Empty, 
                textVerEntschl);
            
            maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, text, printFont9));
            theX += SpaltenBreite(spaltenIndex);
            #endregion

            #region Uebertragen-/Empfangen Zeitpunkt
            spaltenIndex++;
            var absendeZeit = Protokoll.ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out var resultTransfer, out var textTransfer);
            text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                absendeZeit.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", absendeZeit) : String.Empty, 
                textTransfer);
            
            maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, text, printFont9));
            theX += SpaltenBreite(spaltenIndex);
            #endregion

            #region Versandart
            spaltenIndex++;
            maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, Protokoll.ProtokollEintrag.UebertragungsArtWert(protokollEintrag), printFont9));
            theX += SpaltenBreite(spaltenIndex);
            #endregion

            if (DakotaVariante == Variante.DakotaVariante.KsP)
            {
                #region Verarbeitungsbestätigungzeitpunkt
                spaltenIndex++;
                // The confirmation step is seeded, by ref, with the transfer step's result and
                // text. The deletion step below is seeded with the confirmation outcome, so these
                // columns are evaluated as a chain; DruckeSeiten repeats the same chain so that
                // measured and drawn texts agree.
                var resultVerBstaetig = resultTransfer;
                var textVerBstaetig = textTransfer;
                var verarbeitungBestaetigung = Protokoll.ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, ref resultVerBstaetig, ref textVerBstaetig);
                text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                    verarbeitungBestaetigung.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", verarbeitungBestaetigung) : String.Empty, 
                    textVerBstaetig);
                
                maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, text, printFont9));
                theX += SpaltenBreite(spaltenIndex);
                #endregion

                #region Löschauftragzeitpunkt
                spaltenIndex++;
                var resultLoeschAuftrag = resultVerBstaetig;
                var textLoeschAuftrag = textVerBstaetig;
                var loeschAuftrag = Protokoll.ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, ref resultLoeschAuftrag, ref textLoeschAuftrag);
                text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                    loeschAuftrag.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", loeschAuftrag) : String.Empty, 
                    textLoeschAuftrag);
                
                // Last column, so theX is not advanced.
                maxHoehe = Math.Max(maxHoehe, DruckeSpaltenHoehe(e, spaltenIndex, theX, y, text, printFont9));
                #endregion
            }

            return maxHoehe;
        }

        /// <summary>
        /// Kurzprotokoll seitenweise drucken - Wenn nicht alle Protokolleinträge auf eine Seite passen, wird über
        /// <see cref="PrintPageEventArgs.HasMorePages"/> eine weitere Seite angefordert.
        /// </summary>
        /// <param name="sender">Das sendende Objekt</param>
        /// <param name="e">PrintPageEventArgs, die für die Detailinformation seitenweise gesetzt werden</param>
        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            // Kopfbereich drucken
            DruckeKopfzeile(e);

            // fehlerhafterEintrag stays false until the first unfiltered entry of this page has
            // been placed. While it is false the fit test is skipped, so the first entry on a page
            // is printed even when it is taller than the space left, and an oversized entry cannot
            // stall the run.
            var fehlerhafterEintrag = false;
            // Set when the loop stops for lack of space rather than because all entries were
            // handled. It decides whether another page is requested.
            var seiteVoll = false;
            // Alle Protokolleinträge betrachten bzw. bis alle in der vorgesehenen Druckzeile gedruckt wurden
            for (; index < ProtokollEintraege.Count; index++)
            {
                // Filtered entries are skipped without using space. Because the loop starts from
                // index, a page resumes with the entry that did not fit on the previous page.
                var protokollEintrag = ProtokollEintraege[index];

                // Sofern der Protokolleintrag nicht gefiltert ist, wird dieser gedruckt
                if (!protokollEintrag.Gefiltert)
                {
                    // Prüfung, ob der Druckbereich bereits ausgenutzt wurde
                    var spaltenIndex = 1;
                    Int32 startSpalteX = e.MarginBounds.Left;
                    // The height is computed before drawing so that a row that does not fit moves
                    // whole to the next page instead of being cut off.
                    var zeilenHoehe = ZeilenHoehe(e, protokollEintrag, startSpalteX, zeile);
                    // The row's bottom, zeile plus its height, is compared with
                    // MarginBounds.Height. Example: at zeile 900 a row 40 high reaches 940, so
                    // with a height of 930 the loop stops here.
                    if (fehlerhafterEintrag && zeile + zeilenHoehe > e.MarginBounds.Height)
                    {
                        // Der Protokolleintrag ist nicht vollständig gedruckt worden, die Seite abbrechen
                        seiteVoll = true;
                        // Leaving before the loop increment keeps index on this entry, so the next
                        // PrintPage call starts with it.
                        break;
                    }
                    fehlerhafterEintrag = true;

                    #region Dateiname

                    // From here the cells are drawn in the same order in which ZeilenHoehe
                    // measured them. Each is placed at zeile and at the running X advanced by the
                    // previous column's width.
                    DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, Protokoll.ProtokollEintrag.DateinamenWert(protokollEintrag), printFont9);
                    startSpalteX += SpaltenBreite(spaltenIndex);
                    #endregion

                    if (DakotaVariante == Variante.DakotaVariante.KsP)
                    {
                        #region Kassenart
                        spaltenIndex++;
                        DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, Protokoll.ProtokollEintrag.KassenartWert(protokollEintrag), printFont9);
                        startSpalteX += SpaltenBreite(spaltenIndex);
                        #endregion

                        #region Dateifolgenummer
                        spaltenIndex++;
                        DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, Protokoll.ProtokollEintrag.DateifolgeNummerWert(protokollEintrag), printFont9);
                        startSpalteX += SpaltenBreite(spaltenIndex);
                        #endregion
                    }
                    else
                    {
                        #region Absender
                        spaltenIndex++;
                        DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, ErmittleName(Protokoll.ProtokollEintrag.AbsenderWert(protokollEintrag)), printFont9);
                        startSpalteX += SpaltenBreite(spaltenIndex);
                        #endregion

                        #region Empfänger
                        spaltenIndex++;
                        DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, ErmittleName(Protokoll.ProtokollEintrag.EmpfaengerWert(protokollEintrag)), printFont9);
                        startSpalteX += SpaltenBreite(spaltenIndex);
                        #endregion
                    }

                    #region Prüfzeitpunkt
                    spaltenIndex++;
                    var pruefZeit = Protokoll.ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out var resultPruefen, out var textPruefen);

                    // The text matches ZeilenHoehe, except that ZeilenHoehe uses CurrentCulture
                    // for the outer format here.
                    var text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                        pruefZeit.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", pruefZeit) : String.Empty, 
                        textPruefen);
                    DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, text, printFont9);
                    startSpalteX += SpaltenBreite(spaltenIndex);
                    #endregion

                    #region Ver/-Entschluesselungszeitpunkt
                    spaltenIndex++;
                    var aktualisierungZeit = Protokoll.ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out var resultVerEntschl, out var textVerEntschl);
                    text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                        aktualisierungZeit.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", aktualisierungZeit) : String.Empty, 
                        textVerEntschl);
                    
                    DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, text, printFont9);
                    startSpalteX += SpaltenBreite(spaltenIndex);
                    #endregion

                    #region Uebertragen-/Empfangen Zeitpunkt
                    spaltenIndex++;
                    var absendeZeit = Protokoll.ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out var resultTransfer, out var textTransfer);
                    text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                        absendeZeit.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", absendeZeit) : String.Empty, 
                        textTransfer);
                    
                    DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, text, printFont9);
                    startSpalteX += SpaltenBreite(spaltenIndex);
                    #endregion

                    #region Versandart
                    spaltenIndex++;
                    DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, Protokoll.ProtokollEintrag.UebertragungsArtWert(protokollEintrag), printFont9);
                    startSpalteX += SpaltenBreite(spaltenIndex);
                    #endregion


                    if (DakotaVariante == Variante.DakotaVariante.KsP)
                    {
                        #region Verarbeitungsbestätigungzeitpunkt
                        spaltenIndex++;
                        // Seeded from the transfer outcome exactly as in ZeilenHoehe, so the
                        // measured and the drawn text are the same.
                        var resultVerBstaetig = resultTransfer;
                        var textVerBstaetig = textTransfer;
                        var verarbeitungBestaetigung = Protokoll.ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, ref resultVerBstaetig, ref textVerBstaetig);
                        text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                            verarbeitungBestaetigung.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", verarbeitungBestaetigung) : String.Empty, 
                            textVerBstaetig);
                        
                        DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, text, printFont9);
                        startSpalteX += SpaltenBreite(spaltenIndex);
                        #endregion

                        #region Löschauftragzeitpunkt
                        spaltenIndex++;
                        var resultLoeschAuftrag = resultVerBstaetig;
                        var textLoeschAuftrag = textVerBstaetig;
                        var loeschAuftrag = Protokoll.ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, ref resultLoeschAuftrag, ref textLoeschAuftrag);
                        text = string.Format(DakotaConstant.FormatProvider, "{0}{1}", 
                            loeschAuftrag.HasValue ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", loeschAuftrag) : String.Empty, 
                            textLoeschAuftrag);
                        
                        // Last column, so startSpalteX is not advanced.
                        DruckeSpalte(e, spaltenIndex, startSpalteX, zeile, text, printFont9);
                        #endregion
                    }


                    // Um die benötigte Zeilenhöhe für einen Protokolleintrag wird die Zeile angepasst
                    zeile += zeilenHoehe;
                }
            }

            // Fusszeilenbereich drucken
            DruckeFusszeile(e);

            // Das Drucken von mehreren Seiten kann unter Verwendung von e.HasMorePages geregelt werden
            if (seiteVoll)
            {
                // The page counter is raised only when another page follows, so each footer shows
                // the number of its own page.
                aktuelleSeite++;
                // Setting HasMorePages to true makes the print system call DruckeSeiten again for
                // the next page, with index and aktuelleSeite carried over.
                e.HasMorePages = true;
            }
            else
            {
                // Ends the print job. This also happens when no unfiltered entries are left, in
                // which case the page holds only the header and footer.
                e.HasMorePages = false;
            }
        }
    }
}
