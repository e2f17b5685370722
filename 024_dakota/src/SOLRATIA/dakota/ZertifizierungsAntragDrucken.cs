/*
 * Draws a two-page certification application form onto a print page's graphics surface.
 * DruckeSeiten has the PrintPageEventHandler signature. Before printing, the caller fills the
 * write-only properties. Each call then draws the page chosen by the instance's page counter, adds
 * a footer and advances the counter. All drawing uses absolute positions: a vertical cursor
 * (zeile) is reset for each page and moved down by fixed line and paragraph steps, while x
 * positions are fixed offsets from the left margin or widths from MeasureString, which let
 * differently styled text pieces sit side by side. DakotaVariante decides whether the identifier
 * goes into the IK boxes or the Betriebsnummer boxes, and which parts are drawn in light grey.
 */
namespace Solratia.dakota
{
  using JetBrains.Annotations;
  using System.Drawing;
  using System.Drawing.Printing;
  using System.Globalization;
  using System;
  using Variante;

  /// <summary>
  /// Standard Ausdruck des Zertifizierungsantrags
  /// </summary>
  public class ZertifizierungsAntragDrucken
  {
    /// <summary>
    /// Textzeilen im Ausdruck
    /// </summary>
    private static class TextZeilen
    {
      /// <summary>
      /// Überschrift im Ausdruck
      /// </summary>
      public static readonly string Kopfzeile =
        "SOLRATIA Musterstelle\n" +
        "für den elektronischen Datenaustausch GmbH";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string AntragstellerStr1 = "Achtung! Bitte beachten:";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary>
      public static readonly string AntragstellerStr2 =
        "Ein Institutionskennzeichen (IK) wird für Leistungserbringer im Gesundheitswesen von der SVI Arbeitsgemeinschaft\n" +
        "Institutionskennzeichen erteilt. Eine Betriebsnummer wird für Arbeitgeber vom Betriebsnummern-Service der\n" +
        "Bundesagentur für Arbeit erteilt. Eine Zahlstellennummer oder gesonderte Absendernummer wird von der SOLRATIA erteilt\n" +
        "und ist in das Feld Betriebsnummer einzutragen. Geben Sie zur Beantragung nur eine Nummer im Antrag an.\n";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str1 = "Achtung! Bitte beachten:";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str2 =
        "Die Angaben in den mit * gekennzeichneten Feldern dienen der eindeutigen Identifizierung des Antragstellers und\n" +
        "müssen mit Ihren Angaben aus Ihrer Schlüsseldatei (Dateiformat: 12345678.p10) übereinstimmen.";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str3 = "Aus technischen Gründen verwenden Sie bitte bei der elektronischen Eingabe ";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str4 = "keine";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str5 = "Umlaute ( ä, ö, ü etc.) oder";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str6 = "Sonderzeichen ( ß, +,  &, Semikolon, Unterstrich, Komma, \\, Anführungszeichen, §, etc.). Das " + DakotaConstant.SolratiaTrustCenter + " kann ";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str7 = "nur";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt1Str8 = "folgende Sonderzeichen maschinell verarbeiten: Leerschritt, /, Minus, Punkt und (Klammer).";

      /// <summary>
      /// Allgemeiner Hinweis
      /// </summary> 
      public static readonly string Punkt2Str1 =
        "Zur Feststellung der Identität des verantwortlichen Ansprechpartners ist es notwendig, eine Kopie des Reisepasses,\n" +
        "Personalausweises oder Führerscheins des Ansprechpartners beizufügen. Bei einer Kopie eines Personalausweises\n" +
        "können die Daten, die nicht zur Identifizierung benötigt werden (alle Daten außer Name und Unterschrift), geschwärzt\n" +
        "werden. Weitere Infos hierzu unter " + DakotaConstant.UrlTrustcenterFaq + " → \"FAQs\" bei Frage 12.";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt6Str1 = "Eine Sperrung darf nur schriftlich vom Antragsteller des veröffentlichten Zertifikates beauftragt werden. Hierzu ist das";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt6Str2 = "Formblatt für einen Sperrauftrag von unserer Web-Seite";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt6Str4 = "→ \"Unterlagen zum Download\" zu";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt6Str5 = "verwenden.";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt8Str1 = "Das Entgelt für die Zertifizierung entnehmen Sie bitte der " + DakotaConstant.TrustCenter + "-Webseite unter";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt8Str3 = "→";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt8Str4 = "\"Preise/AGB\". Sofern nicht gesondert ausgewiesen, wird jeder Zertifizierungsvorgang in Rechnung gestellt.";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt9Str1 = "Ich bestätige diesen Auftrag gemäß der";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt9Str2 = "Leistungsbeschreibung des " + DakotaConstant.TrustCenters + " der SOLRATIA GmbH,";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt9Str3 = "die zum";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt9Str4 = "Download auf unserer Internetseite (";

      /// <summary>
      /// Allgemeiner Hinweis 
      /// </summary>
      public static readonly string Punkt9Str6 = "→ \"Unterlagen zum Download\") zur Verfügung stehen.";
    }

