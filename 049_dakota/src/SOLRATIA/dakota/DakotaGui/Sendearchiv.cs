/*
 * Manages the send archive folder below the active certificate's directory. It counts and sizes
 * the files there, and lets the user zip and then delete them, or only delete them, either all of
 * them or just those last written more than three months ago. Anzeigen wires the ribbon buttons,
 * builds the form and runs two scans: ErmittleWerteDesArchivVerzeichnisses feeds the info label,
 * and ErmittleDateien fills ArchivDateien and the two counters. Each button handler passes its
 * mode to ArchivVerzeichnisArchivierenLoeschen, which walks ArchivDateien and then rescans so that
 * label, list, counters and button states match the disk again. Files under the VsNr subfolder are
 * counted apart in the info scan and left out of the list, the counters and so every action.
 */
using System.IO.Compression;
using Microsoft.Extensions.Logging;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Verarbeitet das Sendearchiv.
/// </summary>
public class Sendearchiv
{
    #region Properties

    /// <summary>
    /// Liste zum verarbeiten der Sendearchiv-Dateien.
    /// </summary>
    private List<ArchivDatei> ArchivDateien { get; set; } = [];

    /// <summary>
    /// Die Anzahl der Dateien im Archiv.
    /// </summary>
    private int AnzahlDateien { get; set; }

    /// <summary>
    /// Die Anzahl der Dateien im Archiv, die älter als drei Monate sind.
    /// </summary>
    private int AnzahlDateienAelter3Monate { get; set; }

    /// <summary>
    /// Das Archivverzeichnis.
    /// </summary>
    private string ArchivVerzeichnis { get; }

    /// <summary>
    /// Das Datum vor drei Monaten.
    /// </summary>
    private DateTime DatumVor3Monten { get; }

    /// <summary>
    /// Die Formular-Helferfunktionen.
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Die Oberfläche.
    /// </summary>
    private DakotaGui? Gui { get; set; }

    /// <summary>
    /// Die dakota-Helferfunktionen.
    /// </summary>
    private Helper.Helper Helper { get; }

    /// <summary>
    /// Der .NET-Logger.
    /// </summary>
    private ILogger<Sendearchiv> Logger { get; }

    /// <summary>
    /// Die Meldungsbox.
    /// </summary>
    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Das Formular des Sendearchivs.
    /// </summary>
    private SendearchivForm? SendearchivFormular { get; set; }

    /// <summary>
    /// Das VsNr-Verzeichnis im Archiv.
    /// </summary>
    private string VsNrVerzeichnis { get; }

    #endregion


    #region Constructors

    /// <summary>
	/// Initialisiert die Klasse <see cref="Sendearchiv"/>.
	/// </summary>
	/// <param name="logger">Der .NET-Logger.</param>
	/// <param name="helper">Die dakota-Helferfunktionen.</param>
	/// <param name="messageBoxService">Meldungsbox, die mit einem Text und Titel angezeigt wird, alternativ kann auch AlwaysYesService injiziert werden.</param>
	/// <param name="formularHelper">The formular helper.</param>
	public Sendearchiv(ILogger<Sendearchiv> logger, Helper.Helper helper, IMessageBoxService messageBoxService, FormularHelper formularHelper)
    {
        // Each dependency is checked first; a null throws ArgumentNullException before any state
        // is stored.
        System.ArgumentNullException.ThrowIfNull(logger);
        System.ArgumentNullException.ThrowIfNull(helper);
        System.ArgumentNullException.ThrowIfNull(messageBoxService);
        System.ArgumentNullException.ThrowIfNull(formularHelper);
        Logger = logger;
        Helper = helper;
        MessageBoxService = messageBoxService;
        FormularHelper = formularHelper;

        // Without an active certificate the archive path stays empty; Directory.Exists on an empty
        // string is false, so both scans return nothing and the show-folder button is disabled.
        ArchivVerzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat is not null ? Path.Combine(FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, "Archiv") : string.Empty;
        // With an empty ArchivVerzeichnis, Path.Combine yields the relative "VsNr". This path is
        // used only as a text prefix to keep files out of the scans.
        VsNrVerzeichnis = Path.Combine(ArchivVerzeichnis, "VsNr");
        // The cutoff is fixed once here, so an instance kept open across days still compares
        // against the moment it was constructed.
        DateTime vor3Monate = DateTime.Now;
        // AddMonths clamps the day, e.g. day 31 moved back three months lands on day 30 when the
        // target month has only 30 days.
        vor3Monate = vor3Monate.AddMonths(-3);
        // DateTime.Now is already local time, so ToLocalTime leaves the value unchanged.
        DatumVor3Monten = vor3Monate.ToLocalTime();
    }

