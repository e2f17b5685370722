/*
 * Part of the main GUI class that builds and shows dialogs for settings, the master data update
 * and program notices. Settings open as one modal form; each settings area is its own borderless
 * form docked in the main panel and picked from a tree. In DatenVerarbeiten mode the update form
 * sits inside the main window's panel. Otherwise it is a standalone dialog that sets
 * Environment.ExitCode when cancelled. The update-notice and certificate-warning methods check the
 * static ProgrammArguments and the loaded configuration before anything is shown. The update
 * notice saves the time it was last shown, so it appears at most once every seven days.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SOLRATIA.dakota.Base64;
using SOLRATIA.dakota.eXTraCore;
using SOLRATIA.dakota.Formulare;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Mapi;
using SOLRATIA.dakota.Proxy;
using SOLRATIA.dakota.Registrierung;
using SOLRATIA.dakota.StringHelper;
using SOLRATIA.dakota.Variante;
using C1.Win.C1Input;
using C1.Win.C1List;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using SOLRATIA.dakota.ProgArg;
using SOLRATIA.StammdatenServer;
using Action = System.Action;
using Control = System.Windows.Forms.Control;
using DataFormats = System.Windows.Forms.DataFormats;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Label = System.Windows.Forms.Label;

namespace SOLRATIA.dakota
{
  public partial class DakotaGui
  {
    /// <summary>
    /// Lays out the columns of the two C1 lists on the processing form: transfer files (8 columns)
    /// and files to decrypt (7 columns). Columns with fixed widths are sized first. The columns set
    /// to width 0 then share whatever width is left over.
    /// </summary>
    private static void SetzeHeaderVerarbeitenLe(DatenVerarbeitenForm datenVerarbeitenForm)
    {
      // Formatierung der Liste für die zu übertragenen LE-Dateien
      datenVerarbeitenForm.listUebertragen.AddItemTitles(UeberschriftUebertragenLe);  // Da in Resource Editor bei Spalte4 < Spalte3 nicht anders möglich
      // Titles were added before this line, so they are still split on semicolons. Rows added
      // later are split on this control character, so a semicolon inside file data stays in one
      // cell.
      datenVerarbeitenForm.listUebertragen.AddItemSeparator = '\u0001';
      foreach (C1DisplayColumn column in datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns)
      {
        column.Style.Trimming = StringTrimming.EllipsisCharacter;
        column.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
        column.HeadingStyle.WrapText = false;
      }
      datenVerarbeitenForm.listUebertragen.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
      // Each row is the form's font height plus 3 pixels, which leaves a little space above and
      // below the text.
      datenVerarbeitenForm.listUebertragen.ItemHeight = datenVerarbeitenForm.Font.Height + 3;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Visible = false;  // über #BookMark-Index referenziert... :-(
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[0].Width = 0;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[1].Width = 80;  // Wird im FormActivated als fixe Größe nachgezogen
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Style.Trimming = StringTrimming.EllipsisCharacter;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Style.HorizontalAlignment = AlignHorzEnum.Center;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[2].Width = 120;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.Trimming = StringTrimming.EllipsisCharacter;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Style.HorizontalAlignment = AlignHorzEnum.Center;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[3].Width = 120;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = 0;
      // FetchStyle makes the list fire its per-cell style event for this column, so cells in
      // columns 4 to 6 can be styled one by one while drawing.
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].FetchStyle = true;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = 0;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].FetchStyle = true;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = 0;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].FetchStyle = true;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Width = 80;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[7].Style.HorizontalAlignment = AlignHorzEnum.Center;

      // 25 pixels of the list width are held back. Every width set above is then subtracted, and
      // columns 4 to 6 still count as 0 here. Example: width 825 gives 800 - (80+120+120+80) =
      // 400.
      int restbreite = datenVerarbeitenForm.listUebertragen.Width - 25;
      for (int index = 0; index < datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns.Count; index++)
      {
        restbreite -= datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[index].Width;
      }
      // Columns 4 to 6 each get a third of the rest, using integer division. Example: 400 / 3 =
      // 133 each, so 1 pixel is left unused.
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].Width = restbreite / 3;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].Width = restbreite / 3;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].Width = restbreite / 3;

      // The minimum width of 100 applies when the list is resized later. It does not raise the
      // widths just set above.
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[4].MinWidth = 100;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[5].MinWidth = 100;
      datenVerarbeitenForm.listUebertragen.Splits[0].DisplayColumns[6].MinWidth = 100;

      // Formatierung der Liste für die zu entschlüsselnden LE-Dateien
      datenVerarbeitenForm.listEntschluesseln.AddItemTitles("Id;Absender;Kasse;Name;Prüfen;Entschlüsseln;Datei");  // Da in Resource Editor bei Spalte4 < Spalte3 nicht anders möglich
      datenVerarbeitenForm.listEntschluesseln.AddItemSeparator = '\u0001';
      // SpringMode is turned on only for this list, so its columns stretch to fill the width. The
      // transfer list above keeps the widths computed for it.
      datenVerarbeitenForm.listEntschluesseln.SpringMode = true;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].AllowColMove = false;
      foreach (C1DisplayColumn column in datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns)
      {
        column.Style.Trimming = StringTrimming.EllipsisCharacter;
        column.HeadingStyle.Trimming = StringTrimming.EllipsisCharacter;
        column.HeadingStyle.WrapText = false;
      }
      datenVerarbeitenForm.listEntschluesseln.Splits[0].Style.VerticalAlignment = AlignVertEnum.Center;
      datenVerarbeitenForm.listEntschluesseln.ItemHeight = datenVerarbeitenForm.Font.Height + 3;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Visible = false;  // über #BookMark-Index referenziert... :-(
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[0].Width = 0;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[1].Width = 120;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[2].Width = 80;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[3].Width = 100;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = 0;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].FetchStyle = true;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = 0;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].FetchStyle = true;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[6].Width = 80;

      // Same scheme as the transfer list, but 380 fixed pixels are subtracted (120+80+100+80).
      // Example: width 805 gives 780 - 380 = 400, and columns 4 and 5 get 200 each.
      restbreite = datenVerarbeitenForm.listEntschluesseln.Width - 25;
      for (int index = 0; index < datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns.Count; index++)
      {
        restbreite -= datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[index].Width;
      }
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].Width = restbreite / 2;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].Width = restbreite / 2;

      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[4].MinWidth = 100;
      datenVerarbeitenForm.listEntschluesseln.Splits[0].DisplayColumns[5].MinWidth = 100;
    }

    /// <summary>
    /// Einstellungen/Übersicht anzeigen
    /// </summary>
    private static void EinstellungenUebersichtAnzeigen()
    {
      // The wait cursor stays on only while the overview form is created and placed in the main
      // panel.
      Hauptformular.Cursor = Cursors.WaitCursor;
      SetzeFormularInHauptPanel(new EinstellungenUebersichtForm());
      Hauptformular.Cursor = Cursors.Default;
    }

    ///<summary>
    /// Einstellungen/Übersicht anzeigen
    /// </summary>
    public void EinstellungenAnzeigenKonfigurationsTool()
    {
      // The function must be set before the settings are shown. EinstellungenAnzeigen uses it to
      // show the config-ini button, hide the proxy button and leave the exit code alone.
      FunktionenCore.ProgrammArgumente.Programmfunktion = ProgramFunctionEnum.EinstellungenAnzeigen;
      EinstellungenAnzeigen(EinstellungsBereich.Allgemein, true);
    }

    ///<summary>
    /// Einstellungen/Übersicht anzeigen
    /// </summary>
    public void EinstellungenAnzeigenExtern()
    {
      // Opens the settings in normal mode, so the Weitere Einstellungen node is left out.
      // Programmfunktion stays as it is.
      EinstellungenAnzeigen(EinstellungsBereich.Allgemein, false);
    }

    ///<summary>
    /// Einstellungen anzeigen
    /// </summary>
    private static void EinstellungenAnzeigen(EinstellungsBereich bereich, bool expertenModus)
    {
      // Index picks the area selected at start. ExpertenModus decides whether the extra settings
      // node is added to the tree.
      EinstellungsFormulare einstellungsFormulare = new EinstellungsFormulare
                                                      {
                                                        Index = bereich,
                                                        ExpertenModus = expertenModus
                                                      };

      // The main settings form gets the container's proxy-fill method as a callback, so its proxy
      // dialog can fill the proxy settings.
      einstellungsFormulare.EinstellungenHauptFormular = new EinstellungenForm(einstellungsFormulare.FuelleProxyEinstellung);
      einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Clear();
      // Exactly one of these two buttons is visible. Config-ini selection is offered only when the
      // program runs as the settings tool, and the proxy button only in every other function.
      einstellungsFormulare.EinstellungenHauptFormular.cmdKonfigIniAuswaehlen.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunctionEnum.EinstellungenAnzeigen;
      einstellungsFormulare.EinstellungenHauptFormular.cmdProxy.Visible = FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunctionEnum.EinstellungenAnzeigen;

      foreach (EinstellungsFormular formular in einstellungsFormulare.Formulare)
      {
        switch (formular.Bereich)
        {
          case EinstellungsBereich.Allgemein:
            // Each node key is "key" plus the area's enum name. Later code can use this key to
            // find which area a node belongs to.
            einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Allgemein");
            break;

          case EinstellungsBereich.Verschluesseln:
            einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Verschlüsseln");
            break;

          case EinstellungsBereich.Entschluesseln:
            einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Entschlüsseln");
            break;

          case EinstellungsBereich.StammdatenUpdate:
            einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Stammdatenupdate");
            break;

          case EinstellungsBereich.Kommunikationsserver:
            // The Easy variant gets no tree node for the communication server. Its form is still
            // added to the panel below, hidden.
            if (FunktionenCore.ProgrammArgumente.DakotaVariante != DakotaVarianteEnum.Easy)
            {
              einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Kommunikationsserver");
            }
            break;

          case EinstellungsBereich.Sicherung:
            einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Sicherung");
            break;

          case EinstellungsBereich.WeitereEinstellungen:
            if (expertenModus)
            {
              einstellungsFormulare.EinstellungenHauptFormular.treeView.Nodes.Add("key{0}".FormatIt(formular.Bereich), "Weitere Einstellungen");
            }
            break;
        }

        // Every area form, even one with no tree node, is turned into a hidden, borderless child
        // control that fills the panel. It also takes the panel's background colour, so it looks
        // like part of the main form.
        formular.Formular.TopLevel = false;
        formular.Formular.FormBorderStyle = FormBorderStyle.None;
        formular.Formular.Dock = DockStyle.Fill;
        formular.Formular.Visible = false;
        formular.Formular.BackColor = einstellungsFormulare.EinstellungenHauptFormular.panelMain.BackColor;

        einstellungsFormulare.EinstellungenHauptFormular.panelMain.Controls.Add(formular.Formular);
      }

      // Runs once all area forms are in the panel and before any event handlers are attached.
      einstellungsFormulare.FuelleEinstellungen();

      einstellungsFormulare.EinstellungenHauptFormular.treeView.AfterSelect += einstellungsFormulare.NodeAfterSelect;
      einstellungsFormulare.EinstellungenHauptFormular.cmdKonfigIniAuswaehlen.Click += einstellungsFormulare.KonfigIniAuswaehlen;
      einstellungsFormulare.EinstellungenHauptFormular.FormClosing += einstellungsFormulare.FormClosing;
      // Apply and OK both use the same save handler.
      einstellungsFormulare.EinstellungenHauptFormular.cmdUebernehmen.Click += einstellungsFormulare.SpeichernClick;
      einstellungsFormulare.EinstellungenHauptFormular.cmdOk.Click += einstellungsFormulare.SpeichernClick;

      // Datenverarbeiten-Dialog ist das Hauptformular
      Form owner;
      // The owner stays null in every function except DatenVerarbeiten. The form then gets its own
      // taskbar button and opens centred on the screen.
      if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunctionEnum.DatenVerarbeiten || FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunctionEnum.EinstellungenAnzeigen)
      {
        owner = null;  // Bei anderen Programmfunktionen, wie Datenverarbeitung bereits einmal gestartet, ist die Taskleiste im Hauptformular auf null => Das Einstellungsformular erscheint nicht in der Taskleiste
        einstellungsFormulare.EinstellungenHauptFormular.ShowInTaskbar = true;
        einstellungsFormulare.EinstellungenHauptFormular.StartPosition = FormStartPosition.CenterScreen;
      }
      else
      {
        owner = Hauptformular;
      }

      // Blocks until the settings dialog closes. In DatenVerarbeiten mode the main form is its
      // owner.
      DialogResult ergebnis = einstellungsFormulare.EinstellungenHauptFormular.ShowDialog(owner);

      // In DatenVerarbeiten mode the main window keeps running, so the dialog's result must not
      // change the process exit code.
      if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunctionEnum.DatenVerarbeiten)
      {
        return;
      }

      if (ergebnis == DialogResult.Cancel)
      {
        // A cancelled dialog sets exit code 0. Any other result leaves the exit code as it was.
        Environment.ExitCode = 0;
      }
    }

    /// <summary>
    /// Gibt es ein Programmudpate
    /// </summary>
    private static bool ProgrammUpdateVerfuegbar { get; set; }

    /// <summary>
    /// Zeigt einen Hinweis auf ein Programmupdate an
    /// </summary>
    public static void ZeigeHinweisAufProgrammUpdateAn(IWin32Window owner, StammdatenServerResponse stammdatenServerResponse)
    {
      // The flag is reset on every call. It ends up true only if the server reports an update and
      // gives at least one message, whether or not the dialog is shown later.
      ProgrammUpdateVerfuegbar = false;
      if (stammdatenServerResponse == null || stammdatenServerResponse.ProgrammUpdatePruefung?.Ergebnis != ProgrammUpdatePruefungsErgebnisEnum.ProgrammUpdateVerfuegbar)
      {
        return;
      }

      // An available update with neither a user message nor a link message is only logged. It
      // counts as no update.
      if (string.IsNullOrEmpty(stammdatenServerResponse.ProgrammUpdatePruefung.BenutzerMeldung) && string.IsNullOrEmpty(stammdatenServerResponse.ProgrammUpdatePruefung.LinkMeldung))
      {
        FunktionenCore.ProgrammLogger.Warn("Weder die Benutzermeldung noch die URL wurden angegeben");
        return;
      }

      ProgrammUpdateVerfuegbar = true;
      // The checks below only decide whether the dialog appears. The flag above is already set.
      if (!FunktionenCore.ProgrammArgumente.DialogModus)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramTypEnum.Daten)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunctionEnum.DatenVerarbeiten)
      {
        return;
      }

      if (!MussHinweisAufProgrammUpdateAngezeigtWerden())
      {
        return;
      }

      ProgrammUpdateForm form = new ProgrammUpdateForm();

      // The label text uses tags such as <b> and <br>. Critical updates insert "wichtiges " before
      // "Programmupdate". Otherwise an empty string goes in, so the sentence reads normally.
      form.lblInfo.Text = "<b>Für {0} ist ein {1}Programmupdate verfügbar!</b>".FormatIt(
        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante), stammdatenServerResponse.ProgrammUpdatePruefung.UpdateTyp == UpdateTypEnum.Kritisch ? "wichtiges " : string.Empty);

      if (!string.IsNullOrEmpty(stammdatenServerResponse.ProgrammUpdatePruefung.BenutzerMeldung))
      {
        form.lblInfo.Text += "<br><br>" + stammdatenServerResponse.ProgrammUpdatePruefung.BenutzerMeldung;
      }

      if (!string.IsNullOrEmpty(stammdatenServerResponse.ProgrammUpdatePruefung.LinkMeldung))
      {
        form.lblInfo.Text += "<br><br>" + stammdatenServerResponse.ProgrammUpdatePruefung.LinkMeldung;
      }

      // The time is saved before the dialog opens, so the seven-day wait starts now even if the
      // user closes the notice at once.
      FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufProgrammupdateZuletztAm = DateTime.Now;

      string fehlermeldung;
      // If saving fails, a warning is shown and logged, but the update notice is still displayed.
      // Its timestamp then exists only in memory.
      if (!FunktionenCore.KonfigurationGesamt.Allgemein.SetAllgemein(string.Empty, out fehlermeldung))
      {
        MsgBox.Show(owner, fehlermeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Konfiguration speichern", fehlermeldung);
        FunktionenCore.ProgrammLogger.Warn(fehlermeldung);
      }

      form.ShowDialog(owner);
    }

    /// <summary>
    /// Gibt zurück ob eine Hinweisdatei angezeigt werden muss
    /// </summary>
    private static bool MussHinweisAufProgrammUpdateAngezeigtWerden()
    {
      // These checks repeat those in ZeigeHinweisAufProgrammUpdateAn, so this method gives false
      // outside the dialog-based Daten program.
      if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramTypEnum.Daten)
      {
        return false;
      }

      if (!FunktionenCore.ProgrammArgumente.DialogModus)
      {
        return false;
      }

      // If the notice has never been shown, the time since it was last shown counts as seven
      // days.
      TimeSpan gestartetVorTagen = TimeSpan.FromDays(7); // muss größer oder gleich 7 sein
      if (FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufProgrammupdateZuletztAm != null)
      {
        // Time since the last notice. A stored time in the future gives a negative span, so the
        // method returns false.
        gestartetVorTagen = DateTime.Now - (DateTime)FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.HinweisAufProgrammupdateZuletztAm;
      }

      // The notice is due once at least seven full days have passed. Example: last shown 8.5 days
      // ago gives true, and 6.9 days ago gives false.
      return (int)gestartetVorTagen.TotalDays != 0 && gestartetVorTagen.TotalDays >= 7;
    }

    /// <summary>
    /// Hinweisen, wenn das Zertifikat am ablaufen ist
    /// </summary>
    private static void ZeigeHinweisAufWarnZeitAn()
    {
      // The flag is set before any other check. Once set, later calls return at once, even if no
      // message was shown the first time.
      if (HinweisAufWarnZeitAngezeigt)
      {
        return;
      }

      HinweisAufWarnZeitAngezeigt = true;

      if (!FunktionenCore.ProgrammArgumente.DialogModus)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmtyp != ProgramTypEnum.Daten)
      {
        return;
      }

      if (FunktionenCore.ProgrammArgumente.Programmfunktion != ProgramFunctionEnum.DatenVerarbeiten)
      {
        return;
      }

      if (FunktionenCore.KonfigurationGesamt.Zertifikate == null)
      {
        return;
      }

      if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
      {
        return;
      }

      if (FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag == null)
      {
        return;
      }

      // The request object is cast to ZertifikatsDaten to read its expiry date. The check below
      // skips the message when no date is set.
      DateTime? zertifikatWarnZeit = ((ZertifikatsDaten)FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifizierungsAntrag).ZertifikatGueltigBis;
      
      if (zertifikatWarnZeit != null)
      {
        TimeSpan verbleibendeZeit = ((DateTime) zertifikatWarnZeit) - DateTime.Now;
        // The message appears only while the certificate is still valid and has no more than the
        // configured number of days left. Example: 10.7 days left with a limit of 14 shows "10
        // Tage", because the cast cuts off the fraction. An expired certificate shows nothing.
        if (verbleibendeZeit.TotalDays >= 0 && verbleibendeZeit.TotalDays <= FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.TageVorAblaufDesZertifikatsHinweisen)
        {
          string message = $"Ihr Zertifikat ist noch {(int)verbleibendeZeit.TotalDays} Tage gültig!{Environment.NewLine}{Environment.NewLine}Bitte schließen Sie Ihren aktuellen Verarbeitungslauf ab und beantragen Sie innerhalb von {(int)verbleibendeZeit.TotalDays} Tagen ein neues Zertifikat beim SOLRATIA Trust Center!{Environment.NewLine}{Environment.NewLine}Beachten Sie, dass das Bearbeiten des Zertifizierungsantrags mehrere Tage in Anspruch nimmt!";    
          MsgBox.Show(Hauptformular, message, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifikat läuft bald ab", message);
        }
      }
    }

    /// <summary>
    /// Stammdatenupdate
    /// </summary>
    public void StammdatenUpdateExtern()
    {
      StammdatenUpdate();
    }

    /// <summary>
    /// Aktualisiert die angezeigte Versionsinformation der Stammdaten
    /// </summary>
    private static void AktualisiereStammdatenVersion(Form form)
    {
      // Only an update form is handled. For any other form type, or for null, the method does
      // nothing.
      StammdatenUpdateForm stammdatenUpdateForm = form as StammdatenUpdateForm;
      if (stammdatenUpdateForm == null)
      {
        return;
      }

      DateTime? stammdatenVersion = null;
      DateTime lokaleStammdatenVersion;
      // The stored version must match exactly the format year.month.day. An empty or non-matching
      // value leaves the version null, and then the installed-date sentence is left out.
      if (!string.IsNullOrEmpty(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion) && DateTime.TryParseExact(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.StammdatenVersion, "yyyy.MM.dd", null, DateTimeStyles.None, out lokaleStammdatenVersion))
      {
        stammdatenVersion = lokaleStammdatenVersion;
      }

      if (!FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich)
      {
        stammdatenUpdateForm.lblInfo.Text = "Aktualisieren Sie die Stammdaten durch Einlesen einer Stammdatendatei. Die Aktualisierung über den Stammdaten-Server ist in dieser Programmversion deaktiviert!";
        // Placeholder 0 takes a line break twice, so the date sentence starts after an empty line.
        // Example: 2024.03.15 is shown as 15.03.2024.
        stammdatenUpdateForm.lblInfo.Text += stammdatenVersion.HasValue ? "{0}{0}Derzeit sind die Stammdaten vom {1:dd.MM.yyyy} installiert.".FormatIt(Environment.NewLine, stammdatenVersion) : string.Empty;
      }
      else
      {
        stammdatenUpdateForm.lblInfo.Text = "Aktualisieren Sie die Stammdaten über den Stammdaten-Server oder lesen Sie eine Stammdatendatei ein.";
        stammdatenUpdateForm.lblInfo.Text += stammdatenVersion.HasValue ? "{0}{0}Derzeit sind die Stammdaten vom {1:dd.MM.yyyy} installiert.".FormatIt(Environment.NewLine, stammdatenVersion) : string.Empty;
      }

      // This uses the server response already held in FunktionenCore. No new request is sent here.
      if (FunktionenCore.StammdatenServerResponse != null && FunktionenCore.StammdatenServerResponse.StammdatenUpdatePruefung == StammdatenUpdatePruefungsErgebnisEnum.Verfuegbar)
      {
        stammdatenUpdateForm.lblInfo.Text += " Auf dem Stammdaten-Server sind neue Stammdaten verfügbar!".FormatIt();
      }
    }

    /// <summary>
    /// Stammdaten-Datensatz aktualisieren
    /// </summary>
    private static void StammdatenUpdate()
    {
      // The initializer sets Enabled on the form's existing Internet button. Online update is then
      // possible only if the update server configuration allows it.
      _stammdatenUpdateFormular = new StammdatenUpdateForm
                                    {
                                      cmdInternet =
                                      {
                                        Enabled = FunktionenCore.KonfigurationGesamt.UpdateServer.StammdatenupdateOnlineMoeglich
                                      }
                                    };

      if (_stammdatenUpdateFormular.cmdInternet.Enabled)
      {
        // The download handler is attached only when the button is enabled.
        _stammdatenUpdateFormular.cmdInternet.Click += (e, g) => LadeStammdatenDateiHerunter(_stammdatenUpdateFormular, false);
      }

      _stammdatenUpdateFormular.cmdDatei.Click += (e, g) => WaehleStammdateDateiAus();

      // Fills the info text before the form is shown, in either mode below.
      AktualisiereStammdatenVersion(_stammdatenUpdateFormular);

      // In DatenVerarbeiten mode the form is placed inside the main window and the method returns.
      // The cancel and proxy buttons stay in their default state, and the exit code is not
      // changed.
      if (FunktionenCore.ProgrammArgumente.Programmfunktion == ProgramFunctionEnum.DatenVerarbeiten)
      {
        SetzeFormularInHauptPanel(_stammdatenUpdateFormular);
        return;
      }

      _stammdatenUpdateFormular.ShowInTaskbar = true;
      _stammdatenUpdateFormular.StartPosition = FormStartPosition.CenterScreen;
      _stammdatenUpdateFormular.Text = "Konfigurationsassistent von " + FunktionenCore.ProgrammTitel + " - Stammdaten aktualisieren";
      _stammdatenUpdateFormular.cmdAbbrechen.Visible = true;
      _stammdatenUpdateFormular.cmdProxy.Visible = true;
      _stammdatenUpdateFormular.cmdProxy.Click += FuelleProxy;

      // In standalone mode, cancelling sets exit code 6. Any other result leaves the exit code
      // unchanged.
      if (_stammdatenUpdateFormular.ShowDialog() == DialogResult.Cancel)
      {
        Environment.ExitCode = 6;
      }
    }

    /// <summary>
    /// Uses the static field _stammdatenUpdateFormular, so it only works after StammdatenUpdate has
    /// assigned it. It is attached only on the standalone path. The proxy settings count as dialog
    /// mode if either DialogModus or OleModus is set.
    /// </summary>
    private static void FuelleProxy(object sender, EventArgs e)
    {
      ProxyEinstellung proxyEinstellung = new ProxyEinstellung()
                                            {
                                              DialogModus = FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus
                                            };
      proxyEinstellung.FuelleProxyFormular(_stammdatenUpdateFormular);
    }

  }
}