    /// <summary>
    /// Fonts and pens are static and shared by every instance. Each name holds the point size plus
    /// B for bold and U or u for underline; for example, printFont9Bu is 9 pt bold underlined and
    /// is used for the warning headings.
    /// </summary>
    private static readonly Font printFont8 = new Font("Arial", 8);
    private static readonly Font printFont8B = new Font("Arial", 8, FontStyle.Bold);
    private static readonly Font printFont9 = new Font("Arial", 9);
    private static readonly Font printFont9B = new Font("Arial", 9, FontStyle.Bold);
    private static readonly Font printFont9Bu = new Font("Arial", 9, FontStyle.Bold | FontStyle.Underline);
    private static readonly Font printFont9U = new Font("Arial", 9, FontStyle.Underline);
    private static readonly Font printFont10 = new Font("Arial", 10);
    private static readonly Font printFont10B = new Font("Arial", 10, FontStyle.Bold);
    private static readonly Font printFont12 = new Font("Arial", 12);
    private static readonly Font printFont12B = new Font("Arial", 12, FontStyle.Bold);
    private static readonly Font printFont14B = new Font("Arial", 14, FontStyle.Bold);
    /// <summary>
    /// grayPen draws boxes that don't apply to the selected variant. blackPen draws the active
    /// boxes, the checkboxes and all input lines.
    /// </summary>
    private static readonly Pen grayPen = new Pen(Color.LightGray);
    private static readonly Pen blackPen = new Pen(Color.Black, 1);
    /// <summary>
    /// Vertical steps in the graphics page units: 15 per text line and 25 per paragraph. After each
    /// string with embedded line breaks, the code advances the cursor to match that string's line
    /// count.
    /// </summary>
    private static readonly int zeilenAbstand = 15;
    private static readonly int absatzAbstand = 25;
    /// <summary>
    /// Left margin. Nearly every x position on both pages is an offset from it. The page-2
    /// identifier and the footer's middle and right columns use absolute x values instead.
    /// </summary>
    private static readonly int linkerRand = 80;
    /// <summary>
    /// Number of the page the next print event draws. DruckeSeiten advances it, and only the
    /// constructor sets it to 1, so a print run that should start again at page 1 needs a new
    /// instance.
    /// </summary>
    private int seite;
    /// <summary>
    /// Vertical cursor for the page being drawn; each drawing step reads it and moves it down.
    /// </summary>
    private int zeile;

    /// <summary>
    /// Standard Ausdruch des Zertifizierungsantrages erstellen
    /// </summary>
    public ZertifizierungsAntragDrucken()
    {
      // Starts on page 1 with the cursor at 40, the same value DruckeSeiten resets it to before
      // each page.
      seite = 1;
      zeile = 40;
    }

    /// <summary>
    /// Selects the layout. DakotaVariante30 activates the IK boxes and the IK attachment line.
    /// DakotaVariante10 activates the Betriebsnummer boxes, the Betriebsnummer attachment line and
    /// the "BN" prefix on page 2. Any other value leaves both box groups grey. All properties have
    /// private getters, so they act purely as inputs.
    /// </summary>
    [NotNull]
    public DakotaVariante DakotaVariante { private get; set; }

    /// <summary>
    /// Drawn one character per 20-unit box, in the IK row or the Betriebsnummer row depending on
    /// DakotaVariante, and repeated after the prefix on page 2. The IK row has 9 boxes and the
    /// Betriebsnummer row 8, so the characters fill them only when Id has that many.
    /// </summary>
    [NotNull]
    public string Id { private get; set; }

    [NotNull]
    public string Institution { private get; set; }

    /// <summary>
    /// Also printed in the caption under the signature line on page 2.
    /// </summary>
    [NotNull]
    public string Ansprechpartner { private get; set; }

    [NotNull]
    public string Strasse { private get; set; }

    /// <summary>
    /// When blank, AdressWert prints "D" in its place.
    /// </summary>
    [NotNull]
    public string Land { private get; set; }

    [NotNull]
    public string Postleitzahl { private get; set; }

    [NotNull]
    public string Ort { private get; set; }

    [NotNull]
    public string Telefon { private get; set; }

    [NotNull]
    public string Telefax { private get; set; }

    [NotNull]
    public string EmailAdresse { private get; set; }

    /// <summary>
    /// Printed as plain text on the answer line in section 5.
    /// </summary>
    [NotNull]
    public string Kennwort { private get; set; }

    /// <summary>
    /// When true, an X is drawn in the checkbox that sits below the e-mail field on page 1.
    /// </summary>
    public bool ZertifizierungsantwortAnDieseEmailAdresseVerschicken { private get; set; }

    /// <summary>
    /// True ticks the online box in section 4 and false ticks the e-mail box, so exactly one of the
    /// two always carries an X.
    /// </summary>
    public bool ZertifizierungsAntragOnlineUebermittelt { private get; set; }

    /// <summary>
    /// Drawn in blue directly after "per E-Mail, "; a blank or null value prints nothing.
    /// </summary>
    [NotNull]
    public string TrustCenterEmailAdresse { private get; set; }

    /// <summary>
    /// The Rechnung properties fill the billing rows of section 7 on page 2, each on its own
    /// underlined row.
    /// </summary>
    [NotNull]
    public string RechnungInstitution { private get; set; }

    [NotNull]
    public string RechnungAnsprechpartner { private get; set; }

    [NotNull]
    public string RechnungStrassePostfach { private get; set; }

    [NotNull]
    public string RechnungLand { private get; set; }

    [NotNull]
    public string RechnungPostleitzahl { private get; set; }

    [NotNull]
    public string RechnungOrt { private get; set; }

    /// <summary>
    /// Printed after the "HashCode:" label only when it is not blank; the label itself is always
    /// printed.
    /// </summary>
    [NotNull]
    public string HashCode { private get; set; }

