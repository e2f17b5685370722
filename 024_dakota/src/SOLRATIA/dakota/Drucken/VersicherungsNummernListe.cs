/*
 * Prints the returned insurance numbers as a paged list by drawing through an IGraphics
 * abstraction, which the PrintPage handler provides by wrapping the real Graphics. Each call to
 * Print draws one page: a header, as many records as fit above the footer, then the footer, and it
 * reports whether another page follows. The index, zeile and aktuelleSeite fields carry progress
 * from one page to the next, so successive calls continue where the last page stopped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Konstanten;

namespace SOLRATIA.dakota.Drucken;

public class VersicherungsNummernListe : DruckServiceBase
{
  private static readonly StringFormat EllipsisFormat = new StringFormat { Trimming = StringTrimming.EllipsisCharacter };
  private static readonly Pen SeparatorPen = new Pen(Color.Black, 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
  /// <summary>
  /// Vertical step for the list; each record uses three of these steps: two text rows, then the
  /// separator and a gap.
  /// </summary>
  private readonly int abstandDetailBereich = printFont12.Height;
  /// <summary>
  /// Widths 0–2 set the columns of a record's first row, and widths 4–9 set those of its second
  /// row; index 3 is never added. For example, the employer number starts 400+100+100 = 600 units
  /// right of the left margin.
  /// </summary>
  private readonly int[] spaltenBreite = { 400, 100, 100, 100, 120, 180, 100, 100, 180, 120 };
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
  /// Filled by the caller before printing starts; the getter is private, so only this class reads
  /// the list.
  /// </summary>
  public List<VersicherungsNummerRueckmeldung> RueckgemeldeteVersicherungsNummern { private get; set; } = new List<VersicherungsNummerRueckmeldung>();

  /// <summary>
  /// Drucken-Methode
  /// </summary>
  /// <param name="sender">Objekt das Druck-Aktion gestartet hat</param>
  /// <param name="e">Informationen zum Seitenlayout</param>
  public void Print(object sender, PrintPageEventArgs e)
  {
    // PrintPageEventArgs can carry no Graphics, and nothing could be drawn without one.
    if (e.Graphics == null)
    {
      throw new InvalidOperationException("Graphics");
    }

    var graphics = new GraphicsAdapter(e.Graphics);
    var printResult = Print(graphics, e.MarginBounds);
    // Passing HasMorePages on makes the print job raise the event again for the next page.
    e.HasMorePages = printResult.HasMorePages;
  }

  public PrintResult Print(IGraphics graphics, Rectangle marginBounds)
  {
    var reserverteBildhoeheInDetailSeite = (printFont14B.Height * 2) + printFont9.Height + this.abstandDetailBereich;
    var footerHeight = printFont9.Height;
    var detailBereich = RectangleF.Inflate(marginBounds, 0, -reserverteBildhoeheInDetailSeite - footerHeight);
    var anzahlZeilenImDetailBereich = detailBereich.Height / printFont12.Height;

    detailBereich.Height = anzahlZeilenImDetailBereich * printFont12.Height;

    // Records are checked against this line so they never run into the footer.
    var footerTop = marginBounds.Bottom - footerHeight;
    // A record needs three steps; with a step of 20, a record at zeile 950 and footerTop 1000
    // gives 1010 > 1000, so it moves to the next page.
    var platzFuerVolleZeile = this.abstandDetailBereich * 3;

    // The header resets zeile to the top of the page, so each page starts its records below the
    // column titles.
    this.DruckeKopfzeile(graphics, marginBounds);

    while (index < RueckgemeldeteVersicherungsNummern.Count)
    {
      // vollen Zeile passt nicht mehr!?
      if (zeile + platzFuerVolleZeile > footerTop)
      {
        this.DruckeFusszeile(graphics, marginBounds);
        // index still points at the record that did not fit, so the next call draws it first.
        aktuelleSeite++;
        return new PrintResult { HasMorePages = true };
      }

      var rueckmeldung = RueckgemeldeteVersicherungsNummern[index];
      var spalte = marginBounds.Left;

      // Local function that draws one cell at the current position and moves the captured spalte
      // right by that column's width.
      void Cell(string text, int colIndex)
      {
        graphics.DrawString(text, printFont9, Brushes.Black, spalte, zeile, EllipsisFormat);
        spalte += spaltenBreite[colIndex];
      }

      Cell(rueckmeldung.Dateiname, 0);
      Cell($"{rueckmeldung.ErstellDatum:dd.MM.yyyy}", 1);
      Cell(rueckmeldung.KrankenkassenBetriebsnummer, 2);
      // The last field of each row is drawn directly, since no column follows whose offset would
      // need advancing.
      graphics.DrawString(rueckmeldung.ArbeitgeberBetriebsnummer, printFont9, Brushes.Black, spalte, zeile, EllipsisFormat);

      spalte = marginBounds.Left;
      zeile += this.abstandDetailBereich;

      Cell(rueckmeldung.Personalnummer, 4);
      Cell(rueckmeldung.Name, 5);
      Cell(rueckmeldung.Vorname, 6);
      Cell($"{rueckmeldung.Geburtsdatum:dd.MM.yyyy}", 7);
      Cell(rueckmeldung.Versicherungsnummer, 8);
      Cell($"{rueckmeldung.BeschaeftigungsBeginn:dd.MM.yyyy}", 9);
      graphics.DrawString(rueckmeldung.PruefErgebnis, printFont9, Brushes.Black, spalte, zeile, EllipsisFormat);

      zeile += this.abstandDetailBereich;

      graphics.DrawLine(SeparatorPen, marginBounds.Left, zeile, marginBounds.Left + marginBounds.Width, zeile);

      zeile += this.abstandDetailBereich;

      index++;
    }

    // Reached once every record has been drawn, which can happen on the first page or on a later
    // one.
    this.DruckeFusszeile(graphics, marginBounds);
    return new PrintResult { HasMorePages = false };
  }

  private void DruckeFusszeile(IGraphics graphics, Rectangle marginBounds)
  {
    // Repositions zeile to one font height above the bottom margin, whatever the list had reached.
    zeile = marginBounds.Bottom - printFont9.Height;
    graphics.DrawLine(blackPen, marginBounds.Left, zeile, marginBounds.Left + marginBounds.Width, zeile);
    zeile += printFont9.Height;
    graphics.DrawString(DakotaVersion, printFont9, Brushes.Black, marginBounds.Left, zeile);
    // Informationen, Druckdatum zentriert darstellen
    var textToPrint = $"Druckdatum: {druckDatum:dd.MM.yyyy HH:mm:ss}";
    var columnRectangle = new Rectangle(marginBounds.Left, zeile, marginBounds.Width, printFont9.Height);
    graphics.DrawString(textToPrint, printFont9, Brushes.Black, columnRectangle, CenterFormat);

    // Seitenzahl, rechtsbündig
    textToPrint = $"Seite: {aktuelleSeite}";
    // Measuring the text lets its right edge end exactly at the right margin.
    float widthOfText = graphics.MeasureString(textToPrint, printFont9).Width;
    graphics.DrawString(textToPrint, printFont9, Brushes.Black, marginBounds.Right - widthOfText, zeile);
  }

  private void DruckeKopfzeile(IGraphics graphics, Rectangle marginBounds)
  {
    zeile = marginBounds.Top;
    graphics.DrawString("Rückgemeldete Versicherungsnummern", printFont14B, Brushes.Black, marginBounds.Left, marginBounds.Top);
    // The logo is drawn 90×44 in the top-right corner, 10 units above the margin.
    graphics.DrawImage(global::SOLRATIA.dakota.Drucken.Properties.Resources.solratia_logo, marginBounds.Right - 90, marginBounds.Top - 10, 90, 44);
    zeile += printFont14B.Height;
    zeile += printFont14B.Height;

    var spalte = marginBounds.Left;
    // Header labels use the same width table as the records, so titles line up with their values.
    graphics.DrawString("Datei", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[0];
    graphics.DrawString("vom", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[1];
    graphics.DrawString("Krankenkasse", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[2];
    graphics.DrawString("Betrieb", printFont9, Brushes.Black, spalte, zeile);
    zeile += printFont12.Height;

    spalte = marginBounds.Left;
    graphics.DrawString("Personal-Nr.", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[4];
    graphics.DrawString("Name", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[5];
    graphics.DrawString("Vorname", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[6];
    graphics.DrawString("Geb.-Datum", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[7];
    graphics.DrawString("Versicherungs-Nr.", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[8];
    graphics.DrawString("Besch.-Beginn.", printFont9, Brushes.Black, spalte, zeile); spalte += spaltenBreite[9];
    graphics.DrawString("Prüfergebnis", printFont9, Brushes.Black, spalte, zeile);

    zeile += printFont9.Height;
    graphics.DrawLine(blackPen, marginBounds.Left, zeile, marginBounds.Left + marginBounds.Width, zeile);
    zeile += this.abstandDetailBereich;
  }
}
