/*
 * Shows two lists of found files, one to encrypt and transmit and one to decrypt, and lets the
 * user mark rows and run the work through a DatenVerarbeitenController. A list row is tied to a
 * GefundeneDatei by comparing the row's column 0 text with the file's Guid, ignoring case. The
 * shared GefundeneDateien list and each file's IgnoriereDatei flag carry the user's marks to the
 * controller. The controller's ProgressChanged and FileProcessed events update the status bar, the
 * main form's progress indicator and the result cells of matching rows. After each run the
 * counters are recomputed and the user gets a message, and the form closes once neither list has a
 * marked row.
 */
#region

using System.ComponentModel;
using C1.Win.List;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.FunktionenCore.Services;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;

#endregion

namespace SOLRATIA.dakota.DakotaGui.Views
{
  /// <summary>
  /// Formular zum übertragen oder entschlüsseln von Dateien
  /// </summary>
  public partial class DatenVerarbeitenForm : Form
  {
    #region constructor

    /// <summary>
    /// Resolves the message box and form helpers from the service provider, builds the controls,
    /// and creates the controller whose events drive the row and progress updates during a run.
    /// </summary>
    public DatenVerarbeitenForm(
      IServiceProvider serviceProvider,
      Helper.Helper helper,
      Variante.Variante variante,
      ExtraGenerator.Generator.ExtraGeneratorService extraGeneratorService,
      CryptServices.CryptServices cryptServices,
      Verarbeiten verarbeiten,
      FunktionenCore.VerarbeitenService verarbeitenService,
      DakotaGui gui,
      FunktionenCore.Services.IExtraRequestBuilderService extraRequestBuilderService)
    {
      // Each dependency is checked before any state is set, so a missing one throws
      // ArgumentNullException before InitializeComponent runs.
      System.ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
      System.ArgumentNullException.ThrowIfNull(helper, nameof(helper));
      System.ArgumentNullException.ThrowIfNull(variante, nameof(variante));
      System.ArgumentNullException.ThrowIfNull(extraGeneratorService, nameof(extraGeneratorService));
      System.ArgumentNullException.ThrowIfNull(cryptServices, nameof(cryptServices));
      System.ArgumentNullException.ThrowIfNull(verarbeiten, nameof(verarbeiten));
      System.ArgumentNullException.ThrowIfNull(verarbeitenService, nameof(verarbeitenService));
      System.ArgumentNullException.ThrowIfNull(gui, nameof(gui));
      System.ArgumentNullException.ThrowIfNull(extraRequestBuilderService, nameof(extraRequestBuilderService));

      ServiceProvider = serviceProvider;
      Helper = helper;
      Gui = gui;
      // GetRequiredService throws InvalidOperationException if the type is not registered, so the
      // form cannot be built without these helpers.
      MessageBoxService = ServiceProvider.GetRequiredService<Helper.IMessageBoxService>();   

      FormularHelper = ServiceProvider.GetRequiredService<Helper.FormularHelper>();

      // Form initialisieren
      InitializeComponent();

      // Runs after InitializeComponent so that the controls it creates already exist when the form
      // is passed to the helper.
      FormularHelper.SystemZeichenSatzSetzen(this);

      //Ermittle Verzeichnnis mit Zeitstempel
      VerzeichnisMitZeitStempel = $"{DateTime.Now:yyyyMMdd_HHmmss}";
      FormExtension.SetVarianteIcon(this, variante);

      // The handlers are attached here, before any run can start, so every event raised during
      // Entschluesseln or UebertrageDateien reaches the form.
      Controller = new DatenVerarbeitenController(verarbeiten);

      Controller.ProgressChanged += Controller_ProgressChanged;
      Controller.FileProcessed += Controller_FileProcessed;
    } //DatenVerarbeitenForm

    #endregion constructor

    #region properties

    /// <summary>
    /// Set from outside and refreshed after each extra transmission; a value above zero adds one
    /// step to the transmit progress maximum and one progress increment. The attribute keeps the
    /// designer from writing the value into InitializeComponent.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int AnzahlExtraQuittungen { get; set; }

    /// <summary>
    /// Anzahl der dem Formular übergebenen Extra Statusabfragen 
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int AnzahlExtraStatusabfragen { get; set; }

    /// <summary>
    /// Number of files decrypted successfully in the last run, as returned by the controller.
    /// </summary>
    private int AnzahlEntschluesseln { get; set; }

    /// <summary>
    /// Number of files transmitted successfully in the last run, as returned by the controller.
    /// </summary>
    private int AnzahlUebertragen { get; set; }

    private DatenVerarbeitenController Controller { get; }
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Set first from the marked rows before a run and then replaced by the controller's total.
    /// Comparing it with AnzahlEntschluesseln decides whether the decrypt button stays enabled.
    /// </summary>
    private int GesamtAnzahlEntschluesseln { get; set; }

    /// <summary>
    /// Set first from the marked payload rows and then replaced by the controller's total from
    /// Uebertragen.
    /// </summary>
    private int GesamtAnzahlUebertragen { get; set; }