    #endregion


    #region Methods


    /// <summary>
    /// Anzeigen der Verlauf-Formular-übersicht...
    /// </summary>
    public void Anzeigen(DakotaGui gui)
    {
        // Gui is stored because EnableControls, ConfirmDelete and the click handlers read it
        // later, after this method has returned.
        ArgumentNullException.ThrowIfNull(gui);
        Gui = gui;

        if (Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null.");
        }

        // The form must exist before ZeigeGroesseDesSendeArchivsAn runs, since that method throws
        // when SendearchivFormular is null; a new form is built on every call.
        SendearchivFormular = new SendearchivForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        ZeigeGroesseDesSendeArchivsAn();
        Gui.Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Enabled = Directory.Exists(ArchivVerzeichnis);
        // Removing each handler before adding it keeps a single subscription even when Anzeigen
        // runs several times; otherwise one click would run the action once per earlier call.
        Gui.Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Click -= SendeArchivVerzeichnisAnzeigenClick;
        Gui.Hauptformular.ribSendeArchivVerzeichnisAnzeigen.Click += SendeArchivVerzeichnisAnzeigenClick;
        Gui.Hauptformular.ribSendeArchiv3MonateArchivieren.Click -= SendeArchiv3MonateArchivierenClick;
        Gui.Hauptformular.ribSendeArchiv3MonateArchivieren.Click += SendeArchiv3MonateArchivierenClick;
        Gui.Hauptformular.ribSendeArchivAlleArchivieren.Click -= SendeArchivAlleArchivierenClick;
        Gui.Hauptformular.ribSendeArchivAlleArchivieren.Click += SendeArchivAlleArchivierenClick;
        Gui.Hauptformular.ribSendeArchiv3MonateLoeschen.Click -= SendeArchiv3MonateLoeschenClick;
        Gui.Hauptformular.ribSendeArchiv3MonateLoeschen.Click += SendeArchiv3MonateLoeschenClick;
        Gui.Hauptformular.ribSendeArchivAlleLoeschen.Click -= SendeArchivAlleLoeschenClick;
        Gui.Hauptformular.ribSendeArchivAlleLoeschen.Click += SendeArchivAlleLoeschenClick;
        Gui.SetzeFormularInHauptPanel(SendearchivFormular);
        Gui.Hauptformular.ribSendearchiv.Visible = true;
        // ErmittleDateien resets and refills AnzahlDateien and AnzahlDateienAelter3Monate, so it
        // has to run before EnableControls, which sets the button states from them.
        ArchivDateien = ErmittleDateien();
        Gui.Hauptformular.SelectTab(Gui.Hauptformular.ribSendearchiv);
        EnableControls();
    }

