/*
 * Counts and lists the files ending in ".erg.xml" under the configured Extra directory and its
 * subfolders, and shows them in a grid on a form placed in the main window. From that grid the
 * user can open a file in Explorer, or check rows and then either pack them into a zip archive and
 * delete them, or just delete them. Anzeigen stores the GUI and builds the form, then
 * SetzeErgebnisDateien reads the files (LiesErgebnisDateienEintraege), fills the grid
 * (FuelleErgebnisDateienListe) and attaches the handlers (SetzeEreignisse). The check handlers
 * keep AnzahlAusgewaehlteEintraege and the ribbon buttons in step with the checked rows, and the
 * archive and delete handlers read that count. IgnoriereEreignis is raised while code sets the
 * select-all box itself, so that change does not run its handler. Every handler throws if Anzeigen
 * has not stored the GUI and form first.
 */
using C1.Win.FlexGrid;
using C1.Win.Ribbon;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui
{
  /// <summary>
  /// Liefert Informationen über die Ergebnisdateien.
  /// </summary>
  public class ErgebnisDateien
  {
    #region Felder

    /// <summary>
    /// Liste mit den Ergebnisdateien.
    /// </summary>
    private List<ErgebnisDateiEintrag> ergebnisDateienEintraege;

    #endregion

    #region Methoden

    /// <summary>
    /// Liefert die Anzahl der Ergebnisdateien im Verzeichnis Ausgang.
    /// </summary>
    /// <returns>Anzahl der Ergebnisdateien im Verzeichnis Ausgang</returns>
    public long GetCount()
    {
      // The directory comes from the Verzeichnis.Extra setting; if it does not exist, the count is
      // zero and no message is shown.
      string verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;

      if (!Directory.Exists(verzeichnis)) { return 0; }

      try
      {
        // Uses the same pattern and subfolder depth as LiesErgebnisDateienEintraege, so the number
        // matches the rows the grid would show if it were read at the same moment.
        return Directory.GetFiles(verzeichnis, "*.erg.xml", SearchOption.AllDirectories).Length;
      }
      catch (IOException ex)
      {
        // Only IO and access errors are caught here; each shows a warning box, then control falls
        // through to return zero, so the caller gets the same value as for an empty directory.
        ZeigeWarnung(verzeichnis, ex);
      }
      catch (UnauthorizedAccessException ex)
      {
        ZeigeWarnung(verzeichnis, ex);
      }

      return 0;
    }

    #endregion

    #region nicht-öffentliche Properties oder Methoden

    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="ErgebnisDateien"/> Klasse.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="helper"></param>
    /// <param name="messageBoxService"></param>
    /// <param name="formularHelper"></param>
    public ErgebnisDateien(ILogger<ErgebnisDateien> logger, Helper.Helper helper, IMessageBoxService messageBoxService, FormularHelper formularHelper)
    {
      // All four dependencies are required; a null argument fails here at construction rather than
      // later inside an event handler.
      ArgumentNullException.ThrowIfNull(logger);
      ArgumentNullException.ThrowIfNull(helper);
      ArgumentNullException.ThrowIfNull(messageBoxService);
      ArgumentNullException.ThrowIfNull(formularHelper);

      Logger = logger;
      Helper = helper;
      MessageBoxService = messageBoxService;
      FormularHelper = formularHelper;
    }

    /// <summary>
    /// Zeigt die markierten Ergebnisdateien an.
    /// </summary>
    /// <param name="gui">haupt Gui</param>
    public void Anzeigen(DakotaGui gui)
    {
      ArgumentNullException.ThrowIfNull(gui);

      // Gui is stored first because every later handler reads Gui.Hauptformular and throws when it
      // is null.
      Gui = gui;

      if (Gui.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      // The wait cursor is set both globally and on the main form; SetzeErgebnisDateien resets
      // both once the grid is filled.
      Cursor.Current = Cursors.WaitCursor;
      Gui.Hauptformular.Cursor = Cursors.WaitCursor;

      // Each call builds a new form instance, and SetzeEreignisse later attaches the grid and
      // checkbox handlers to this instance.
      ErgebnisDateienFormular = new ErgebnisDateienForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);

      // Archive and delete start disabled because no row is checked yet; only the check handlers
      // enable them again.
      Gui.Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
      Gui.Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;
      Gui.Hauptformular.ribErgebnisDateien.Visible = true;

      // Reads the files and fills the grid before the ribbon tab is selected and the form is
      // placed in the main panel.
      SetzeErgebnisDateien();

      Gui.Hauptformular.SelectTab(Gui.Hauptformular.ribErgebnisDateien);

      // Formular ins Hauptfenster laden
      Gui.SetzeFormularInHauptPanel(ErgebnisDateienFormular);
    }

    /// <summary>
    /// AuswahlAlles-Check-Änderung.
    /// </summary>
    /// <param name="sender">Aufrufer</param>
    /// <param name="e">Argumente</param>
    private void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
    {
      // Code that sets chkAlle itself raises this flag, so its own change does not run this
      // handler and overwrite the user's row checks.
      if (IgnoriereEreignis) { return; }

      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      // Indeterminate is only meant to show a partial selection, so it is turned into Unchecked
      // with the event suppressed; the loop below then clears every row.
      if (ErgebnisDateienFormular.chkAlle.CheckState == CheckState.Indeterminate)
      {
        IgnoriereEreignis = true;

        ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;

        IgnoriereEreignis = false;
      }

      // The counter is rebuilt from scratch: each data row is set to match the box and then
      // counted if checked. With 4 data rows, a Checked box gives a count of 4 and enables both
      // buttons; an Unchecked box gives 0.
      AnzahlAusgewaehlteEintraege = 0;

      // Rows below Rows.Fixed are header rows and are never checked or counted.
      for (int i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
      {
        ErgebnisDateienFormular.listEintraege.SetCellCheck(i, (int)ResultColumn.Auswahl, ErgebnisDateienFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);

        // The cast relies on the Auswahl cell holding a bool, which FuelleErgebnisDateienListe
        // writes into every data row.
        if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)ResultColumn.Auswahl])
        {

          Gui.Hauptformular.ribErgebnisDateienArchivieren.Enabled = true;
          Gui.Hauptformular.ribErgebnisDateienLoeschen.Enabled = true;

          AnzahlAusgewaehlteEintraege++;
        }
      }

      // These final assignments decide the button state; they override whatever the loop set.
      Gui.Hauptformular.ribErgebnisDateienArchivieren.Enabled = AnzahlAusgewaehlteEintraege > 0;
      Gui.Hauptformular.ribErgebnisDateienLoeschen.Enabled = AnzahlAusgewaehlteEintraege > 0;
    }

    /// <summary>
    /// setzt die Steuerelemente deaktiviert.
    /// </summary>
    private void DisableControls()
    {
      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
        throw new InvalidOperationException("Gui.Hauptformular ist null.");


      // Without the flag, unchecking the box here would run AuswahlAlleCheckStateChanged and
      // rewrite every row check.
      IgnoriereEreignis = true;
      ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
      IgnoriereEreignis = false;

      Gui.Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
      Gui.Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;

      // The grid and select-all box stay disabled until FuelleErgebnisDateienListe finds entries;
      // after a read error they remain disabled.
      ErgebnisDateienFormular.chkAlle.Enabled = false;
      ErgebnisDateienFormular.listEintraege.Enabled = false;
    }

    /// <summary>
    /// Eintragsgitter hat sich geändert.
    /// </summary>
    /// <param name="sender">Aufrufer</param>
    /// <param name="e">Argumente</param>
    private void EintragCellChecked(object sender, RowColEventArgs e)
    {
      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
      {
        throw new InvalidOperationException("Gui.Hauptformular ist null.");
      }

      // Both buttons are switched off first and turned back on only if at least one checked row is
      // found.
      Gui.Hauptformular.ribErgebnisDateienArchivieren.Enabled = false;
      Gui.Hauptformular.ribErgebnisDateienLoeschen.Enabled = false;

      AnzahlAusgewaehlteEintraege = 0;
      for (int i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
      {
        if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)ResultColumn.Auswahl])
        {
          Gui.Hauptformular.ribErgebnisDateienArchivieren.Enabled = true;
          Gui.Hauptformular.ribErgebnisDateienLoeschen.Enabled = true;
          AnzahlAusgewaehlteEintraege++;
        }
      }

      // chkAlle is derived from the count with the flag raised, so its handler does not push the
      // state back onto the rows. With 5 data rows: 5 checked gives Checked, 0 gives Unchecked,
      // and 2 gives Indeterminate.
      IgnoriereEreignis = true;

      // setze Alle-Checkbox
      if (AnzahlAusgewaehlteEintraege == ErgebnisDateienFormular.listEintraege.Rows.Count -
        ErgebnisDateienFormular.listEintraege.Rows.Fixed)
      {
        ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Checked;
      }
      else if (AnzahlAusgewaehlteEintraege == 0)
      {
        ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Unchecked;
      }
      else
      {
        ErgebnisDateienFormular.chkAlle.CheckState = CheckState.Indeterminate;
      }

      IgnoriereEreignis = false;
    }

    /// <summary>
    /// Eintrag-Mausklick.
    /// </summary>
    /// <param name="sender">Aufrufer</param>
    /// <param name="e">Argumente</param>
    private void EintragClick(object sender, MouseEventArgs e)
    {
      // Right or middle clicks never open Explorer.
      if (e.Button != MouseButtons.Left) { return; }

      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      // Explorer is opened only when the current column is the Explorer icon column; a click
      // anywhere else returns without changing the selection.
      if (ErgebnisDateienFormular.listEintraege.Col <= ErgebnisDateienFormular.listEintraege.Cols.Fixed ||
          ErgebnisDateienFormular.listEintraege.Col != (int)ResultColumn.Explorer)
      {
        return;
      }

      // Explorer öffnen
      try
      {
        // The /e,/select arguments open Explorer on the containing folder with the file
        // highlighted; the full path comes from the hidden DateiPfad column of the current row.
        System.Diagnostics.Process.Start("explorer.exe", $"/e,/select,\"{ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Row, (int)ResultColumn.DateiPfad]}\"");
      }
      catch (Exception ex)
      {
        // The message names the file by the visible Datei column, while the path that failed was
        // taken from DateiPfad.
        string message = $"Die Datei \"{ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Row, (int)ResultColumn.Datei]}\" kann nicht im Windows-Explorer angezeigt werden! {ex.Message}";

        MessageBoxService.Show(MessageBoxIcon.Warning, message);
      }

      // zurück zur 1. Spalte, damit der Mausklick-Event nicht heir durchgeführt wird
      ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Row, 0);
    }

    /// <summary>
    /// Ergebnisdateien archivieren-Klick.
    /// </summary>
    /// <param name="sender">Aufrufer</param>
    /// <param name="e">Argumente</param>
    private void ErgebnisDateienArchivierenClick(object sender, EventArgs e)
    {
      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
        throw new InvalidOperationException("Gui.Hauptformular ist null.");

      // The dialog starts in LastSelectedDirectory, and RestoreDirectory puts the process's
      // current directory back after the dialog closes.
      SaveFileDialog saveFileDialog = new SaveFileDialog()
      {
        Title = "Bitte geben Sie einen Dateinamen für das Archiv an.",
        Filter = "Archivdatei (*.zip)|*.zip",
        AddExtension = true,
        CheckPathExists = true,
        AutoUpgradeEnabled = true,
        RestoreDirectory = true,
        InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory
      };

      string archiveFile;

      using (var dialog = saveFileDialog)
      {
        // Cancelling the dialog leaves the files, the grid and the cursor unchanged.
        if (dialog.ShowDialog(ErgebnisDateienFormular) != DialogResult.OK)
        { return; }

        archiveFile = dialog.FileName;
      }

      ErgebnisDateienFormular.Cursor = Cursors.WaitCursor;

      // lösche die Datei, falls bereits vorhanden sein sollte
      if (!Helper.LoescheDatei(archiveFile, out string err))
      {
        // If an existing file with the chosen name cannot be removed, no file is archived or
        // deleted.
        string message = "Die Datei \"" + archiveFile + "\" kann nicht gelöscht werden! " + err;

        MessageBoxService.Show(MessageBoxIcon.Warning, message);

        return;
      }

      // archiviere die Dateien und lösche sie

      int filesNotDeleted = 0;

      // https://learn.microsoft.com/en-us/dotnet/api/system.io.compression.ziparchivemode?view=netframework-4.7.2#system-io-compression-ziparchivemode-update
      //  -> ZipArchiveMode.Update: entweder Archiv mit Fehlermeldung öffnen oder falls nicht 
      //  existiert, erstellt er es, aber vorher muss die Datei gelöscht werden (ist ein "Bug")
      using (ZipArchive archive = ZipFile.Open((archiveFile), ZipArchiveMode.Update))
      {
        // The progress bar's maximum is the count kept by the check handlers. A row advances it by
        // one after its delete attempt, even when that attempt fails. Rows left through continue
        // (empty path, no file name, read error) do not advance it.
        Gui.Hauptformular.lblStatus.Text = "archiviere und lösche...";

        Gui.Hauptformular.mainProgressBar.Minimum = 0;
        Gui.Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
        Gui.Hauptformular.mainProgressBar.Value = Gui.Hauptformular.mainProgressBar.Minimum;
        Gui.Hauptformular.mainProgressBar.Visible = true;

        for (int i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
        {
          if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)ResultColumn.Auswahl])
          {
            string file = ErgebnisDateienFormular.listEintraege[i, (int)ResultColumn.DateiPfad].ToString();

            // The path comes from LiesErgebnisDateienEintraege; a row with no path or no file name
            // counts as a failure and nothing is written for it.
            if (string.IsNullOrWhiteSpace(file))
            {
              filesNotDeleted++;
              continue;
            }

            // The entry is stored under the bare file name, so the subfolder structure below the
            // result directory is not kept in the archive.
            string fileName = Path.GetFileName(file);

            if (string.IsNullOrWhiteSpace(fileName))
            {
              filesNotDeleted++;
              continue;
            }

            // archvieren

            ZipArchiveEntry fileArchiveEntry = archive.CreateEntry(fileName, CompressionLevel.Optimal);

            // If reading the source or writing the entry fails with an IO or access error, the
            // warning is logged, the partly written entry is removed, the failure is counted, and
            // the source file stays where it is.
            try
            {
              using (Stream streamWriter = fileArchiveEntry.Open())
              {
                using (FileStream fileStreamReader = File.OpenRead(file))
                {
                  fileStreamReader.CopyTo(streamWriter);
                }
              }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
              Logger.LogWarning("{Warning}", ex.Message);
              fileArchiveEntry.Delete();
              filesNotDeleted++;
              continue;
            }

            // löschen

            if (!Helper.FileDelete(file))
            {
              // A file that was archived but could not be deleted is taken out of the archive
              // again, so the archive holds only files that were also removed from disk.
              fileArchiveEntry.Delete();
              filesNotDeleted++;
            }

            Gui.Hauptformular.mainProgressBar.Value++;
            // Refreshing the status bar after each file lets the bar move while this loop runs on
            // the UI thread.
            Gui.Hauptformular.mainProgressBar.StatusBar.Refresh();
          }
        }
      }

      if (filesNotDeleted > 0)
        FunktionenCore.FunktionenCore.LastSelectedDirectory = archiveFile;

      // lösche ggf. leere Verzeichnisse
      if (!Helper.DeleteEmptyDirs(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out err))
      {
        // Failing to remove empty directories under AusgangEntschluesselt is only logged; it does
        // not change the reported result.
        Logger.LogWarning("{Warning}", err);
      }

      // Successes are the selected count minus the failures. For example, 5 selected files with 1
      // unreadable and 1 not deletable are reported as 3 of 5.
      int ok = AnzahlAusgewaehlteEintraege - filesNotDeleted;

      ErgebnisDateienFormular.Cursor = Cursors.Default;

      Gui.Hauptformular.lblStatus.Text = "bereit";
      Gui.Hauptformular.mainProgressBar.Visible = false;

      // The grid is rebuilt by reading the directory again rather than by dropping rows; if that
      // read fails, the controls are disabled and the summary message is skipped.
      if (!LiesErgebnisDateienEintraege(out ergebnisDateienEintraege, out err))
      {
        Gui.Hauptformular.Cursor = Cursors.Default;

        MessageBoxService.Show(MessageBoxIcon.Warning, err);

        DisableControls();

        return;
      }
      else
      {
        // The refill unchecks chkAlle through DisableControls with the flag raised, so
        // AnzahlAusgewaehlteEintraege still holds the old selection count used in the message
        // below.
        FuelleErgebnisDateienListe();

        // GetSingularPlural picks the wording by count, and the format adds group separators, e.g.
        // 1,234.
        string message = $"Es {Helper.GetSingularPlural(ok, "wurde", "wurden")} {ok:#,##0} von {AnzahlAusgewaehlteEintraege:#,##0} {Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Ergebnisdatei", "Ergebnisdateien")} archiviert und gelöscht!";

        MessageBoxService.Show(MessageBoxIcon.Information, message);
      }
    }

    /// <summary>
    /// Ergebnisdateien löschen-Klick.
    /// </summary>
    /// <param name="sender">Aufrufer</param>
    /// <param name="e">Argumente</param>
    private void ErgebnisDateienLoeschenClick(object sender, EventArgs e)
    {
      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
        throw new InvalidOperationException("Gui.Hauptformular ist null.");

      // The wording follows the count: 1 gives the singular question, and 3 gives "Sollen die 3
      // markierten Ergebnisdateien ...".
      string message = Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege,
        "Soll die markierte Ergebnisdatei wirklich endgültig gelöscht werden?",
        $"Sollen die {AnzahlAusgewaehlteEintraege:#,##0} markierten Ergebnisdateien wirklich endgültig gelöscht werden?");

      // Lösch-Bestätigung
      if (MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
      {
        // The second button, No, is the default, so pressing Enter does not delete anything.
        return;
      }

      ErgebnisDateienFormular.Cursor = Cursors.WaitCursor;

      int filesNotDeleted = 0;

      // lösche die Dateien

      Gui.Hauptformular.lblStatus.Text = "lösche...";

      Gui.Hauptformular.mainProgressBar.Minimum = 0;
      Gui.Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
      Gui.Hauptformular.mainProgressBar.Value = Gui.Hauptformular.mainProgressBar.Minimum;
      Gui.Hauptformular.mainProgressBar.Visible = true;

      for (int i = ErgebnisDateienFormular.listEintraege.Rows.Fixed; i < ErgebnisDateienFormular.listEintraege.Rows.Count; i++)
      {
        if ((bool)ErgebnisDateienFormular.listEintraege[i, (int)ResultColumn.Auswahl])
        {
          // Any exception from deleting a row's file counts as a failure; because it skips the
          // increment below, that row does not advance the progress bar, while a FileDelete that
          // returns false still does.
          try
          {
            // The full path comes from the hidden DateiPfad column.
            if (!Helper.FileDelete(ErgebnisDateienFormular.listEintraege[i, (int)ResultColumn.DateiPfad].ToString()))
            {
              filesNotDeleted++;
            }

            Gui.Hauptformular.mainProgressBar.Value++;
            Gui.Hauptformular.mainProgressBar.StatusBar.Refresh();
          }
          catch
          {
            filesNotDeleted++;
          }
        }
      }

      // lösche ggf. leere Verzeichnisse
      if (!Helper.DeleteEmptyDirs(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out string err))
      {
        Logger.LogWarning("{Warning}", err);
      }

      // With 4 selected files and 1 that could not be deleted, the message reports 3 of 4.
      int ok = AnzahlAusgewaehlteEintraege - filesNotDeleted;

      ErgebnisDateienFormular.Cursor = Cursors.Default;

      Gui.Hauptformular.lblStatus.Text = "bereit";
      Gui.Hauptformular.mainProgressBar.Visible = false;

      // As after archiving, the grid is rebuilt from a fresh read of the directory; a read error
      // disables the controls.
      if (!LiesErgebnisDateienEintraege(out ergebnisDateienEintraege, out err))
      {
        Gui.Hauptformular.Cursor = Cursors.Default;

        MessageBoxService.Show(MessageBoxIcon.Warning, err);

        DisableControls();

        return;
      }
      else
      {
        FuelleErgebnisDateienListe();

        message = $"Es {Helper.GetSingularPlural(ok, "wurde", "wurden")} {ok:#,##0} von {AnzahlAusgewaehlteEintraege:#,##0} {Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, "Ergebnisdatei", "Ergebnisdateien")} gelöscht!";

        MessageBoxService.Show(MessageBoxIcon.Information, message);
      }
    }

    /// <summary>
    /// füllt die Ergebnisdateienliste.
    /// </summary>
    private void FuelleErgebnisDateienListe()
    {
      if (Gui?.Hauptformular == null)
        throw new InvalidOperationException("Gui.Hauptformular ist null.");

      Gui.Hauptformular.Cursor = Cursors.WaitCursor;

      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      // DateiPfad holds the full path for Explorer, archiving and deleting, and DatumUhrzeit holds
      // the DateTime used for sorting; the user sees only the name and the date text.
      ErgebnisDateienFormular.listEintraege.Cols[(int)ResultColumn.DateiPfad].Visible = false;
      ErgebnisDateienFormular.listEintraege.Cols[(int)ResultColumn.DatumUhrzeit].Visible = false;

      // The Explorer column shows the icon as the background of an empty cell; EintragClick reacts
      // to clicks in this column.
      ErgebnisDateienFormular.listEintraege.Cols[(int)ResultColumn.Explorer].Style.BackgroundImage = Resources.explorer;
      ErgebnisDateienFormular.listEintraege.Cols[(int)ResultColumn.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;

      // Unchecks chkAlle and disables the grid and box before the rows are replaced; only the
      // branch that fills entries enables them again.
      DisableControls();

      // leere die Liste
      ErgebnisDateienFormular.listEintraege.BeginUpdate();
      // Removes the first non-fixed row repeatedly until only the header rows remain; BeginUpdate
      // and EndUpdate hold back repainting until this is done.
      while (ErgebnisDateienFormular.listEintraege.Rows.Count > ErgebnisDateienFormular.listEintraege.Rows.Fixed)
      {
        ErgebnisDateienFormular.listEintraege.Rows.Remove(ErgebnisDateienFormular.listEintraege.Rows.Fixed);
      }
      ErgebnisDateienFormular.listEintraege.EndUpdate();

      // Liste füllen
      if (ergebnisDateienEintraege?.Count > 0)
      {
        ErgebnisDateienFormular.listEintraege.BeginUpdate();

        // Adds one row per entry in a single call; the cells are then written row by row.
        ErgebnisDateienFormular.listEintraege.Rows.Add(ergebnisDateienEintraege.Count);

        int index = 1;
        foreach (var data in ergebnisDateienEintraege)
        {
          ErgebnisDateienFormular.listEintraege[index, (int)ResultColumn.Datei] = data.Datei;
          ErgebnisDateienFormular.listEintraege[index, (int)ResultColumn.Datum] = data.Datum;
          ErgebnisDateienFormular.listEintraege[index, (int)ResultColumn.Explorer] = string.Empty;
          // Every new row starts unchecked, and the check handlers cast this bool value.
          ErgebnisDateienFormular.listEintraege[index, (int)ResultColumn.Auswahl] = false;
          ErgebnisDateienFormular.listEintraege[index, (int)ResultColumn.DateiPfad] = data.DateiPfad;
          ErgebnisDateienFormular.listEintraege[index, (int)ResultColumn.DatumUhrzeit] = data.DatumUhrzeit;

          index++;
        }

        // Sorting on the hidden DateTime column, newest first, orders files correctly across days,
        // months and years and within a day, which the dd.MM.yyyy text could not. The Select calls
        // before and after the sort put the cursor on the first data row.
        ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Rows.Fixed, 0);
        ErgebnisDateienFormular.listEintraege.Sort(SortFlags.Descending, (int)ResultColumn.DatumUhrzeit);
        ErgebnisDateienFormular.listEintraege.Select(ErgebnisDateienFormular.listEintraege.Rows.Fixed, 0);

        ErgebnisDateienFormular.listEintraege.EndUpdate();

        ErgebnisDateienFormular.listEintraege.Enabled = true;
        ErgebnisDateienFormular.listEintraege.Enabled = true;
        ErgebnisDateienFormular.chkAlle.Enabled = index > 0;
      }
      else
      {
        // With no entries, a single row carries a message that spills across the empty columns,
        // and the grid is disabled so the row cannot be checked; chkAlle stays disabled from
        // DisableControls.
        ErgebnisDateienFormular.listEintraege.Rows.Add(1);
        ErgebnisDateienFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;

        ErgebnisDateienFormular.listEintraege[ErgebnisDateienFormular.listEintraege.Rows.Fixed, 0] = "Es sind keine Ergebnisdateien vorhanden.";
        ErgebnisDateienFormular.listEintraege.Enabled = false;

        Gui.Hauptformular.Cursor = Cursors.Default;
      }

      Gui.Hauptformular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Liest die Eingangsdateien ein.
    /// </summary>
    /// <param name="eintraege">Eintragsliste</param>
    /// <param name="err">Fehlertext</param>
    /// <returns>true wenn erfolgreich</returns>
    private bool LiesErgebnisDateienEintraege(out List<ErgebnisDateiEintrag> eintraege, out string err)
    {
      // Both out values are set first, so a missing directory counts as success with an empty list
      // and an empty error text.
      eintraege = [];
      err = string.Empty;

      // hole die XML-Nachrichten aus dem Ergebnisverzeichnis

      if (Directory.Exists(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra))
      {
        // The outer catch covers errors from the directory search itself; per-file errors are
        // handled by the inner catches, which return false at once.
        try
        {
          // The search goes into subfolders here, as in GetCount.
          string[] files = Directory.GetFiles(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra, "*.erg.xml", SearchOption.AllDirectories);

          foreach (string file in files)
          {
            // The entry is created with the full path, and its name and dates are filled below. If
            // one file fails, the whole read returns false, and callers then disable the controls
            // instead of filling the grid.
            ErgebnisDateiEintrag data = new(file);

            // hole den Dateinamen

            try
            {
              data.Datei = Path.GetFileName(file);
            }
            catch (Exception ex)
            {
              err = "Der Dateiname der Datei \"" + file + "\" kann nicht ermittelt werden! " + ex.Message;

              return false;
            }

            // hole das Erstelldatum

            try
            {
              // Datum is the date-only display text from the last write time; the time is read
              // again separately for the sort key.
              data.Datum = $"{File.GetLastWriteTime(file).ToLocalTime():dd.MM.yyyy}";
            }
            catch (Exception ex)
            {
              err = "Das Datum der Datei \"" + file + "\" kann nicht ermittelt werden! " + ex.Message;

              return false;
            }

            // hole die Erstellzeit

            try
            {
              // This DateTime is the sort key that FuelleErgebnisDateienListe uses to put the
              // newest file first.
              data.DatumUhrzeit = File.GetLastWriteTime(file).ToLocalTime();
            }
            catch (Exception ex)
            {
              err = "Die Uhrzeit der Datei \"" + file + "\" kann nicht ermittelt werden! " + ex.Message;

              return false;
            }

            eintraege.Add(data);
          }
        }
        catch (Exception ex)
        {
          err = "Das Verzeichnis \"" + FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra + "\" kann nicht durchsucht werden! " + ex.Message;

          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// setzt die Ereignisse im Formular.
    /// </summary>
    private void SetzeEreignisse()
    {
      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
        throw new InvalidOperationException("Gui.Hauptformular ist null.");

      // Ribbonbar
      var ribbon = Gui.Hauptformular;

      //Formualr
      var formular = ErgebnisDateienFormular;
      // The grid's CellChecked and MouseClick events and the select-all box event are attached
      // below, next to the ribbon button events.
      var listEintraege = formular.listEintraege;

      // Ribbonbar
      ribbon.ribErgebnisDateienArchivieren.Click -= ErgebnisDateienArchivierenClick;
      // The ribbon buttons live on the main form and outlast each ErgebnisDateienForm, so removing
      // the handler before adding it keeps repeated Anzeigen calls from attaching it twice, which
      // would run archiving or deleting twice per click.
      ribbon.ribErgebnisDateienArchivieren.Click += ErgebnisDateienArchivierenClick;

      ribbon.ribErgebnisDateienLoeschen.Click -= ErgebnisDateienLoeschenClick;
      ribbon.ribErgebnisDateienLoeschen.Click += ErgebnisDateienLoeschenClick;

      // Form
      listEintraege.CellChecked -= EintragCellChecked;
      // CellChecked keeps the counter, the ribbon buttons and chkAlle in step with the rows the
      // user checks.
      listEintraege.CellChecked += EintragCellChecked;

      listEintraege.MouseClick -= EintragClick;
      listEintraege.MouseClick += EintragClick;

      formular.chkAlle.CheckStateChanged -= AuswahlAlleCheckStateChanged;
      // The select-all box pushes its state onto every row through AuswahlAlleCheckStateChanged.
      formular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
    }

    /// <summary>
    /// zeigt die Ergebnisdateien an.
    /// </summary>
    private void SetzeErgebnisDateien()
    {
      if (ErgebnisDateienFormular == null)
      {
        throw new InvalidOperationException("ErgebnisDateienFormular ist null.");
      }

      if (Gui?.Hauptformular == null)
        throw new InvalidOperationException("Gui.Hauptformular ist null.");

      // The form is selected before the read, which can take a while for large directories.
      ErgebnisDateienFormular.Select();

      // On a read error, the warning is shown and the method returns before SetzeEreignisse, so no
      // handlers are attached for this form.
      if (!LiesErgebnisDateienEintraege(out ergebnisDateienEintraege, out string err))
      {
        Gui.Hauptformular.Cursor = Cursors.Default;

        MessageBoxService.Show(MessageBoxIcon.Warning, err);

        DisableControls();

        return;
      }

      FuelleErgebnisDateienListe();

      // The handlers are attached only after the grid has been filled.
      SetzeEreignisse();

      Gui.Hauptformular.Cursor = Cursors.Default;
      Cursor.Current = Cursors.Default;
      // Focus is moved to the grid so it can be used from the keyboard right away.
      ErgebnisDateienFormular.listEintraege.Select();
    }

    /// <summary>
    /// Meldet ein Problem.
    /// </summary>
    /// <param name="verzeichnis">Verzeichnis</param>
    /// <param name="ex">Exception</param>
    private void ZeigeWarnung(string verzeichnis, Exception ex)
    {
      // Builds the same wording as LiesErgebnisDateienEintraege uses for a search error, with the
      // exception text appended.
      string message = "Das Verzeichnis \"" + verzeichnis + "\" kann nicht durchsucht werden! " + ex.Message;

      MessageBoxService.Show(MessageBoxIcon.Warning, message);
    }
    #endregion

    #region Eigenschaften

    /// <summary>
    /// Anzahl der gewählten Einträge.
    /// </summary>
    private int AnzahlAusgewaehlteEintraege
    { get; set; }

    /// <summary>
    /// Formular.
    /// </summary>
    private ErgebnisDateienForm? ErgebnisDateienFormular
    { get; set; }

    /// <summary>
    /// Ermöglicht Controles mit Helper-Methoden zu suchen und andere Formularoperationen.
    /// </summary>
    private FormularHelper FormularHelper
    { get; }

    /// <summary>
    /// DakotaGui.
    /// </summary>
    private DakotaGui? Gui
    { get; set; }

    /// <summary>
    /// Helfermethoden.
    /// </summary>
    private Helper.Helper Helper
    { get; }

    /// <summary>
    /// Ereignisse ignorieren.
    /// </summary>
    private bool IgnoriereEreignis
    { get; set; }

    /// <summary>
    /// Logger.
    /// </summary>
    private ILogger<ErgebnisDateien> Logger
    { get; }

    /// <summary>
    /// MessageBox-Service.
    /// </summary>
    private IMessageBoxService MessageBoxService
    { get; }
    #endregion

    #region Hilfsklassen/Structs
    /// <summary>
    /// Liefert die Spalten das DataFlexgrids.
    /// </summary>
    public enum ResultColumn
    {
      /// <summary>
      /// Dateiname.
      /// </summary>
      Datei,
      /// <summary>
      /// Änderungsdatum.
      /// </summary>
      Datum,
      /// <summary>
      /// Explorer-Icon.
      /// </summary>
      Explorer,
      /// <summary>
      /// Auswahl-Checkbox.
      /// </summary>
      Auswahl,
      /// <summary>
      /// Datei-Pfad.
      /// </summary>
      DateiPfad,
      /// <summary>
      /// Sortier-Datum und -Uhrzeit.
      /// </summary>
      DatumUhrzeit
    }

    /// <summary>
    /// Eintrag.
    /// </summary>
    private class ErgebnisDateiEintrag
    {
      /// <summary>
      /// Initialisiert eine neue Instanz der <see cref="ErgebnisDateiEintrag"/> Klasse.
      /// </summary>
      public ErgebnisDateiEintrag(string datei)
      {
        // The path is set only here and is read-only afterwards; Datei, Datum and DatumUhrzeit are
        // filled by LiesErgebnisDateienEintraege.
        DateiPfad = datei;
      }

      /// <summary>
      /// Datei.
      /// </summary>
      public string Datei { get; set; } = string.Empty;
      /// <summary>
      /// Datum und Uhrzeit als DateTime.
      /// </summary>
      public DateTime DatumUhrzeit { get; set; }
      /// <summary>
      /// Dateipfad.
      /// </summary>
      public string DateiPfad { get; } = string.Empty;
      /// <summary>
      /// Datum.
      /// </summary>
      public string Datum { get; set; } = string.Empty;
    }
    #endregion
  }
}