    /// <summary>
    /// Provides Hauptformular, whose progress indicator mirrors this form's bar; every handler that
    /// uses it throws InvalidOperationException when it is null.
    /// </summary>
    private DakotaGui Gui { get; }

    /// <summary>
    /// Die gefundenen Daten
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<FunktionenCore.GefundeneDatei> GefundeneDateien { private get; set; } = new();

    private Helper.Helper Helper { get; }
    private IMessageBoxService MessageBoxService { get; }

    private IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Local date and time stamp in the form yyyyMMdd_HHmmss. It is fixed once at construction, so
    /// every transmission from this form instance passes the same value to Controller.Uebertragen.
    /// </summary>
    private string VerzeichnisMitZeitStempel { get; }

    #endregion properties

    /// <summary>
    /// Überträgt die noch ausstehenden Extra-Quittungen.
    /// </summary>
    public void UebertrageExtraQuittungen(IWin32Window owner)
    {
      // The previous cursor is kept so the finally block can restore it even if the controller
      // throws.
      Cursor current = Cursor.Current;

      if (current != Cursors.WaitCursor)
      {
        Cursor.Current = Cursors.WaitCursor;
      }

      try
      {
        // The controller works on the whole GefundeneDateien list; the form only recounts
        // afterwards.
        Controller?.UebertrageExtraQuittungen(GefundeneDateien);

        // Recounts from GefundeneDateien so both counters and the label show what is still pending
        // after the transmission.
        AktualisiereAnzahlExtraQuittungen();
      }
      finally
      {
        Cursor.Current = current;
      }
    }

    /// <summary>
    /// Überträgt die noch ausstehenden Extra-Statusabfragen.
    /// </summary>
    public void UebertrageExtraStatusAbfragen(IWin32Window owner)
    {
      Cursor current = Cursor.Current;

      if (current != Cursors.WaitCursor)
      {
        Cursor.Current = Cursors.WaitCursor;
      }

      try
      {
        // Same flow as for receipts: transmit via the controller, then recount.
        Controller?.UebertrageExtraStatusAbfragen(GefundeneDateien);

        AktualisiereAnzahlExtraStatusabfragen();
      }
      finally
      {
        Cursor.Current = current;
      }
    }

    /// <summary>
    /// Gets both counts from one controller call, so each refresh updates receipts and status
    /// queries together. With #,0 the group separator follows the current culture: 1234 shows as
    /// 1,234 or 1.234.
    /// </summary>
    private void AktualisiereAnzahlExtraQuittungen()
    {
      (int extraQuittungen, int statusabfragen) = Controller.ErmittleExtraCounts(GefundeneDateien);

      AnzahlExtraQuittungen = extraQuittungen;
      AnzahlExtraStatusabfragen = statusabfragen;

      // Only the text changes here; the label's Visible stays false as the designer set it.
      lblExtraInformation.Text = $"Anzahl Quittungen: {AnzahlExtraQuittungen:#,0}, Anzahl Statusabfragen: {AnzahlExtraStatusabfragen:#,0}";
    }

    /// <summary>
    /// Same as AktualisiereAnzahlExtraQuittungen: both counts and the label are refreshed from one
    /// controller call.
    /// </summary>
    private void AktualisiereAnzahlExtraStatusabfragen()
    {
      (int extraQuittungen, int statusabfragen) = Controller.ErmittleExtraCounts(GefundeneDateien);

      AnzahlExtraQuittungen = extraQuittungen;
      AnzahlExtraStatusabfragen = statusabfragen;

      lblExtraInformation.Text = $"Anzahl Quittungen: {AnzahlExtraQuittungen:#,0}, Anzahl Statusabfragen: {AnzahlExtraStatusabfragen:#,0}";
    }

    #region event handler

    /// <summary>
    /// Click EntschluesselnButton
    /// </summary>
    private void cmdEntschluesseln_Click(object sender, EventArgs e)
    {
      Entschluesseln();
    } //cmdEntschluesseln_Click

    /// <summary>
    /// Click UebertragenButton
    /// </summary>
    private void cmdUebertragen_Click(object sender, EventArgs e)
    {
      UebertrageDateien();
    } //cmdUebertragen_Click