    /// <summary>
    /// Ermittelt die Werte des Archivverzeichnisses.
    /// </summary>
    /// <param name="owner">Das Elternformular.</param>
    /// <param name="anzahlArchivDateien">Die Anzahl der Dateien im Archiv.</param>
    /// <param name="anzahlVsNrDatein">Die Anzahl der Dateien im VsNr-Verzeichnis.</param>
    /// <param name="groesseArchivDateien">Die Größe der Dateien im Archiv.</param>
    public void ErmittleWerteDesArchivVerzeichnisses(System.Windows.Forms.IWin32Window owner, out long anzahlArchivDateien, out long anzahlVsNrDatein, out long groesseArchivDateien)
    {
        // The out values start at zero, so a missing folder or a failed search returns zeros or
        // partial totals rather than leaving them unset.
        anzahlArchivDateien = 0;
        anzahlVsNrDatein = 0;
        groesseArchivDateien = 0;

        if (!Directory.Exists(ArchivVerzeichnis))
        {
            return;
        }

        try
        {
            // GetFiles collects the whole tree before the loop starts, so an access error anywhere
            // goes to the outer catch with all totals still zero.
            string[] files = Directory.GetFiles(ArchivVerzeichnis, "*", SearchOption.AllDirectories);

            foreach (string file in files)
            {
                // Matching is by case-insensitive text prefix: a path starting with the VsNr path
                // is only counted and adds nothing to the size.
                if (file.StartsWith(VsNrVerzeichnis, StringComparison.OrdinalIgnoreCase))
                {
                    ++anzahlVsNrDatein;
                }
                else
                {
                    try
                    {
                        var fileInfo = new FileInfo(file);
                        groesseArchivDateien += fileInfo.Length;
                    }
                    catch (Exception exc)
                    {
                        string message = "Die Information der Datei \"" + file + "\" kann nicht ermittelt werden! " + exc.Message;
                        MessageBoxService.Show(owner, System.Windows.Forms.MessageBoxIcon.Exclamation, message);

                        // break ends the whole scan after the message, so the counts and size
                        // returned cover only the files handled before the failing one; that file
                        // itself is not counted.
                        break;
                    }

                    ++anzahlArchivDateien;
                }
            }
        }
        catch (Exception exc)
        {
            string message = "Das Verzeichnis \"" + ArchivVerzeichnis + "\" kann nicht durchsucht werden! " + exc.Message;
            MessageBoxService.Show(owner, System.Windows.Forms.MessageBoxIcon.Exclamation, message);
        }
    }