    /// <summary>
    /// Appended to the identifier line on page 2, after a " - Auftrag: " separator that appears
    /// only when this value is not blank.
    /// </summary>
    [NotNull]
    public string AuftragsNummer { private get; set; }

    /// <summary>
    /// Printed at the left end of the footer on both pages.
    /// </summary>
    [NotNull]
    public string DakotaVersion { private get; set; }

    /// <summary>
    /// Printed in bold above the place/date signature line when it is not blank.
    /// </summary>
    [NotNull]
    public string AntragGestelltAm { private get; set; }

    /// <summary>
    /// Drawn at offset 590 on the same row as the section 3 heading.
    /// </summary>
    [NotNull]
    public string LizenzNummer { private get; set; }

    /// <summary>
    /// Seite drucken
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">PrintPageEventArgs</param>
    public void DruckeSeiten(object sender, PrintPageEventArgs e)
    {
      // Resetting to 40 on every call places the header at the same height on both pages.
      zeile = 40;
      // Any page number other than 1 or 2 draws no body, only the footer.
      switch (seite)
      {
        case 1:
          // Requesting another page makes the print system raise the event again, which then draws
          // page 2. Page 2 does not set this flag, so this code asks for no third page.
          e.HasMorePages = true;
          DruckeSeite1(e);
          break;

        case 2:
          DruckeSeite2(e);
          break;
      }

      // Footer at the fixed height 1120: the version on the left, a fixed revision stamp in the
      // middle, and the page number on the right with the total hard-coded as 2.
      e.Graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, linkerRand, 1120);
      e.Graphics.DrawString("Stand: 11.02.2020", printFont9, Brushes.Black, 370, 1120);
      e.Graphics.DrawString("Seite: " + seite.ToString() + " von 2", printFont9, Brushes.Black, 665, 1120);
      // Incrementing after drawing makes the next event draw the following page.
      seite++;
    }

    /// <summary>
    /// Kopf des Antrags drucken
    /// </summary>
    /// <param name="e">PrintPageEventArgs</param>
    private void DruckeKopfzeile(PrintPageEventArgs e)
    {
      // The header text contains a line break, so it prints as two lines at the cursor.
      e.Graphics.DrawString(TextZeilen.Kopfzeile, printFont9B, Brushes.Black, linkerRand, zeile);
      // The logo is drawn 30 above the cursor at x = 80 + 540 = 620 and scaled to 180 x 88; with
      // the cursor at 40, its top is at y 10.
      e.Graphics.DrawImage(Properties.Resources.solratia_logo, linkerRand + 540, zeile - 30, 180, 88);
      // Two paragraph steps (50) move below the header, so the body starts at y 90.
      zeile += 2 * absatzAbstand;
    }