    /// <summary>
    /// Wird aufgerufen, wenn eine Datei verarbeitet wurde.
    /// </summary>
    private void Controller_FileProcessed(object sender, FileProcessedEventArgs e)
    {
      // A FileProcessed event without a file changes no row.
      if (e.Datei == null)
      {
        return;
      }

      // The phase string picks the list and the cells to write, and it has to match the
      // controller's text exactly, because == on strings is case-sensitive.
      if (e.Phase == "Entschlüsseln")
      {
        // Both branches give 5, so the decrypt result goes into column 5 for every variant;
        // listEntschluesseln_FetchCellStyle draws its icon for the same column.
        int doSpalteIndex = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE ? 5 : 5;

        // Every row whose column 0 equals the file's Guid is updated, not just the first one
        // found.
        for (int i = 0; i < listEntschluesseln.ListCount; i++)
        {
          if (string.Equals(listEntschluesseln.GetDisplayText(i, 0), e.Datei.Guid, StringComparison.OrdinalIgnoreCase))
          {
            // Scrolls the row into view and unmarks it, so a processed file no longer counts as
            // marked for ZaehlerSetzen and the close check.
            listEntschluesseln.TopIndex = i; // scrollt automatisch im Control
            listEntschluesseln.SetSelected(i, false);

            // The cell gets the decrypt time only if Success is set, the time is present and the
            // file has no error. Otherwise it shows the event's error, or the file's own error if
            // the event has none. Example: Success true but the file error is "x" and the event
            // error is empty, so the cell shows "x".
            listEntschluesseln.SetAddItemData(i, doSpalteIndex, e.Success && e.Datei.EntschluesselungsZeitpunkt != null && e.Datei.VerOderEntschluesselungsFehler.IsEmpty() ? $"{e.Datei.EntschluesselungsZeitpunkt:dd.MM.yyyy HH:mm:ss}" : !e.Fehler.IsEmpty() ? e.Fehler : e.Datei.VerOderEntschluesselungsFehler);
          }
        }

        // Refresh redraws the list, which calls FetchCellStyle again so the OK/error icons follow
        // the new data.
        listEntschluesseln.Refresh();
      }
      else if (e.Phase == "Verschlüsseln")
      {
        int doSpalteIndex = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE ? 5 : 5;

        for (int i = 0; i < listUebertragen.ListCount; i++)
        {
          if (string.Equals(listUebertragen.GetDisplayText(i, 0), e.Datei.Guid, StringComparison.OrdinalIgnoreCase))
          {
            // Unlike the other two phases, this one leaves the row marked; the Übertragen phase
            // unmarks it when it reports the same file.
            listUebertragen.TopIndex = i; // scrollt automatisch im Control

            // Same rule as for decryption, using the encryption time; the text goes into column 5.
            listUebertragen.SetAddItemData(i, doSpalteIndex, e.Success && e.Datei.VerschluesselungsZeitpunkt != null && e.Datei.VerOderEntschluesselungsFehler.IsEmpty() ? $"{e.Datei.VerschluesselungsZeitpunkt:dd.MM.yyyy HH:mm:ss}" : !e.Fehler.IsEmpty() ? e.Fehler : e.Datei.VerOderEntschluesselungsFehler);
          }
        }

        listUebertragen.Refresh();
      }
      else if (e.Phase == "Übertragen")
      {
        // Both variant branches give the same indexes: column 6 receives the transfer time or
        // error and column 7 the short name of the transmission type.
        int doVerschluesselungSpalteIndex = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE ? 6 : 6;
        int doUebertragungSpalteIndex = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE ? 7 : 7;

        for (int i = 0; i < listUebertragen.ListCount; i++)
        {
          if (string.Equals(listUebertragen.GetDisplayText(i, 0), e.Datei.Guid, StringComparison.OrdinalIgnoreCase))
          {
            listUebertragen.TopIndex = i; // scrollt automatisch im Control
            listUebertragen.SetSelected(i, false);

            // The time is shown only if Success is set, UebertragungsZeitpunkt is present and
            // UebertragungsFehler is empty; otherwise the event's error, else the file's transfer
            // error.
            listUebertragen.SetAddItemData(i, doVerschluesselungSpalteIndex, e.Success && e.Datei.UebertragungsZeitpunkt != null && e.Datei.UebertragungsFehler.IsEmpty() ? $"{e.Datei.UebertragungsZeitpunkt:dd.MM.yyyy HH:mm:ss}" : !e.Fehler.IsEmpty() ? e.Fehler : e.Datei.UebertragungsFehler);
            // Written for every matching row in this phase, whatever the outcome.
            listUebertragen.SetAddItemData(i, doUebertragungSpalteIndex, Transmission.GetShortDescription(e.Datei.UebertragungsArt));
          }
        }

        listUebertragen.Refresh();
      }
    }

    /// <summary>
    /// Zeigt den Fortschritt einer Verarbeitung an.
    /// </summary>
    private void Controller_ProgressChanged(object sender, ProgressEventArgs e)
    {
      // Checked first, so a missing main form throws before the bar or label changes.
      if (Gui.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      // The controller's Maximum replaces the one the form set before the run, so the bar follows
      // the controller's own step count.
      ribbonProgressBar.Maximum = e.Maximum;
      ribbonProgressBar.Value = e.Value;
      // The phase text gets an ellipsis, e.g. phase "Übertragen" shows "Übertragen...".
      ribbonLabel.Text = e.Phase + "...";

      // Passes value, maximum and visibility to the main form so its indicator matches this bar.
      Gui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
    }

    /// <summary>
    /// Press F1 or use Menu Hilfe 
    /// </summary>
    private void DatenVerarbeitenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1105); // HLP_DAKO_DatenVerarbeiten
    } //DatenVerarbeitenForm_HelpRequested