    /// <summary>
    /// Archiviert oder löscht die Dateien im Archivverzeichnis.
    /// </summary>
    /// <param name="nurDateinenDieAelterAls3MonateSind">Wenn true, gelten nur Dateien die älter als drei Monate sind.</param>
    /// <param name="archivieren">Wenn true, werden die Dateien archiviert.</param>
    private void ArchivVerzeichnisArchivierenLoeschen(bool nurDateinenDieAelterAls3MonateSind, bool archivieren)
    {
        // Gui is set by Anzeigen, which also attaches the click handlers that call this method.
        if (Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null.");
        }

        string archivFileName = string.Empty;

        // Short-circuiting makes each prompt run only in its own mode: archiving asks for a zip
        // file name, deleting asks for confirmation. Cancelling either one leaves the files and
        // the UI untouched.
        if (archivieren && !TryGetArchivDatei(out archivFileName))
        {
            return;
        }

        if (!archivieren && !ConfirmDelete(nurDateinenDieAelterAls3MonateSind))
        {
            return;
        }

        if (SendearchivFormular != null)
        {
            SendearchivFormular.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }
        Gui.Hauptformular.Cursor = System.Windows.Forms.Cursors.WaitCursor;

        int fehler = 0;
        ZipArchive? zipArchive = null;

        try
        {
            if (archivieren)
            {
                // Update mode creates the file if it is absent; TryGetArchivDatei has already
                // tried to delete any existing file, so normally a fresh archive is written.
                zipArchive = ZipFile.Open(archivFileName, ZipArchiveMode.Update);
            }

            Gui.Hauptformular.lblStatus.Text = archivieren ? "archiviere und lösche..." : "lösche...";
            Gui.Hauptformular.mainProgressBar.Minimum = 0;
            // The maximum comes from the counters of the last ErmittleDateien run, which built the
            // same list the loop is about to visit.
            Gui.Hauptformular.mainProgressBar.Maximum = nurDateinenDieAelterAls3MonateSind ? AnzahlDateienAelter3Monate : AnzahlDateien;
            Gui.Hauptformular.mainProgressBar.Value = Gui.Hauptformular.mainProgressBar.Minimum;
            Gui.Hauptformular.mainProgressBar.Visible = true;

            foreach (var datei in ArchivDateien)
            {
                // A file is processed when all files are wanted or when it was marked old at scan
                // time; its age is not checked again here.
                if (!nurDateinenDieAelterAls3MonateSind || datei.AelterAls3Monate)
                {
                    // Paths that vanished since the scan are skipped without counting as an error
                    // and without advancing the progress bar.
                    if (!string.IsNullOrWhiteSpace(datei.DateiPfad) && File.Exists(datei.DateiPfad))
                    {
                        try
                        {
                            if (archivieren && zipArchive is not null)
                            {
                                // The entry name comes from GetPathLevel with level 3 applied to
                                // the path; each file gets its own entry.
                                var entryName = SolratiaFunctions.SolratiaFunctions.GetPathLevel(datei.DateiPfad, 3);
                                var entry = zipArchive.CreateEntry(entryName, CompressionLevel.Optimal);
                                // Both streams are closed before the delete below, because Windows
                                // refuses to delete a file that is still open for reading.
                                using (var zipStream = entry.Open())
                                using (var fileStream = File.OpenRead(datei.DateiPfad))
                                {
                                    fileStream.CopyTo(zipStream);
                                }

                                // If the source cannot be deleted, its entry is removed again, so
                                // the zip holds only files that were actually removed from the
                                // archive folder, and the failure counts in fehler.
                                if (!Helper.FileDelete(datei.DateiPfad))
                                {
                                    entry.Delete();
                                    ++fehler;
                                }
                            }
                            else if (!Helper.FileDelete(datei.DateiPfad))
                            {
                                ++fehler;
                            }

                            // Progress advances once for each file that reaches this point;
                            // Refresh repaints the status bar because the loop runs inside a click
                            // handler and blocks normal message processing.
                            ++Gui.Hauptformular.mainProgressBar.Value;
                            Gui.Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            // Any exception during copy or delete counts as one failure, and the
                            // loop moves on to the next file.
                            ++fehler;
                        }
                    }
                }
            }
        }
        finally
        {
            // Disposing the ZipArchive writes the zip's central directory, so the archive is only
            // complete after this; the finally also runs when an exception leaves the loop.
            zipArchive?.Dispose();
        }

        if (archivieren)
        {
            // The chosen zip path is passed to the next save dialog through InitialDirectory.
            FunktionenCore.FunktionenCore.LastSelectedDirectory = archivFileName;
        }

        // Helper.DeleteEmptyDirs runs over the archive folder; when it returns false, its out
        // message is logged as a warning and the method carries on.
        if (!Helper.DeleteEmptyDirs(ArchivVerzeichnis, out var message))
        {
            Logger.LogWarning("{Warning}", message);
        }

        // Example: 10 files older than three months and 2 failures give wieViele 8 and
        // anzahlGesamt 10. The counters are read here, before the rescan below overwrites them.
        int wieViele = (nurDateinenDieAelterAls3MonateSind ? AnzahlDateienAelter3Monate : AnzahlDateien) - fehler;
        int anzahlGesamt = nurDateinenDieAelterAls3MonateSind ? AnzahlDateienAelter3Monate : AnzahlDateien;
        Gui.Hauptformular.lblStatus.Text = "bereit";
        Gui.Hauptformular.mainProgressBar.Visible = false;
        if (SendearchivFormular != null)
        {
            SendearchivFormular.Cursor = System.Windows.Forms.Cursors.Default;
        }
        Gui.Hauptformular.Cursor = System.Windows.Forms.Cursors.Default;
        // Rescanning after the action brings the label, list, counters and button states in line
        // with what is left on disk.
        ZeigeGroesseDesSendeArchivsAn();
        ArchivDateien = ErmittleDateien();
        EnableControls();

        // The #,##0 format groups thousands by the current culture, e.g. 1234 shows as 1,234 or
        // 1.234; the archive wording appears only in archive mode.
        message = $"Es {Helper.GetSingularPlural(wieViele, "wurde", "wurden")} {wieViele:#,##0} von {anzahlGesamt:#,##0} {Helper.GetSingularPlural(wieViele, "Datei", "Dateien")} {(archivieren ? "archiviert und " : string.Empty)}gelöscht!";
        MessageBoxService.Show(MessageBoxIcon.Information, message);
    }

    private bool ConfirmDelete(bool nurDateinenDieAelterAls3MonateSind)
    {
        // The count shown is the one the action will use, taken from the last scan.
        var anzahl = nurDateinenDieAelterAls3MonateSind ? AnzahlDateienAelter3Monate : AnzahlDateien;
        var message = anzahl == 1
            ? "Soll die archivierte Datei wirklich endgültig gelöscht werden?"
            : $"Sollen die {anzahl:#,##0} archivierten Dateien wirklich endgültig gelöscht werden?";

        // Button2 makes No the default, so pressing Enter does not delete; only an explicit Yes
        // returns true.
        return MessageBoxService.Show(Gui?.Hauptformular, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2)
               == System.Windows.Forms.DialogResult.Yes;
    }

