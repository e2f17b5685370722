/*
 * Renders a two-page printed application form for a data-exchange certificate, drawing labels,
 * boxes, lines and the applicant's data straight onto a System.Drawing.Printing page. DruckeSeiten
 * is the PrintPage handler: it uses the _seite counter to choose DruckeSeite1 or DruckeSeite2,
 * then draws a shared footer and moves the counter on. Both page methods start with
 * DruckeKopfzeile and then lay out content top to bottom by adding fixed steps to the shared
 * _zeile cursor, so each y position depends on every step before it. Callers fill the write-only
 * properties before printing starts, and DakotaVariante (LE or AG) decides which identifier row,
 * footnote and attachment line are drawn black rather than gray.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using SOLRATIA.dakota.Drucken.Properties;

namespace SOLRATIA.dakota
{
    /// <summary>
    /// Draws the certificate application form one page per PrintPage event; coordinates are in the
    /// print Graphics' default page units (hundredths of an inch), with x measured from the left
    /// page edge and y driven by _zeile.
    /// </summary>
    public class ZertifizierungsAntragDrucken
    {
        /// <summary>
        /// Shared by all instances; Font(string, float) sizes are in points. The suffix says the
        /// style: B bold, U underline, BU both.
        /// </summary>
        private static readonly Font PrintFont6 = new Font("Arial", 6);
        private static readonly Font PrintFont6B = new Font("Arial", 6, FontStyle.Bold);
        private static readonly Font PrintFont8 = new Font("Arial", 8);
        private static readonly Font PrintFont8B = new Font("Arial", 8, FontStyle.Bold);
        private static readonly Font PrintFont9 = new Font("Arial", 9);
        private static readonly Font PrintFont9B = new Font("Arial", 9, FontStyle.Bold);
        private static readonly Font PrintFont9BU = new Font("Arial", 9, FontStyle.Bold|FontStyle.Underline);
        private static readonly Font PrintFont9U = new Font("Arial", 9, FontStyle.Underline);
        private static readonly Font PrintFont10 = new Font("Arial", 10);
        private static readonly Font PrintFont10B = new Font("Arial", 10, FontStyle.Bold);
        private static readonly Font PrintFont10BU = new Font("Arial", 10, FontStyle.Bold|FontStyle.Underline);
        private static readonly Font PrintFont12 = new Font("Arial", 12);
        private static readonly Font PrintFont12B = new Font("Arial", 12, FontStyle.Bold);

        /// <summary>
        /// GrayPen outlines the boxes of the identifier row that does not apply to the current
        /// variant, BlackPen those that do.
        /// </summary>
        private static readonly Pen GrayPen = new Pen(Color.LightGray);
        private static readonly Pen BlackPen = new Pen(Color.Black, 1);

        /// <summary>
        /// Vertical step for one text line within a block; also used as the gap between a field
        /// value and the line it sits on.
        /// </summary>
        private const int ZeilenAbstand = 15;
        /// <summary>
        /// Vertical step between a section heading and its body, or between single-line form
        /// fields.
        /// </summary>
        private const int AbsatzAbstand = 25;
        /// <summary>
        /// Page counter, 1-based. Only the constructor sets it to 1, so one instance drives exactly
        /// one print run of pages 1 and 2.
        /// </summary>
        private int _seite;

        /// <summary>
        /// Left margin in page units; some draw calls write the same value as the literal 80.
        /// </summary>
        private const int LinkerRand = 80;
        /// <summary>
        /// Vertical cursor shared by all drawing methods; each method reads it for its y positions
        /// and adds its own steps, so calls must happen in order.
        /// </summary>
        private int _zeile;

        /// <summary>
        /// Form text split into runs so that single words can be drawn in a different font between
        /// them; callers measure each run and place the next one right after it.
        /// </summary>
        private static class TextZeilen
        {
            /// <summary>
            /// The embedded newline makes DrawString render this as two lines at the header
            /// position.
            /// </summary>
            public const string Kopfzeile = "SOLRATIA Musterdienste für den \nDatenaustausch GmbH";

            public const string Punkt1Str1 = "Achtung! Bitte beachten:";
            public const string Punkt1Str2 = "Geben Sie zur Beantragung entweder Ihr IK ";
            public const string Punkt1Str3 = "oder";
            public const string Punkt1Str4 = "Ihre Betriebsnummer bzw. Zahlstellennummer an, nicht aber beide";
            /// <summary>
            /// Drawn as one DrawString call; the embedded newlines give five lines, which is why
            /// the caller advances _zeile by 90 after it.
            /// </summary>
            public const string Punkt1Str5 =
                "zusammen in einem Antrag. Die Angaben in den mit * gekennzeichneten Feldern dienen der eindeutigen Identifizierung\n" +
                "des Antragstellers und müssen mit Ihren Angaben aus Ihrer Schlüsseldatei (Dateiformat: 12345678.p10)\n" +
                "übereinstimmen. Zudem muss im Arbeitgeberverfahren eine Kopie des Zuteilungsbescheids Ihrer Betriebsnummer bzw.\n"+
                "Zahlstelle und im Leistungserbringerverfahren eine Kopie des Vergabebescheids für Ihr Institutionskennzeichen\n" +
                "beigefügt werden.";
            public const string Punkt1Str6 = "Aus technischen Gründen verwenden Sie bitte bei der elektronischen Eingabe ";
            public const string Punkt1Str7 = "keine";
            public const string Punkt1Str8 = "Umlaute ( ä, ö, ü etc.) oder";
            public const string Punkt1Str9 = "Sonderzeichen ( ß, +,  &, Semikolon, Unterstrich, Komma, \\, Anführungszeichen, §, etc.)";
            public const string Punkt1Str10 = "Das Trust Center kann ";
            public const string Punkt1Str11 = "nur";
            public const string Punkt1Str12 = "folgende Sonderzeichen maschinell verarbeiten: Leerschritt, /, Minus, Punkt und (Klammer).";
            public const string Punkt1Str13 = "(siehe: \"Ausfüllhilfe zum Zertifizierungsantrag\")";

            public const string Punkt2Str1 = "Zur Feststellung der Indentität des verantwortlichen Ansprechpartners ist es notwendig, eine Kopie des";
            public const string Punkt2Str2 = "Personalausweises , Reisepasses";
            public const string Punkt2Str3 = "oder ";
            public const string Punkt2Str4 = "Führerscheins";
            public const string Punkt2Str5 = "des Ansprechpartners beizufügen";

            public const string Punkt6Str1 = "Eine Sperrung darf nur schriftlich vom Antragsteller des veröffentlichten Zertifikates beauftragt werden. Hierzu ist das";
            public const string Punkt6Str2 = "Formblatt für einen Sperrauftrag von unserer Web-Seite";
            public const string WwwTrustCenterInfo = "www.zertifikatsstelle.example";
            public const string Punkt6Str4 = "unter dem Menüpunkt \"Unterlagen zum";
            public const string Punkt6Str5 = "Download\" zu verwenden.";

            public const string Punkt8Str1 = "Das Entgelt für die Zertifizierung entnehmen Sie bitte der Trust Center-Webseite unter";
            public const string Punkt8Str3 = "→";
            public const string Punkt8Str4 = "\"Preise/AGB\". Sofern nicht gesondert ausgewiesen, wird jeder Zertifizierungsvorgang in Rechnung gestellt.";

            public const string Punkt9Str1 = "Ich bestätige diesen Auftrag gemäß den";
            public const string Punkt9Str2 = "Leistungsbeschreibungen des Trust Centers der SOLRATIA GmbH,";
            public const string Punkt9Str3 = "die zum";

            public const string Punkt9Str4 = "Download auf unserer Internetseite (";
            public const string Punkt9Str6 = "→ \"Unterlagen zum Download\") zur Verfügung stehen.";
        }

        /// <summary>
        /// Write-only from outside: callers set these values before printing and only this class
        /// reads them. LE and AG select which identifier row is active.
        /// </summary>
        public Variante.DakotaVariante DakotaVariante { private get; set; }
        public string Id { private get; set; }

        public string Institution { private get; set; }
        public string Ansprechpartner { private get; set; }
        public string Strasse { private get; set; }
        public string Land { private get; set; }
        public string Postleitzahl { private get; set; }
        public string Ort { private get; set; }
        public string Telefon { private get; set; }
        public string Telefax { private get; set; }
        public string EmailAdresse { private get; set; }
        public string Kennwort { private get; set; }
        /// <summary>
        /// These two flags decide which checkboxes receive an "X": the e-mail reply box, and which
        /// of the two submission boxes in section 4.
        /// </summary>
        public bool ZertifizierungsantwortAnDieseEmailAdresseVerschicken { private get; set; }
        public bool ZertifizierungsAntragOnlineUebermittelt { private get; set; }
        /// <summary>
        /// Drawn in blue after "per E-Mail, "; null prints nothing.
        /// </summary>
        public string TrustCenterEmailAdresse { private get; set; }

        /// <summary>
        /// Billing address for section 7 on page 2; each null value prints as an empty string while
        /// its underline is still drawn.
        /// </summary>
        public string RechnungInstitution { private get; set; }
        public string RechnungAnsprechpartner { private get; set; }
        public string RechnungStrassePostfach { private get; set; }
        public string RechnungLand { private get; set; }
        public string RechnungPostleitzahl { private get; set; }
        public string RechnungOrt { private get; set; }

        /// <summary>
        /// HashCode and AntragGestelltAm are drawn only when non-empty; AuftragsNummer adds the
        /// order suffix to the page 2 stamp only when non-empty.
        /// </summary>
        public string HashCode { private get; set; }
        public string AuftragsNummer { private get; set; }
        public string DakotaVersion { private get; set; }
        public string AntragGestelltAm { private get; set; }
        public string LizenzNummer { private get; set; }

        /// <summary>
        /// Starts at page 1 with the cursor at y 40, the same value DruckeSeiten resets it to
        /// before every page.
        /// </summary>
        public ZertifizierungsAntragDrucken()
        {
            _seite = 1;
            _zeile = 40;
        }

        /// <summary>
        /// PrintPage handler. Each call resets the cursor, draws the page that _seite selects,
        /// draws the footer, then advances _seite.
        /// </summary>
        public void DruckeSeiten(object sender, PrintPageEventArgs e)
        {
            // Every page starts its layout at y 40, so nothing from the previous page's cursor
            // carries over.
            _zeile = 40;

            // Values of _seite other than 1 and 2 match no case; only the footer is drawn then.
            switch (_seite)
            {
                case 1:
                    // Requests another PrintPage event, so the next call prints page 2.
                    e.HasMorePages = true;
                    DruckeSeite1(e);
                    break;
                case 2:
                    // HasMorePages is not set here, so it stays at its per-page default of false
                    // and the job ends after page 2.
                    DruckeSeite2(e);
                    break;
            }

            // Footer row at y 1120, drawn on every page after the body: version at the left
            // margin, a fixed text in the middle, page number on the right.
            e.Graphics.DrawString(DakotaVersion ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand, 1120);
            e.Graphics.DrawString("Stand: 27.03.2012", PrintFont9, Brushes.Black, 370, 1120);
            // The total of two pages is fixed in the text; only the current page number comes from
            // _seite.
            e.Graphics.DrawString(string.Format("Seite: {0} von 2", _seite), PrintFont9, Brushes.Black, 665, 1120);

            // Advanced after the footer so the footer shows the page just printed.
            _seite++;
        }

        /// <summary>
        /// Draws the two-line company header at the cursor and the logo to the right, then moves
        /// the cursor down 60 (from 40 to 100 on a fresh page).
        /// </summary>
        private void DruckeKopfzeile(PrintPageEventArgs e)
        {
            e.Graphics.DrawString(TextZeilen.Kopfzeile, PrintFont9B, Brushes.Black, LinkerRand, _zeile);
            // The logo is drawn 30 units above the text line, at y 10 on a fresh page, and is
            // scaled to 180 by 88.
            e.Graphics.DrawImage(Resources.solratia_logo, 620, _zeile - 30, 180, 88);
            // Leaves room below the two-line header before the page title.
            _zeile += 60;
        }

        /// <summary>
        /// Draws page 1. The IK row is active only for the LE variant and the
        /// Betriebsnummer row only for AG. The inactive one is still drawn, but in
        /// LightGray, so the form layout never changes between variants.
        /// </summary>
        private void DruckeSeite1(PrintPageEventArgs e)
        {
            // After the header the cursor is at 100; the title goes there and the identifier row
            // starts at 130.
            DruckeKopfzeile(e);

            e.Graphics.DrawString("Ich/Wir bitte(n) um Erteilung eines Zertifikates für den maschinellen Datenaustausch", PrintFont12B, Brushes.Black, LinkerRand, _zeile);
            _zeile += 30;

            // Label box for the IK row: 43 wide (1 + 21 * 2) and 20 high, starting at the left
            // margin, so the character cells begin at x 123.
            if (DakotaVariante == Variante.DakotaVariante.LE) {
                e.Graphics.DrawRectangle(BlackPen, LinkerRand, _zeile, (1 + 21 * 2), (15) + 5);
                e.Graphics.DrawString("IK*", PrintFont9, Brushes.Black, LinkerRand + 3, _zeile + 6);
                e.Graphics.DrawString("1", PrintFont6B, Brushes.Black, LinkerRand + 21, _zeile + 6 - 2);
            } else {
                e.Graphics.DrawRectangle(GrayPen, LinkerRand, _zeile, (1 + 21 * 2), (15) + 5);
                e.Graphics.DrawString("IK*", PrintFont9, Brushes.LightGray, LinkerRand + 3, _zeile + 6);
                e.Graphics.DrawString("1", PrintFont6B, Brushes.LightGray, LinkerRand + 21, _zeile + 6 - 2);
            }

            // x of the first of nine IK cells: 80 + 43 = 123. Each cell is 20 wide, so the cells
            // end at 303.
            var xWert = LinkerRand + (1 + 21 * 2);

            // The nine cells are drawn for every variant so the form shape stays the same; only
            // the pen color changes.
            for (var i = 1; i<=9; i++)
            {
                e.Graphics.DrawRectangle(DakotaVariante == Variante.DakotaVariante.LE ? BlackPen : GrayPen, xWert, _zeile, 20, (15) + 5);
                xWert += 20;
            }
            // Moves the cursor 6 down for the characters and the "oder" text; the Betriebsnummer
            // boxes subtract 6 again so both box rows share the same top.
            _zeile += 6;
            // The first character position is one pixel right of the first cell, at 124, and each
            // character steps 20 px to stay in its own cell. Id must be non-null here for the
            // LE variant. An Id longer than nine characters runs past the last cell.
            var xIkWert = (LinkerRand + (1 + 21 * 2)) + 1;
            if(DakotaVariante == Variante.DakotaVariante.LE) {
                foreach (var c in Id) {
                    e.Graphics.DrawString(c.ToString(CultureInfo.InvariantCulture), PrintFont12, Brushes.Black, xIkWert + 1, _zeile - 3);
                    xIkWert += 20;
                }
            } else {
                // Without characters, xIkWert jumps over all nine cells: 124 + 9 * 20 = 304, the x
                // the LE branch also reaches with a nine-character Id.
                xIkWert += (9 * 20);
            }

            // Placed 30 right of xIkWert, so at 334 when xIkWert is 304. In the LE branch xIkWert
            // is 124 + 20 × Id.Length, so a seven-character Id places it at 314.
            e.Graphics.DrawString("oder", PrintFont9, Brushes.Black, xIkWert + 30, _zeile - 3);

            // The Betriebsnummer label box starts 90 right of xIkWert (394 with xIkWert at 304)
            // and is 125 wide.
            xWert = xIkWert + 90;
            // Start of the first Betriebsnummer character, right after the 125-wide label: 304 +
            // 90 + 125 = 519 in the example above.
            xIkWert = (xIkWert + 90) + 125;

            // The label text sits 6 lower than the box top because the cursor already moved down
            // 6; the superscript "2" sits 2 above the label.
            if(DakotaVariante == Variante.DakotaVariante.AG) {
                e.Graphics.DrawRectangle(BlackPen, xWert, _zeile - 6, 125, (15) + 5);
                e.Graphics.DrawString("Betriebsnummer*", PrintFont9, Brushes.Black, xWert + 3, _zeile);
                e.Graphics.DrawString("2", PrintFont6B, Brushes.Black, xWert + 101, _zeile - 2);
            } else {
                e.Graphics.DrawRectangle(GrayPen, xWert, _zeile - 6, 125, (15) + 5);
                e.Graphics.DrawString("Betriebsnummer*", PrintFont9, Brushes.LightGray, xWert + 3, _zeile);
                e.Graphics.DrawString("2", PrintFont6B, Brushes.LightGray, xWert + 101, _zeile - 2);
            }

            // The eight Betriebsnummer cells begin right after the label box, at 519 in the
            // example, and end 160 further right.
            xWert += 125;

            // Eight cells for the Betriebsnummer row against nine for the IK row; an AG Id longer
            // than eight characters runs past the last cell.
            for (var i = 1; i <= 8; i++)
            {
                e.Graphics.DrawRectangle(DakotaVariante == Variante.DakotaVariante.AG ? BlackPen : GrayPen, xWert, _zeile - 6, 20, 15 + 5);
                xWert += 20;
            }
            // Id is printed here only for the AG variant, so at most one of the two rows
            // ever carries characters. Id must be non-null for this variant.
            if(DakotaVariante == Variante.DakotaVariante.AG) {
                foreach (var c in Id) {
                    e.Graphics.DrawString(c.ToString(CultureInfo.InvariantCulture), PrintFont12, Brushes.Black, xIkWert + 2, _zeile - 3);
                    xIkWert += 20;
                }
            }
            // Moves below both box rows, which end at the row top plus 20.
            _zeile += 24;
            e.Graphics.DrawString("HashCode:", PrintFont10, Brushes.Black, LinkerRand, _zeile);
            // Only the label is drawn when HashCode is null or empty.
            if (!string.IsNullOrEmpty(HashCode)) {
                e.Graphics.DrawString(HashCode, PrintFont10, Brushes.Black, LinkerRand + 100, _zeile);
            }

            // Moves to section 1. The address grid starts another 50 lower because each field
            // value is drawn above its line.
            _zeile += 40;
            e.Graphics.DrawString("1. Antragsteller", PrintFont12B, Brushes.Black, LinkerRand, _zeile);

            // feldNummer counts the seven address fields in reading order, left column then right
            // column, for AdressBezeichnung and AdressWert.
            _zeile += 50;
            var feldNummer = 1;

            // Four rows of fields: rows 1–3 hold a pair (1/2, 3/4, 5/6) and row 4 holds only field
            // 7, the country, postcode and town line.
            for (var i = 1; i <= 4; i++)
            {

                // The left field line runs from 80 to 420 (80 + 17 * 20). The label goes 2 below
                // it and the value 15 above it, so the value sits on the line.
                e.Graphics.DrawLine(BlackPen, LinkerRand, _zeile, 80 + (17 * 20), _zeile);
                e.Graphics.DrawString(AdressBezeichnung(feldNummer), PrintFont8, Brushes.Black, LinkerRand + 3, _zeile + 2);
                e.Graphics.DrawString(AdressWert(feldNummer), PrintFont10, Brushes.Black, LinkerRand, _zeile - ZeilenAbstand);

                // Only rows 1–3 draw the right-hand field and move down 50; row 4 does neither, so
                // the cursor stays on the last row for the checkbox.
                if(i <= 3) {
                    feldNummer++;
                    e.Graphics.DrawLine(BlackPen, 460, _zeile, 740, _zeile);
                    e.Graphics.DrawString(AdressBezeichnung(feldNummer), PrintFont8, Brushes.Black, 463, _zeile + 2);
                    e.Graphics.DrawString(AdressWert(feldNummer), PrintFont10, Brushes.Black, 463, _zeile - ZeilenAbstand);
                    _zeile += 50;
                    feldNummer++;
                }
            }

            // The e-mail reply checkbox takes the right column of row 4, next to field 7, under
            // the e-mail field of row 3. It is a 20 by 20 box starting 8 above the line.
            e.Graphics.DrawRectangle(BlackPen, 460, _zeile - 6 - 2, 15 + 5, 15 + 5);
            // An "X" marks the box when the reply is to go to the applicant's e-mail address;
            // otherwise it stays empty.
            if (ZertifizierungsantwortAnDieseEmailAdresseVerschicken) {
                e.Graphics.DrawString("X", PrintFont12B, Brushes.Black, 460 + 2, _zeile - 6);
            }
            e.Graphics.DrawString("Zertifizierungsantwort an diese E-Mail-Adresse", PrintFont8, Brushes.Black, 460 + 22, _zeile - 1);

            // Start of the notice block under section 1, headed by the underlined warning line.
            _zeile += 32;
            e.Graphics.DrawString(TextZeilen.Punkt1Str1, PrintFont10BU, Brushes.Black, LinkerRand, _zeile);

            _zeile += 20;
            // This line is built from three runs: plain text, then "oder" in bold underline, then
            // plain text again, each placed right after the width of what came before.
            e.Graphics.DrawString(TextZeilen.Punkt1Str2, PrintFont9, Brushes.Black, 80, _zeile);
            // w holds the width drawn so far on this line; each following run is drawn at 80 + w.
            float w = e.Graphics.MeasureString(TextZeilen.Punkt1Str2, PrintFont9).Width;
            // The bold underlined word is drawn 2 higher than the plain runs around it.
            e.Graphics.DrawString(TextZeilen.Punkt1Str3, PrintFont9BU, Brushes.Black, 80 + w, _zeile - 2);
            // A space is measured with the word so that a gap is left before the next plain run.
            w += e.Graphics.MeasureString(TextZeilen.Punkt1Str3 + " ", PrintFont9BU).Width;
            e.Graphics.DrawString(TextZeilen.Punkt1Str4, PrintFont9, Brushes.Black, 80 + w, _zeile);

            // The five-line block begins one line lower: its y is the cursor plus the height of
            // the "oder" run minus 1.
            e.Graphics.DrawString(TextZeilen.Punkt1Str5, PrintFont9, Brushes.Black, 80, _zeile + e.Graphics.MeasureString(TextZeilen.Punkt1Str3, PrintFont9BU).Height - 1);

            // Steps past the five lines of Punkt1Str5 (about 18 per line).
            _zeile += 90;
            e.Graphics.DrawString(TextZeilen.Punkt1Str6, PrintFont9, Brushes.Black, 80, _zeile);
            w = e.Graphics.MeasureString(TextZeilen.Punkt1Str6, PrintFont9).Width;
            e.Graphics.DrawString(TextZeilen.Punkt1Str7, PrintFont9BU, Brushes.Black, 80 + w, _zeile - 2);
            w += e.Graphics.MeasureString(TextZeilen.Punkt1Str7 + " ", PrintFont9BU).Width;
            e.Graphics.DrawString(TextZeilen.Punkt1Str8, PrintFont9, Brushes.Black, 80 + w, _zeile);

            // The two lines that follow use the same measure-and-append method with the words
            // "keine" and "nur".
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt1Str9, PrintFont9, Brushes.Black, 80, _zeile);

            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt1Str10, PrintFont9, Brushes.Black, 80, _zeile);
            w = e.Graphics.MeasureString(TextZeilen.Punkt1Str10, PrintFont9).Width;
            e.Graphics.DrawString(TextZeilen.Punkt1Str11, PrintFont9BU, Brushes.Black, 80 + w, _zeile - 2);
            w += e.Graphics.MeasureString(TextZeilen.Punkt1Str11 + " ", PrintFont9BU).Width;
            e.Graphics.DrawString(TextZeilen.Punkt1Str12, PrintFont9, Brushes.Black, 80 + w, _zeile);

            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt1Str13, PrintFont9, Brushes.Black, 80, _zeile);

            _zeile += 30;
            e.Graphics.DrawString("2. Identifikation des verantwortlichen Ansprechpartners", PrintFont12B, Brushes.Black, 80, _zeile);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt2Str1, PrintFont9, Brushes.Black, 80, _zeile);
            _zeile += ZeilenAbstand;
            // Three bold document names with plain joining words between them; each run is placed
            // at the running width w, all on the same y.
            e.Graphics.DrawString(TextZeilen.Punkt2Str2, PrintFont9B, Brushes.Black, 80, _zeile);
            w = e.Graphics.MeasureString(TextZeilen.Punkt2Str2, PrintFont9B).Width;
            e.Graphics.DrawString(TextZeilen.Punkt2Str3, PrintFont9, Brushes.Black, 80 + w, _zeile);
            w += e.Graphics.MeasureString(TextZeilen.Punkt2Str3, PrintFont9).Width;
            e.Graphics.DrawString(TextZeilen.Punkt2Str4, PrintFont9B, Brushes.Black, 80 + w, _zeile);
            w += e.Graphics.MeasureString(TextZeilen.Punkt2Str4, PrintFont9B).Width;
            e.Graphics.DrawString(TextZeilen.Punkt2Str5, PrintFont9, Brushes.Black, 80 + w, _zeile);

            _zeile += 30;
            e.Graphics.DrawString("3. Angaben zur eingesetzten Software (freiwillige Angabe)", PrintFont12B, Brushes.Black, 80, _zeile);
            // Drawn at x 670 on the same line as the section 3 heading; LizenzNummer is printed as
            // is.
            e.Graphics.DrawString(LizenzNummer, PrintFont12B, Brushes.Black, 670, _zeile);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Mit welchem Softwarehaus arbeiten Sie zusammen?", PrintFont9, Brushes.Black, 80, _zeile);
            // Blank answer lines for the applicant: they start after the question text and sit 14
            // below the line's top.
            e.Graphics.DrawLine(BlackPen, 400, _zeile + ZeilenAbstand - 1, 750, _zeile + ZeilenAbstand - 1);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Welche Fachanwendung setzen Sie ein?", PrintFont9, Brushes.Black, 80, _zeile);
            e.Graphics.DrawLine(BlackPen, 340, _zeile + ZeilenAbstand - 1, 750, _zeile + ZeilenAbstand - 1);

            _zeile += 35;

            e.Graphics.DrawString("4. Schlüsselgenerierung", PrintFont12B, Brushes.Black, 80, _zeile);

            _zeile += AbsatzAbstand;
            // Three-line paragraph; the cursor moves 60 after it to the first checkbox.
            e.Graphics.DrawString("Meine/Unsere Software zur Schlüsselgenerierung hat eine Datei erstellt, in der alle wesentlichen Angaben des vom\n" +
                                  "Trust Center später zu erstellenden Zertifikates bereits enthalten sind (Format: 12345678.p10). Die Datei wurde/wird\n" +
                                  "übermittelt", PrintFont9, Brushes.Black, 80, _zeile);

            // Two checkboxes on the left margin for how the key file is submitted. Exactly one
            // gets an "X": online when the flag is true, e-mail when it is false.
            _zeile += 60;
            e.Graphics.DrawRectangle(BlackPen, LinkerRand, _zeile - 6 - 2, 15 + 5, 15 + 5);
            if (ZertifizierungsAntragOnlineUebermittelt) {
                e.Graphics.DrawString("X", PrintFont12B, Brushes.Black, LinkerRand + 2, _zeile - 6);
            }
            e.Graphics.DrawString("über die Online-Schnittstelle des Trust Centers (OSTC)", PrintFont8, Brushes.Black, LinkerRand + 22, _zeile - 1);

            // Second checkbox 22 below the first, with the same box geometry of 20 by 20 starting
            // 8 above the line.
            _zeile += 22;
            e.Graphics.DrawRectangle(BlackPen, LinkerRand, _zeile - 6 - 2, 15 + 5, 15 + 5);
            if (!ZertifizierungsAntragOnlineUebermittelt) {
                e.Graphics.DrawString("X", PrintFont12B, Brushes.Black, LinkerRand + 2, _zeile - 6);
            }
            e.Graphics.DrawString("per E-Mail, ", PrintFont8, Brushes.Black, LinkerRand + 22, _zeile - 1);
            // The address is drawn right after the measured width of "per E-Mail, ", in blue.
            e.Graphics.DrawString(TrustCenterEmailAdresse ?? string.Empty, PrintFont8, Brushes.Blue, LinkerRand + 22 + e.Graphics.MeasureString("per E-Mail, ", PrintFont8).Width, _zeile - 1);

            _zeile += 35;
            e.Graphics.DrawString("5. Kundenkennwort", PrintFont12B, Brushes.Black, 80, _zeile);
            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Um Auskünfte am Telefon zu personenbezogenen Daten zu erhalten, oder für ein Antragsstorno sowie eine\n" +
                                  "Zertifikatssperrung muss der Kunde sein persönliches Kennwort nennen. Wählen Sie als Kundenkennwort ein\n" +
                                  "beliebiges Wort bis zu 12 Zeichen. Bitte beachten Sie, dass das Kundenkennwort für den Antrag nicht das Passwort\n" +
                                  "oder PIN zum Schutz Ihres persönlichen Schlüssels ist und die SOLRATIA Ihr persönliches Kennwort nicht verwaltet.", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            
            // Steps past the four-line password notice.
            _zeile += 70;
            e.Graphics.DrawString("Das Kundenkennwort ist:", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            // The password is written at x 240 on the line drawn just below it; null prints
            // nothing but the line is still drawn.
            e.Graphics.DrawString(Kennwort ?? string.Empty, PrintFont9, Brushes.Black, 240, _zeile - 1);
            e.Graphics.DrawLine(BlackPen, 240, _zeile + ZeilenAbstand - 1, 750, _zeile + ZeilenAbstand - 1);

            _zeile += 40;
            // Short rule from 80 to 280 (80 + 10 * 20) that separates the footnotes from the form
            // body.
            e.Graphics.DrawLine(BlackPen, LinkerRand, _zeile, 80 + (10 * 20), _zeile);

            _zeile += ZeilenAbstand;
            // Footnote 1 belongs to the "1" marker on the IK box and footnote 2 to the "2" on the
            // Betriebsnummer box; each is black only for its own variant, so both are gray for a
            // variant that is neither.
            if (DakotaVariante == Variante.DakotaVariante.LE) {
                e.Graphics.DrawString("1", PrintFont6, Brushes.Black, LinkerRand, _zeile - 2);
                e.Graphics.DrawString("Das Institutionskennzeichen (IK) wird von der SVI Arbeitsgemeinschaft Institutionskennzeichen erteilt.", PrintFont6, Brushes.Black, LinkerRand + 8, _zeile + 2);
            } else {
                e.Graphics.DrawString("1", PrintFont6, Brushes.LightGray, LinkerRand, _zeile - 2);
                e.Graphics.DrawString("Das Institutionskennzeichen (IK) wird von der SVI Arbeitsgemeinschaft Institutionskennzeichen erteilt.", PrintFont6, Brushes.LightGray, LinkerRand + 8, _zeile + 2);
            }

            _zeile += ZeilenAbstand;
            if(DakotaVariante == Variante.DakotaVariante.AG) {
                e.Graphics.DrawString("2", PrintFont6, Brushes.Black, LinkerRand, _zeile - 2);
                e.Graphics.DrawString("Die Betriebsnummer wird vom Betriebsnummern-Service der Bundesagentur für Arbeit erteilt. Die Zahlstellennummer wird vom\n" +
                                      "AOK-Bundesverband für Zahlstellen erteilt.", PrintFont6, Brushes.Black, LinkerRand + 8, _zeile + 2);
            } else {
                e.Graphics.DrawString("2", PrintFont6, Brushes.LightGray, LinkerRand, _zeile - 2);
                e.Graphics.DrawString("Die Betriebsnummer wird vom Betriebsnummern-Service der Bundesagentur für Arbeit erteilt. Die Zahlstellennummer wird vom\n" +
                                      "AOK-Bundesverband für Zahlstellen erteilt.", PrintFont6, Brushes.LightGray, LinkerRand + 8, _zeile + 2);
            }
        }

        private void DruckeSeite2(PrintPageEventArgs e)
        {
            DruckeKopfzeile(e);

            // The prefix is "BN" for AG and "IK" for every other variant. " - Auftrag: "
            // is added only when AuftragsNummer is non-empty. Example: "IK: 123456789 - Auftrag:
            // 42".
            e.Graphics.DrawString(string.Format(StringHelper.FormatProvider, "{0}: {1}{2}{3}",
                DakotaVariante == Variante.DakotaVariante.AG ? "BN" : "IK", Id,
                !string.IsNullOrEmpty(AuftragsNummer) ? " - Auftrag: " : string.Empty, AuftragsNummer), PrintFont8B, Brushes.Black, 565, _zeile);
            // No step between the stamp and this heading, so both share y 100: the heading on the
            // left, the stamp at x 565.
            e.Graphics.DrawString("6. Sperrung", PrintFont12B, Brushes.Black, (LinkerRand), _zeile);
            _zeile += AbsatzAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt6Str1, PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt6Str2, PrintFont9, Brushes.Black, LinkerRand, _zeile);
            // The web address is drawn underlined in blue right after the measured width of the
            // first run, 2 to the left.
            e.Graphics.DrawString(TextZeilen.WwwTrustCenterInfo, PrintFont9U, Brushes.Blue, LinkerRand + e.Graphics.MeasureString(TextZeilen.Punkt6Str2, PrintFont9).Width - 2, _zeile);
            // The third run starts after the combined width of the first two runs, measured
            // together in the regular font.
            e.Graphics.DrawString(TextZeilen.Punkt6Str4, PrintFont9, Brushes.Black, LinkerRand + e.Graphics.MeasureString(TextZeilen.Punkt6Str2 + TextZeilen.WwwTrustCenterInfo, PrintFont9).Width, _zeile);
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt6Str5, PrintFont9, Brushes.Black, LinkerRand, _zeile);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("7. Rechnungsanschrift", PrintFont12B, Brushes.Black, (LinkerRand), _zeile);
            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Nur auszufüllen falls von o.g. Anschrift abweichend. Der Rechnungsempfänger ist zum Empfang von an die Kunden\n" +
                                  "gerichteten Mitteilungen bevollmächtigt.", PrintFont9, Brushes.Black, LinkerRand, _zeile);

            _zeile += 35;
            // Repeats the underlined warning heading from page 1 before the notice about extra
            // order data.
            e.Graphics.DrawString(TextZeilen.Punkt1Str1, PrintFont10BU, Brushes.Black, LinkerRand, _zeile);
            _zeile += 20;
            e.Graphics.DrawString("Zusätzliche Angaben zu Bestellinformationen (z.B. Bestellnummer oder Kostenstelle) können aus technischen Gründen\n" +
                                  "nicht berücksichtigt werden und führen zu einer Unterbrechung der Antragsbearbeitung bis zur Klärung dieser\n" +
                                  "Bedingung.", PrintFont9, Brushes.Black, LinkerRand, _zeile);

            // Steps past the three-line notice. The billing fields below each put their label at
            // the margin, the value at x 220 and an underline at the text line height.
            _zeile += 55;
            e.Graphics.DrawString("Firma / Institution", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(RechnungInstitution ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand + 140, _zeile);
            e.Graphics.DrawLine(BlackPen, LinkerRand + 140, _zeile + ZeilenAbstand, 750, _zeile + ZeilenAbstand);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Ansprechpartner", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(RechnungAnsprechpartner ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand + 140, _zeile);
            e.Graphics.DrawLine(BlackPen, LinkerRand + 140, _zeile + ZeilenAbstand, 750, _zeile + ZeilenAbstand);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Straße oder Postfach", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(RechnungStrassePostfach ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand + 140, _zeile);
            e.Graphics.DrawLine(BlackPen, LinkerRand + 140, _zeile + ZeilenAbstand, 750, _zeile + ZeilenAbstand);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Länderkennzeichen", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            e.Graphics.DrawString(RechnungLand ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand + 140, _zeile);
            // The country line is short, 60 wide (3 * 20). PLZ and Ort follow on the same y, each
            // with its own label, value and line.
            e.Graphics.DrawLine(BlackPen, LinkerRand + 140, _zeile + ZeilenAbstand, LinkerRand + 140 + (3 * 20), _zeile + ZeilenAbstand);

            // x offsets from the margin on this row: PLZ label at +225, value and line from +255
            // to +310, Ort label at +350, Ort line from +380 to 750.
            e.Graphics.DrawString("PLZ", PrintFont9, Brushes.Black, LinkerRand + 225, _zeile);
            e.Graphics.DrawString(RechnungPostleitzahl ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand + 255, _zeile);
            e.Graphics.DrawLine(BlackPen, LinkerRand + 255, _zeile + ZeilenAbstand, LinkerRand + 310, _zeile + ZeilenAbstand);

            e.Graphics.DrawString("Ort", PrintFont9, Brushes.Black, LinkerRand + 350, _zeile);
            e.Graphics.DrawString(RechnungOrt ?? string.Empty, PrintFont9, Brushes.Black, LinkerRand + 380, _zeile);
            e.Graphics.DrawLine(BlackPen, LinkerRand + 380, _zeile + ZeilenAbstand, 750, _zeile + ZeilenAbstand);

            _zeile += 30;
            e.Graphics.DrawString("8. Zahlungsweise", PrintFont12B, Brushes.Black, LinkerRand, _zeile);
            _zeile += AbsatzAbstand;

            e.Graphics.DrawString(TextZeilen.Punkt8Str1, PrintFont9, Brushes.Black, LinkerRand, _zeile);
            // Same three-run layout as in section 6: text, underlined blue web address, then the
            // arrow after the combined measured width.
            e.Graphics.DrawString(TextZeilen.WwwTrustCenterInfo, PrintFont9U, Brushes.Blue, LinkerRand + e.Graphics.MeasureString(TextZeilen.Punkt8Str1, PrintFont9).Width - 2, _zeile);
            e.Graphics.DrawString(TextZeilen.Punkt8Str3, PrintFont9, Brushes.Black, LinkerRand + e.Graphics.MeasureString(TextZeilen.Punkt8Str1 + TextZeilen.WwwTrustCenterInfo, PrintFont9).Width, _zeile);

            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt8Str4, PrintFont9, Brushes.Black, LinkerRand, _zeile);

            _zeile += 30;
            e.Graphics.DrawString("9. Unterschrift des verantwortlichen Ansprechpartners", PrintFont12B, Brushes.Black, LinkerRand, _zeile);
            _zeile += AbsatzAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt9Str1, PrintFont9, Brushes.Black, LinkerRand, _zeile);
            // The bold run starts at the measured width of the plain first run, 2 to the left.
            e.Graphics.DrawString(TextZeilen.Punkt9Str2, PrintFont9B, Brushes.Black, LinkerRand + e.Graphics.MeasureString(TextZeilen.Punkt9Str1, PrintFont9).Width - 2, _zeile);
            // The width is measured in the regular font for both runs, although Punkt9Str2 is
            // drawn bold, and 15 is added on top of it.
            e.Graphics.DrawString(TextZeilen.Punkt9Str3, PrintFont9, Brushes.Black, LinkerRand + e.Graphics.MeasureString(TextZeilen.Punkt9Str1 + TextZeilen.Punkt9Str2, PrintFont9).Width + 15, _zeile);

            _zeile += ZeilenAbstand;
            e.Graphics.DrawString(TextZeilen.Punkt9Str4, PrintFont9, Brushes.Black, LinkerRand, _zeile);
            // i is a float holding the running width of this line, not an index.
            var i = e.Graphics.MeasureString(TextZeilen.Punkt9Str4, PrintFont9).Width;
            e.Graphics.DrawString(TextZeilen.WwwTrustCenterInfo, PrintFont9U, Brushes.Blue, LinkerRand + i, _zeile);
            i += e.Graphics.MeasureString(TextZeilen.WwwTrustCenterInfo, PrintFont9U).Width;
            e.Graphics.DrawString(TextZeilen.Punkt9Str6, PrintFont9, Brushes.Black, LinkerRand + i, _zeile);

            _zeile += 30;
            e.Graphics.DrawString("Weiterhin bestätige ich, dass ich", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += AbsatzAbstand;
            // Tabs after the arrows line up the follow-on lines of each item; this item has three
            // lines, so the cursor moves 50 after it.
            e.Graphics.DrawString("→\tzum Zweck der Kontrolle über die genutzte Anzahl von verkauften Lizenzen des Produktes dakota.ag/le der\n" +
                                  "\tWeitergabe von Betriebsnummer bzw. Institutionskennzeichen, Firmenname, PLZ, Ort und Datum des Antrages an\n" +
                                  "\tden jeweiligen Masterlizenznehmer (Softwarehaus) zustimme,", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += 50;
            e.Graphics.DrawString("→\tdie Notwendigkeit der Veröffentlichung des Zertifikates in elektronischen Verzeichnissen anerkenne,", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += 20;
            e.Graphics.DrawString("→\tdie Verantwortung für den Schutz meines privaten Schlüssels vor Missbrauch durch Unbefugte übernehme,", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += 20;
            e.Graphics.DrawString("→\tPasswörter und PINs zum Schutz des privaten Schlüssels geheimhalte,", PrintFont9, Brushes.Black, LinkerRand, _zeile); 
            _zeile += 20;
            e.Graphics.DrawString("→\tbei Preisgabe oder Verdacht der Preisgabe von Passwort oder PIN diese unverzüglich ändern werde und\n" +
                                  "\tbei Kompromittierung meines privaten Schlüssels unverzüglich die Sperrung des Zertifikates durch das\n " +
                                  "\tSOLRATIA-Trust Center veranlassen werde.", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            // Moves down by 80, the value of LinkerRand, past the three-line final item and the
            // space above the signature lines.
            _zeile += LinkerRand;
            e.Graphics.DrawLine(BlackPen, LinkerRand, _zeile, 415, _zeile);
            // The date is written at x 280 on the left signature line, 15 above it, only when
            // present; otherwise the line stays blank for handwriting.
            if (!string.IsNullOrEmpty(AntragGestelltAm)) {
                e.Graphics.DrawString(AntragGestelltAm, PrintFont10B, Brushes.Black, 280, _zeile - ZeilenAbstand);
            }
            e.Graphics.DrawString("Ort, Datum", PrintFont8, Brushes.Black, LinkerRand + 3, _zeile + 2);
            e.Graphics.DrawLine(BlackPen, 425, _zeile, 750, _zeile);
            // A null Ansprechpartner is concatenated as an empty string, which gives "Unterschrift
            // ()".
            e.Graphics.DrawString("Unterschrift (" + Ansprechpartner + ")", PrintFont8, Brushes.Black, 428, _zeile + 2);

            _zeile += 30;
            e.Graphics.DrawString("Die kompletten Unterlagen reichen Sie ein unter der Adresse:", PrintFont8, Brushes.Black, LinkerRand, _zeile);

            _zeile += AbsatzAbstand;
            // Four tab-indented lines in bold; the cursor moves 70 past them.
            e.Graphics.DrawString("\tc/o SOLRATIA-Trust Center\n" +
                                  "\tBeispiel Rechenzentrum GmbH\n" +
                                  "\tPostfach 00 00\n" +
                                  "\t00000 Musterstadt", PrintFont9B, Brushes.Black, LinkerRand, _zeile);

            _zeile += 70;
            e.Graphics.DrawString("\toder", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString("\tper Fax: 0 12 34 / 56 78 90", PrintFont9B, Brushes.Black, LinkerRand, _zeile);

            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("Wenn Sie den Zertifizierungsantrag auf dem Postweg einreichen, können Sie alle notwendigen Unterlagen zusammen\n" +
                                  "in einem Umschlag versenden.", PrintFont9, Brushes.Black, LinkerRand, _zeile);

            _zeile += 35;
            e.Graphics.DrawString("Anlagen:", PrintFont9B, Brushes.Black, LinkerRand, _zeile);
            _zeile += AbsatzAbstand;
            e.Graphics.DrawString("→\tKopie(n) für die Identitätsfeststellung (Ausweiskopie des Ansprechpartners)", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString("→\tunterschriebener Ausdruck des öffentlichen Schlüssels (Hashcode/Fingerprint)", PrintFont9, Brushes.Black, LinkerRand, _zeile);
            _zeile += ZeilenAbstand;
            // Attachment lines follow the variant: the Betriebsnummer notice is black only for
            // AG, and the IK notice is black only for LE. The other notice is
            // grayed out.
            e.Graphics.DrawString("→\tKopie vom Zuteilungsbescheid Ihrer Betriebsnummer bzw. Zahlstellennummer im Arbeitgeberverfahren", PrintFont9,
                DakotaVariante == Variante.DakotaVariante.AG ? Brushes.Black : Brushes.LightGray, LinkerRand, _zeile);
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString("→\tKopie vom Zuteilungsbescheid Ihres Institutionskennzeichen (IK) im Leistungsbringerverfahren", PrintFont9,
                DakotaVariante == Variante.DakotaVariante.LE ? Brushes.Black : Brushes.LightGray, LinkerRand, _zeile);
            _zeile += ZeilenAbstand;
            e.Graphics.DrawString("→\tggf. Vollmacht des Antragstellers für den verantwortlichen Ansprechpartner", PrintFont9, Brushes.Black, LinkerRand, _zeile);
        }

        /// <summary>
        /// Maps field numbers 1–7 from the section 1 grid to their property values; the numbering
        /// must match AdressBezeichnung. Any other number gives an empty string.
        /// </summary>
        private string AdressWert(int wert)
        {
            switch (wert) {
                case 1:
                    return Institution;
                case 2:
                    return Telefon;
                case 3:
                    return Ansprechpartner;
                case 4:
                    return Telefax;
                case 5:
                    return Strasse;
                case 6:
                    return EmailAdresse;
                case 7:
                    // Field 7 joins country, postcode and town with two spaces each; an empty Land
                    // becomes "D". Example: Land "", Postleitzahl "12345", Ort "Musterstadt" gives
                    // "D  12345  Musterstadt".
                    return string.Format(StringHelper.FormatProvider, "{0}  {1}  {2}", !string.IsNullOrEmpty(Land) ? Land : "D", Postleitzahl, Ort);
            }
            return string.Empty;
        }

        /// <summary>
        /// Label under each address field line, keyed by the same numbers as AdressWert; any number
        /// outside 1–7 gives an empty string. A "*" in a label marks a field that identifies the
        /// applicant.
        /// </summary>
        private static string AdressBezeichnung(int wert)
        {
            switch (wert) {
                case 1:
                    return "Name des Antragstellers*  (Firma / Institution)";
                case 2:
                    return "Telefon-Nr.";
                case 3:
                    return "verantwortlicher Ansprechpartner*";
                case 4:
                    return "Telefax-Nr.";
                case 5:
                    return "Straße";
                case 6:
                    return "E-Mail-Adresse";
                case 7:
                    return "Land  PLZ  Ort";
            }
            return string.Empty;
        }
    }
}