    /// <summary>
    /// Laden des Formulars
    /// </summary>
    private void DatenVerarbeitenForm_Load(object sender, System.EventArgs e)
    {
      // The title starts with the message box caption, the same one used by MessageBoxService
      // messages.
      Text = $"{MessageBoxService.Caption} - Daten verarbeiten";

      // Runs before ZaehlerSetzen; it sets the transmit button's text and puts the decrypt button
      // at the same place.
      UebertragenButtonSetzen();

      //Bereitet die Anzeige von Dateien 
      ZaehlerSetzen();

    } //DatenVerarbeitenForm_Load

    /// <summary>
    /// Nachdem das Formular gestartet wurde, aber vor dem Ereignis Activated auftritt
    /// </summary>
    private void DatenVerarbeitenForm_Shown(object sender, System.EventArgs e)
    {
      // Checked before the progress state is passed to the main form further down.
      if (Gui.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      // Resets the cursor to the arrow once the form is visible.
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

      //Bereitet die Anzeige von Dateien
      ZaehlerSetzen();

      // Bar and label stay hidden until a run starts; the main form gets this hidden state as
      // well.
      ribbonProgressBar.Visible = false;
      ribbonLabel.Visible = false;

      Gui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

      // Gives the label the tab control's background colour.
      lblExtraInformation.BackColor = tabControl.BackColor;

      //Wählt die Anzeige je nachdem ob Dateien zum Entschlüsseln oder übertragen vorhanden sind
      tabControl.SelectedTab = cmdEntschluesseln.Enabled ? tabEntschluesseln : tabUebertragen;

      // The tab above is chosen from cmdEntschluesseln.Enabled, which ZaehlerSetzen set to true
      // only if at least one decrypt row is marked. Each tab then takes the Enabled state of its
      // list, which nothing in this class sets.
      tabUebertragen.Enabled = listUebertragen.Enabled;
      tabEntschluesseln.Enabled = listEntschluesseln.Enabled;

      //aktualiesert den AcceptButton
      AcceptButton = tabControl.SelectedTab == tabUebertragen ? cmdUebertragen : cmdEntschluesseln; 
    } //DatenVerarbeitenForm_Shown

    #region Entschlüsseln

    /// <summary>
    /// Entschlüsselt die Dateien
    /// </summary>
    private void Entschluesseln()
    {
      // Marks unselected rows as ignored, sizes the progress bar, lets the controller decrypt,
      // reports success against total and closes the form if nothing is left marked.
      if (Gui.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      // The wait cursor stays on until the end of the method, when it is reset to the default.
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

      #region Aktualisiere die zu bearbeitende Liste

      //Markiert alle Dateien, die entsprechend der Auswahl nicht entschlüsselt werden sollen
      for (int i = 0; i < listEntschluesseln.ListCount; i++)
      {
        // Files already flagged IgnoriereDatei are skipped, so this pass can only set the flag.
        // Clearing it happens in PruefeMarkierteListenEintraege when a list is clicked.
        foreach (FunktionenCore.GefundeneDatei gd in GefundeneDateien.Where(g => !g.IgnoriereDatei && string.Equals(listEntschluesseln.GetDisplayText(i, 0), g.Guid, StringComparison.OrdinalIgnoreCase)))
        {
          // A row that is not marked makes its file ignored, so the controller leaves that file
          // out.
          gd.IgnoriereDatei = !listEntschluesseln.GetSelected(i);
        } //foreach
      } //for

      #endregion Aktualisiere die zu bearbeitende Liste

      AnzahlEntschluesseln    = 0;
      // The number counted before the run becomes the maximum of the progress bar.
      GesamtAnzahlEntschluesseln = ErmittleGesamtAnzahlEntschluesseln();

      //Fortschrittsanzeige setzen
      ribbonProgressBar.Maximum = GesamtAnzahlEntschluesseln;
      ribbonProgressBar.Minimum = 0;
      ribbonProgressBar.Value   = 0;
      ribbonProgressBar.Visible = true;
      ribbonLabel.Visible       = true;

      //verarbeitet die zum entschlüsseln ausgewählten Daten
      (int success, int gesamt) = Controller.Entschluesseln(GefundeneDateien);
      // The controller's counts replace the ones from before the run. Example: 3 of 4 gives the
      // message "3 von 4 Dateien entschlüsselt!" and keeps the decrypt button enabled, because 3
      // is not 4.
      AnzahlEntschluesseln    = success;
      GesamtAnzahlEntschluesseln = gesamt;

      // Runs after FileProcessed has unmarked the finished rows, so the counters show only what is
      // still marked.
      ZaehlerSetzen();

      //Info an Benutzer
      MessageBoxService.Show(this, $"{AnzahlEntschluesseln:#,0} von {GesamtAnzahlEntschluesseln:#,0} {Helper.GetSingularPlural(GesamtAnzahlEntschluesseln, "Datei", "Dateien")} entschlüsselt!");

      //Fortschrittsanzeige deaktivieren
      ribbonProgressBar.Visible = false;
      ribbonLabel.Visible       = false;

      // Passes the now hidden state to the main form so its indicator hides too.
      Gui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

      //prüft ob weitere Daten Entschlüsselt werden können 
      cmdEntschluesseln.Enabled = AnzahlEntschluesseln != GesamtAnzahlEntschluesseln;

      // After the message and the button update, the cursor goes back to the default before the
      // close check.
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

      // May close the form, so nothing runs after this call.
      SchliesseFormularWennAlleDateienVerarbeitetWurden();
    } //Entschluesseln

    /// <summary>
    /// Prüft, wieviele Dateien entschlüsselt werden sollen
    /// </summary>
    private int ErmittleGesamtAnzahlEntschluesseln()
    {
      // Counts marked rows whose Guid matches at least one file that is not ignored. Each row
      // counts once. Example: 5 rows, 3 marked, one of them with only an ignored file, gives 2.
      int result = 0;

      for (int i = 0; i < listEntschluesseln.ListCount; i++)
      {
        if (listEntschluesseln.GetSelected(i))
        {
          //listet alle zur Verarbeitung anstehenden Dateien 
          if (GefundeneDateien.Where(g => !g.IgnoriereDatei).Any(g => string.Equals(listEntschluesseln.GetDisplayText(i, 0), g.Guid, StringComparison.OrdinalIgnoreCase)))
          {
            result++;
          } //if
        } //if
      } //for

      return result;
    } //ErmittleGesamtAnzahlEntschluesseln

    #endregion Entschlüsseln

    #region Übertragen

    /// <summary>
    /// Prüft wie viele Übertragen werden sollen
    /// </summary>
    private int ErmittleAnzahlDerUebertragungsSchritte()
    {
      // Counts two steps (encrypt and transmit) for each marked row with a non-ignored payload
      // file, and one more step each if there are extra receipts or extra status queries. Example:
      // 3 such rows, 4 receipts, 0 queries gives 3 × 2 + 1 = 7.
      int result = 0;

      for (int i = 0; i < listUebertragen.ListCount; i++)
      {
        // The lambdas read this copy of the index; Any runs the query within the same pass of the
        // loop.
        int rowIndex = i;

        //Zählt die Daten die Übertragen werden müssen
        if (GefundeneDateien.Where(g => !g.IgnoriereDatei).
                             Where(g => string.Equals(listUebertragen.GetDisplayText(rowIndex, 0), g.Guid, StringComparison.OrdinalIgnoreCase)).
                             Where(g => g.DateiTyp == DakotaConstant.FileType.NutzdatenDatei).
                             Any(g => listUebertragen.GetSelected(i)))
        {
          //Zwei Schritte
          //1.Verschlüsselung
          //2.Übertragung
          result += 2;
        } //if
      } //for

      //Gibt es Extraquittungen die übertragen werden müssen?
      result += AnzahlExtraQuittungen > 0 ? 1 : 0;

      //Gibt es Extrastatusabfragen die übertragen werden müssen
      result += AnzahlExtraStatusabfragen > 0 ? 1 : 0;

      // Only DateiTyp NutzdatenDatei counts toward the two-step share; other file types in the
      // list add nothing.
      return result;
    } //ErmittleAnzahlDerUebertragungsSchritte

    /// <summary>
    /// Prüft wie viele Dateien tatsächlich übertragen werden müssen
    /// </summary>
    private int ErmittleGesamtAnzahlZuUebertragen()
    {
      // Uses the same filter as the step count but counts one per row. The result is only an
      // estimate before the run and is replaced by the controller's total afterwards.
      int result = 0;

      for (int i = 0; i < listUebertragen.ListCount; i++)
      {
        int rowIndex = i;
        
        if (GefundeneDateien.Where(g => !g.IgnoriereDatei).
                   Where(g => string.Equals(listUebertragen.GetDisplayText(rowIndex, 0), g.Guid, StringComparison.OrdinalIgnoreCase)).
                   Where(g => g.DateiTyp == DakotaConstant.FileType.NutzdatenDatei).
                   Any(g => listUebertragen.GetSelected(i)))
        {
          result++;
        } //if
      } //for

      return result;
    } //ErmittleGesamtAnzahlZuUebertragen

    /// <summary>
    /// After each click the marks are checked again (files with errors are unmarked) before the
    /// counters are refreshed.
    /// </summary>
    private void listEntschluesseln_Click(object sender, System.EventArgs e)
    {
      PruefeMarkierteListenEintraege(listEntschluesseln);
      ZaehlerSetzen();
    }

    /// <summary>
    /// Setzt das Symbol für den OK/Fehler Status
    /// </summary>
    private void listEntschluesseln_FetchCellStyle(object sender, FetchCellStyleEventArgs e)
    {
      // Both variant branches set the same columns: 4 for the check result and 5 for the decrypt
      // result. Other columns keep their default style.
      int statusErgebnisSpalte;
      int doSpalte;
      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
      {
        statusErgebnisSpalte = 4;
        doSpalte = 5;
      }
      else
      {
        statusErgebnisSpalte = 4;
        doSpalte = 5;
      }

      //statusErgebnisSpalte: Symbol für Prüfergebnis
      //doSpalte: Anzeige wann Entschlüsselt wurde bzw. welche Fehlermeldung angezeigt werden soll
      if (e.Col != statusErgebnisSpalte && e.Col != doSpalte)
      {
        return;
      }

      // The first file whose Guid matches sets the icon, and the method returns right away.
      foreach (FunktionenCore.GefundeneDatei datei in GefundeneDateien.Where(g => string.Equals(listEntschluesseln.GetDisplayText(e.Row, 0), g.Guid, StringComparison.OrdinalIgnoreCase)))
      {
        if (e.Col == statusErgebnisSpalte)
        {
          // In this list the check icon is set from PruefFehler alone, even if no PruefZeitpunkt
          // exists.
          e.CellStyle.ForegroundImage = datei.PruefFehler.IsEmpty() ? Core.Properties.Resources.ergebnisOk : Core.Properties.Resources.ergebnisFehler;
          return;
        }

        if (e.Col == doSpalte)
        {
          // A cell gets no icon until a decrypt time exists; after that, a non-blank error text
          // shows the error icon.
          if (datei.EntschluesselungsZeitpunkt.HasValue)
          {
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(datei.VerOderEntschluesselungsFehler) ? Core.Properties.Resources.ergebnisOk : Core.Properties.Resources.ergebnisFehler;
          }

          return;
        }
      }
    }

    /// <summary>
    /// Same check and counter refresh as for the decrypt list.
    /// </summary>
    private void listUebertragen_Click(object sender, EventArgs e)
    {
      PruefeMarkierteListenEintraege(listUebertragen);
      ZaehlerSetzen();
    }

    /// <summary>
    /// Setzt das Symbol für den OK/Fehler Status
    /// </summary>
    private void listUebertragen_FetchCellStyle(object sender, FetchCellStyleEventArgs e)
    {
      // Columns 4, 5 and 6 hold the icons for the check, encryption and transfer results, the same
      // for every variant.
      int statusErgebnisSpalte;
      int doVerschluesselungSpalte;
      int doUebertragungSpalte;

      if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
      {
        statusErgebnisSpalte = 4;
        doVerschluesselungSpalte = 5;
        doUebertragungSpalte = 6;
      }
      else
      {
        statusErgebnisSpalte = 4;
        doVerschluesselungSpalte = 5;
        doUebertragungSpalte = 6;
      }

      //statusErgebnisSpalte: Symbol für Prüfergebnis
      //doVerschluesselungSpalte: Anzeige wann Verschlüsselt wurde 
      //doUebertragungSpalte: Anzeige wann Übertragen wurde 
      if (e.Col != statusErgebnisSpalte && e.Col != doVerschluesselungSpalte && e.Col != doUebertragungSpalte)
      {
        return;
      }

      foreach (FunktionenCore.GefundeneDatei datei in GefundeneDateien.Where(g => string.Equals(listUebertragen.GetDisplayText(e.Row, 0), g.Guid, StringComparison.OrdinalIgnoreCase)))
      {
        if (e.Col == statusErgebnisSpalte)
        {
          // No check icon until a check time exists, unlike the decrypt list.
          if (datei.PruefZeitpunkt.HasValue)
          {
            e.CellStyle.ForegroundImage = datei.PruefFehler.IsEmpty() ? Core.Properties.Resources.ergebnisOk : Core.Properties.Resources.ergebnisFehler;
          }

          return;
        }

        if (e.Col == doVerschluesselungSpalte)
        {
          if (datei.VerschluesselungsZeitpunkt.HasValue)
          {
            // Encryption and decryption share the field VerOderEntschluesselungsFehler, so its
            // text decides the icon here.
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(datei.VerOderEntschluesselungsFehler) ? Core.Properties.Resources.ergebnisOk : Core.Properties.Resources.ergebnisFehler;
          }

          return;
        }

        if (e.Col == doUebertragungSpalte)
        {
          if (datei.UebertragungsZeitpunkt.HasValue)
          {
            // OK needs an empty transfer error and the Uebertragen flag as well. Example: a
            // transfer time exists and there is no error, but Uebertragen is false, so the error
            // icon shows.
            e.CellStyle.ForegroundImage = string.IsNullOrWhiteSpace(datei.UebertragungsFehler) && datei.Uebertragen ? Core.Properties.Resources.ergebnisOk : Core.Properties.Resources.ergebnisFehler;
          }

          return;
        }
      }
    }
    /// <summary>
    /// prüft die bereits verarbeiteten/übertragenen Dateien
    /// </summary>
    private void PruefeMarkierteListenEintraege(C1.Win.List.C1List liste)
    {
      // For every row and each matching file, a file with an encrypt, decrypt or transfer error is
      // unmarked, and so is one with a check error. Only a file without errors gets its
      // IgnoriereDatei flag set from the row's mark, which is the only place where that flag is
      // cleared again.
      for (int i = 0; i < liste.ListCount; i++)
      {
        int rowIndex = i;

        foreach (FunktionenCore.GefundeneDatei gd in GefundeneDateien.Where(g =>
                                                                              string.Equals(liste.GetDisplayText(rowIndex, 0), g.Guid, StringComparison.OrdinalIgnoreCase)))
        {
          if (!string.IsNullOrWhiteSpace(gd.VerOderEntschluesselungsFehler) ||
              !string.IsNullOrWhiteSpace(gd.UebertragungsFehler))
          {
            // A file that already failed cannot stay marked; its ignore flag is left as it is.
            liste.SetSelected(i, false);
          } //if
          else
          {
            if (gd.PruefFehler.IsEmpty())
            {
              // Here a file that was ignored before can be taken back into processing when its row
              // is marked again.
              gd.IgnoriereDatei = !liste.GetSelected(i);
            }
            else
            {
              liste.SetSelected(i, false);
            } //else
          } //else
        } //foreach
      } //for
    } //PruefeMarkierteListenEintraege

    /// <summary>
    /// Wird aufgerufen, wenn der Wert der RibbonProgressBar geändert wird.
    /// </summary>
    private void ribbonProgressBar_ValueChanged(object sender, EventArgs e)
    {
      // Also fires for each Value++ in UebertrageDateien and for each progress event, so the main
      // form stays in step.
      if (Gui.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      Gui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);
    }

    /// <summary>
    /// prüft ob noch Dateien vorhanden sind. Wenn nicht So schließt das Fenster
    /// </summary>
    private void SchliesseFormularWennAlleDateienVerarbeitetWurden()
    {
      //prüft ob alle bearbeiteten Dateien die Markierte löschen können 
      PruefeMarkierteListenEintraege(listUebertragen);
      // Both lists are checked again first, so rows whose files failed are unmarked. The form
      // closes when neither list has a marked row left.
      PruefeMarkierteListenEintraege(listEntschluesseln);

      //ist Datei vorhanden 
      if ((listEntschluesseln.SelectedIndices.Count == 0) &&
          (listUebertragen.SelectedIndices.Count == 0))
        {
          // The form closes after the result message has already been shown.
          Close();
        } //if
    } //SchliesseFormularWennAlleDateienVerarbeitetWurden

    /// <summary>
    /// Wechseln zwischen Übertragen und Entschlüsseln
    /// </summary>
    private void tabControl_SelectedTabChanged(object sender, EventArgs e)
    {
      if (tabControl.SelectedTab == tabUebertragen)
      {
        listUebertragen.Focus();
        // Enter starts the action of the visible tab.
        AcceptButton = cmdUebertragen;
      }
      else
      {
        listEntschluesseln.Focus();
        AcceptButton = cmdEntschluesseln;
      }

      // The labels show the counts of the newly chosen tab.
      ZaehlerSetzen();
    }

    /// <summary>
    /// Überträgt die ausgewählten Dateien 
    /// </summary>
    private void UebertrageDateien()
    {
      // The order is fixed: ignore flags, counts, extra receipts, extra status queries,
      // encryption, transmission, report, close check.
      if (Gui.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

      //Markiert alle Dateien, die entsprechend der Auswahl nicht übertragen werden sollen
      for (int i = 0; i < listUebertragen.ListCount; i++)
      {
        // As in Entschluesseln, this can only set IgnoriereDatei for unmarked rows.
        foreach (FunktionenCore.GefundeneDatei g in GefundeneDateien.Where(g => !g.IgnoriereDatei && string.Equals(listUebertragen.GetDisplayText(i, 0), g.Guid, StringComparison.OrdinalIgnoreCase)))
        {
          g.IgnoriereDatei = !listUebertragen.GetSelected(i);
        } //foreach
      } //for

      AnzahlUebertragen = 0;
      GesamtAnzahlUebertragen = ErmittleGesamtAnzahlZuUebertragen();

      //Fortschrittsanzeige setzen
      ribbonProgressBar.Maximum = ErmittleAnzahlDerUebertragungsSchritte();
      // The maximum is the step count from ErmittleAnzahlDerUebertragungsSchritte, not the file
      // count, and the controller's ProgressChanged may replace it during the run.
      ribbonProgressBar.Minimum = 0;
      ribbonProgressBar.Value   = 0;
      ribbonProgressBar.Visible = true;
      ribbonLabel.Visible       = true;

      // Extra receipts are sent first, even when no file rows are marked.
      Controller.UebertrageExtraQuittungen(GefundeneDateien);
      if (AnzahlExtraQuittungen > 0)
      {
        // Checks the count from before the transmission, matching the step that
        // ErmittleAnzahlDerUebertragungsSchritte added for it.
        ribbonProgressBar.Value++;
      }

      // The recount here decides whether the status query step below advances the bar.
      AktualisiereAnzahlExtraQuittungen();

      Controller.UebertrageExtraStatusAbfragen(GefundeneDateien);
      if (AnzahlExtraStatusabfragen > 0)
      {
        ribbonProgressBar.Value++;
      }

      AktualisiereAnzahlExtraStatusabfragen();

      // Encryption comes before transmission; its events fill column 5 and the transmit events
      // fill columns 6 and 7.
      Controller.Verschluesseln(GefundeneDateien);

      (int success, int gesamt) = Controller.Uebertragen(GefundeneDateien, VerzeichnisMitZeitStempel);
      // Example: 2 of 2 gives "2 von 2 Dateien übertragen!" and disables the transmit button.
      AnzahlUebertragen = success;
      GesamtAnzahlUebertragen = gesamt;

      ZaehlerSetzen();

      //Info an Benutzer
      MessageBoxService.Show(this, $"{AnzahlUebertragen:#,0} von {GesamtAnzahlUebertragen:#,0} {Helper.GetSingularPlural(GesamtAnzahlUebertragen, "Datei", "Dateien")} übertragen!");

      //Fortschrittsanzeige deaktivieren
      ribbonProgressBar.Visible = false;
      ribbonLabel.Visible       = false;

      Gui.Hauptformular.AktualisiereProgressIndicator(ribbonProgressBar.Value, ribbonProgressBar.Maximum, ribbonProgressBar.Visible);

      // Later calls to ZaehlerSetzen set this again from the marked rows.
      cmdUebertragen.Enabled = AnzahlUebertragen != GesamtAnzahlUebertragen;

      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

      // The close check runs last and may close the form.
      SchliesseFormularWennAlleDateienVerarbeitetWurden();
    } //UebertrageDateien

    /// <summary>
    /// Passt die Oberfläche an die Übertragungsart des aktiven Zertifikats an
    /// </summary>
    private void UebertragenButtonSetzen()
    {
      // With no active certificate the user is told, and the method returns before the button text
      // and the decrypt button's position are set.
      if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
      {
        MessageBoxService.Show(this, MessageBoxIcon.Error, @"Es ist kein aktives Zertifikat konfiguriert. Bitte konfigurieren Sie ein Zertifikat, um Dateien übertragen zu können.", MessageBoxButtons.OK);
        return;
      }

      // A transmission type not listed leaves the button text "Übertragen" set by the designer.
      switch (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.UebertragungsArt)
      {
        case TransmissionType.Http:
        case TransmissionType.Smtp:
          {
            // The ampersand makes Alt+Ü the shortcut.
            cmdUebertragen.Text = @"&Übertragen";
            cmdUebertragen.Image = Core.Properties.Resources.dateiUebertragenKlein;
          }
          break;
        case TransmissionType.VerzeichnisAusgabe:
          {
            cmdUebertragen.Text = @"&Verzeichnisausgabe";
            cmdUebertragen.Image = Core.Properties.Resources.dateiUebertragenKlein;
          }
          break;
      }
        
      //Setze EntschluesselnButton genau auf die Position und Größe des UebertragenButtons
      cmdEntschluesseln.Width = cmdUebertragen.Width;
      // Both buttons take the same spot and width on their tabs, so the two tabs look the same.
      cmdEntschluesseln.Location = cmdUebertragen.Location;
    }

    /// <summary>
    /// Formatiert Anzeige der Zählerangaben
    /// </summary>
    private void ZaehlerSetzen()
    {
      // The labels always show the counts of the tab that is visible.
      if (tabControl.SelectedTab == tabUebertragen)
      {
        // Example: one row gives "Gesamt: 1 Datei", 1234 rows "Gesamt: 1,234 Dateien" with the
        // culture's group separator.
        lblGesamt.Text   = $@"Gesamt: {listUebertragen.ListCount:#,0} {Helper.GetSingularPlural(listUebertragen.ListCount, "Datei", "Dateien")}";
        lblMarkiert.Text = $@"Markiert zum Übertragen: {listUebertragen.SelectedIndices.Count:#,0} {Helper.GetSingularPlural(listUebertragen.SelectedIndices.Count, "Datei", "Dateien")}";
      }
      else
      {
        lblGesamt.Text   = $@"Gesamt: {listEntschluesseln.ListCount:#,0} {Helper.GetSingularPlural(listEntschluesseln.ListCount, "Datei", "Dateien")}";
        lblMarkiert.Text = $@"Markiert zum Entschlüsseln: {listEntschluesseln.SelectedIndices.Count:#,0} {Helper.GetSingularPlural(listEntschluesseln.SelectedIndices.Count, "Datei", "Dateien")}";
      }

      // Moves lblGesamt so its right edge lines up with lblMarkiert's. With the designer sizes:
      // 454 + 143 − 50 = 547.
      lblGesamt.Location = new Point(lblMarkiert.Location.X + lblMarkiert.Width - lblGesamt.Width, lblGesamt.Location.Y);

      // Each button depends only on marks in its own list, whichever tab is visible; this replaces
      // the success-versus-total setting made after a run.
      cmdUebertragen.Enabled      = listUebertragen.SelectedIndices.Count > 0;
      cmdEntschluesseln.Enabled  = listEntschluesseln.SelectedIndices.Count > 0;

      // Replaces the designer's tab texts with counts of marked rows, e.g. "&Verarbeiten (3)".
      tabUebertragen.Text    = $@"&Verarbeiten ({listUebertragen.SelectedIndices.Count:#,0})";
      tabEntschluesseln.Text = $@"&Entschlüsseln ({listEntschluesseln.SelectedIndices.Count:#,0})";
    } //ZaehlerSetzen

    #endregion Übertragen
    #endregion event handler
  } //DatenVerarbeitenForm
} //SOLRATIA.dakota.DakotaGui.Views