    /// <summary>
    /// Setzt den Enabled-Zustand der Ribbon-Controls.
    /// </summary>
    private void EnableControls()
    {
        // Zu Beginn alle Buttons disablen
        if (Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null.");
        }

        Gui.Hauptformular.ribSendeArchiv3MonateArchivieren.Enabled = false;
        Gui.Hauptformular.ribSendeArchivAlleArchivieren.Enabled = false;
        Gui.Hauptformular.ribSendeArchiv3MonateLoeschen.Enabled = false;
        Gui.Hauptformular.ribSendeArchivAlleLoeschen.Enabled = false;

        // und danach ggf. enablen
        Gui.Hauptformular.ribSendeArchiv3MonateArchivieren.Enabled = AnzahlDateienAelter3Monate > 0;
        // The all-files buttons depend on the list, not on AnzahlDateien, because a file whose
        // details could not be read is counted but never enters the list.
        Gui.Hauptformular.ribSendeArchivAlleArchivieren.Enabled = ArchivDateien != null && ArchivDateien.Count > 0;
        Gui.Hauptformular.ribSendeArchiv3MonateLoeschen.Enabled = AnzahlDateienAelter3Monate > 0;
        Gui.Hauptformular.ribSendeArchivAlleLoeschen.Enabled = ArchivDateien != null && ArchivDateien.Count > 0;
    }

    private List<ArchivDatei> ErmittleDateien()
    {
        // Counters are reset first so that each scan replaces the previous totals instead of
        // adding to them.
        AnzahlDateien = 0;
        AnzahlDateienAelter3Monate = 0;
        var dateien = new List<ArchivDatei>();

        if (!Directory.Exists(ArchivVerzeichnis))
        {
            return dateien;
        }

        try
        {
            // EnumerateFiles yields paths as it goes, so an access error part way through ends the
            // scan in the outer catch while keeping the files found so far.
            foreach (string file in Directory.EnumerateFiles(ArchivVerzeichnis, "*", SearchOption.AllDirectories))
            {
                if (!file.StartsWith(VsNrVerzeichnis, StringComparison.OrdinalIgnoreCase))
                {
                    // AnzahlDateien is raised before FileInfo is read, so a file that fails below
                    // still counts in the total even though it is missing from the list.
                    ++AnzahlDateien;
                    try
                    {
                        var fileInfo = new FileInfo(file);
                        // LastWriteTime is local time, matching the local cutoff; a file written
                        // exactly at the cutoff does not count as old.
                        var aelterAls3Monate = fileInfo.LastWriteTime < DatumVor3Monten;
                        if (aelterAls3Monate)
                        {
                            ++AnzahlDateienAelter3Monate;
                        }

                        dateien.Add(new ArchivDatei { DateiPfad = file, AelterAls3Monate = aelterAls3Monate });
                    }
                    catch (Exception exc)
                    {
                        // Unlike the info scan, a failing file here only shows a message, and the
                        // scan continues with the next file.
                        MessageBoxService.Show(SendearchivFormular, MessageBoxIcon.Exclamation,
                            $"Dateiinformation für \"{file}\" konnte nicht ermittelt werden: {exc.Message}");
                    }
                }
            }
        }
        catch (Exception exc)
        {
            MessageBoxService.Show(SendearchivFormular, MessageBoxIcon.Exclamation, $"Verzeichnis \"{ArchivVerzeichnis}\" konnte nicht durchsucht werden: {exc.Message}");
        }

        return dateien;
    }

    /// <summary>
    /// Handles the Click event of the ribSendeArchiv3MonateArchivieren control.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SendeArchiv3MonateArchivierenClick(object? sender, EventArgs e)
    {
        ArchivVerzeichnisArchivierenLoeschen(true, true);
    }

