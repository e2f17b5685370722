/*
 * Prints program data through System.Drawing.Printing. The Drucken class has one entry method per
 * printout: the configuration, the certification request, the short log, the list of returned
 * insurance numbers and a single returned number. KurzprotokollDrucken renders the short log page
 * by page. Each entry method checks that a printer is installed, builds a PrintDocument and a
 * renderer filled from its arguments, and lets the user pick a printer in a modal PrintDialog. It
 * then hooks the renderer's page handler to PrintPage and calls Print, which raises PrintPage once
 * per page until the handler clears HasMorePages; the renderer keeps its position in instance
 * fields between those calls. A missing printer and exceptions thrown while printing come back as
 * a message in the err out parameter.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using SOLRATIA.dakota.Protokoll;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SOLRATIA.dakota
{
  /// <summary>
  ///   Realisiert den Ausdruck mit dem .Net Bordmitteln
  /// </summary>
  public class Drucken
  {
    /// <summary>
    /// Hundredths of an inch per millimetre, the unit of PageSettings.Margins, which are ints. The
    /// margin code multiplies a millimetre count by this value. Example: 1 * 3.937 * 10 = 39.37,
    /// floored to 39 for a 10 mm margin; the 20 mm left margin gives 78.74, floored to 78.
    /// </summary>
    private const double MilliMeterInHunderstelZoll = 3.937; // 100/25.4;

    /// <summary>
    ///   Druckt die Konfiguration
    /// </summary>
    /// <param name="owner">das Owner-Fenster (für den Drucker-Auswahl-Dialog)</param>
    /// <param name="dakotaVariante">die Variante von dakota</param>
    public DialogResult Konfiguration(IWin32Window owner, Variante.DakotaVarianteEnum dakotaVariante, ProxyKonfiguration proxyKonfiguration,
                                      Zertifikat zertifikat, string dakotaVersion,
                                      out string err)
    {
      // err is cleared first so every return path, including a cancelled dialog, leaves a defined
      // value; a non-empty err always comes with Abort.
      err = string.Empty;
      // With no installed printer the dialog and Print would have nothing to target, so the method
      // returns Abort with a message before building anything.
      if (PrinterSettings.InstalledPrinters.Count == 0)
      {
        err = "Sie haben keinen Drucker installiert! Bitte installieren Sie einen Drucker und wiederholen Sie den Ausdruck!";
        return DialogResult.Abort;
      }
      
      // The renderer holds the data to print; its DruckeSeiten method is attached to PrintPage
      // below and does all the drawing.
      var detailsDrucken = new KonfigurationDrucken
                           {
                             DakotaVariante = dakotaVariante,
                             DakotaVersion = dakotaVersion,
                             ProxyKonfiguration = proxyKonfiguration,
                             Zertifikat = zertifikat
                           };
      // Portrait page; DocumentName is the job name the print spooler shows, built from the
      // variant's display name returned by Variante.GetName.
      var fixedDocDocument = new PrintDocument
                             {
                               DocumentName = string.Format(StringHelper.FormatProvider, "Zusammenfassung Ihrer {0} Konfiguration", Variante.GetName(dakotaVariante)),
                               DefaultPageSettings =
                               {
                                 Landscape = false
                               }
                             };
      // The dialog is bound to this document, so the printer chosen there becomes the document's
      // PrinterSettings before Print runs.
      var printDialog = PrintDialogEinstellen(fixedDocDocument);
      // Any result other than OK returns Cancel with err still empty; nothing has been sent to the
      // printer at this point.
      if (printDialog.ShowDialog(owner) != DialogResult.OK)
      {
        return DialogResult.Cancel;
      }
      try
      {
        // The handler is attached only after the user confirmed, and Print raises PrintPage
        // synchronously, once per page, until the handler sets HasMorePages to false.
        fixedDocDocument.PrintPage += detailsDrucken.DruckeSeiten;
        fixedDocDocument.Print();
      }
      catch (Exception ex)
      {
        // Any exception from the printing system or from the renderer becomes an Abort result
        // carrying its message; the document is disposed on this path as well as after success.
        err = string.Format(StringHelper.FormatProvider, "Die Konfiguration kann nicht geduckt werden! {0}", ex.Message);
        fixedDocDocument.Dispose();
        return DialogResult.Abort;
      }
      fixedDocDocument.Dispose();
      return DialogResult.OK;
    }

    /// <summary>
    ///   Druckt den Antrag
    /// </summary>
    /// <param name="owner">das Owner-Fenster (für den Drucker-Auswahl-Dialog)</param>
    /// <param name="dakotaVariante">die Variante von dakota</param>
    public DialogResult Antrag(IWin32Window owner, Variante.DakotaVarianteEnum dakotaVariante, Zertifikat zertifikat,
                               string dakotaVersion,
                               out string err)
    {
      // The renderer below reads deep into zertifikat: ZertifizierungsAntrag with its Telefon,
      // Telefax and EmailAdresse, Sicherheitsantwort, TrustCenter with its EmailAdresse, and
      // RechnungsAdresse. All of this runs outside the try block, so a null among them throws to
      // the caller instead of being reported through err.
      err = string.Empty;
      if (PrinterSettings.InstalledPrinters.Count == 0)
      {
        err = String.Format(StringHelper.FormatProvider, "Sie haben keinen Drucker installiert! Bitte installieren Sie einen Drucker und wiederholen Sie den Ausdruck!");
        return DialogResult.Abort;
      }
      // Flattens the request into printable strings. Strasse joins street and house number with a
      // space. The billing contact is Anrede, Vorname and Nachname separated by spaces. The
      // billing street line uses Postfach when it is non-empty and otherwise street plus house
      // number, so an empty Postfach with street "Hauptweg" and number "5" prints "Hauptweg 5".
      // The two flags are fixed: no answer by e-mail, request transmitted online.
      var detailsDrucken = new ZertifizierungsAntragDrucken
                           {
                             DakotaVariante = dakotaVariante,
                             Id = zertifikat.ZertifizierungsAntrag.Id,
                             Institution = zertifikat.ZertifizierungsAntrag.Institution,
                             Ansprechpartner = zertifikat.ZertifizierungsAntrag.AnsprechPartner,
                             Strasse =  string.Format("{0} {1}", zertifikat.ZertifizierungsAntrag.Strasse, zertifikat.ZertifizierungsAntrag.HausNummer),
                             Land = zertifikat.ZertifizierungsAntrag.Land,
                             Postleitzahl = zertifikat.ZertifizierungsAntrag.Postleitzahl,
                             Ort = zertifikat.ZertifizierungsAntrag.Ort,
                             Telefon = zertifikat.ZertifizierungsAntrag.Telefon.Nummer,
                             Telefax = zertifikat.ZertifizierungsAntrag.Telefax.Nummer,
                             EmailAdresse = zertifikat.ZertifizierungsAntrag.EmailAdresse.Adresse,
                             Kennwort = zertifikat.Sicherheitsantwort.Unverschluesselt,
                             HashCode = zertifikat.ZertifizierungsAntrag.HashCode,
                             AuftragsNummer = zertifikat.ZertifizierungsAntrag.AuftragsNummer,
                             AntragGestelltAm = string.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", zertifikat.ZertifizierungsAntrag.AntragGestelltAm),
                             ZertifizierungsantwortAnDieseEmailAdresseVerschicken = false,
                             ZertifizierungsAntragOnlineUebermittelt = true,
                             TrustCenterEmailAdresse = zertifikat.TrustCenter.EmailAdresse.Adresse,
                             DakotaVersion = dakotaVersion,
                             LizenzNummer = zertifikat.LizenzNummer,
                             RechnungAnsprechpartner =
                               string.Format("{0} {1} {2}", zertifikat.RechnungsAdresse.Anrede, zertifikat.RechnungsAdresse.Vorname, zertifikat.RechnungsAdresse.Nachname),
                             RechnungInstitution = zertifikat.RechnungsAdresse.Firma,
                             RechnungStrassePostfach = !string.IsNullOrEmpty(zertifikat.RechnungsAdresse.Postfach) ? zertifikat.RechnungsAdresse.Postfach : zertifikat.RechnungsAdresse.Strasse + " " + zertifikat.RechnungsAdresse.Hausnummer,
                             RechnungLand = zertifikat.RechnungsAdresse.Laenderkennzeichen,
                             RechnungPostleitzahl = zertifikat.RechnungsAdresse.Postleitzahl,
                             RechnungOrt = zertifikat.RechnungsAdresse.Ort,
                           };
      // Same portrait setup as the configuration printout; no margins are changed, so the
      // printer's default page settings apply.
      var fixedDocDocument = new PrintDocument
                             {
                               DocumentName = "Zertifizierungsantrag",
                               DefaultPageSettings =
                               {
                                 Landscape = false
                               }
                             };
      var printDialog = PrintDialogEinstellen(fixedDocDocument);
      if (printDialog.ShowDialog(owner) != DialogResult.OK)
      {
        return DialogResult.Cancel;
      }
      try
      {
        fixedDocDocument.PrintPage += detailsDrucken.DruckeSeiten;
        fixedDocDocument.Print();
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Der Zertifizierungsantrag kann nicht geduckt werden! {0}", ex.Message);
        fixedDocDocument.Dispose();
        return DialogResult.Abort;
      }
      fixedDocDocument.Dispose();
      return DialogResult.OK;
    }

    /// <summary>
    /// Prints the short log in landscape. The method returns nothing, so a cancelled dialog and a
    /// successful print both end with an empty err and look the same to the caller; only failures
    /// set err. ermittleName goes to the renderer, which calls it for the sender and recipient
    /// columns of every non-BDT variant.
    /// </summary>
    public void Kurzprotokoll(IWin32Window owner, Variante.DakotaVarianteEnum variante, List<ProtokollEintrag> protokollEintraege, 
                              string dakotaVersion, KurzprotokollDrucken.ErmittleNameDesAbsendersOderEmpfaengers ermittleName,
                              out string err)
    {
      err = string.Empty;
      if (PrinterSettings.InstalledPrinters.Count == 0)
      {
        err = String.Format(StringHelper.FormatProvider, "Sie haben keinen Drucker installiert! Bitte installieren Sie einen Drucker und wiederholen Sie den Ausdruck!");
        return;
      }
      // Landscape gives the wide table more room; the renderer still scales the columns down when
      // their base widths exceed the printable width.
      var kurzprotokoll = new PrintDocument
                          {
                            DocumentName = "Kurzprotokoll",
                            DefaultPageSettings =
                            {
                              Landscape = true
                            }
                          };
      // A new renderer per print run matters: its entry index, page counter and print date are
      // instance fields that are never reset, so this job starts at the first entry, page 1 and
      // the current time.
      var details = new KurzprotokollDrucken
                    {
                      DakotaVersion = dakotaVersion,
                      ProtokollEintraege = protokollEintraege,
                      DakotaVariante = variante,
                      ErmittleName = ermittleName 
                    };
      var printDialog = PrintDialogEinstellen(kurzprotokoll);
      if (printDialog.ShowDialog(owner) != DialogResult.OK)
      {
        return;
      }
      try
      {
        // Margins are set right before printing: 10 mm at the top, bottom and right and 20 mm at
        // the left, that is 39, 39, 39 and 78 hundredths of an inch. The renderer lays everything
        // out from e.MarginBounds, which is the page area minus these margins.
        kurzprotokoll.DefaultPageSettings.Margins.Top = (int) Math.Floor(1 * MilliMeterInHunderstelZoll * 10);
        kurzprotokoll.DefaultPageSettings.Margins.Bottom = (int) Math.Floor(1 * MilliMeterInHunderstelZoll * 10);
        kurzprotokoll.DefaultPageSettings.Margins.Left = (int) Math.Floor(2 * MilliMeterInHunderstelZoll * 10);
        kurzprotokoll.DefaultPageSettings.Margins.Right = (int) Math.Floor(1 * MilliMeterInHunderstelZoll * 10);
        kurzprotokoll.PrintPage += details.DruckeSeiten;
        kurzprotokoll.Print();
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Das Kurzprotokoll kann nicht geduckt werden! {0}", ex.Message);
        kurzprotokoll.Dispose();
        return;
      }
      kurzprotokoll.Dispose();
    }

    /// <summary>
    /// Same flow as Kurzprotokoll, with landscape and the same 10/20 mm margins, for the list of
    /// returned insurance numbers; the list is handed to its renderer as is.
    /// </summary>
    public void VersicherungsNummernListe(IWin32Window owner, List<VersicherungsNummern.RueckgemeldeteVersicherungsNummer> rueckgemeldeteVersicherungsNummern,
                                          string dakotaVersion, out string err)
    {
      err = string.Empty;
      if (PrinterSettings.InstalledPrinters.Count == 0)
      {
        err = "Sie haben keinen Drucker installiert! Bitte installieren Sie einen Drucker und wiederholen Sie den Ausdruck!";
        return;
      }
      var liste = new PrintDocument
                  {
                    DocumentName = "Rückgemeldete Versicherungsnummern",
                    DefaultPageSettings =
                    {
                      Landscape = true
                    }
                  };
      var details = new VersicherungsNummernListeDrucken
                    {
                      DakotaVersion = dakotaVersion,
                      RueckgemeldeteVersicherungsNummern = rueckgemeldeteVersicherungsNummern
                    };
      var printDialog = PrintDialogEinstellen(liste);
      if (printDialog.ShowDialog(owner) != DialogResult.OK)
      {
        return;
      }
      try
      {
        liste.DefaultPageSettings.Margins.Top = (int)Math.Floor(1 * MilliMeterInHunderstelZoll * 10);
        liste.DefaultPageSettings.Margins.Bottom = (int)Math.Floor(1 * MilliMeterInHunderstelZoll * 10);
        liste.DefaultPageSettings.Margins.Left = (int)Math.Floor(2 * MilliMeterInHunderstelZoll * 10);
        liste.DefaultPageSettings.Margins.Right = (int)Math.Floor(1 * MilliMeterInHunderstelZoll * 10);
        liste.PrintPage += details.DruckeSeiten;
        liste.Print();
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Liste kann nicht geduckt werden! {0}", ex.Message);
        liste.Dispose();
        return;
      }
      liste.Dispose();
    }

    /// <summary>
    /// Prints one returned insurance number. No orientation or margins are set here, so the
    /// printer's defaults apply, and the attached handler is DruckeSeite rather than DruckeSeiten.
    /// </summary>
    public void VersicherungsNummernEintrag(IWin32Window owner, VersicherungsNummern.RueckgemeldeteVersicherungsNummer rueckgemeldeteVersicherungsNummer,string dakotaVersion, out string err)
    {
      err = string.Empty;
      if (PrinterSettings.InstalledPrinters.Count == 0)
      {
        err = String.Format(StringHelper.FormatProvider, "Sie haben keinen Drucker installiert! Bitte installieren Sie einen Drucker und wiederholen Sie den Ausdruck!");
        return;
      }
      var eintrag = new PrintDocument
                    {
                      DocumentName = "Rückgemeldete Versicherungsnummer",
                    };
      var details = new VersicherungsNummernEintragDrucken
                    {
                      DakotaVersion = dakotaVersion,
                      RueckgemeldeteVersicherungsNummer = rueckgemeldeteVersicherungsNummer,
                    };
      var printDialog = PrintDialogEinstellen(eintrag);
      if (printDialog.ShowDialog(owner) != DialogResult.OK)
      {
        return;
      }
      try
      {
        eintrag.PrintPage += details.DruckeSeite;
        eintrag.Print();
      }
      catch (Exception ex)
      {
        err = string.Format(StringHelper.FormatProvider, "Die Liste kann nicht geduckt werden! {0}", ex.Message);
        eintrag.Dispose();
        return;
      }
      eintrag.Dispose();
    }


    /// <summary>
    /// Builds the print dialog used by every entry method. Setting Document ties the printer chosen
    /// in the dialog to that document's PrinterSettings. AllowSelection and AllowSomePages enable
    /// the selection and page-range options, ShowNetwork offers network printers, and UseEXDialog
    /// selects the newer dialog style.
    /// </summary>
    private PrintDialog PrintDialogEinstellen(PrintDocument ausdruck)
    {
      return new PrintDialog
             {
               Document = ausdruck,
               AllowSelection = true,
               AllowSomePages = true,
               UseEXDialog = true,
               ShowNetwork = true
             };
    }
  }

  /// <summary>
  ///   Realisiert den Ausdruck des Kurzprotokolls
  /// </summary>
  public class KurzprotokollDrucken
  {
    /// <summary>
    /// Printed at the bottom left of every page by DruckeFusszeile.
    /// </summary>
    public string DakotaVersion { private get; set; }
    /// <summary>
    /// Entries printed in list order; entries with Gefiltert set are skipped. DruckeSeiten walks
    /// this list through _index across PrintPage calls, so changing the list between pages would
    /// shift which entry comes next.
    /// </summary>
    public List<ProtokollEintrag> ProtokollEintraege { private get; set; }
    /// <summary>
    /// Chooses between the 9-column BDT table and the 7-column table used for every other variant;
    /// the header, the widths, the measuring and the drawing all branch on it the same way.
    /// </summary>
    public Variante.DakotaVarianteEnum DakotaVariante { private get; set; }

    /// <summary>
    /// Vertical gap in hundredths of an inch between the header rule and the first data row.
    /// </summary>
    private const int AbstandDetailBereich = 30;

    /// <summary>
    /// Static and therefore shared by all renderer instances; 9 pt is used for captions, cells and
    /// footer, 14 pt bold for the title only.
    /// </summary>
    private static readonly Font PrintFont9 = new Font("Arial", 9);
    private static readonly Font PrintFont14B = new Font("Arial", 14, FontStyle.Bold);
    private static readonly Pen BlackPen = new Pen(Color.Black, 1);
    /// <summary>
    /// Captured when the renderer is constructed, so every page of one job shows the same print
    /// time.
    /// </summary>
    private readonly DateTime _druckDatum = DateTime.Now;
    /// <summary>
    /// Page number shown in the footer; it is incremented only when a page ends with more entries
    /// still to come.
    /// </summary>
    private int _aktuelleSeite = 1;
    /// <summary>
    /// _zeile is the current y position on the page in hundredths of an inch and is reset by the
    /// header and by the footer. _index is the next entry to consider and survives between
    /// PrintPage calls, which is how printing resumes on the next page.
    /// </summary>
    private int _zeile;
    private int _index;
    /// <summary>
    /// Scale applied to every column width, recomputed per page in DruckeKopfzeile; 1 means no
    /// shrinking.
    /// </summary>
    private float _breitenFaktor = 1f;
    /// <summary>
    /// Maps a sender or recipient id from a log entry to the name that is printed. ErmittleName is
    /// invoked without a null check for those columns, so it must be set whenever the variant is
    /// not BDT.
    /// </summary>
    public delegate string ErmittleNameDesAbsendersOderEmpfaengers(string id);
    public ErmittleNameDesAbsendersOderEmpfaengers ErmittleName;

    /// <summary>
    /// Draws the title, logo, column captions and rule, and leaves _zeile at the y where the first
    /// row goes. It also recomputes _breitenFaktor from this page's MarginBounds before any width
    /// is used, so it must run first on each page. Example for BDT: the base widths sum to 1420,
    /// and a printable width of 1052 gives 1052/1420 ≈ 0.741, shrinking column 1 from 120 to 88.
    /// When the page is wider than the sum, Math.Min keeps the factor at 1.
    /// </summary>
    private void DruckeKopfzeile(PrintPageEventArgs e)
    {
      _zeile = e.MarginBounds.Top;
      var gesamtBreite = 0;
      // The column count must match the captions drawn below and the cells filled by DruckeSeiten.
      // The non-BDT base sum is 120+120+120+200+200+200+100 = 1060.
      var spaltenAnzahl = DakotaVariante == Variante.DakotaVarianteEnum.BDT ? 9 : 7;
      for (var i = 1; i <= spaltenAnzahl; i++)
        gesamtBreite += BasisSpaltenBreite(i);
      _breitenFaktor = Math.Min(1f, (float) e.MarginBounds.Width / gesamtBreite);
      // The title sits at the top margin; the logo below it is drawn 90 wide and 44 high,
      // right-aligned to the margin and starting 10 units above it.
      e.Graphics.DrawString("Kurzprotokoll", PrintFont14B, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
      // Version- / Logo-Informationen
      e.Graphics.DrawImage(Properties.Resources.solratia_logo, e.MarginBounds.Right - 90, e.MarginBounds.Top - 10, 90, 44);
      // Two title-font heights are skipped, one for the title line and one for the blank info line
      // before the captions.
      _zeile += PrintFont14B.Height;
      // Infozeile (Bereich 2)
      _zeile += PrintFont14B.Height;
      // Captions go left to right, with x advanced by the scaled width of the column just drawn,
      // so they line up with the x steps used for the cells.
      var x = e.MarginBounds.Left;
      if (DakotaVariante == Variante.DakotaVarianteEnum.BDT)
      {
        e.Graphics.DrawString("Datei", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(1);
        e.Graphics.DrawString("Kasse", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(2);
        e.Graphics.DrawString("Dateifolgenummer", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(3);
        e.Graphics.DrawString("Prüfen", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(4);
        e.Graphics.DrawString("Ver-/Entschlüsseln", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(5);
        e.Graphics.DrawString("Übertragen/Empfangen", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(6);
        e.Graphics.DrawString("Versandart", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(7);
        // In the BDT table this caption's column 8 is one of the 100-wide columns, while
        // Versandart in column 7 and Löschauftrag in column 9 get 200.
        e.Graphics.DrawString("Verarbeitungsbestätigung", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(8);
        e.Graphics.DrawString("Löschauftrag", PrintFont9, Brushes.Black, x, _zeile);
      }
      else
      {
        e.Graphics.DrawString("Datei", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(1);
        e.Graphics.DrawString("Absender", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(2);
        e.Graphics.DrawString("Empfänger", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(3);
        e.Graphics.DrawString("Prüfen", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(4);
        e.Graphics.DrawString("Ver-/Entschlüsseln", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(5);
        e.Graphics.DrawString("Übertragen/Empfangen", PrintFont9, Brushes.Black, x, _zeile);
        x += SpaltenBreite(6);
        e.Graphics.DrawString("Versandart", PrintFont9, Brushes.Black, x, _zeile);
      }
      // The rule spans the full margin width under the captions, and AbstandDetailBereich then
      // leaves space before the rows.
      _zeile += PrintFont9.Height;
      e.Graphics.DrawLine(BlackPen, e.MarginBounds.Left, _zeile, e.MarginBounds.Left + e.MarginBounds.Width, _zeile);
      _zeile += AbstandDetailBereich;
    }

    /// <summary>
    /// Draws the page footer. A rule goes one 9 pt line above the bottom margin, and the line below
    /// it holds the version at the left, the print date centred and the page number right-aligned.
    /// Its y comes from MarginBounds.Bottom, not from where the rows ended, so the text line lies
    /// in the bottom margin area.
    /// </summary>
    private void DruckeFusszeile(PrintPageEventArgs e)
    {
      _zeile = e.MarginBounds.Bottom - PrintFont9.Height;
      e.Graphics.DrawLine(BlackPen, e.MarginBounds.Left, _zeile, e.MarginBounds.Left + e.MarginBounds.Width, _zeile);
      _zeile += PrintFont9.Height;
      e.Graphics.DrawString(DakotaVersion, PrintFont9, Brushes.Black, e.MarginBounds.Left, _zeile);
      // Druckdatum in die Mitte
      var datum = String.Format(StringHelper.FormatProvider, "Druckdatum: {0:dd.MM.yyyy HH:mm:ss}", _druckDatum);
      // A rectangle spanning the whole margin width lets the centre alignment place the date in
      // the middle of the page whatever its length.
      var datumRect = new Rectangle(e.MarginBounds.Left, _zeile, e.MarginBounds.Width, PrintFont9.Height);
      var format = new StringFormat
                   {
                     Alignment = StringAlignment.Center,
                     LineAlignment = StringAlignment.Center
                   };
      e.Graphics.DrawString(datum, PrintFont9, Brushes.Black, datumRect, format);
      // Seitenzahl nach rechts
      var seite = String.Format(StringHelper.FormatProvider, "Seite: {0}", _aktuelleSeite);
      // The page text is measured so that its right edge lines up with the right margin.
      var textLaenge = e.Graphics.MeasureString(seite, PrintFont9).Width;
      e.Graphics.DrawString(seite, PrintFont9, Brushes.Black, e.MarginBounds.Right - textLaenge, _zeile);
    }

    /// <summary>
    /// Widths are in hundredths of an inch, the PrintPage graphics unit. The indexes match the
    /// header order of each variant: BDT uses 120/100/100 for file, insurer and sequence number and
    /// 100 for deletion order. The other variant uses 120 for file, sender and recipient and 100
    /// for the shipping method. Every unlisted index is 200. The BDT sum is
    /// 120+100+100+200+200+200+200+100+200 = 1420; SpaltenBreite scales the widths down when the
    /// sum exceeds the printable width.
    /// </summary>
    private int SpaltenBreite(int spaltenIndex)
    {
      // The cast truncates, so each scaled width rounds down and the scaled widths never add up to
      // more than the printable width.
      return (int) (BasisSpaltenBreite(spaltenIndex) * _breitenFaktor);
    }

    /// <summary>
    /// Unscaled width for a 1-based column index. For BDT, columns 1, 2, 3 and 8 have set widths
    /// and columns 4 to 7 and 9 fall through to 200. For the other variants, columns 1 to 3 and 7
    /// are set and 4 to 6 get 200. Any index outside the table, such as 0 or 10, also gets 200.
    /// </summary>
    private int BasisSpaltenBreite(int spaltenIndex)
    {
      if (DakotaVariante == Variante.DakotaVarianteEnum.BDT)
      {
        switch (spaltenIndex)
        {
          case 1:
            return 120;
          case 2:
            return 100;
          case 3:
            return 100;
          case 8:
            return 100;
          default:
            break;
        }
      }
      else
      {
        switch (spaltenIndex)
        {
          case 1:
            return 120;
          case 2:
            return 120;
          case 3:
            return 120;
          case 7:
            return 100;
          default:
            break;
        }
      }
      return 200;
    }

    /// <summary>
    /// Draws text wrapped to the column width at (x, y). The rectangle height comes from measuring
    /// the text at that width, so a long value wraps onto as many lines as it needs instead of
    /// being cut to one.
    /// </summary>
    private void DruckeSpalte(PrintPageEventArgs e, int spaltenIndex, int x, int y, string text, Font font)
    {
      var spaltenBreite = SpaltenBreite(spaltenIndex);
      var textSize = e.Graphics.MeasureString(text, font, spaltenBreite);
      var rect = new Rectangle(x, y, spaltenBreite, (int) Math.Ceiling(textSize.Height));
      e.Graphics.DrawString(text, PrintFont9, Brushes.Black, rect);
    }

    /// <summary>
    /// Same measurement as DruckeSpalte without drawing; it returns the wrapped text height in
    /// hundredths of an inch, and x and y do not affect the result.
    /// </summary>
    private int DruckeSpaltenHoehe(PrintPageEventArgs e, int spaltenIndex, int x, int y,
                                   string text, Font font)
    {
      var spaltenBreite = SpaltenBreite(spaltenIndex);
      var textSize = e.Graphics.MeasureString(text, font, spaltenBreite);
      var rect = new Rectangle(x, y, spaltenBreite, (int) Math.Ceiling(textSize.Height));
      return rect.Height;
    }

    /// <summary>
    /// Computes a row's height before anything is drawn. It walks the same columns in the same
    /// order as DruckeSeiten, builds the same cell texts and returns the tallest wrapped cell. This
    /// method and the drawing code must stay in step, because DruckeSeiten uses the result to
    /// decide whether the row fits on the page.
    /// </summary>
    private int ZeilenHoehe(PrintPageEventArgs e, ProtokollEintrag protokollEintrag, int x,
                            int y)
    {
      var spaltenIndex = 1;
      var hoeheMax = 0;
      hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                       x, y,
                                                       ProtokollEintrag.DateinamenWert(
                                                         protokollEintrag),
                                                       PrintFont9));
      x += SpaltenBreite(spaltenIndex);
      if (DakotaVariante == Variante.DakotaVarianteEnum.BDT)
      {
        spaltenIndex++;
        hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                         x, y,
                                                         ProtokollEintrag.KassenartWert(
                                                           protokollEintrag),
                                                         PrintFont9));
        x += SpaltenBreite(spaltenIndex);
        spaltenIndex++;
        hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                         x, y,
                                                         ProtokollEintrag.DateifolgeNummerWert(
                                                           protokollEintrag),
                                                         PrintFont9));
        x += SpaltenBreite(spaltenIndex);
      }
      else
      {
        // For non-BDT variants the sender and recipient ids are turned into names through
        // ErmittleName; it is called here and again when drawing, so each name is looked up twice
        // per printed row.
        spaltenIndex++;
        hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                         x, y,
                                                         ErmittleName(ProtokollEintrag.AbsenderWert(protokollEintrag)),
                                                         PrintFont9));
        x += SpaltenBreite(spaltenIndex);
        spaltenIndex++;
        hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                         x, y,
                                                         ErmittleName(ProtokollEintrag.EmpfaengerWert(protokollEintrag)),
                                                         PrintFont9));
        x += SpaltenBreite(spaltenIndex);
      }
      spaltenIndex++;
      AktionErfolgreichEnum pruefungErfolgreich;
      string zusatzinfo;
      // Timestamp cells: PruefZeitpunkt returns an optional time and fills zusatzinfo. The cell
      // text is the time as dd.MM.yyyy HH:mm:ss followed by a space and zusatzinfo, or only
      // zusatzinfo when there is no time; the stamp plus space is always 20 characters.
      var zeitpunkt = ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out pruefungErfolgreich, out zusatzinfo);
      var text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                               zeitpunkt.HasValue
                                 ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                                 : String.Empty,
                               zusatzinfo);
      hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                       x, y,
                                                       text,
                                                       PrintFont9));
      x += SpaltenBreite(spaltenIndex);
      spaltenIndex++;
      zeitpunkt = ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out pruefungErfolgreich, out zusatzinfo);
      text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                           zeitpunkt.HasValue
                             ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                             : String.Empty,
                           zusatzinfo);
      hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                       x, y,
                                                       text,
                                                       PrintFont9));
      x += SpaltenBreite(spaltenIndex);
      spaltenIndex++;
      zeitpunkt = ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out pruefungErfolgreich, out zusatzinfo);
      text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                           zeitpunkt.HasValue
                             ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                             : String.Empty,
                           zusatzinfo);
      hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                       x, y,
                                                       text,
                                                       PrintFont9));
      x += SpaltenBreite(spaltenIndex);
      spaltenIndex++;
      // The shipping type cell is the plain value from UebertragungsArtWert, with no timestamp.
      hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                       x, y,
                                                       ProtokollEintrag.UebertragungsArtWert(
                                                         protokollEintrag),
                                                       PrintFont9));
      x += SpaltenBreite(spaltenIndex);
      // The BDT variant adds two more timestamp columns, processing confirmation and deletion
      // order, built with the same text rule.
      if (DakotaVariante == Variante.DakotaVarianteEnum.BDT)
      {
        spaltenIndex++;
        zeitpunkt =
          ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out pruefungErfolgreich,
                                                              out zusatzinfo);
        text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                             zeitpunkt.HasValue
                               ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                               : String.Empty,
                             zusatzinfo);
        hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                         x, y,
                                                         text,
                                                         PrintFont9));
        x += SpaltenBreite(spaltenIndex);
        spaltenIndex++;
        zeitpunkt =
          ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, out pruefungErfolgreich, out zusatzinfo);
        text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                             zeitpunkt.HasValue
                               ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                               : String.Empty,
                             zusatzinfo);
        hoeheMax = Math.Max(hoeheMax, DruckeSpaltenHoehe(e, spaltenIndex,
                                                         x, y,
                                                         text,
                                                         PrintFont9));
      }
      return hoeheMax;
    }

    /// <summary>
    /// PrintPage handler, called once per page by PrintDocument.Print. Each call draws the header,
    /// then continues from _index and skips entries with Gefiltert set. A visible entry is measured
    /// first and, if it fits below _zeile, drawn, with _zeile moving down by its height. If it does
    /// not fit, the footer is drawn, the page number advances, HasMorePages is set and the method
    /// returns with _index still on that entry, so the next call starts the new page with it.
    /// </summary>
    public void DruckeSeiten(object sender, PrintPageEventArgs e)
    {
      DruckeKopfzeile(e);
      // The loop variable is the _index field rather than a local, which lets the next PrintPage
      // call resume; an empty or fully filtered list yields one page with only header and footer.
      for (; _index < ProtokollEintraege.Count; _index++)
      {
        ProtokollEintrag protokollEintrag;
        AktionErfolgreichEnum pruefungErfolgreich;
        if (!ProtokollEintraege[_index].Gefiltert)
        {
          string zusatzinfo;
          protokollEintrag = ProtokollEintraege[_index];
          var x = e.MarginBounds.Left;
          var zeilenHoehe = ZeilenHoehe(e, protokollEintrag, x, _zeile);
          // The fit test compares the row's bottom with MarginBounds.Height. Example: _zeile 300
          // and row height 45 against a height of 700 gives 345 <= 700, so the row is drawn.
          if (zeilenHoehe + _zeile <= e.MarginBounds.Height)
          {
            /***** auf Papier schreiben... *****/
            var spaltenIndex = 1;
            // Cells are drawn with the same column order, widths and texts that ZeilenHoehe
            // measured, all starting at the row's top y.
            DruckeSpalte(e, spaltenIndex,
                         x, _zeile,
                         ProtokollEintrag.DateinamenWert(protokollEintrag),
                         PrintFont9);
            x += SpaltenBreite(spaltenIndex);
            if (DakotaVariante == Variante.DakotaVarianteEnum.BDT)
            {
              spaltenIndex++;
              DruckeSpalte(e, spaltenIndex,
                           x, _zeile,
                           ProtokollEintrag.KassenartWert(protokollEintrag),
                           PrintFont9);
              x += SpaltenBreite(spaltenIndex);
              spaltenIndex++;
              DruckeSpalte(e, spaltenIndex,
                           x, _zeile,
                           ProtokollEintrag.DateifolgeNummerWert(protokollEintrag),
                           PrintFont9);
              x += SpaltenBreite(spaltenIndex);
            }
            else
            {
              spaltenIndex++;
              DruckeSpalte(e, spaltenIndex,
                           x, _zeile,
                           ErmittleName(ProtokollEintrag.AbsenderWert(protokollEintrag)),
                           PrintFont9);
              x += SpaltenBreite(spaltenIndex);
              spaltenIndex++;
              DruckeSpalte(e, spaltenIndex,
                           x, _zeile,
                           ErmittleName(ProtokollEintrag.EmpfaengerWert(protokollEintrag)),
                           PrintFont9);
              x += SpaltenBreite(spaltenIndex);
            }
            spaltenIndex++;
            var zeitpunkt = ProtokollEintrag.PruefZeitpunkt(protokollEintrag, out pruefungErfolgreich, out zusatzinfo);
            var text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                                     zeitpunkt.HasValue
                                       ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                                       : String.Empty,
                                     zusatzinfo);
            DruckeSpalte(e, spaltenIndex,
                         x, _zeile,
                         text,
                         PrintFont9);
            x += SpaltenBreite(spaltenIndex);
            spaltenIndex++;
            zeitpunkt = ProtokollEintrag.VerEntschluesselnZeitpunkt(protokollEintrag, out pruefungErfolgreich,
                                                                    out zusatzinfo);
            text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                                 zeitpunkt.HasValue
                                   ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                                   : String.Empty,
                                 zusatzinfo);
            DruckeSpalte(e, spaltenIndex,
                         x, _zeile,
                         text,
                         PrintFont9);
            x += SpaltenBreite(spaltenIndex);
            spaltenIndex++;
            zeitpunkt = ProtokollEintrag.UebertragenZeitpunkt(protokollEintrag, out pruefungErfolgreich,
                                                              out zusatzinfo);
            text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                                 zeitpunkt.HasValue
                                   ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                                   : String.Empty,
                                 zusatzinfo);
            DruckeSpalte(e, spaltenIndex,
                         x, _zeile,
                         text,
                         PrintFont9);
            x += SpaltenBreite(spaltenIndex);
            spaltenIndex++;
            DruckeSpalte(e, spaltenIndex,
                         x, _zeile,
                         ProtokollEintrag.UebertragungsArtWert(protokollEintrag),
                         PrintFont9);
            x += SpaltenBreite(spaltenIndex);
            if (DakotaVariante == Variante.DakotaVarianteEnum.BDT)
            {
              spaltenIndex++;
              zeitpunkt = ProtokollEintrag.VerarbeitungsBestaetigungZeitpunkt(protokollEintrag, out pruefungErfolgreich,
                                                                              out zusatzinfo);
              text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                                   zeitpunkt.HasValue
                                     ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                                     : String.Empty,
                                   zusatzinfo);
              DruckeSpalte(e, spaltenIndex,
                           x, _zeile,
                           text,
                           PrintFont9);
              x += SpaltenBreite(spaltenIndex);
              spaltenIndex++;
              zeitpunkt = ProtokollEintrag.LoeschAuftragZeitpunkt(protokollEintrag, out pruefungErfolgreich,
                                                                  out zusatzinfo);
              text = String.Format(StringHelper.FormatProvider, "{0}{1}",
                                   zeitpunkt.HasValue
                                     ? String.Format(StringHelper.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss} ", zeitpunkt)
                                     : String.Empty,
                                   zusatzinfo);
              DruckeSpalte(e, spaltenIndex,
                           x, _zeile,
                           text,
                           PrintFont9);
            }
            /***** ... Seitenwechsel ? *****/
            _zeile += zeilenHoehe;
            // After drawing, the row height has been added; while _zeile stays within
            // MarginBounds.Height the loop moves on to the next entry, otherwise the page is
            // closed below.
            if (_zeile <= e.MarginBounds.Height)
              continue;
          }
          // Closes the page: footer, next page number, and HasMorePages true so that Print raises
          // PrintPage again.
          DruckeFusszeile(e);
          _aktuelleSeite++;
          e.HasMorePages = true;
          return;
        }
      }
      // Reached only after every entry has been handled; the footer closes the last page and
      // HasMorePages false ends Print.
      DruckeFusszeile(e);
      e.HasMorePages = false;
    }
  }
}
