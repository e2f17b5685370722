/*
 * Manages the deletion-order view in the main window. Anzeigen creates a LoeschAuftraegeForm,
 * locks the ribbon buttons and the list, reloads the form, passes this instance to AfterReload and
 * shows the form in the main panel. The event handlers keep the row check boxes, the select-all
 * box chkAlle and the two ribbon buttons in step, and record the number of checked rows in
 * AnzahlAusgewaehlteEintraege. Sending and deleting both go through LoeschAuftraegeBearbeiten,
 * which asks for confirmation, works through every checked row, reloads the list and reports the
 * result. IgnoriereEreignis is shared state that silences the select-all handler while code
 * changes chkAlle itself.
 */
using System.Diagnostics;
using C1.Win.FlexGrid;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Datentypen.Enumeration;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using LoeschAuftraegeForm=SOLRATIA.dakota.DakotaGui.Views.LoeschAuftraegeForm;
using MessageBoxButtons=System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton=System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon=System.Windows.Forms.MessageBoxIcon;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Instances start without a Gui or form, so every handler throws InvalidOperationException until
/// Anzeigen has run.
/// </summary>
public class Loeschauftraege
{
    public Loeschauftraege(SOLRATIA.dakota.Helper.Helper helper, IMessageBoxService messageBoxService, FormularHelper formularHelper)
    {
        // All three dependencies are required and each null throws ArgumentNullException.
        ArgumentNullException.ThrowIfNull(helper, nameof(helper));
        ArgumentNullException.ThrowIfNull(messageBoxService, nameof(messageBoxService));
        ArgumentNullException.ThrowIfNull(formularHelper, nameof(formularHelper));

        Helper = helper;
        MessageBoxService = messageBoxService;
        FormularHelper = formularHelper;
    }

    /// <summary>
    /// Number of checked rows, rebuilt from scratch by both check handlers.
    /// LoeschAuftraegeBearbeiten uses it for the singular/plural confirmation text, as the progress
    /// bar maximum and as the total in the result message.
    /// </summary>
    private int AnzahlAusgewaehlteEintraege { get; set; }

    /// <summary>
    /// Dialoghlefer für verschiedene Klassen: <see cref="Views.LoeschAuftraegeForm"/> und andere 
    /// </summary>
    private FormularHelper FormularHelper { get; }

    /// <summary>
    /// Assigned only by Anzeigen.
    /// </summary>
    private DakotaGui? Gui { get; set; }

    private SOLRATIA.dakota.Helper.Helper Helper { get; }

    /// <summary>
    /// Set to true around each programmatic change of chkAlle, so AuswahlAlleCheckStateChanged
    /// returns early and does not overwrite every row's check state.
    /// </summary>
    private bool IgnoriereEreignis { get; set; }

    /// <summary>
    /// Replaced with a new form on each Anzeigen call.
    /// </summary>
    private LoeschAuftraegeForm? LoeschAuftraegeFormular { get; set; }

    private IMessageBoxService MessageBoxService { get; }