    /// <summary>
    /// Handles the Click event of the ribSendeArchiv3MonateLoeschen control.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SendeArchiv3MonateLoeschenClick(object? sender, EventArgs e)
    {
        ArchivVerzeichnisArchivierenLoeschen(true, false);
    }

    /// <summary>
    /// Handles the Click event of the ribSendeArchivAlleArchivieren control.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SendeArchivAlleArchivierenClick(object? sender, EventArgs e)
    {
        ArchivVerzeichnisArchivierenLoeschen(false, true);
    }

    /// <summary>
    /// Handles the Click event of the ribSendeArchivAlleLoeschen control.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SendeArchivAlleLoeschenClick(object? sender, EventArgs e)
    {
        ArchivVerzeichnisArchivierenLoeschen(false, false);
    }

    /// <summary>
    /// Handles the Click event of the ribSendeArchivVerzeichnisAnzeigen control.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SendeArchivVerzeichnisAnzeigenClick(object? sender, EventArgs e)
    {
        try
        {
            // The /e, switch followed by the path tells Explorer to open that folder.
            System.Diagnostics.Process.Start("explorer.exe", "/e," + ArchivVerzeichnis);
        }
        catch (Exception exc)
        {
            string message = "Das Verzeichnis \"" + ArchivVerzeichnis + "\" kann nicht angezeigt  werden! " + exc.Message;
            MessageBoxService.Show(SendearchivFormular, MessageBoxIcon.Exclamation, message);
        }
    }

    private bool TryGetArchivDatei(out string fileName)
    {
        // fileName is empty whenever false is returned, so callers check the result before using
        // it.
        fileName = string.Empty;

        using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
        {
            saveFileDialog.Title = "Geben Sie einen Dateinamen für das Archiv an.";
            saveFileDialog.Filter = "Archivdatei (*.zip)|*.zip";
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.AutoUpgradeEnabled = true;
            // RestoreDirectory puts the process working directory back after the dialog closes;
            // the dialog starts at the last used location.
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory;

            if (saveFileDialog.ShowDialog(SendearchivFormular) != System.Windows.Forms.DialogResult.OK)
            {
                return false;
            }

            fileName = saveFileDialog.FileName;

            // An existing file is removed so that ZipFile.Open in Update mode starts an empty
            // archive instead of adding to the old one.
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch
                {
                    // wird ggf beim erstellen vom neuen Archiv ausgewertet
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Zeigt die Größe des Sendearchivs im Formular an.
    /// </summary>
    private void ZeigeGroesseDesSendeArchivsAn()
    {
        // Throws when called before Anzeigen has created the form.
        if (SendearchivFormular == null)
        {
            throw new InvalidOperationException("SendearchivFormular ist null.");
        }

        // The VsNr count is discarded; only files outside VsNr and their total size appear in the
        // text.
        ErmittleWerteDesArchivVerzeichnisses(SendearchivFormular, out long anzahlDateien, out _, out long groesseDerDateien);
        var label = SendearchivFormular.lblInfo;
        // The text uses b and br markup, and only the AG variant type adds the communication
        // server wording. #,0 groups thousands, e.g. 12345 becomes 12,345 in an English culture.
        label.Text = $"<b>Sendearchiv</b><br><br>" +
            $"Das Sendearchiv enthält alle Dateien, die von {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} per dakota-E-Mail " +
            $"{(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == Variante.DakotaVariante.AG ? "oder über den Kommunikationsserver " : string.Empty)}versandt worden sind, in verschlüsselter Form.<br><br>" +
            $"Im Sendearchiv befinden sich derzeit<br><br>- {anzahlDateien:#,0} verschlüsselte {Helper.GetSingularPlural(anzahlDateien, "Datei", "Dateien")}, " +
            $"die {Helper.FormatiereBytes(groesseDerDateien)} Speicherplatz {Helper.GetSingularPlural(anzahlDateien, "belegt", "belegen")}.";
    }

    #endregion


    #region Helper class

    /// <summary>
    /// Holds one scanned path with its age flag, set at scan time, so an action uses the same split
    /// into old and recent files that the counters and button states were based on.
    /// </summary>
    private class ArchivDatei
    {
        public string DateiPfad { get; set; } = string.Empty;

        public bool AelterAls3Monate { get; set; }
    }

    #endregion
}