    /// <summary>
    /// Seite 1 des Anrtags drucken
    /// </summary>
    /// <param name="e">PrintPageEventArgs</param>
    private void DruckeSeite1(PrintPageEventArgs e)
    {
      // k first serves as the float loop counter for the box rows and later holds text widths for
      // placing inline styled words.
      var k = 0.0f;

      // Kopfzeilen drucken
      DruckeKopfzeile(e);
      // The title is drawn at a fixed offset of 250 from the margin, on the row right after the
      // header.
      e.Graphics.DrawString("Zertifizierungsantrag", printFont14B, Brushes.Black, linkerRand + 250, zeile);
      zeile += zeilenAbstand;
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        "Ich/Wir bitte(n) um Erteilung eines Zertifikates für den maschinellen Datenaustausch",
        printFont12B,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      zeile += absatzAbstand;

      // Inhalt der 1. Seite drucken
      // IK oder Betriebsnummer
      if (DakotaVariante == DakotaVariante.DakotaVariante30)
      {
        // The label box is 43 wide and 20 high. After the two title rows the cursor is at 90 + 40
        // + 40 = 170, so the box spans x 80 to 123.
        e.Graphics.DrawRectangle(blackPen, linkerRand, zeile, 43, 20);
        e.Graphics.DrawString("* IK", printFont9B, Brushes.Black, linkerRand + 3, zeile + 6);
      }
      else
      {
        e.Graphics.DrawRectangle(grayPen, linkerRand, zeile, 43, 20);
        e.Graphics.DrawString("* IK", printFont9B, Brushes.LightGray, linkerRand + 3, zeile + 6);
      }

      // Nine 20-wide digit boxes follow the label box, spanning x 123 to 303.
      var xDot = linkerRand + 43;
      for (k = 1; k <= 9; k++)
      {
        e.Graphics.DrawRectangle(DakotaVariante == DakotaVariante.DakotaVariante30 ? blackPen : grayPen, xDot, zeile, 20, 20);
        xDot = xDot + 20;
      }

      // Moving the cursor down 6 lines the following text up with the box row. The next box
      // drawings subtract the 6 again to keep the same top edge.
      zeile = zeile + 6;
      // The first digit starts 1 unit right of the first box edge (124), and each character
      // advances 20.
      var xCoordinate = linkerRand + 44;
      if (DakotaVariante == DakotaVariante.DakotaVariante30)
      {
        // The items to the right of this row are placed from where the last character ends: a
        // nine-character Id ends at 124 + 180 = 304, matching the other branch.
        foreach (var ziffer in Id)
        {
          e.Graphics.DrawString(
            ziffer.ToString(CultureInfo.InvariantCulture),
            printFont12,
            Brushes.Black,
            xCoordinate + 1,
            zeile - 3
          );
          xCoordinate = xCoordinate + 20;
        }
      }
      else
      {
        // Skipping nine box widths (9 x 20 = 180) puts xCoordinate at 304, where nine digits would
        // have ended.
        xCoordinate += 180;
      }

      // "oder" is drawn 30 units past the row end, at x 334 when xCoordinate is 304.
      e.Graphics.DrawString("oder", printFont9, Brushes.Black, xCoordinate + 30, zeile - 3);

      // With xCoordinate at 304, the Betriebsnummer label box starts at 394 and is 125 wide, and
      // its digits start at 304 + 90 + 125 = 519, the first digit box.
      xDot = xCoordinate + 90;
      xCoordinate = xCoordinate + 90 + 125;
      if (DakotaVariante == DakotaVariante.DakotaVariante10)
      {
        e.Graphics.DrawRectangle(blackPen, xDot, zeile - 6, 125, 20);
        e.Graphics.DrawString(
          "* Betriebsnummer",
          printFont9B,
          Brushes.Black,
          xDot + 3,
          zeile
        );
      }
      else
      {
        e.Graphics.DrawRectangle(grayPen, xDot, zeile - 6, 125, 20);
        e.Graphics.DrawString("* Betriebsnummer", printFont9B, Brushes.LightGray, xDot + 3, zeile);
      }

      // The eight Betriebsnummer boxes start right after the label box, at 519, and end at 679.
      xDot += 125;

      for (k = 1; k <= 8; k++)
      {
        e.Graphics.DrawRectangle(DakotaVariante == DakotaVariante.DakotaVariante10 ? blackPen : grayPen, xDot, zeile - 6, 20, 20);
        xDot = xDot + 20;
      }

      if (DakotaVariante == DakotaVariante.DakotaVariante10)
      {
        // For DakotaVariante10, xCoordinate starts at 519 here, so each character lands 2 units
        // right of its box edge.
        foreach (var ziffer in Id)
        {
          e.Graphics.DrawString(
            ziffer.ToString(CultureInfo.InvariantCulture),
            printFont12,
            Brushes.Black,
            xCoordinate + 2,
            zeile - 3
          );
          xCoordinate = xCoordinate + 20;
        }
      }

      // The 6-unit shift from the box row stays in the cursor for the rest of page 1.
      zeile += absatzAbstand;

      // HashCode
      e.Graphics.DrawString("HashCode:", printFont10, Brushes.Black, linkerRand, zeile);
      if (!string.IsNullOrWhiteSpace(HashCode))
      {
        // The value starts at a fixed offset of 100, independent of the label's width.
        e.Graphics.DrawString(
          HashCode,
          printFont10,
          Brushes.Black,
          linkerRand + 100,
          zeile
        );
      }

      zeile += absatzAbstand;

      // Anstragsteller - Hinweistext
      e.Graphics.DrawString(TextZeilen.AntragstellerStr1, printFont9Bu, Brushes.Black, linkerRand, zeile);
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.AntragstellerStr2,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // AntragstellerStr2 has four lines plus a trailing line break, hence five line steps.
      zeile += 5 * zeilenAbstand;

      zeile += zeilenAbstand;
      e.Graphics.DrawString("1. Antragsteller", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += 2 * absatzAbstand;

      // Eingabefelder Adresse
      var arrayCounter = 1;
      // Lays out seven address items in a two-column grid, with arrayCounter as the running index
      // into AdressBezeichnung and AdressWert. Pass 1 uses indices 1 and 2, pass 2 uses 3 and 4,
      // pass 3 uses 5 and 6, and pass 4 uses only 7 in the left column.
      for (var counter = 1; counter <= 4; counter++)
      {
        // Each field is a horizontal line, with its caption 2 units below it and its value 15
        // units above it.
        e.Graphics.DrawLine(blackPen, linkerRand, zeile, linkerRand + 340, zeile);
        e.Graphics.DrawString(AdressBezeichnung(arrayCounter), printFont8, Brushes.Black, linkerRand + 3, zeile + 2);
        e.Graphics.DrawString(AdressWert(arrayCounter), printFont10, Brushes.Black, linkerRand, zeile - 15);
        if (counter <= 3)
        {
          arrayCounter++;
          e.Graphics.DrawLine(blackPen, linkerRand + 380, zeile, linkerRand + 380 + 280, zeile);
          e.Graphics.DrawString(
            AdressBezeichnung(arrayCounter),
            printFont8,
            Brushes.Black,
            linkerRand + 380 + 3,
            zeile + 2
          );
          e.Graphics.DrawString(
            AdressWert(arrayCounter),
            printFont10,
            Brushes.Black,
            linkerRand + 380 + 3,
            zeile - 15
          );
          // The row advance of 40 happens only on rows that have a right column. After the fourth
          // row the cursor stays on that row.
          zeile += 40;
          arrayCounter++;
        }
      }

      // Zertifizierungsaktwort an die E-Mail Adresse schicken
      e.Graphics.DrawRectangle(blackPen, linkerRand + 380, zeile - 8, 20, 20);
      // The cursor stayed on the Land/PLZ/Ort row, so the checkbox drawn just above sits in the
      // right column of that row, directly below the e-mail field.
      if (ZertifizierungsantwortAnDieseEmailAdresseVerschicken)
      {
        e.Graphics.DrawString("X", printFont12B, Brushes.Black, linkerRand + 380 + 2, zeile - 6);
      }

      e.Graphics.DrawString(
        "Zertifizierungsantwort an diese E-Mail-Adresse",
        printFont8,
        Brushes.Black,
        linkerRand + 380 + 22,
        zeile - 1
      );
      // Two line steps separate the address block from the notes of section 1.
      zeile += 2 * zeilenAbstand;

      // Punkt 1 Hinweise
      e.Graphics.DrawString(TextZeilen.Punkt1Str1, printFont9Bu, Brushes.Black, linkerRand, zeile);
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt1Str2,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // Punkt1Str2 spans two lines, hence two line steps.
      zeile += 2 * zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt1Str3,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );

      // The sentence is assembled from pieces in different styles. The plain lead-in is measured,
      // the underlined bold word is drawn at the margin plus that width, and 10 is subtracted to
      // close the gap left by the trailing space and the padding that MeasureString includes.
      k = e.Graphics.MeasureString(TextZeilen.Punkt1Str3, printFont9).Width;
      e.Graphics.DrawString(TextZeilen.Punkt1Str4, printFont9Bu, Brushes.Black, linkerRand + k - 10, zeile);

      // k becomes the sum of both widths, so the third piece follows the underlined word, with the
      // same 10-unit correction.
      k = k + e.Graphics.MeasureString(TextZeilen.Punkt1Str4, printFont9Bu).Width;
      e.Graphics.DrawString(TextZeilen.Punkt1Str5, printFont9, Brushes.Black, linkerRand + k - 10, zeile);
      zeile += zeilenAbstand;

      e.Graphics.DrawString(
        TextZeilen.Punkt1Str6,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // The same technique on the next line places the underlined "nur" after Punkt1Str6. The
      // sentence continues with Punkt1Str8 on the following line.
      k = e.Graphics.MeasureString(TextZeilen.Punkt1Str6, printFont9).Width;
      e.Graphics.DrawString(TextZeilen.Punkt1Str7, printFont9Bu, Brushes.Black, linkerRand + k - 10, zeile);

      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt1Str8,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );

      zeile += zeilenAbstand;
      zeile += zeilenAbstand;
      e.Graphics.DrawString("2. Identifikation des verantwortlichen Ansprechpartners", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt2Str1,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );

      // Punkt2Str1 spans four lines, hence four line steps.
      zeile += 4 * zeilenAbstand;

      zeile += zeilenAbstand;
      e.Graphics.DrawString("3. Angaben zur eingesetzten Software (freiwillige Angabe)", printFont12B, Brushes.Black, linkerRand, zeile);
      e.Graphics.DrawString(LizenzNummer, printFont12B, Brushes.Black, linkerRand + 590, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        "Mit welchem Softwarehaus arbeiten Sie zusammen?",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // Answer lines run from offset 320 to 670, 14 units below the question's top, so they sit
      // under the question's baseline.
      e.Graphics.DrawLine(blackPen, linkerRand + 320, zeile + 14, linkerRand + 670, zeile + 14);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        "Welche Fachanwendung setzen Sie ein?",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      e.Graphics.DrawLine(blackPen, linkerRand + 320, zeile + 14, linkerRand + 670, zeile + 14);

      zeile += zeilenAbstand;
      zeile += zeilenAbstand;
      e.Graphics.DrawString("4. Schlüsselgenerierung", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        "Meine/Unsere Software hat eine Schlüsseldatei generiert, in der alle geforderten Angaben des vom "
        + DakotaConstant.TrustCenter + " zu\n" +
        "erstellenden Zertifikates bereits enthalten sind (Dateiformat: 12345678.p10). Die Datei wurde/wird übermittelt",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // The text above spans two lines, so two paragraph steps follow before the checkboxes.
      zeile += 2 * absatzAbstand;

      // Checkbox Online
      e.Graphics.DrawRectangle(blackPen, linkerRand, zeile - 8, 20, 20);
      // The checkbox outline is always drawn; the X appears only for an online submission.
      if (ZertifizierungsAntragOnlineUebermittelt)
      {
        e.Graphics.DrawString("X", printFont12B, Brushes.Black, linkerRand + 2, zeile - 6);
      }

      e.Graphics.DrawString(
        "über die Online-Schnittstelle des " + DakotaConstant.TrustCenter + " (OSTC)",
        printFont8,
        Brushes.Black,
        linkerRand + 22,
        zeile - 1
      );
      zeile += absatzAbstand;

      // Checkbox E-Mail
      e.Graphics.DrawRectangle(blackPen, linkerRand, zeile - 8, 20, 20);
      // The negated flag keeps the two checkboxes exclusive.
      if (!ZertifizierungsAntragOnlineUebermittelt)
      {
        e.Graphics.DrawString("X", printFont12B, Brushes.Black, linkerRand + 2, zeile - 6);
      }

      e.Graphics.DrawString("per E-Mail, ", printFont8, Brushes.Black, linkerRand + 22, zeile - 1);
      // The address starts where "per E-Mail, " ends, measured in the same 8 pt font.
      e.Graphics.DrawString(
        string.IsNullOrWhiteSpace(TrustCenterEmailAdresse) ? string.Empty : TrustCenterEmailAdresse,
        printFont8,
        Brushes.Blue,
        linkerRand + 22 + e.Graphics.MeasureString("per E-Mail, ", printFont8).Width,
        zeile - 1
      );
      zeile += zeilenAbstand;

      zeile += zeilenAbstand;
      e.Graphics.DrawString("5. Kundenkennwort", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        "Um Auskünfte am Telefon zu personenbezogenen Daten zu erhalten, oder für ein Antragsstorno sowie eine\n" +
        "Zertifikatssperrung muss der Kunde sein persönliches Kennwort nennen. Wählen Sie als Kundenkennwort ein\n" +
        "beliebiges Wort bis zu 12 Zeichen. Bitte beachten Sie, dass das Kundenkennwort für den Antrag nicht das Passwort\n" +
        "oder PIN zum Schutz Ihres persönlichen Schlüssels ist und die SOLRATIA Ihr persönliches Passwort nicht verwaltet.",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // Four lines of text plus one blank line: five line steps.
      zeile += 5 * zeilenAbstand;
      e.Graphics.DrawString(
        "Das Kundenkennwort lautet:",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // The password is drawn 1 unit above the row, on an answer line that runs from offset 180 to
      // 400.
      e.Graphics.DrawString(Kennwort, printFont9, Brushes.Black, linkerRand + 180, zeile - 1);
      e.Graphics.DrawLine(blackPen, linkerRand + 180, zeile + 14, linkerRand + 400, zeile + 14);
    }

    /// <summary>
    /// Seite 2 des Antrags drucken
    /// </summary>
    /// <param name="e">PrintPageEventArgs</param>
    private void DruckeSeite2(PrintPageEventArgs e)
    {
      // Kopfzeilen drucken
      DruckeKopfzeile(e);

      // The identifier appears at the absolute x 565, on the same row as the section 6 heading.
      // Its prefix is BN for DakotaVariante10 and IK for every other value. For example, Id
      // "123456789" with AuftragsNummer "42" prints "IK: 123456789 - Auftrag: 42"; with a blank
      // AuftragsNummer only the separator is dropped.
      e.Graphics.DrawString(
        string.Format(
          DakotaConstant.FormatProvider,
          "{0}: {1}{2}{3}",
          DakotaVariante == DakotaVariante.DakotaVariante10 ? "BN" : "IK",
          Id,
          !string.IsNullOrWhiteSpace(AuftragsNummer) ? " - Auftrag: " : string.Empty,
          AuftragsNummer
        ),
        printFont8B,
        Brushes.Black,
        565,
        zeile
      );

      // Punkt 6 Sperrung
      e.Graphics.DrawString("6. Sperrung", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt6Str1,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt6Str2,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // The blue underlined URL is placed after the measured width of the text before it, moved
      // back 2 units.
      e.Graphics.DrawString(
        DakotaConstant.UrlTrustcenterInfo,
        printFont9U,
        Brushes.Blue,
        linkerRand + e.Graphics.MeasureString(TextZeilen.Punkt6Str2, printFont9).Width - 2,
        zeile
      );
      // This piece is placed by measuring the preceding text and the URL together in the regular 9
      // pt font.
      e.Graphics.DrawString(
        TextZeilen.Punkt6Str4,
        printFont9,
        Brushes.Black,
        linkerRand + e.Graphics.MeasureString(TextZeilen.Punkt6Str2 + DakotaConstant.UrlTrustcenterInfo, printFont9).Width,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt6Str5,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;

      // Punkt 7 Rechnungsanschrift
      zeile += zeilenAbstand;
      e.Graphics.DrawString("7. Rechnungsanschrift", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      // The note spans two lines; the following 15 + 25 steps clear it and leave a paragraph gap.
      e.Graphics.DrawString(
        "Nur auszufüllen falls von oben genannter. Anschrift abweichend. Der Rechnungsempfänger ist zum Empfang von an die\n" +
        "Kunden gerichteten Mitteilungen bevollmächtigt.",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      zeile += absatzAbstand;
      e.Graphics.DrawString("Achtung! Bitte beachten:", printFont9Bu, Brushes.Black, linkerRand, zeile);
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "Zusätzliche Angaben zu Bestellinformationen (z.B. Bestellnummer oder Kostenstelle) können aus technischen Gründen\n" +
        "nicht berücksichtigt werden und führen zu einer Unterbrechung der Antragsbearbeitung bis zur Klärung dieser\n" +
        "Bedingung.",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // The three-line warning plus one blank line take four line steps.
      zeile += 4 * zeilenAbstand;
      // Each billing row has its label at the margin, its value at offset 140 and an underline 15
      // units below, reaching offset 670. Rows are one paragraph step (25) apart.
      e.Graphics.DrawString("Firma / Institution", printFont9, Brushes.Black, linkerRand, zeile);
      e.Graphics.DrawString(RechnungInstitution, printFont9, Brushes.Black, linkerRand + 140, zeile);
      e.Graphics.DrawLine(blackPen, linkerRand + 140, zeile + 15, linkerRand + 670, zeile + 15);
      zeile += absatzAbstand;
      e.Graphics.DrawString("Ansprechpartner", printFont9, Brushes.Black, linkerRand, zeile);
      e.Graphics.DrawString(RechnungAnsprechpartner, printFont9, Brushes.Black, linkerRand + 140, zeile);
      e.Graphics.DrawLine(blackPen, linkerRand + 140, zeile + 15, linkerRand + 670, zeile + 15);
      zeile += absatzAbstand;
      e.Graphics.DrawString("Straße oder Postfach", printFont9, Brushes.Black, linkerRand, zeile);
      e.Graphics.DrawString(RechnungStrassePostfach, printFont9, Brushes.Black, linkerRand + 140, zeile);
      e.Graphics.DrawLine(blackPen, linkerRand + 140, zeile + 15, linkerRand + 670, zeile + 15);
      zeile += absatzAbstand;
      // Country, postal code and city share one row, with short lines at 140 to 200 and 255 to
      // 310, and the city from 380.
      e.Graphics.DrawString("Länderkennzeichen", printFont9, Brushes.Black, linkerRand, zeile);
      e.Graphics.DrawString(RechnungLand, printFont9, Brushes.Black, linkerRand + 140, zeile);
      e.Graphics.DrawLine(blackPen, linkerRand + 140, zeile + 15, linkerRand + 200, zeile + 15);
      e.Graphics.DrawString("PLZ", printFont9, Brushes.Black, linkerRand + 225, zeile);
      e.Graphics.DrawString(RechnungPostleitzahl, printFont9, Brushes.Black, linkerRand + 255, zeile);
      e.Graphics.DrawLine(blackPen, linkerRand + 255, zeile + 15, linkerRand + 310, zeile + 15);
      e.Graphics.DrawString("Ort", printFont9, Brushes.Black, linkerRand + 350, zeile);
      e.Graphics.DrawString(RechnungOrt, printFont9, Brushes.Black, linkerRand + 380, zeile);
      e.Graphics.DrawLine(blackPen, linkerRand + 380, zeile + 15, linkerRand + 670, zeile + 15);
      zeile += zeilenAbstand;

      // Punkt 8 - Entgelt
      zeile += zeilenAbstand;
      e.Graphics.DrawString("8. Zahlungsweise", printFont12B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt8Str1,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // Same placement as in section 6: the URL follows the measured lead-in, and the arrow
      // follows the lead-in and URL measured together.
      e.Graphics.DrawString(
        DakotaConstant.UrlTrustcenterInfo,
        printFont9U,
        Brushes.Blue,
        linkerRand + e.Graphics.MeasureString(TextZeilen.Punkt8Str1, printFont9).Width - 2,
        zeile
      );
      e.Graphics.DrawString(
        TextZeilen.Punkt8Str3,
        printFont9,
        Brushes.Black,
        linkerRand + e.Graphics.MeasureString(TextZeilen.Punkt8Str1 + DakotaConstant.UrlTrustcenterInfo, printFont9).Width,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt8Str4,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;

      // Punkt 9 - Unterschriften

      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "9. Unterschrift des verantwortlichen Ansprechpartners",
        printFont12B,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt9Str1,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // The bold piece follows the measured plain lead-in. The next piece is placed from a
      // combined width measured in the regular font, plus 15.
      e.Graphics.DrawString(
        TextZeilen.Punkt9Str2,
        printFont9B,
        Brushes.Black,
        linkerRand + e.Graphics.MeasureString(TextZeilen.Punkt9Str1, printFont9).Width - 2,
        zeile
      );
      e.Graphics.DrawString(
        TextZeilen.Punkt9Str3,
        printFont9,
        Brushes.Black,
        linkerRand + e.Graphics.MeasureString(TextZeilen.Punkt9Str1 + TextZeilen.Punkt9Str2, printFont9).Width + 15,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        TextZeilen.Punkt9Str4,
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // xCoord accumulates widths: first the lead-in, then the underlined URL measured in its own
      // underlined font, so the closing text starts right after the URL.
      var xCoord = e.Graphics.MeasureString(TextZeilen.Punkt9Str4, printFont9).Width;
      e.Graphics.DrawString(
        DakotaConstant.UrlTrustcenterInfo,
        printFont9U,
        Brushes.Blue,
        linkerRand + xCoord,
        zeile
      );
      xCoord = xCoord + e.Graphics.MeasureString(DakotaConstant.UrlTrustcenterInfo, printFont9U).Width;
      e.Graphics.DrawString(
        TextZeilen.Punkt9Str6,
        printFont9,
        Brushes.Black,
        linkerRand + xCoord,
        zeile
      );
      zeile += 2 * zeilenAbstand;
      e.Graphics.DrawString("Weiterhin bestätige ich, dass ich", printFont9, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      // The arrow lines use a tab after the arrow. Continuation lines start with a space and a tab
      // so their text lines up with the lines above.
      e.Graphics.DrawString(
        "→\tdie Notwendigkeit der Veröffentlichung des Zertifikates in elektronischen Verzeichnissen anerkenne,",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "→\tdie Verantwortung für den Schutz meines privaten Schlüssels vor Missbrauch durch Unbefugte übernehme,",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "→\tPasswörter und PINs zum Schutz des privaten Schlüssels geheim halte,",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "→\tbei Preisgabe oder Verdacht der Preisgabe von Passwort oder PIN diese unverzüglich ändern werde und\n",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "→\tbei Kompromittierung meines privaten Schlüssels unverzüglich die Sperrung des Zertifikates durch das",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        " \t" + DakotaConstant.SolratiaTrustCenter + " veranlassen werde.",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      // Three paragraph steps (75) leave room above the lines for a handwritten place, date and
      // signature.
      zeile += 3 * absatzAbstand;
      // Two signature lines sit side by side: place and date from 0 to 335, signature from 345 to
      // 670.
      e.Graphics.DrawLine(blackPen, linkerRand, zeile, linkerRand + 335, zeile);
      if (!string.IsNullOrWhiteSpace(AntragGestelltAm))
      {
        // The application date is drawn in bold at offset 240, 15 units above the line.
        e.Graphics.DrawString(AntragGestelltAm, printFont10B, Brushes.Black, linkerRand + 240, zeile - 15);
      }

      e.Graphics.DrawString("Ort, Datum", printFont8, Brushes.Black, linkerRand + 3, zeile + 2);
      e.Graphics.DrawLine(blackPen, linkerRand + 345, zeile, linkerRand + 670, zeile);
      e.Graphics.DrawString(
        "Unterschrift (" + Ansprechpartner + ")",
        printFont8,
        Brushes.Black,
        linkerRand + 3 + 345,
        zeile + 2
      );

      zeile += zeilenAbstand;
      zeile += 2 * zeilenAbstand;
      e.Graphics.DrawString(
        "Die kompletten Unterlagen reichen Sie ein unter der Adresse:",
        printFont8,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += absatzAbstand;
      // The postal block has four tab-indented lines; the cursor then advances four line steps for
      // the block plus two more as a gap.
      e.Graphics.DrawString(
        "\tc/o " + DakotaConstant.SolratiaTrustCenter + "\n" +
        "\tBeispiel Dienstleister GmbH\n" +
        "\tPostfach 00 00\n" +
        "\t00000 Musterstadt",
        printFont9B,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += 4 * zeilenAbstand;
      zeile += 2 * zeilenAbstand;
      e.Graphics.DrawString(
        "\toder",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString("\tper Fax: 0 12 34 / 56 78 90", printFont9B, Brushes.Black, linkerRand, zeile);
      zeile += absatzAbstand;
      e.Graphics.DrawString(
        "Wenn Sie den Zertifizierungsantrag auf dem Postweg einreichen, können Sie alle notwendigen Unterlagen zusammen\n" +
        "in einem Umschlag versenden.",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      zeile += absatzAbstand;
      e.Graphics.DrawString("Anlagen:", printFont9B, Brushes.Black, linkerRand, zeile);
      zeile += zeilenAbstand;
      e.Graphics.DrawString(
        "→\tKopie(n) für die Identitätsfeststellung (Kopie des Reisepasses, Personalausweises oder Führerscheins des",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      e.Graphics.DrawString(" \tAnsprechpartners)", printFont9, Brushes.Black, linkerRand, zeile);
      zeile += zeilenAbstand;

      e.Graphics.DrawString(
        "→\tunterschriebener Ausdruck des öffentlichen Schlüssels (Hashcode/Fingerprint), wenn auf separaten Blatt",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
      zeile += zeilenAbstand;
      // Both identifier attachment lines are always printed. The Betriebsnummer copy is black only
      // for DakotaVariante10, and the IK copy only for DakotaVariante30; otherwise they are light
      // grey.
      if (DakotaVariante == DakotaVariante.DakotaVariante10)
      {
        e.Graphics.DrawString(
          "→\tKopie vom Zuteilungsbescheid Ihrer Betriebsnummer bzw. Zahlstellennummer im Arbeitgeberverfahren",
          printFont9,
          Brushes.Black,
          linkerRand,
          zeile
        );
      }
      else
      {
        e.Graphics.DrawString(
          "→\tKopie vom Zuteilungsbescheid Ihrer Betriebsnummer bzw. Zahlstellennummer im Arbeitgeberverfahren",
          printFont9,
          Brushes.LightGray,
          linkerRand,
          zeile
        );
      }
      
      zeile += zeilenAbstand;
      if (DakotaVariante == DakotaVariante.DakotaVariante30)
      {
        e.Graphics.DrawString(
          "→\tKopie vom Zuteilungsbescheid Ihres Institutionskennzeichens (IK) im Leistungserbringerverfahren",
          printFont9,
          Brushes.Black,
          linkerRand,
          zeile
        );
      }
      else
      {
        e.Graphics.DrawString(
          "→\tKopie vom Zuteilungsbescheid Ihres Institutionskennzeichens (IK) im Leistungserbringerverfahren",
          printFont9,
          Brushes.LightGray,
          linkerRand,
          zeile
        );
      }
      zeile += zeilenAbstand;
      // The last line of page 2; the footer is added afterwards by DruckeSeiten.
      e.Graphics.DrawString(
        "→\tggf. Vollmacht des Antragstellers für den verantwortlichen Ansprechpartner",
        printFont9,
        Brushes.Black,
        linkerRand,
        zeile
      );
    }

    /// <summary>
    /// Adreszeile Wert
    /// </summary>
    /// <param name="wert">Adreszeile</param>
    /// <returns>Adreszeile (string)</returns>
    private string AdressWert(int wert)
    {
      // Maps the grid index used by DruckeSeite1 to a property value. Odd indices 1, 3, 5 and 7
      // fill the left column and even indices 2, 4 and 6 the right column.
      switch (wert)
      {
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
          // Joins the parts with two spaces to match the caption "Land  PLZ  Ort". For example, a
          // blank Land, PLZ "12345" and Ort "Musterort" give "D  12345  Musterort".
          return string.Format(
            DakotaConstant.FormatProvider,
            "{0}  {1}  {2}",
            !string.IsNullOrWhiteSpace(Land) ? Land : "D",
            Postleitzahl,
            Ort
          );
      }

      // Indices outside 1 to 7 yield an empty string.
      return string.Empty;
    }

    /// <summary>
    /// Adreszeile Bezeichung anzeigen
    /// </summary>
    /// <param name="wert">Adreszeile</param>
    /// <returns>Adreszeilen-Bezeichung</returns>
    private static string AdressBezeichnung(int wert)
    {
      // Uses the same index scheme as AdressWert, so each caption sits under its value. Captions
      // starting with * mark the identifying fields that the printed note on page 1 refers to.
      switch (wert)
      {
        case 1:
          return "* Name des Antragstellers  (Firma / Institution)";

        case 2:
          return "Telefon-Nr.";

        case 3:
          return "* verantwortlicher Ansprechpartner";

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