    /// <summary>
    /// Ruft das Loeschauftrag-Formular auf, setzt die Menüs
    /// </summary>
    /// <param name="gui"></param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public void Anzeigen(DakotaGui gui)
    {
        ArgumentNullException.ThrowIfNull(gui, nameof(gui));
        Gui = gui;

        if (Gui.Hauptformular is null)
        {
            // The ribbon buttons, cursor and main panel all live on Hauptformular, so nothing can
            // be shown without it.
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        Gui.Hauptformular.Cursor = Cursors.WaitCursor;
        // A fresh form is built on every call, so no state from an earlier display carries over.
        LoeschAuftraegeFormular = new LoeschAuftraegeForm(FormularHelper, MessageBoxService, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        // Both buttons start disabled because no row is checked yet. They are enabled again only
        // by the check handlers.
        Gui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
        Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;
        Gui.Hauptformular.ribLoeschauftraege.Visible = true;
        // Leaves chkAlle and the list disabled; nothing in this class enables them again.
        DisableControls();
        // Reload fills the form first, and only then is this instance handed to AfterReload.
        LoeschAuftraegeFormular.Reload();
        LoeschAuftraegeFormular.AfterReload(this);
        Gui.Hauptformular.SelectTab(Gui.Hauptformular.ribLoeschauftraege);
        Gui.SetzeFormularInHauptPanel(LoeschAuftraegeFormular);
        Gui.Hauptformular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Rückgabewert der Anzahl der Löschaufträge. 
    /// </summary>
    /// <returns>Anzahl</returns>
    public long GetCount()
    {
        // Counts the "*.qit.xml" files in the top level of the configured Extra directory. A
        // missing directory yields 0 without a message.
        string verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Extra;

        if (!Directory.Exists(verzeichnis))
        {
            return 0;
        }

        // On an I/O or access error a warning is shown and 0 is returned, so 0 can mean either an
        // empty folder or an unreadable one.
        try
        {
            return Directory.EnumerateFiles(verzeichnis, "*.qit.xml").LongCount();
        }
        catch (IOException e)
        {
            ZeigeWarnung(verzeichnis, e);
            return 0;
        }
        catch (UnauthorizedAccessException e)
        {
            ZeigeWarnung(verzeichnis, e);
            return 0;
        }
    }

    /// <summary>
    /// Each subscription is removed before it is added, so repeated calls leave exactly one handler
    /// per event. A doubled Click handler would run the send or delete pass twice per click. Gui
    /// and the form must already exist, which means Anzeigen must have run.
    /// </summary>
    internal void SetzeEreignisse()
    {
        if (Gui?.Hauptformular is null)
        {
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        Gui.Hauptformular.ribLoeschAuftraegeSenden.Click -= LoeschAuftraegeSendenClick;
        Gui.Hauptformular.ribLoeschAuftraegeSenden.Click += LoeschAuftraegeSendenClick;
        Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Click -= LoeschAuftraegeLoeschenClick;
        Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Click += LoeschAuftraegeLoeschenClick;
        LoeschAuftraegeFormular.listEintraege.CellChecked -= EintragCellChecked;
        LoeschAuftraegeFormular.listEintraege.CellChecked += EintragCellChecked;
        LoeschAuftraegeFormular.listEintraege.MouseClick -= EintragClick;
        LoeschAuftraegeFormular.listEintraege.MouseClick += EintragClick;
        LoeschAuftraegeFormular.chkAlle.CheckStateChanged -= AuswahlAlleCheckStateChanged;
        LoeschAuftraegeFormular.chkAlle.CheckStateChanged += AuswahlAlleCheckStateChanged;
    }

    private void AuswahlAlleCheckStateChanged(object? sender, EventArgs e)
    {
        if (Gui?.Hauptformular is null)
        {
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        if (IgnoriereEreignis)
        {
            return;
        }

        // A click on an indeterminate box is turned into Unchecked. The flag makes the nested
        // change event return at once, and this run then clears every row.
        if (LoeschAuftraegeFormular.chkAlle.CheckState == CheckState.Indeterminate)
        {
            IgnoriereEreignis = true;
            LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
            IgnoriereEreignis = false;
        }

        // Count starts at zero and is rebuilt from the grid while every row is set.
        AnzahlAusgewaehlteEintraege = 0;

        // Starts at Rows.Fixed so header rows are skipped and only data rows are touched.
        for (int i = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; i < LoeschAuftraegeFormular.listEintraege.Rows.Count; i++)
        {
            LoeschAuftraegeFormular.listEintraege.SetCellCheck(i, (int)Columns.Auswahl,
                LoeschAuftraegeFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);

            // The Auswahl cell must hold a bool; the cast throws otherwise.
            if ((bool)LoeschAuftraegeFormular.listEintraege[i, (int)Columns.Auswahl])
            {
                Gui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = true;
                Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = true;
                AnzahlAusgewaehlteEintraege++;
            }
        }

        // The final button state depends only on the count. With no data rows both buttons stay
        // disabled even when chkAlle is Checked.
        Gui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = AnzahlAusgewaehlteEintraege > 0;
        Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = AnzahlAusgewaehlteEintraege > 0;
    }

    /// <summary>
    /// Resets the view to a state with nothing selected. Setting chkAlle under the guard flag keeps
    /// the select-all handler from touching the rows.
    /// </summary>
    private void DisableControls()
    {
        if (Gui?.Hauptformular is null)
        {
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        IgnoriereEreignis = true;
        LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
        IgnoriereEreignis = false;
        Gui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
        Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;
        LoeschAuftraegeFormular.chkAlle.Enabled = false;
        LoeschAuftraegeFormular.listEintraege.Enabled = false;
    }

    /// <summary>
    /// Ignores which cell changed and recounts every data row. It then enables the buttons if at
    /// least one row is checked and mirrors the selection in chkAlle.
    /// </summary>
    private void EintragCellChecked(object? sender, RowColEventArgs e)
    {
        if (Gui?.Hauptformular is null)
        {
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        Gui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = false;
        Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = false;
        AnzahlAusgewaehlteEintraege = 0;

        for (int i = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; i < LoeschAuftraegeFormular.listEintraege.Rows.Count; i++)
        {
            if ((bool)LoeschAuftraegeFormular.listEintraege[i, (int)Columns.Auswahl])
            {
                Gui.Hauptformular.ribLoeschAuftraegeSenden.Enabled = true;
                Gui.Hauptformular.ribLoeschAuftraegeLoeschen.Enabled = true;
                AnzahlAusgewaehlteEintraege++;
            }
        }

        // Guards the chkAlle update so that AuswahlAlleCheckStateChanged does not rewrite the rows
        // the user just checked.
        IgnoriereEreignis = true;

        // With 5 data rows: 5 checked gives Checked, 0 gives Unchecked, and 2 gives Indeterminate.
        // With no data rows both sides are 0, so this first branch wins and chkAlle becomes
        // Checked.
        if (AnzahlAusgewaehlteEintraege == (LoeschAuftraegeFormular.listEintraege.Rows.Count - LoeschAuftraegeFormular.listEintraege.Rows.Fixed))
        {
            LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Checked;
        }
        else if (AnzahlAusgewaehlteEintraege == 0)
        {
            LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Unchecked;
        }
        else
        {
            LoeschAuftraegeFormular.chkAlle.CheckState = CheckState.Indeterminate;
        }

        IgnoriereEreignis = false;
    }

    /// <summary>
    /// Opens Windows Explorer with the row's file selected when the Explorer column is clicked with
    /// the left button.
    /// </summary>
    private void EintragClick(object? sender, MouseEventArgs e)
    {
        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        // The current column must lie beyond the fixed columns and be the Explorer column; any
        // other cell is ignored.
        if (LoeschAuftraegeFormular.listEintraege.Col <= LoeschAuftraegeFormular.listEintraege.Cols.Fixed || LoeschAuftraegeFormular.listEintraege.Col != (int)Columns.Explorer)
        {
            return;
        }

        try
        {
            // "/e,/select," followed by the full path from the hidden DateiPfad column makes
            // Explorer open the folder and highlight the file.
            Process.Start("explorer.exe", $"/e,/select,{LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Row, (int)Columns.DateiPfad]}");
        }
        catch (Exception ex)
        {
            // The warning names the file by its Datei cell rather than by the full path.
            string message =
                $"Die Datei \"{LoeschAuftraegeFormular.listEintraege[LoeschAuftraegeFormular.listEintraege.Row, (int)Columns.Datei]}\" kann nicht im Windows-Explorer angezeigt werden! {ex.Message}";
            MessageBoxService.Show(MessageBoxIcon.Warning, message);
        }

        // Moves the current cell to the Datei column of the same row, whether or not Explorer
        // started.
        LoeschAuftraegeFormular.listEintraege.Select(LoeschAuftraegeFormular.listEintraege.Row, (int)Columns.Datei);
    }

    /// <summary>
    /// Reloads the list with a wait cursor on both the form and the main window, then restores the
    /// default cursors.
    /// </summary>
    private void FuelleLoeschAuftragsListe()
    {
        if (Gui?.Hauptformular is null)
        {
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
        Gui.Hauptformular.Cursor = Cursors.WaitCursor;
        LoeschAuftraegeFormular.Reload();
        LoeschAuftraegeFormular.AfterReload(this);
        LoeschAuftraegeFormular.Cursor = Cursors.Default;
        Gui.Hauptformular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Shared path for both ribbon buttons. It checks the preconditions, asks the user, processes
    /// every checked row, reloads the list and shows a summary.
    /// </summary>
    private void LoeschAuftraegeBearbeiten(LoeschauftragAktion loeschauftragAktion)
    {
        if (Gui?.Hauptformular is null)
        {
            throw new InvalidOperationException(@"Gui.Hauptformular ist null.");
        }

        if (LoeschAuftraegeFormular is null)
        {
            throw new InvalidOperationException(@"LoeschAuftraegeFormular ist null.");
        }

        string message;

        // The confirmation text is built first. If a certificate check below fails, the message is
        // replaced and the method stops before asking.
        if (loeschauftragAktion == LoeschauftragAktion.Loeschen)
        {
            message = Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, @"Soll der markierte Löschauftrag wirklich endgültig gelöscht werden?",
                $@"Sollen die {AnzahlAusgewaehlteEintraege:#,##0} markierten Löschaufträge wirklich endgültig gelöscht werden?");
        }
        else
        {
            message = Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege, @"Soll der markierte Löschauftrag wirklich versandt werden?",
                $@"Sollen die {AnzahlAusgewaehlteEintraege:#,##0} markierten Löschaufträge wirklich versandt werden?");
        }

        // Certificate checks apply only to sending. There must be an active certificate, its
        // certification answer must have been read in, and its status must be FertigKonfiguriert.
        if (loeschauftragAktion == LoeschauftragAktion.Senden)
        {
            SOLRATIA.dakota.Konfiguration.Zertifikat aktivesZertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat;

            if (aktivesZertifikat is null)
            {
                message = @"Es ist kein aktives Zertifikat vorhanden! Sie müssen ein Zertifikat beantragen, bevor Sie die Daten verarbeiten können!";
                MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Stop, message);
                return;
            }

            if (aktivesZertifikat.Antrag.CertificateStatus == CertificateStatus.ZertifizierungsAntwortNichtEingelesen)
            {
                message = @"Sie müssen die Zertifizierungsantwort für das aktive Zertifikat einlesen, bevor Sie die Daten verarbeiten können!";
                MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Stop, message);
                return;
            }

            if (aktivesZertifikat.Antrag.CertificateStatus != CertificateStatus.FertigKonfiguriert)
            {
                message = @"Sie müssen das Zertifikat fertig einrichten, bevor Sie die Daten verarbeiten können!";
                MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Stop, message);
                return;
            }
        }

        // No is the default button, so pressing Enter cancels. Any result other than No goes
        // ahead.
        DialogResult frage = MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo,
            MessageBoxDefaultButton.Button2);

        if (frage == DialogResult.No)
        {
            return;
        }

        LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
        Gui.Hauptformular.Cursor = Cursors.WaitCursor;
        int nichtVerarbeiteteEintraege = 0;
        // Sending is carried out as moving files, which is why its status text says
        // "verschiebe...".
        Gui.Hauptformular.lblStatus.Text = loeschauftragAktion == LoeschauftragAktion.Loeschen ? "lösche..." : "verschiebe...";
        Gui.Hauptformular.mainProgressBar.Minimum = 0;
        // The bar counts from 0 up to the number of checked rows, one step per handled row.
        Gui.Hauptformular.mainProgressBar.Maximum = AnzahlAusgewaehlteEintraege;
        Gui.Hauptformular.mainProgressBar.Value = Gui.Hauptformular.mainProgressBar.Minimum;
        Gui.Hauptformular.mainProgressBar.Visible = true;

        for (int i = LoeschAuftraegeFormular.listEintraege.Rows.Fixed; i < LoeschAuftraegeFormular.listEintraege.Rows.Count; i++)
        {
            // Only checked rows are handled. The row order in the grid sets the order of
            // processing.
            if ((bool)LoeschAuftraegeFormular.listEintraege[i, (int)Columns.Auswahl])
            {
                try
                {
                    if (loeschauftragAktion == LoeschauftragAktion.Loeschen)
                    {
                        // A failure here falls through to the outer catch, which counts the row as
                        // not processed and skips the progress step.
                        Helper.FileDelete(LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad].ToString());
                    }
                    else
                    {
                        // Sending moves the file under its own name into the configured data
                        // directory. An existing file at the target is deleted first, since
                        // File.Move without overwrite fails when the target exists.
                        try
                        {
                            string neuerPfad = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten;
                            string? dateiname = Path.GetFileName(LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad].ToString());

                            // When no file name can be taken from the path, nothing is moved, but
                            // the progress bar still advances.
                            if (!string.IsNullOrWhiteSpace(dateiname))
                            {
                                neuerPfad = Path.Combine(neuerPfad, dateiname);

                                if (!Helper.LoescheDatei(neuerPfad, out string fehlermeldung))
                                {
                                    MessageBoxService.Show(MessageBoxIcon.Warning, fehlermeldung);
                                    // Rows skipped here, like rows caught by the inner catch, are
                                    // not added to nichtVerarbeiteteEintraege, so the summary
                                    // counts them as processed.
                                    continue;
                                }

                                string? origPfad = LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad].ToString();

                                if (string.IsNullOrWhiteSpace(origPfad))
                                {
                                    MessageBoxService.Show(MessageBoxIcon.Warning, $"Der Pfad der Datei \"{LoeschAuftraegeFormular.listEintraege[i, (int)Columns.Datei]}\" ist ungültig!");
                                    continue;
                                }

                                File.Move(origPfad, neuerPfad);
                            }
                        }
                        catch (Exception ex)
                        {
                            message =
                                $"Die Datei \"{LoeschAuftraegeFormular.listEintraege[i, (int)Columns.DateiPfad]}\" kann nicht nach \"{FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.Daten}\" verschoben werden! {ex.Message}";
                            MessageBoxService.Show(MessageBoxIcon.Warning, message);
                        }
                    }

                    Gui.Hauptformular.mainProgressBar.Value++;
                    Gui.Hauptformular.mainProgressBar.StatusBar.Refresh();
                }
                catch
                {
                    nichtVerarbeiteteEintraege++;
                }
            }
        }

        // Example: 4 rows checked and 1 delete failed gives 3, and the summary reads "Es wurden 3
        // von 4 Löschaufträge gelöscht!".
        int verarbeiteteEintraege = AnzahlAusgewaehlteEintraege - nichtVerarbeiteteEintraege;
        LoeschAuftraegeFormular.Cursor = Cursors.Default;
        Gui.Hauptformular.Cursor = Cursors.Default;
        Gui.Hauptformular.lblStatus.Text = "bereit";
        Gui.Hauptformular.mainProgressBar.Visible = false;
        LoeschAuftraegeFormular.Cursor = Cursors.WaitCursor;
        Gui.Hauptformular.Cursor = Cursors.WaitCursor;
        // Reloads the list so that deleted or moved files disappear from it.
        FuelleLoeschAuftragsListe();
        LoeschAuftraegeFormular.Cursor = Cursors.Default;
        Gui.Hauptformular.Cursor = Cursors.Default;
        string verarbeitung = loeschauftragAktion == LoeschauftragAktion.Loeschen ? @"gelöscht" : @"in das Datenverzeichnis verschoben";

        string ergebnis =
            $@"Es {Helper.GetSingularPlural(verarbeiteteEintraege, "wurde", "wurden")} {verarbeiteteEintraege:#,##0} von {AnzahlAusgewaehlteEintraege:#,##0} {Helper.GetSingularPlural(AnzahlAusgewaehlteEintraege,
                "Löschauftrag",
                "Löschaufträge")} {verarbeitung}!";

        // For sending, the user is told that processing starts once the message is confirmed.
        // Processing is started right after the box closes.
        message = loeschauftragAktion == LoeschauftragAktion.Loeschen
            ? ergebnis
            : $"{ergebnis}{Environment.NewLine}{Environment.NewLine}Nach Bestätigen mit \"OK\" wird das Verarbeiten der Daten gestartet.";

        MessageBoxService.Show(MessageBoxIcon.Information, message);

        if (loeschauftragAktion == LoeschauftragAktion.Senden)
        {
            // Hands over to the menu control, which starts the data processing.
            Gui.MenueSteuerung(MenueSelection.DatenVerarbeiten);
        }
    }

    private void LoeschAuftraegeLoeschen()
    {
        LoeschAuftraegeBearbeiten(LoeschauftragAktion.Loeschen);
    }

    /// <summary>
    /// The ribbon click handlers only choose the action; all the logic is in
    /// LoeschAuftraegeBearbeiten.
    /// </summary>
    private void LoeschAuftraegeLoeschenClick(object? sender, EventArgs e)
    {
        LoeschAuftraegeLoeschen();
    }

    private void LoeschAuftraegeSendenClick(object? sender, EventArgs e)
    {
        LoeschAuftraegeBearbeiten(LoeschauftragAktion.Senden);
    }

    /// <summary>
    /// Zeige eine Warnung, falls ein Fehler auftritt
    /// </summary>
    /// <param name="verzeichnis">Verzeichnis, das den Fehler verursacht hat</param>
    /// <param name="ex">Exception mit zusätzlichen Informationen</param>
    private void ZeigeWarnung(string verzeichnis, Exception ex)
    {
        string message = "Das Verzeichnis \"" + verzeichnis + "\" kann nicht durchsucht werden! " + ex.Message;
        MessageBoxService.Show(MessageBoxIcon.Warning, message);
    }

    /// <summary>
    /// The numeric values serve as grid column indexes: Datei 0, Datum 1, Explorer 2, Auswahl 3,
    /// DateiPfad 4, DatumUhrzeit 5. Changing the order changes every index used above.
    /// </summary>
    public enum Columns
    {
        Datei,
        Datum,
        Explorer,
        Auswahl,
        DateiPfad,
        DatumUhrzeit
    }

    /// <summary>
    /// Selects between deleting files and moving them to the data directory for processing.
    /// </summary>
    private enum LoeschauftragAktion
    {
        Loeschen,
        Senden
    }

    /// <summary>
    /// DateiPfad can be set only through the constructor, while the display fields and the
    /// timestamp can be changed afterwards.
    /// </summary>
    private class LoeschauftragEintrag
    {
        public string Datei { get; set; } = string.Empty;
        public string DateiPfad { get; } = string.Empty;
        public string Datum { get; set; } = string.Empty;

        public LoeschauftragEintrag(string datei)
        {
            DateiPfad = datei;
        }

        public DateTime DatumUhrzeit { get; set; }
    }
}
