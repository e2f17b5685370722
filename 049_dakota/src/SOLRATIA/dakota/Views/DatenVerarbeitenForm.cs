/*
 * Shows found files in two checkbox lists: one to encrypt and transmit data files, one to decrypt
 * response files. The caller fills the shared GefundeneDateien list of GefundeneDatei records, and
 * each list row is matched to its record by comparing the row's column 0 text with the record's
 * Guid, ignoring case. The checkbox state is copied into each record's IgnoriereDatei flag, which
 * the processing steps read and then set to true after a success, so those files drop out of later
 * counts and runs. A transmission run sends extra receipts, then extra status queries, then
 * encrypts and transmits the selected data files, mirroring the progress bar to the main form.
 * Environment.ExitCode is only written while it is still 0, so the first non-zero code sticks, and
 * after each run the form closes once neither list has a checked row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DakotaVariante = Solratia.dakota.Variante.DakotaVariante;

namespace Solratia.dakota.Views
{
  /// <summary>
  /// Formular zur Verarbeitung der Daten vor oder nach den Übertragungen.
  /// </summary>
  public class DatenVerarbeitenForm : Form
  {
    #region private Felder
    #region #7.2#
    // +++ START-CHANGE #6157
    // nach dem Übertragen muss die Anzahl der übertragenen Dateien gezählt werden, einzeln und gesamt
    private int _gesamtAnzahlUebertragen;
    /// <summary>
    /// Number of data files whose UebertrageDatei call returned true in the current transfer run.
    /// It is reset to 0 at the start of UebertrageDateien and compared with the total above it to
    /// decide whether the transfer button stays enabled.
    /// </summary>
    private int _anzahlUebertragen;
    // +++ ENDE-CHANGE #6157
    #endregion
    #region #16239
    private int _gesamtAnzahlEntschluesseln;
    /// <summary>
    /// Decryption counterparts of the transfer counters: files that returned exit code 0 in this
    /// run, and the number of checked rows counted before the run.
    /// </summary>
    private int _anzahlEntschluesseln;
    // +++ ENDE-CHANGE #16239
    private readonly string _verzeichnisMitZeitStempel;
    /// <summary>
    /// Field copy of GefundeneDateien that can be passed by ref to
    /// Verarbeiten.UebertrageExtraQuittungen, because a property cannot be a ref argument. If the
    /// callee replaces the list through ref, only this field receives the new reference.
    /// </summary>
    private List<GefundeneDatei> _gefundeneDateien;
    #endregion
    #endregion

    #region Steuerelemente
    private IContainer components;
    public C1.Win.C1Input.C1Button cmdAbbrechen;
    private Label lblGesamt;
    private Label lblMarkiert;
    public C1.Win.C1Command.C1DockingTabPage tabUebertragen;
    public C1.Win.C1Input.C1Button cmdUebertragen;
    public C1.Win.C1Input.C1Button cmdEntschluesseln;
    public C1.Win.C1Command.C1DockingTab tabControl;
    public C1.Win.C1Command.C1DockingTabPage tabEntschluesseln;
    /// <summary>
    /// Checkbox list in AddItem mode. Column 0 holds the Guid used for matching, column 4 shows the
    /// check result, column 5 the encryption result, column 6 the transfer result and column 7 the
    /// transfer type.
    /// </summary>
    public C1.Win.C1List.C1List listUebertragen;
    /// <summary>
    /// Same layout as the transfer list for its first columns: column 0 is the Guid, column 4 the
    /// check result and column 5 the decryption result.
    /// </summary>
    public C1.Win.C1List.C1List listEntschluesseln;
    public Label lblExtraInformation;
    public C1.Win.C1Ribbon.C1StatusBar c1StatusBar;
    /// <summary>
    /// Every change of its Value raises ValueChanged, which forwards value, maximum and visibility
    /// to the main form's progress indicator.
    /// </summary>
    private C1.Win.C1Ribbon.RibbonProgressBar ribbonProgressBar;
    public C1.Win.C1Ribbon.RibbonLabel ribbonLabel;
    #endregion

    #region öffentliche Felder bzw. Properties
    /// <summary>
    /// Alle bei der Prüfung gefundenen Dateien.
    /// </summary>
    public List<GefundeneDatei> GefundeneDateien { private get; set; }

    #region #7.2#
    // +++ START-CHANGE #6157
    // die Anzahl der Quittungsdateien muss am Beginn aus dem files.csv ermittelt werden. Die Quittugsdateien werden
    // vor dem Versand aus den übertragenen Statusabfragedateien erzeugt, die sind aber nicht in der Liste.
    /// <summary>
    /// Anzahl der Quittungsdateien
    /// </summary>
    public int AnzahlExtraQuittungen { get; set; }

    /// <summary>
    /// Anzahl der Statusabfragedateien.
    /// </summary>
    public int AnzahlExtraStatusabfragen { get; set; }
    // +++ ENDE-CHANGE #6157
    #endregion
    #endregion


    #region Konstruktor
    /// <summary>
    /// {@inheritDoc}
    /// </summary>
    public DatenVerarbeitenForm()
      : base()
    {
      Formular.SystemZeichenSatzSetzen(this); // #10065

      // After the designer setup, the constructor fixes a timestamp string in the form
      // yyyyMMdd_HHmmss. It is the directory argument of every UebertrageDatei call from this form
      // instance, so all those calls receive the same value.
      InitializeComponent(); // erforderlich für Windows Form-Designer-Unterstützung

      // Zeitstempel mit Format yyyymmdd_hhMMss für das Verzeichnis
      _verzeichnisMitZeitStempel = string.Format(DakotaConstant.FormatProvider, "{0:yyyyMMdd_HHmmss}", DateTime.Now);

      //Eigenes Icon in Abhängigkeit von der Variante
      Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Arbeitsgeber ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }
    #endregion


    #region Event-Handler
    /// <summary>
    /// Formularlayout setzen
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void DatenVerarbeitenForm_Load(object sender, EventArgs e)
    {
      // The button text and the counters are set here, before the form is first shown.
      Text = FunktionenCore.ProgrammTitel + " - Daten verarbeiten";
      UebertragenButtonSetzen();
      ZaehlerSetzen();
    }

    /// <summary>
    /// Die Listen mit Dateien befüllen
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void DatenVerarbeitenForm_Shown(object sender, EventArgs e)
    {
      // +++ START-CHANGE #11688
      Cursor.Current = Cursors.Default;
      // Counted again once the form is visible, because ZaehlerSetzen also enables the two buttons
      // and the tab choice below reads cmdEntschluesseln.Enabled.
      ZaehlerSetzen();

      // +++ START-CHANGE #12336
      ribbonProgressBar.Visible = false;
      // The progress display stays hidden until a run starts, and the main form's indicator is
      // told it is hidden.
      ribbonLabel.Visible = false;

      // +++ START-CHANGE #6157
      DakotaGui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
      // +++ ENDE-CHANGE #6157
      // +++ ENDE-CHANGE #12336

      //#11076
      lblExtraInformation.BackColor = tabControl.BackColor;

      // The decryption tab opens first only when at least one decryption row is checked. Otherwise
      // the transfer tab opens.
      tabControl.SelectedTab = cmdEntschluesseln.Enabled ? tabEntschluesseln : tabUebertragen;

      //#11076
      tabUebertragen.Enabled = listUebertragen.Enabled;
      // Each tab page takes its enabled state from its list, which is set outside this file.
      tabEntschluesseln.Enabled = listEntschluesseln.Enabled;

      // +++ Änderungen per #8712
      // den (Übertragen-)Button auf Enter setzen (anstatt SchliessenButton)
      AcceptButton = tabControl.SelectedTab == tabUebertragen ? cmdUebertragen : cmdEntschluesseln;
      // +++ ENDE Änderungen per #8712

      // +++ ENDE-CHANGE #11688
    }

    /// <summary>
    /// Runs the decryption of the checked response files.
    /// </summary>
    private void cmdEntschluesseln_Click(object sender, EventArgs e)
    {
      Entschluesseln();
    }

    /// <summary>
    /// Verarbeite die markierten Dateien.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void cmdUebertragen_Click(object sender, EventArgs e)
    {
      // Runs the full transfer sequence for the checked data files.
      UebertrageDateien();
    }

    /// <summary>
    /// Zählerstände entsprechend der Markierungen aktualisieren
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void listUebertragen_Click(object sender, EventArgs e)
    {
      // After each click, rows whose file cannot be processed are unchecked again before the
      // counters are recomputed, so a user cannot select them.
      PruefeMarkierteListenEintraege(listUebertragen);
      ZaehlerSetzen();
    }

    /// <summary>
    /// Zählerstände entsprechend der Markierungen aktualisieren
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    private void listEntschluesseln_Click(object sender, EventArgs e)
    {
      // Same rule for the decryption list: errored rows are unchecked before counting.
      PruefeMarkierteListenEintraege(listEntschluesseln);
      ZaehlerSetzen();
    }

    /// <summary>
    /// The list on the visible tab gets focus and its button becomes the Enter key's button. The
    /// labels then recount for that list.
    /// </summary>
    private void tabControl_SelectedTabChanged(object sender, EventArgs e)
    {
      if (tabControl.SelectedTab == tabUebertragen)
      {
        listUebertragen.Focus();
        AcceptButton = cmdUebertragen;
      }
      else
      {
        listEntschluesseln.Focus();
        AcceptButton = cmdEntschluesseln;
      }

      ZaehlerSetzen();
    }

    private void ribbonProgressBar_ValueChanged(object sender, EventArgs e)
    {
      // Keeps the main form's progress indicator in step with this form's bar on every value
      // change.
      DakotaGui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
    }

    /// <summary>
    /// Draws OK or error images in the result columns of the transfer list. Only columns 4, 5 and 6
    /// are handled, and a column gets an image only once its timestamp (check, encryption or
    /// transfer) has a value.
    /// </summary>
    private void listUebertragen_FetchCellStyle(object sender, C1.Win.C1List.FetchCellStyleEventArgs e)
    {
      int pruefErgebnisSpaltenIndex, ergebnisVerOderEntschluesselnSpaltenIndex, ergebnisVersendenSpaltenIndex;

      // Both variant branches assign the same indices: 4, 5 and 6.
      if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Arbeitsgeber)
      {
        pruefErgebnisSpaltenIndex = 4;
        ergebnisVerOderEntschluesselnSpaltenIndex = 5;
        ergebnisVersendenSpaltenIndex = 6;
      }
      else
      {
        pruefErgebnisSpaltenIndex = 4;
        ergebnisVerOderEntschluesselnSpaltenIndex = 5;
        ergebnisVersendenSpaltenIndex = 6;
      }

      // setze die Bilder, siehe PruefeDateien() oder UebertrageDateien(), Spalten "Prüfung", "Verschlüsselung", "Übertragen"
      if (e.Col != pruefErgebnisSpaltenIndex && e.Col != ergebnisVerOderEntschluesselnSpaltenIndex && e.Col != ergebnisVersendenSpaltenIndex)
      {
        return;
      }

      // The row's Guid is looked up in GefundeneDateien. Every branch below returns, so only the
      // first record with a matching Guid decides the image.
      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien.Where(gefundeneDatei => string.Compare(listUebertragen.GetDisplayText(e.Row, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
      {
        if (e.Col == pruefErgebnisSpaltenIndex)
        {
          if (gefundeneDatei.PruefZeitpunkt.HasValue)
          {
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler) ? Properties.Resources.ergebnisOk : Properties.Resources.ergebnisFehler;
          }
          return;
        }

        if (e.Col == ergebnisVerOderEntschluesselnSpaltenIndex)
        {
          if (gefundeneDatei.VerschluesselungsZeitpunkt.HasValue)
          {
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(gefundeneDatei.VerOderEntschluesselungsFehler) ? Properties.Resources.ergebnisOk : Properties.Resources.ergebnisFehler;
          }
          return;
        }

        if (e.Col == ergebnisVersendenSpaltenIndex)
        {
          if (gefundeneDatei.UebertragungsZeitpunkt.HasValue)
          {
            // A transfer counts as OK only when there is no error text and the record's
            // Uebertragen flag is true. A timestamp without Uebertragen still shows the error
            // image.
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(gefundeneDatei.UebertragungsFehler) && gefundeneDatei.Uebertragen ? Properties.Resources.ergebnisOk : Properties.Resources.ergebnisFehler;
          }
          return;
        }
      }
    }

    /// <summary>
    /// Decryption list counterpart of the image logic. The check column gets an image even without
    /// a check timestamp, while column 5 needs EntschluesselungsZeitpunkt.
    /// </summary>
    private void listEntschluesseln_FetchCellStyle(object sender, C1.Win.C1List.FetchCellStyleEventArgs e)
    {
      int pruefErgebnisSpaltenIndex, entschlueselnErgebnisSpaltenIndex;

      if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Arbeitsgeber)
      {
        pruefErgebnisSpaltenIndex = 4;
        entschlueselnErgebnisSpaltenIndex = 5;
      }
      else
      {
        pruefErgebnisSpaltenIndex = 4;
        entschlueselnErgebnisSpaltenIndex = 5;
      }

      // setze die Bilder, siehe PruefeDateien() oder UebertrageDateien(), Spalten "Prüfung", "Entschuesselung"
      if (e.Col != pruefErgebnisSpaltenIndex && e.Col != entschlueselnErgebnisSpaltenIndex)
      {
        return;
      }

      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien.Where(gefundeneDatei => string.Compare(listEntschluesseln.GetDisplayText(e.Row, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
      {
        if (e.Col == pruefErgebnisSpaltenIndex)
        {
          // Blank PruefFehler gives the OK image, any text gives the error image.
          e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler) ? Properties.Resources.ergebnisOk : Properties.Resources.ergebnisFehler;
          return;
        }

        if (e.Col == entschlueselnErgebnisSpaltenIndex)
        {
          if (gefundeneDatei.EntschluesselungsZeitpunkt.HasValue)
          {
            // Encryption and decryption share the VerOderEntschluesselungsFehler field, so this
            // column shows whichever error was written last.
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(gefundeneDatei.VerOderEntschluesselungsFehler) ? Properties.Resources.ergebnisOk : Properties.Resources.ergebnisFehler;
          }
          return;
        }
      }
    }
    #endregion

    /// <summary>
    /// Markiere die Datei, deren Pruefung fehlerhaft war und somit nicht verarbeitet wird.
    /// </summary>
    /// <param name="liste">Die Files oder Entschluesselung Pruefung Liste</param>
    private void PruefeMarkierteListenEintraege(C1.Win.C1List.C1List liste)
    {
      // Walks every row of the given list and classifies each matching record. A processing or
      // transfer error unchecks the row, a clean check copies the checkbox into IgnoriereDatei,
      // and a check error unchecks the row. Example: a row checked with PruefFehler set is
      // unchecked, and its IgnoriereDatei keeps its earlier value.
      for (int i = 0; i < liste.ListCount; i++)
      {
        int rowIndex = i;

        foreach (GefundeneDatei gefundeneDatei in GefundeneDateien.Where(gefundeneDatei => string.Compare(liste.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
        {
          // wenn das bearbeiten der Datei fehlerhaft war, dann kann die datei nicht verarbeitet werden.
          if (!string.IsNullOrWhiteSpace(gefundeneDatei.VerOderEntschluesselungsFehler) || !string.IsNullOrWhiteSpace(gefundeneDatei.UebertragungsFehler))
          {
            // A file that already failed encryption, decryption or transfer is unchecked, so it no
            // longer counts as pending for ZaehlerSetzen or
            // SchliesseFormularWennAlleDateienVerarbeitetWurden.
            liste.SetSelected(i, false);
          }
          else if (string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler)) // Wenn keine PruefFehler, dann alles ok
          {
            // Only in this case is the record's ignore flag synchronised with the checkbox: an
            // unchecked row means the file is ignored.
            gefundeneDatei.IgnoriereDatei = !liste.GetSelected(i);
          }
          else // Wenn PruefFehler, dann deselektieren
          {
            // The ignore flag is not touched here, but the unchecked row is not counted by the
            // selection-based totals.
            liste.SetSelected(i, false); //so eine PDF, XML - falsch gewählte oder zerstörte Datei soll nicht verarbeitet werden
          }
        }
      }
    }

    #region Zähler ermitteln
    /// <summary>
    /// Die verschlüsselten Dateien zählen die aktuell auf der ausgewählten Liste selektiert sind.
    /// Diese Dateien sollen dann an die Vermittlungsstelle Daten übertragen werden.
    /// </summary>
    private void ZaehlerSetzen()
    {
      // Labels describe the list on the visible tab, while the buttons and tab captions below
      // always reflect both lists.
      if (tabControl.SelectedTab == tabUebertragen)
      {
        // Format "#,0" groups thousands. Helper.GetSingularPlural picks "Datei" or "Dateien" from
        // the count.
        lblGesamt.Text = string.Format(DakotaConstant.FormatProvider, "Gesamt: {0:#,0} {1}", listUebertragen.ListCount, Helper.GetSingularPlural(listUebertragen.ListCount, "Datei", "Dateien"));
        lblMarkiert.Text = string.Format(DakotaConstant.FormatProvider, "Markiert zum Übertragen: {0:#,0} {1}", listUebertragen.SelectedIndices.Count, Helper.GetSingularPlural(listUebertragen.SelectedIndices.Count, "Datei", "Dateien"));
      }
      else
      {
        lblGesamt.Text = string.Format(DakotaConstant.FormatProvider, "Gesamt: {0:#,0} {1}", listEntschluesseln.ListCount, Helper.GetSingularPlural(listEntschluesseln.ListCount, "Datei", "Dateien"));
        lblMarkiert.Text = string.Format(DakotaConstant.FormatProvider, "Markiert zum Entschlüsseln: {0:#,0} {1}", listEntschluesseln.SelectedIndices.Count, Helper.GetSingularPlural(listEntschluesseln.SelectedIndices.Count, "Datei", "Dateien"));
      }

      // Moves lblGesamt so that its right edge lines up with lblMarkiert's right edge. With the
      // designer values, 321 + 127 − 46 gives X = 402.
      lblGesamt.Location = new Point(lblMarkiert.Location.X + lblMarkiert.Width - lblGesamt.Width, lblGesamt.Location.Y);
      // Each button is enabled exactly when its list has at least one checked row. Both runs rely
      // on this to avoid starting with nothing selected.
      cmdUebertragen.Enabled = listUebertragen.SelectedIndices.Count > 0;
      cmdEntschluesseln.Enabled = listEntschluesseln.SelectedIndices.Count > 0;
      // Tab captions show the number of checked rows. The '&' makes the following letter the
      // keyboard mnemonic.
      tabUebertragen.Text = string.Format(DakotaConstant.FormatProvider, "&Verarbeiten ({0:#,0})", listUebertragen.SelectedIndices.Count);
      tabEntschluesseln.Text = string.Format(DakotaConstant.FormatProvider, "&Entschlüsseln ({0:#,0})", listEntschluesseln.SelectedIndices.Count);
    }
    #endregion

    #region #7.2#
    // +++ START-CHANGE #7037
    /// <summary>
    /// Aktuelle Übertragungsart in der Konfiguration holen und am Button anzeigen
    /// </summary>
    private void UebertragenButtonSetzen()
    {
      // The transfer button's text follows the active certificate's transmission type. Any value
      // not listed leaves the designer text and image unchanged.
      switch (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt)
      {
        case UebertragungCore.TransmissionType.FilesOnline:
        case UebertragungCore.TransmissionType.MailOnline:
        case UebertragungCore.TransmissionType.DakosysOnline:
          cmdUebertragen.Text = "&Übertragen";
          cmdUebertragen.Image = Properties.Resources.dateiUebertragenKlein;
          break;
        case UebertragungCore.TransmissionType.DirectExport:
          cmdUebertragen.Text = "&Verzeichnisausgabe";
          cmdUebertragen.Image = Properties.Resources.dateiUebertragenKlein;
          break;
      }

      // The decryption button sits on its own tab page and takes the transfer button's width and
      // position, so both buttons appear in the same place.
      cmdEntschluesseln.Width = cmdUebertragen.Width;
      cmdEntschluesseln.Location = cmdUebertragen.Location;
    }
    // +++ ENDE-CHANGE #7037
    #endregion

    #region Dateien an die Vermittlungsstelle Daten übertragen
    /// <summary>
    /// Verarbeite die markierten Dateien.
    /// </summary>
    private void UebertrageDateien()
    {
      // Full transfer run. It syncs the checkboxes into the records, counts, sends extra receipts
      // and status queries, encrypts the selected data files, transmits them, reports the result,
      // and possibly closes the form.
      Cursor.Current = Cursors.WaitCursor;

      // für alle in der Liste sichtbaren Dateien müssen die ggf. neuerdings deselektierten Dateien
      // in der GefundeneDateien-Liste gesucht und der IgnoriereDatei-Schalter entsprechend gesetzt werden.
      for (int i = 0; i < listUebertragen.ListCount; i++)
      {
        int rowIndex = i;

        // For each row every record is scanned, so the exit-code check below runs once per row and
        // record. It only has an effect when the list has at least one row.
        foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
        {
          // wenn einmal Fehler, dann Returncode 4, ansonsten nach Priorität überschreiben
          // wenn der Returncode schon gesetzt ist, nicht überschreiben
          if (!string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler) && Environment.ExitCode == 0)
          {
            // Any record with a check error sets exit code 4 if no code is set yet, whether or not
            // that file is checked.
            Environment.ExitCode = 4;
          }

          // Only records not already ignored take over the checkbox state. A record ignored
          // earlier stays ignored even if its row is checked.
          if (!gefundeneDatei.IgnoriereDatei && string.Compare(listUebertragen.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
          {
            gefundeneDatei.IgnoriereDatei = !listUebertragen.GetSelected(rowIndex);
          }
        }
      }

      // The counters are computed only after the flags are synced, because both counting helpers
      // filter on IgnoriereDatei.
      _anzahlUebertragen = 0;
      _gesamtAnzahlUebertragen = ErmittleGesamtAnzahlZuUebertragen();
      // The bar's maximum is two steps per selected data file plus one per non-empty extra group,
      // matching the increments made below.
      ribbonProgressBar.Maximum = ErmittleAnzahlDerUebertragungsSchritte();
      ribbonProgressBar.Minimum = 0;
      ribbonProgressBar.Value = 0;

      // +++ START-CHANGE #12336
      ribbonProgressBar.Visible = true;
      ribbonLabel.Visible = true;

      // +++ START-CHANGE #6157
      DakotaGui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
      // +++ ENDE-CHANGE #6157
      // +++ ENDE-CHANGE #12336

      // zuerst die generelle Statusabfrage
      // -----------------------------------
      UebertrageExtraQuittungen(this);
      // #11076
      if (AnzahlExtraQuittungen > 0)
      {
        // All receipts together advance the bar by one step, using the count from before the
        // recount on the next line.
        ribbonProgressBar.Value++;
      }
      // The recount after sending drops receipts that are now ignored or marked Uebertragen, and
      // refreshes the extra-information label.
      AktualisiereAnzahlExtraQuittungen();

      UebertrageExtraStatusAbfragen(this);
      // #11057
      if (AnzahlExtraStatusabfragen > 0)
      {
        // Status queries likewise count as a single progress step in total.
        ribbonProgressBar.Value++;
      }
      AktualisiereAnzahlExtraStatusabfragen();

      // One Verarbeiten instance serves both the encryption loop and the transfer loop. Its
      // DateiVersand shows a progress form owned by this form.
      var verarbeiten = new Verarbeiten(new DateiVersand { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = this });

      // VERSCHLÜSSELE DATEIEN
      // --------------------------------------------------------------------------
      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
      {
        // Every non-ignored data file is encrypted, which matches the checked rows after the sync
        // above.
        if (!gefundeneDatei.IgnoriereDatei && gefundeneDatei.DateiTyp == DakotaConstant.FileType.Datendatei)
        {
          GefundeneDatei gefundeneDateiTemp = gefundeneDatei;
          // The record is copied into a local because a foreach iteration variable cannot be
          // passed by ref. The encryption exit code is kept only if no code was set before.
          int exitCode = verarbeiten.VerOderEntschluessleDatei(ref gefundeneDateiTemp, out _);
          if (Environment.ExitCode == 0)
          {
            Environment.ExitCode = exitCode;
          }

          // -------------------------------------------------
          // Liste aktualisieren, damit der Benutzer eine Rückmeldung erhält
          // da in Dakota eine Liste mit gefundenen Dateien gefüllt wird, muss diese durchsucht und gezaehlt werden
          for (int i = 0; i < listUebertragen.ListCount; i++)
          {
            // The first row with this Guid is scrolled into view, and column 5 gets either the
            // encryption timestamp (dd.MM.yyyy HH:mm:ss) or the error text.
            if (string.Compare(listUebertragen.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
            {
              listUebertragen.TopIndex = i; // die aktuelle datei muss sichtbar sein

              int ergebnisVerOderEntschluesselnSpaltenIndex;
              if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Arbeitsgeber)
              {
                ergebnisVerOderEntschluesselnSpaltenIndex = 5;
              }
              else
              {
                ergebnisVerOderEntschluesselnSpaltenIndex = 5;
              }

              listUebertragen.SetAddItemData(i, ergebnisVerOderEntschluesselnSpaltenIndex,
                string.IsNullOrWhiteSpace(gefundeneDatei.VerOderEntschluesselungsFehler)
                  ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.VerschluesselungsZeitpunkt)
                  : gefundeneDatei.VerOderEntschluesselungsFehler);

              // wenn die Datei gefunden wurde, dann ist es not ok mit der Schleife weiter zu machen.
              break;
            }
          }

          // Fortschrittsanzeiger der Liste erhoehen
          ribbonProgressBar.Value++;

          // Refreshing after each file repaints the row text and the FetchCellStyle images while
          // the loop is still running.
          listUebertragen.Refresh(); //Hier, damit die einzelnen Datei-Verarbeitungsschritte in der Liste dargestellt werden
          // -------------------------------------------------
        }
      }

      // ÜBERTRAGE DATEIEN
      //
      // --------------------------------------------------------------------------

      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
      {
        //datei noch nicht übertragen und der Datei-Typ = Datendatei
        if (gefundeneDatei.DateiTyp != DakotaConstant.FileType.Datendatei ||
            gefundeneDatei.IgnoriereDatei ||
            !string.IsNullOrWhiteSpace(gefundeneDatei.VerOderEntschluesselungsFehler)) {continue;}

        // Data files that are ignored or failed encryption are skipped above. The local copy is
        // again needed for the ref argument.
        GefundeneDatei gefundeneDateiTemp = gefundeneDatei;
        // UebertrageDatei returns whether the file was sent. Its abbrechen output tells the loop
        // whether to stop after this file.
        bool uebertragen = verarbeiten.UebertrageDatei(ref gefundeneDateiTemp, gefundeneDateiTemp.UebertragungsArt, _verzeichnisMitZeitStempel, false, this, out bool abbrechen, out _);
        if (uebertragen)
        {
          // A successful file is counted and then marked ignored, so a later scan or run skips it.
          // A failed file becomes not-ignored again.
          _anzahlUebertragen++;
        }

        //Datei nach dem Senden auf Ignorieren setzen, um sie beim nächsten Scanen nicht erneut zu berücksichtigen
        gefundeneDatei.IgnoriereDatei = uebertragen;

        // wenn einmal Fehler, dann Returncode 4, ansonsten nach Priorität überschreiben
        // wenn der Returncode schon gesetzt ist, nicht überschreiben
        if (!uebertragen && Environment.ExitCode == 0)
        {
          // A failed transfer gives exit code 4 unless an earlier code is already set.
          Environment.ExitCode = 4;
        }

        // -------------------------------------------------
        // Liste aktualisieren, damit der Benutzer eine Rückmeldung erhält
        // da in Dakota eine Liste gefundener Dateien gefüllt wird, muss diese durchsucht und gezaehlt werden
        for (int j = 0; j < listUebertragen.ListCount; j++)
        {
          // Rows are searched for the record's Guid, and only the first match is updated before
          // the break.
          if (string.Compare(listUebertragen.GetDisplayText(j, 0), gefundeneDatei.Guid,
                StringComparison.OrdinalIgnoreCase) != 0)
          {
            continue;
          }

          // The row is unchecked so that the next refresh shows the result images instead of the
          // selection highlight.
          listUebertragen.TopIndex = j; // die aktuelle datei muss sichtbar sein

          int ergebnisVersendenSpaltenIndex;
          int uebetragungssartSpaltenIndex;

          if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Arbeitsgeber)
          {
            ergebnisVersendenSpaltenIndex = 6;
            uebetragungssartSpaltenIndex = 7;
          }
          else
          {
            ergebnisVersendenSpaltenIndex = 6;
            uebetragungssartSpaltenIndex = 7;
          }

          //Spalte "Übertragen"
          listUebertragen.SetSelected(j, false); //Datei-Style wieder reseten (für Refresh)
          // If the record is marked Uebertragen, column 6 shows the transfer error, or the
          // timestamp when there is none.
          if (gefundeneDatei.Uebertragen)
          {
            listUebertragen.SetAddItemData(j, ergebnisVersendenSpaltenIndex,
              string.IsNullOrWhiteSpace(gefundeneDatei.UebertragungsFehler)
                ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.UebertragungsZeitpunkt)
                : gefundeneDatei.UebertragungsFehler);
          }
          else
          {
            // If the file was not sent and has no error text, the text is built from
            // ExtraInformation as "ReportText (Code ReportCode)". If that is missing too, the
            // timestamp is shown.
            string fehlerText = gefundeneDatei.UebertragungsFehler;
            if (string.IsNullOrWhiteSpace(fehlerText) && gefundeneDatei.ExtraInformation != null)
            {
              fehlerText = string.Format(DakotaConstant.FormatProvider, "{0} (Code {1})", gefundeneDatei.ExtraInformation.ReportText, gefundeneDatei.ExtraInformation.ReportCode);
            }

            listUebertragen.SetAddItemData(j, ergebnisVersendenSpaltenIndex,
              string.IsNullOrWhiteSpace(fehlerText)
                ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.UebertragungsZeitpunkt)
                : fehlerText);
          }

          //Spalte "Übertragungsart"
          // #7.2# Übertragungsart anzeigen
          var uebertragungsCore = new UebertragungCore();
          // Column 7 receives the short label of the record's transmission type, taken from a new
          // UebertragungCore instance.
          listUebertragen.SetAddItemData(j, uebetragungssartSpaltenIndex,
            uebertragungsCore.UebertragungsartKurzBezeichnung(gefundeneDatei.UebertragungsArt));

          break; // die Datei ist gefunden worden, keine Notwendigkeit in der var. weiter zu suchen

        }// for

        // After the row is repainted, a true abbrechen ends the whole loop. The progress step for
        // that file is then not added, so the bar stops short of its maximum.
        listUebertragen.Refresh(); //Hier, damit die einzelnen Datei-Verarbeitungsschritte in der Liste dargestellt werden
        // -------------------------------------------------

        // wenn die Übertragung fehlerhaft ist, dann die Schleife abbrechen
        if (abbrechen)
        {
          //eine fehlerhafte Datei hat gereicht, die restlichen müssen nicht durchlaufen werden
          break;
        }

        // Fortschrittsanzeiger der Liste erhoehen
        ribbonProgressBar.Value++;
      }//foreach

      // Recomputes labels and buttons from the now-unchecked rows. The transfer button is then
      // overridden so it stays enabled only when fewer files were sent than were counted.
      ZaehlerSetzen();

      // Example result text: 3 sent of 5 counted gives "3 von 5 Dateien übertragen!". The plural
      // is chosen from the total.
      string meldungMitAnzahlBearbeiteteDateien = string.Format(DakotaConstant.FormatProvider,"{0:#,0} von {1:#,0} {2} übertragen!", _anzahlUebertragen, _gesamtAnzahlUebertragen, Helper.GetSingularPlural(_gesamtAnzahlUebertragen,"Datei","Dateien"));

      // #11711
      MsgBox.Show(this, meldungMitAnzahlBearbeiteteDateien, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Daten übertragen", meldungMitAnzahlBearbeiteteDateien);

      // +++ START-CHANGE #12336
      ribbonProgressBar.Visible = false;
      // The progress display is hidden again and the main form's indicator is updated to match.
      ribbonLabel.Visible = false;

      // +++ START-CHANGE #6157
      DakotaGui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
      // +++ ENDE-CHANGE #6157
      // +++ ENDE-CHANGE #12336

      cmdUebertragen.Enabled = _anzahlUebertragen != _gesamtAnzahlUebertragen;
      // Closing is checked last, after the message box has been confirmed.
      Cursor.Current = Cursors.Default;

      // das Formular schliessen, wenn alle Dateien verarbeitet wurden
      SchliesseFormularWennAlleDateienVerarbeitetWurden();
    }

    #region #7.2#
    // +++ START-CHANGE #6157
    /// <summary>
    /// Die Extra Quittungen werden uebertragen.
    /// </summary>
    public void UebertrageExtraQuittungen(IWin32Window owner)
    {
      // Public so it can also be called with another owner window. The caller's cursor is saved
      // and restored at the end, and the wait cursor is only set if it is not already active.
      System.Windows.Forms.Cursor oldCursor = Cursor.Current; // #11711
      if (oldCursor != Cursors.WaitCursor)
      {
        Cursor.Current = Cursors.WaitCursor; // #11711
      }

      var verarbeiten = new Verarbeiten(new DateiVersand { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = owner });

      // Verarbeiten.UebertrageExtraQuittungen receives the whole record list by ref.
      _gefundeneDateien = GefundeneDateien;
      if (!verarbeiten.UebertrageExtraQuittungen(ref _gefundeneDateien, out string meldungIntern))
      {
        // A false result shows the internal message, and the exit code becomes 4 if nothing was
        // set before.
        MsgBox.Show(owner,meldungIntern , FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Quittungen übertragen", meldungIntern);

        //ExitCode aktualisieren
        if (Environment.ExitCode == 0)
        {
          Environment.ExitCode = 4;
        }
      }

      Cursor.Current = oldCursor;
    }

    /// <summary>
    /// Die Anzahl sichtbar machen.
    /// </summary>
    private void AktualisiereAnzahlExtraQuittungen()
    {
      // Counts receipt records that are neither ignored nor marked Uebertragen. The label always
      // shows both extra counts, so it needs the current status-query count as well.
      AnzahlExtraQuittungen = 0;
      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
      {
        if (!gefundeneDatei.IgnoriereDatei && !gefundeneDatei.Uebertragen &&
            gefundeneDatei.DateiTyp == DakotaConstant.FileType.Quittungsdatei)
        {
          AnzahlExtraQuittungen++;
        }
      }

      lblExtraInformation.Text =
        string.Format(DakotaConstant.FormatProvider, "Anzahl Quittungen: {0:#,0}, Anzahl Statusabfragen: {1:#,0}", AnzahlExtraQuittungen,AnzahlExtraStatusabfragen);
    }
    // +++ ENDE-CHANGE #6157
    #endregion


    /// <summary>
    /// Extra anzahl sichtbar machen
    /// </summary>
    private void AktualisiereAnzahlExtraStatusabfragen()
    {
      // Same counting for status-query records. It runs after the receipt recount, so the label
      // then holds both fresh values.
      AnzahlExtraStatusabfragen = 0;
      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
      {
        if (!gefundeneDatei.IgnoriereDatei && !gefundeneDatei.Uebertragen &&
            gefundeneDatei.DateiTyp == DakotaConstant.FileType.Statusabfrage)
        {
          AnzahlExtraStatusabfragen++;
        }
      }

      lblExtraInformation.Text =
        string.Format(DakotaConstant.FormatProvider, "Anzahl Quittungen: {0:#,0}, Anzahl Statusabfragen: {1:#,0}", AnzahlExtraQuittungen, AnzahlExtraStatusabfragen);
    }

    #region #7.2#
    // +++ START-CHANGE #6157
    /// <summary>
    /// Die Extra Statusabfragen uebertragen.
    /// </summary>
    public void UebertrageExtraStatusAbfragen(IWin32Window owner)
    {
      // Saves and restores the caller's cursor, as the receipt method does.
      System.Windows.Forms.Cursor oldCursor = Cursor.Current; // #11711
      if (oldCursor != Cursors.WaitCursor)
      {
        Cursor.Current = Cursors.WaitCursor; // #11711
      }

      // Each non-ignored status query is first encrypted and then, only if encryption returned 0,
      // transmitted with its own Verarbeiten instance.
      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
      {
        if (!gefundeneDatei.IgnoriereDatei && gefundeneDatei.DateiTyp == DakotaConstant.FileType.Statusabfrage)
        {
          GefundeneDatei gefundeneDateiTemp = gefundeneDatei;
          var verarbeiten = new Verarbeiten(new DateiVersand { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = owner });

          //verschluessle statusabfrage
          if (verarbeiten.VerOderEntschluessleDatei(ref gefundeneDateiTemp, out string meldungIntern) == 0)
          {
            //Datei uebertragen
            bool uebertragen = verarbeiten.UebertrageDatei(ref gefundeneDateiTemp, gefundeneDateiTemp.UebertragungsArt,
              _verzeichnisMitZeitStempel, false, owner, out bool abbrechen, out meldungIntern);
            // A successfully sent status query is marked ignored. A failed one stays pending and
            // its message is shown.
            gefundeneDatei.IgnoriereDatei = uebertragen;
            if (!uebertragen)
            {
              string meldung = meldungIntern;
              MsgBox.Show(owner, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Statusabfrage übertragen", meldung);

              //ExitCode aktualisieren
              if (Environment.ExitCode == 0)
              {
                // If nothing is set yet, a failed transfer gives exit code 5 when the record
                // carries a warning, and 4 otherwise.
                Environment.ExitCode = gefundeneDateiTemp.Warnung ? 5 : 4;
              }
            }
          }
          else
          {
            string meldung = meldungIntern;
            MsgBox.Show(owner, meldung, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Statusabfrage übertragen", meldung);

            //ExitCode aktualisieren
            if (Environment.ExitCode == 0)
            {
              // Failed encryption shows the message returned by VerOderEntschluessleDatei and sets
              // exit code 4 if nothing is set yet.
              Environment.ExitCode = 4;
            }
          }
        }
      }

      Cursor.Current = oldCursor;
    }
    // +++ ENDE-CHANGE #6157
    #endregion

    /// <summary>
    /// Liefert die Anzahl der Markierungen in der List-Control.
    /// </summary>
    /// <returns>Anzahl der Markierungen</returns>
    private int ErmittleGesamtAnzahlZuUebertragen()
    {
      // Counts checked rows that match at least one non-ignored data-file record. Example: 4 rows,
      // 3 checked, one of them a status query, gives 2.
      int gesamtAnzahl = 0;

      for (int i = 0; i < listUebertragen.ListCount; i++)
      {
        int rowIndex = i;

        if (GefundeneDateien.Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
          .Where(gefundeneDatei => string.Compare(listUebertragen.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
          .Where(gefundeneDatei => gefundeneDatei.DateiTyp == DakotaConstant.FileType.Datendatei)
          .Any(gefundeneDatei => listUebertragen.GetSelected(i)))
        {
          gesamtAnzahl++;
        }
      }

      return gesamtAnzahl;
    }

    /// <summary>
    /// Berecne die Anzahl der Uebertragungschritte.
    /// Dies sind die Dateien die verschlüsselt werden, und die Dateien die übertragen werden.
    /// Da der Fortschrittsindikator sonst zweimal so viele Schritte umfasst und der Benutzer keiner wirkliche Haltepunkt sieht.
    /// </summary>
    /// <returns>Anzahl der Übertragungsschritte.</returns>
    private int ErmittleAnzahlDerUebertragungsSchritte()
    {
      // Uses the same row filter as the total above but adds 2 per row, for encryption plus
      // transfer, then 1 for receipts and 1 for status queries if present. Example: 3 rows, 2
      // receipts and 0 status queries give 3·2 + 1 = 7.
      int gesamtAnzahl = 0;

      for (int i = 0; i < listUebertragen.ListCount; i++)
      {
        int rowIndex = i;

        if (GefundeneDateien.Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
          .Where(gefundeneDatei => string.Compare(listUebertragen.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
          .Where(gefundeneDatei => gefundeneDatei.DateiTyp == DakotaConstant.FileType.Datendatei)
          .Any(gefundeneDatei => listUebertragen.GetSelected(i)))
        {
          gesamtAnzahl += 2;
        }
      }

      // #11076
      gesamtAnzahl += AnzahlExtraQuittungen > 0 ? 1 : 0;
      gesamtAnzahl += AnzahlExtraStatusabfragen > 0 ? 1 : 0;

      return gesamtAnzahl;
    }
    #endregion

    #region Verschluesselte Entschluesseln
    /// <summary>
    /// Decrypts the checked response files. It syncs the checkboxes into IgnoriereDatei the same
    /// way as the transfer run.
    /// </summary>
    private void Entschluesseln()
    {
      Cursor.Current = Cursors.WaitCursor;

      // für alle in der Liste sichtbaren Dateien müssen die ggf. neuerdings deselektierten Dateien
      // in der GefundeneDateien-Liste gesucht und der IgnoriereDatei-Schalter entsprechend gesetzt werden.
      for (int i = 0; i < listEntschluesseln.ListCount; i++)
      {
        int rowIndex = i;

        foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
        {
          // wenn einmal Fehler, dann Returncode 4, ansonsten nach Priorität überschreiben
          // wenn der Returncode schon gesetzt ist, nicht überschreiben
          if (!string.IsNullOrWhiteSpace(gefundeneDatei.PruefFehler) && Environment.ExitCode == 0)
          {
            // Any record with a check error sets exit code 4 when no code exists yet.
            Environment.ExitCode = 4;
          }

          if (!gefundeneDatei.IgnoriereDatei && string.Compare(listEntschluesseln.GetDisplayText(rowIndex, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
          {
            // As in the transfer run, only records not already ignored take the checkbox state.
            gefundeneDatei.IgnoriereDatei = !listEntschluesseln.GetSelected(rowIndex);
          }
        }
      }

      _anzahlEntschluesseln = 0;
      _gesamtAnzahlEntschluesseln = ErmittleGesamtAnzahlEntschluesseln();
      // The bar maximum is the number of checked rows matching a non-ignored record, with one step
      // per file.
      ribbonProgressBar.Maximum = _gesamtAnzahlEntschluesseln;
      ribbonProgressBar.Minimum = 0;
      ribbonProgressBar.Value = 0;

      // Container der(ohne extra quittung und Statusabfrage)-Dateien entschlüsseln
      ribbonProgressBar.Visible = true;
      ribbonLabel.Visible = true;
      DakotaGui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
      foreach (GefundeneDatei gefundeneDatei in GefundeneDateien)
      {
        // Only response files are decrypted, in the order of GefundeneDateien, not in list order.
        if (!gefundeneDatei.IgnoriereDatei && gefundeneDatei.DateiTyp == DakotaConstant.FileType.Antwortdatei)
        {
          var verarbeiten = new Verarbeiten(new DateiVersand { ZeigeFortschrittsFormularAn = true, FortschrittFormularOwner = this });

          var gefundeneDateiTemp = gefundeneDatei;
          // A return of 0 counts as success and marks the record ignored. Any other value stays
          // pending and becomes the exit code if none is set.
          int exitCode = verarbeiten.VerOderEntschluessleDatei(ref gefundeneDateiTemp, out string meldungIntern);
          if (exitCode == 0)
          {
            _anzahlEntschluesseln++;
          }
          gefundeneDatei.IgnoriereDatei = exitCode == 0;
          if (Environment.ExitCode == 0)
          {
            Environment.ExitCode = exitCode;
          }

          // Liste aktualisieren, damit der Benutzer eine Rückmeldung erhält
          // da in Dakota eine liste mit gefundenen Dateien gefüllt wird, muss diese durchsucht und gezaehlt werden
          int ergebnisVerOderEntschluesselnSpaltenIndex;

          if (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.Arbeitsgeber)
          {
            ergebnisVerOderEntschluesselnSpaltenIndex = 5;
          }
          else
          {
            ergebnisVerOderEntschluesselnSpaltenIndex = 5;
          }

          // finde die Datei, um die Zeitstemple und die Fehlermeldungen oder Ok Status zu zeigen
          for (int i = 0; i < listEntschluesseln.ListCount; i++)
          {
            // Unlike the transfer loops there is no break, so every row with this Guid is
            // unchecked and updated.
            if (string.Compare(listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0)
            {
              listEntschluesseln.TopIndex = i; // die aktuelle datei muss sichtbar sein

              listEntschluesseln.SetSelected(i, false); // die selektion bereinigen, damit ggf. das grüne Hacken der Bilder gut sichtbar sind

              // Shows VerschluesselungsZeitpunkt as the timestamp when there is no error,
              // otherwise the error text.
              listEntschluesseln.SetAddItemData(i, ergebnisVerOderEntschluesselnSpaltenIndex,
                string.IsNullOrWhiteSpace(gefundeneDatei.VerOderEntschluesselungsFehler)
                  ? string.Format(DakotaConstant.FormatProvider, "{0:dd.MM.yyyy HH:mm:ss}", gefundeneDatei.VerschluesselungsZeitpunkt)
                  : gefundeneDatei.VerOderEntschluesselungsFehler);
            }
          }

          // Fortschrittsanzeiger der Liste erhoehen
          ribbonProgressBar.Value++;

          // Repaints after each file so the user sees the results one by one.
          listEntschluesseln.Refresh(); //Hier, damit die einzelnen Datei-Verarbeitungsschritte in der Liste dargestellt werden
        }
      }
      // The decryption button is overridden after the message and stays enabled only when not
      // every counted file was decrypted.
      ZaehlerSetzen();
      // Example: 2 of 3 gives "2 von 3 Dateien entschlüsselt!".
      string meldungMitAnzahlBearbeiteteDateien = string.Format(DakotaConstant.FormatProvider, "{0:#,0} von {1:#,0} {2} entschlüsselt!", _anzahlEntschluesseln, _gesamtAnzahlEntschluesseln, Helper.GetSingularPlural(_gesamtAnzahlEntschluesseln, "Datei", "Dateien"));


      // #11711
      MsgBox.Show(this, meldungMitAnzahlBearbeiteteDateien, FunktionenCore.ProgrammTitel, C1.Win.C1Win7Pack.TaskDialogCommonIcon.Information, "Daten entschlüsseln", meldungMitAnzahlBearbeiteteDateien);
      // +++ START-CHANGE #12336
      ribbonProgressBar.Visible = false;
      ribbonLabel.Visible = false;
      // Hides the progress display and updates the main form's indicator.
      DakotaGui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
      // +++ ENDE-CHANGE #12336
      cmdEntschluesseln.Enabled = _anzahlEntschluesseln != _gesamtAnzahlEntschluesseln;
      // As in the transfer run, closing is checked after the result message.
      Cursor.Current = Cursors.Default;

      // das Formular schliessen, wenn alle Dateien verarbeitet wurden
      SchliesseFormularWennAlleDateienVerarbeitetWurden();
    }

    /// <summary>
    /// Liefert die Anzahl der auf der Entschluesselungsseite mit Haken Markierungen in der List-Control.
    /// Fälschlicherweise markierte Anworten aus einer alten Variante produzieren einen Fehler, daher überprüfen.
    /// </summary>
    /// <returns>Anzahl der Markierungen</returns>
    private int ErmittleGesamtAnzahlEntschluesseln()
    {
      // Counts checked rows whose Guid matches any non-ignored record, with no file-type filter.
      // Unchecked rows are skipped before the lookup.
      int gesamtAnzahl = 0;

      for (int i = 0; i < listEntschluesseln.ListCount; i++)
      {
        if (!listEntschluesseln.GetSelected(i))
        {
          continue;
        }

        if (GefundeneDateien.Where(gefundeneDatei => !gefundeneDatei.IgnoriereDatei)
          .Any(gefundeneDatei => string.Compare(listEntschluesseln.GetDisplayText(i, 0), gefundeneDatei.Guid, StringComparison.OrdinalIgnoreCase) == 0))
        {
          gesamtAnzahl++;
        }
      }

      return gesamtAnzahl;
    }
    #endregion

    /// <summary>
    /// Schliesse das Formular, wenn alle Dateien verarbeitet wurden (entspricht der Differenz aus Gesamt und Ausgewählt)
    /// </summary>
    private void SchliesseFormularWennAlleDateienVerarbeitetWurden()
    {
      // Both lists are rechecked first, so rows whose files have errors are unchecked. The form
      // closes only when no row in either list remains checked.
      PruefeMarkierteListenEintraege(listUebertragen);
      PruefeMarkierteListenEintraege(listEntschluesseln);
      if (listEntschluesseln.SelectedIndices.Count == 0 && listUebertragen.SelectedIndices.Count == 0)
      {
        // Closing happens automatically. Files that were skipped, for example after an abbrechen,
        // keep their rows checked and leave the form open.
        Close();
      }
    }

    private void DatenVerarbeitenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // F1 opens the program help file through Formular.HilfeAnzeigen with this form's fixed topic
      // number.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1105);
    }

    #region Vom Windows Form-Designer generierter Code
    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen</param>
    protected override void Dispose(bool disposing)
    {
      // The designer component container is disposed only on explicit disposal, and the base form
      // then releases its controls.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup. Both lists use checkbox selection in AddItem mode with ';' as separator,
    /// cmdAbbrechen is the CancelButton with DialogResult.Cancel, the progress bar steps by 1, and
    /// the load, shown, help, click, tab-change and cell-style handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(DatenVerarbeitenForm));
      this.cmdAbbrechen = new C1.Win.C1Input.C1Button();
      this.lblGesamt = new Label();
      this.lblMarkiert = new Label();
      this.tabControl = new C1.Win.C1Command.C1DockingTab();
      this.tabUebertragen = new C1.Win.C1Command.C1DockingTabPage();
      this.lblExtraInformation = new Label();
      this.listUebertragen = new C1.Win.C1List.C1List();
      this.cmdUebertragen = new C1.Win.C1Input.C1Button();
      this.tabEntschluesseln = new C1.Win.C1Command.C1DockingTabPage();
      this.listEntschluesseln = new C1.Win.C1List.C1List();
      this.cmdEntschluesseln = new C1.Win.C1Input.C1Button();
      this.c1StatusBar = new C1.Win.C1Ribbon.C1StatusBar();
      this.ribbonLabel = new C1.Win.C1Ribbon.RibbonLabel();
      this.ribbonProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
      ((ISupportInitialize)(this.cmdAbbrechen)).BeginInit();
      ((ISupportInitialize)(this.tabControl)).BeginInit();
      this.tabControl.SuspendLayout();
      this.tabUebertragen.SuspendLayout();
      ((ISupportInitialize)(this.listUebertragen)).BeginInit();
      ((ISupportInitialize)(this.cmdUebertragen)).BeginInit();
      this.tabEntschluesseln.SuspendLayout();
      ((ISupportInitialize)(this.listEntschluesseln)).BeginInit();
      ((ISupportInitialize)(this.cmdEntschluesseln)).BeginInit();
      ((ISupportInitialize)(this.c1StatusBar)).BeginInit();
      this.SuspendLayout();
      //
      // cmdAbbrechen
      //
      this.cmdAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cmdAbbrechen.DialogResult = DialogResult.Cancel;
      this.cmdAbbrechen.Location = new Point(684, 348);
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new Size(85, 26);
      this.cmdAbbrechen.TabIndex = 34;
      this.cmdAbbrechen.Text = "Abbrechen";
      this.cmdAbbrechen.UseVisualStyleBackColor = true;
      this.cmdAbbrechen.VisualStyle = C1.Win.C1Input.VisualStyle.System;
      //
      // lblGesamt
      //
      this.lblGesamt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.lblGesamt.AutoSize = true;
      this.lblGesamt.Location = new Point(402, 348);
      this.lblGesamt.Name = "lblGesamt";
      this.lblGesamt.Size = new Size(46, 13);
      this.lblGesamt.TabIndex = 38;
      this.lblGesamt.Text = "Gesamt:";
      this.lblGesamt.TextAlign = ContentAlignment.TopRight;
      //
      // lblMarkiert
      //
      this.lblMarkiert.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.lblMarkiert.AutoSize = true;
      this.lblMarkiert.Location = new Point(321, 361);
      this.lblMarkiert.Name = "lblMarkiert";
      this.lblMarkiert.Size = new Size(127, 13);
      this.lblMarkiert.TabIndex = 39;
      this.lblMarkiert.Text = "zur Verarbeitung markiert:";
      this.lblMarkiert.TextAlign = ContentAlignment.TopRight;
      //
      // tabControl
      //
      this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabControl.Animate = false;
      this.tabControl.Controls.Add(this.tabUebertragen);
      this.tabControl.Controls.Add(this.tabEntschluesseln);
      this.tabControl.HotTrack = true;
      this.tabControl.Location = new Point(3, 3);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedTabBold = true;
      this.tabControl.Size = new Size(766, 339);
      this.tabControl.TabIndex = 40;
      this.tabControl.TabsSpacing = 0;
      this.tabControl.TabStyle = C1.Win.C1Command.TabStyleEnum.Classic;
      this.tabControl.VisualStyle = C1.Win.C1Command.VisualStyle.Windows7;
      this.tabControl.VisualStyleBase = C1.Win.C1Command.VisualStyle.Windows7;
      this.tabControl.SelectedTabChanged += new EventHandler(this.tabControl_SelectedTabChanged);
      //
      // tabUebertragen
      //
      this.tabUebertragen.BackColor = Color.White;
      this.tabUebertragen.Controls.Add(this.lblExtraInformation);
      this.tabUebertragen.Controls.Add(this.listUebertragen);
      this.tabUebertragen.Controls.Add(this.cmdUebertragen);
      this.tabUebertragen.Location = new Point(2, 25);
      this.tabUebertragen.Name = "tabUebertragen";
      this.tabUebertragen.Size = new Size(760, 310);
      this.tabUebertragen.TabIndex = 0;
      this.tabUebertragen.Text = "&Verschlüsseln";
      //
      // lblExtraInformation
      //
      this.lblExtraInformation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.lblExtraInformation.AutoSize = true;
      this.lblExtraInformation.Location = new Point(4, 342);
      this.lblExtraInformation.Name = "lblExtraInformation";
      this.lblExtraInformation.Size = new Size(93, 13);
      this.lblExtraInformation.TabIndex = 39;
      this.lblExtraInformation.Text = "lblExtraInformation";
      this.lblExtraInformation.Visible = false;
      //
      // listUebertragen
      //
      this.listUebertragen.AddItemSeparator = ';';
      this.listUebertragen.AllowColMove = false;
      this.listUebertragen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.listUebertragen.BorderStyle = BorderStyle.FixedSingle;
      this.listUebertragen.Caption = "";
      this.listUebertragen.CellTips = C1.Win.C1List.CellTipEnum.Anchored;
      this.listUebertragen.ColumnCaptionHeight = 20;
      this.listUebertragen.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
      this.listUebertragen.DeadAreaBackColor = Color.White;
      this.listUebertragen.Images.Add((Image)resources.GetObject("listUebertragen.Images"));
      this.listUebertragen.Location = new Point(3, 3);
      this.listUebertragen.MatchEntryTimeout = 2000L;
      this.listUebertragen.Name = "listUebertragen";
      this.listUebertragen.PreviewInfo.Location = new Point(0, 0);
      this.listUebertragen.PreviewInfo.Size = new Size(0, 0);
      this.listUebertragen.PreviewInfo.ZoomFactor = 75D;
      this.listUebertragen.PrintInfo.PageSettings = (System.Drawing.Printing.PageSettings)resources.GetObject("listUebertragen.PrintInfo.PageSettings");
      this.listUebertragen.RowSubDividerColor = Color.DarkGray;
      this.listUebertragen.SelectionMode = C1.Win.C1List.SelectionModeEnum.CheckBox;
      this.listUebertragen.ShowHeaderCheckBox = false;
      this.listUebertragen.Size = new Size(754, 270);
      this.listUebertragen.SpringMode = true;
      this.listUebertragen.TabIndex = 38;
      this.listUebertragen.Text = "c1List1";
      this.listUebertragen.FetchCellStyle += new C1.Win.C1List.FetchCellStyleEventHandler(this.listUebertragen_FetchCellStyle);
      this.listUebertragen.Click += new EventHandler(this.listUebertragen_Click);
      this.listUebertragen.PropBag = resources.GetString("listUebertragen.PropBag");
      //
      // cmdUebertragen
      //
      this.cmdUebertragen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cmdUebertragen.Image = Properties.Resources.dateiUebertragenKlein;
      this.cmdUebertragen.Location = new Point(609, 279);
      this.cmdUebertragen.Name = "cmdUebertragen";
      this.cmdUebertragen.Size = new Size(148, 28);
      this.cmdUebertragen.TabIndex = 37;
      this.cmdUebertragen.Text = "Übertragen";
      this.cmdUebertragen.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.cmdUebertragen.UseVisualStyleBackColor = true;
      this.cmdUebertragen.VisualStyle = C1.Win.C1Input.VisualStyle.System;
      this.cmdUebertragen.Click += new EventHandler(this.cmdUebertragen_Click);
      //
      // tabEntschluesseln
      //
      this.tabEntschluesseln.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.tabEntschluesseln.Controls.Add(this.listEntschluesseln);
      this.tabEntschluesseln.Controls.Add(this.cmdEntschluesseln);
      this.tabEntschluesseln.Location = new Point(2, 25);
      this.tabEntschluesseln.Name = "tabEntschluesseln";
      this.tabEntschluesseln.Size = new Size(760, 310);
      this.tabEntschluesseln.TabIndex = 1;
      this.tabEntschluesseln.Text = "&Entschlüsseln";
      //
      // listEntschluesseln
      //
      this.listEntschluesseln.AddItemSeparator = ';';
      this.listEntschluesseln.AllowColMove = false;
      this.listEntschluesseln.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.listEntschluesseln.BorderStyle = BorderStyle.FixedSingle;
      this.listEntschluesseln.Caption = "";
      this.listEntschluesseln.CellTips = C1.Win.C1List.CellTipEnum.Anchored;
      this.listEntschluesseln.ColumnCaptionHeight = 20;
      this.listEntschluesseln.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
      this.listEntschluesseln.DeadAreaBackColor = Color.White;
      this.listEntschluesseln.Images.Add((Image)resources.GetObject("listEntschluesseln.Images"));
      this.listEntschluesseln.Location = new Point(3, 3);
      this.listEntschluesseln.MatchEntryTimeout = 2000L;
      this.listEntschluesseln.Name = "listEntschluesseln";
      this.listEntschluesseln.PreviewInfo.Location = new Point(0, 0);
      this.listEntschluesseln.PreviewInfo.Size = new Size(0, 0);
      this.listEntschluesseln.PreviewInfo.ZoomFactor = 75D;
      this.listEntschluesseln.PrintInfo.PageSettings = (System.Drawing.Printing.PageSettings)resources.GetObject("listEntschluesseln.PrintInfo.PageSettings");
      this.listEntschluesseln.RowSubDividerColor = Color.DarkGray;
      this.listEntschluesseln.SelectionMode = C1.Win.C1List.SelectionModeEnum.CheckBox;
      this.listEntschluesseln.ShowHeaderCheckBox = false;
      this.listEntschluesseln.Size = new Size(754, 270);
      this.listEntschluesseln.SpringMode = true;
      this.listEntschluesseln.TabIndex = 40;
      this.listEntschluesseln.Text = "c1List1";
      this.listEntschluesseln.FetchCellStyle += new C1.Win.C1List.FetchCellStyleEventHandler(this.listEntschluesseln_FetchCellStyle);
      this.listEntschluesseln.Click += new EventHandler(this.listEntschluesseln_Click);
      this.listEntschluesseln.PropBag = resources.GetString("listEntschluesseln.PropBag");
      //
      // cmdEntschluesseln
      //
      this.cmdEntschluesseln.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cmdEntschluesseln.Image = Properties.Resources.entschluesselnKlein;
      this.cmdEntschluesseln.Location = new Point(633, 279);
      this.cmdEntschluesseln.Name = "cmdEntschluesseln";
      this.cmdEntschluesseln.Size = new Size(124, 28);
      this.cmdEntschluesseln.TabIndex = 39;
      this.cmdEntschluesseln.Text = "E&ntschlüsseln";
      this.cmdEntschluesseln.TextImageRelation = TextImageRelation.ImageBeforeText;
      this.cmdEntschluesseln.UseVisualStyleBackColor = true;
      this.cmdEntschluesseln.VisualStyle = C1.Win.C1Input.VisualStyle.System;
      this.cmdEntschluesseln.Click += new EventHandler(this.cmdEntschluesseln_Click);
      //
      // c1StatusBar
      //
      this.c1StatusBar.LeftPaneItems.Add(this.ribbonLabel);
      this.c1StatusBar.LeftPaneItems.Add(this.ribbonProgressBar);
      this.c1StatusBar.Location = new Point(0, 381);
      this.c1StatusBar.Name = "c1StatusBar";
      this.c1StatusBar.Size = new Size(779, 22);
      this.c1StatusBar.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Windows7;
      //
      // ribbonLabel
      //
      this.ribbonLabel.Name = "ribbonLabel";
      this.ribbonLabel.Text = "verarbeite...";
      //
      // ribbonProgressBar
      //
      this.ribbonProgressBar.Name = "ribbonProgressBar";
      this.ribbonProgressBar.Step = 1;
      this.ribbonProgressBar.Width = 300;
      this.ribbonProgressBar.ValueChanged += new EventHandler(this.ribbonProgressBar_ValueChanged);
      //
      // DatenVerarbeitenForm
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.White;
      this.CancelButton = this.cmdAbbrechen;
      this.ClientSize = new Size(779, 403);
      this.Controls.Add(this.c1StatusBar);
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.lblMarkiert);
      this.Controls.Add(this.lblGesamt);
      this.Controls.Add(this.cmdAbbrechen);
      this.MinimumSize = new Size(757, 421);
      this.Name = "DatenVerarbeitenForm";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Daten verarbeiten";
      this.Load += new EventHandler(this.DatenVerarbeitenForm_Load);
      this.Shown += new EventHandler(this.DatenVerarbeitenForm_Shown);
      this.HelpRequested += new HelpEventHandler(this.DatenVerarbeitenForm_HelpRequested);
      ((ISupportInitialize)(this.cmdAbbrechen)).EndInit();
      ((ISupportInitialize)(this.tabControl)).EndInit();
      this.tabControl.ResumeLayout(false);
      this.tabUebertragen.ResumeLayout(false);
      this.tabUebertragen.PerformLayout();
      ((ISupportInitialize)(this.listUebertragen)).EndInit();
      ((ISupportInitialize)(this.cmdUebertragen)).EndInit();
      this.tabEntschluesseln.ResumeLayout(false);
      ((ISupportInitialize)(this.listEntschluesseln)).EndInit();
      ((ISupportInitialize)(this.cmdEntschluesseln)).EndInit();
      ((ISupportInitialize)(this.c1StatusBar)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
