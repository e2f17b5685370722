/*
 * Lists the files under the configured decrypted-output directory in a grid and lets the user
 * archive them into a zip file or delete them. Anzeigen creates the form and calls
 * SetzeRueckmeldungen. That method reads the entries from disk with LiesRueckmeldungsEintraege
 * into _rueckmeldungsEintraege, builds the grid rows with FuelleRueckmeldungsListe and then wires
 * the event handlers. The check handlers keep AnzahlAusgewaehlteEintraege, the ribbon buttons and
 * the select-all box in step. After archiving or deleting, the list is read again from disk and
 * rebuilt. GetCount counts the same set of files without building entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.Variante;
using SOLRATIA.dakota.SolratiaFunctions;
using Microsoft.Extensions.Logging;
using Drawing = System.Drawing;

namespace SOLRATIA.dakota.DakotaGui;

/// <summary>
/// Holds the state of one shown list: the current form, the hosting GUI and the number of checked
/// rows, all shared by the event handlers below.
/// </summary>
public class Rueckmeldungen
{
    /// <summary>
    /// The entries from the most recent read, replaced through an out argument on every call to
    /// LiesRueckmeldungsEintraege. It is null before the first read, and FuelleRueckmeldungsListe
    /// treats null like an empty list.
    /// </summary>
    private List<RueckmeldungsEintrag> _rueckmeldungsEintraege;

    /// <summary>
    /// Throws ArgumentNullException for any missing dependency. Gui and the form are not set here
    /// but later by Anzeigen, so the handlers must not run before it.
    /// </summary>
    public Rueckmeldungen(ILogger<Rueckmeldungen> logger, Helper.Helper helper, IMessageBoxService messageBoxService, FormularHelper formularHelper)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(helper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(formularHelper);

        this.Logger = logger;
        this.Helper = helper;
        this.MessageBoxService = messageBoxService;
        this.FormularHelper = formularHelper;
    }

    /// <summary>
    /// Number of checked rows, recomputed from the grid by AuswahlAlleCheckStateChanged and
    /// EintragCellChecked. It sets the progress bar maximum and the counts in the confirmation and
    /// result messages.
    /// </summary>
    private int AnzahlAusgewaehlteEintraege
    {
        get;
        set;
    }

    private FormularHelper FormularHelper
    {
        get;
    }

    private DakotaGui Gui
    {
        get;
        set;
    }

    private Helper.Helper Helper
    {
        get;
    }

    /// <summary>
    /// Set to true around every change of chkAlle made by code, so AuswahlAlleCheckStateChanged
    /// returns at once instead of re-marking every row.
    /// </summary>
    private bool IgnoriereEreignis
    {
        get;
        set;
    }

    private ILogger<Rueckmeldungen> Logger
    {
        get;
    }

    private IMessageBoxService MessageBoxService
    {
        get;
    }

    private RuckmeldungenForm RueckmeldungenFormular
    {
        get;
        set;
    }

    /// <summary>
    /// Returns without doing anything when the GUI has no main form. The order matters: the form
    /// must exist before SetzeRueckmeldungen, which throws without it, and the list is filled
    /// before the tab is selected and the form is placed in the main panel.
    /// </summary>
    public void Anzeigen(DakotaGui gui)
    {
        ArgumentNullException.ThrowIfNull(gui);

        this.Gui = gui;

        if (this.Gui.Hauptformular == null)
        {
            return;
        }

        Cursor.Current = Cursors.WaitCursor;
        this.Gui.Hauptformular.Cursor = Cursors.WaitCursor;

        this.RueckmeldungenFormular = new RuckmeldungenForm(this.FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
        // In the LE variant the list shows decrypted files, so the window title is changed to say
        // that.
        if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
        {
            this.RueckmeldungenFormular.Text = "Entschlüsselte Dateien";
        }

        // Both actions stay disabled until a row is checked; the check handlers enable them again.
        this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
        this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;
        this.Gui.Hauptformular.ribRueckmeldungen.Visible = true;
        this.SetzeRueckmeldungen();
        this.Gui.Hauptformular.SelectTab(this.Gui.Hauptformular.ribRueckmeldungen);
        this.Gui.SetzeFormularInHauptPanel(this.RueckmeldungenFormular);
    }

    /// <summary>
    /// Counts the files in every top-level subdirectory and its subdirectories, leaving out
    /// .tid.xml and .auf files just as LiesRueckmeldungsEintraege does. Files lying directly in the
    /// root are not counted, and a missing root gives 0.
    /// </summary>
    public long GetCount()
    {
        var verzeichnis = FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt;
        if (!Directory.Exists(verzeichnis))
        {
            return 0;
        }

        long anzahl = 0;
        try
        {
            foreach (var kassenVerzeichnis in Directory.GetDirectories(verzeichnis, "*", SearchOption.TopDirectoryOnly))
            {
                try
                {
                    // The filter is the same as the skip rule in LiesRueckmeldungsEintraege, so
                    // the count matches the number of rows the list would show.
                    anzahl += Directory.GetFiles(kassenVerzeichnis, "*", SearchOption.AllDirectories).LongCount(
                        datei => !datei.EndsWith(".tid.xml", StringComparison.OrdinalIgnoreCase)
                                && !datei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase));
                }
                catch (IOException ex)
                {
                    this.ZeigeWarnung(kassenVerzeichnis, ex);
                    // The break ends the whole scan, so the count returned covers only the
                    // subdirectories before the failing one. For example, with subdirectories
                    // holding 4, then unreadable, then 5 files, a warning appears and 4 is
                    // returned.
                    break;
                }
                catch (UnauthorizedAccessException ex)
                {
                    this.ZeigeWarnung(kassenVerzeichnis, ex);
                    break;
                }
            }
        }
        catch (IOException ex)
        {
            // Reached when the subdirectories of the root itself cannot be listed; the count stays
            // 0.
            this.ZeigeWarnung(verzeichnis, ex);
        }
        catch (UnauthorizedAccessException ex)
        {
            this.ZeigeWarnung(verzeichnis, ex);
        }

        return anzahl;
    }

    /// <summary>
    /// Runs when the user changes the select-all box and puts that state on every data row. It
    /// throws when the form or the main form is missing.
    /// </summary>
    private void AuswahlAlleCheckStateChanged(object sender, EventArgs e)
    {
        if (this.IgnoriereEreignis)
        {
            return;
        }

        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        // A click from the mixed state would leave it Indeterminate. It is forced to Unchecked
        // under the guard flag, so this run clears every row.
        if (this.RueckmeldungenFormular.chkAlle.CheckState == CheckState.Indeterminate)
        {
            this.IgnoriereEreignis = true;
            this.RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
            this.IgnoriereEreignis = false;
        }

        this.AnzahlAusgewaehlteEintraege = 0;
        for (var zeile = this.RueckmeldungenFormular.listEintraege.Rows.Fixed; zeile < this.RueckmeldungenFormular.listEintraege.Rows.Count; zeile++)
        {
            this.RueckmeldungenFormular.listEintraege.SetCellCheck(zeile, (int)ColumnResponse.Auswahl,
                                                                   this.RueckmeldungenFormular.chkAlle.CheckState == CheckState.Checked ? CheckEnum.Checked : CheckEnum.Unchecked);
            // The cell is read back after setting it and cast to bool. This relies on
            // FuelleRueckmeldungsListe having written false into every data row.
            if ((bool)this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Auswahl])
            {
                this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = true;
                this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = true;
                this.AnzahlAusgewaehlteEintraege++;
            }
        }

        // This overrides the enabling done inside the loop, so both buttons end up enabled exactly
        // when at least one row is checked.
        this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = this.AnzahlAusgewaehlteEintraege > 0;
        this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = this.AnzahlAusgewaehlteEintraege > 0;
    }

    /// <summary>
    /// Returns true only when the user answers Yes; the default button is No. The plural question
    /// appends "en" to the noun from GetInstruction, giving "Rückmeldungen" or "Dateien". The count
    /// is written with digit grouping in the current culture.
    /// </summary>
    private bool ConfirmDelete()
    {
        var dakotaVariante = FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp;
        var frage =
            this.Helper.GetSingularPlural(this.AnzahlAusgewaehlteEintraege, $"Soll die markierte {this.GetInstruction(dakotaVariante)} wirklich endgültig gelöscht werden?",
                                          $"Sollen die {this.AnzahlAusgewaehlteEintraege:#,##0} markierten {this.GetInstruction(dakotaVariante)}en wirklich endgültig gelöscht werden?");

        return this.MessageBoxService.Show(this.Gui?.Hauptformular, MessageBoxIcon.Question, frage, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
    }

    /// <summary>
    /// Puts the view into its locked state: it clears select-all without triggering its handler,
    /// then disables both ribbon actions, the checkbox and the grid. It throws when the form or the
    /// main form is missing. FuelleRueckmeldungsListe calls it first and enables the grid again
    /// only when there are entries.
    /// </summary>
    private void DisableControls()
    {
        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        this.IgnoriereEreignis = true;
        this.RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
        this.IgnoriereEreignis = false;
        this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
        this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;
        this.RueckmeldungenFormular.chkAlle.Enabled = false;
        this.RueckmeldungenFormular.listEintraege.Enabled = false;
    }

    /// <summary>
    /// Runs after one row's checkbox changes. It recounts all rows instead of adjusting the count
    /// by one, so the count stays correct whatever changed.
    /// </summary>
    private void EintragCellChecked(object sender, RowColEventArgs e)
    {
        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = false;
        this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = false;
        this.AnzahlAusgewaehlteEintraege = 0;
        for (var zeile = this.RueckmeldungenFormular.listEintraege.Rows.Fixed; zeile < this.RueckmeldungenFormular.listEintraege.Rows.Count; zeile++)
        {
            if ((bool)this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Auswahl])
            {
                this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Enabled = true;
                this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Enabled = true;
                this.AnzahlAusgewaehlteEintraege++;
            }
        }

        // The guard keeps these assignments from running the select-all handler. For example, with
        // 5 data rows of which 2 are checked, neither 5 nor 0 matches, so the box shows
        // Indeterminate.
        this.IgnoriereEreignis = true;
        if (this.AnzahlAusgewaehlteEintraege == this.RueckmeldungenFormular.listEintraege.Rows.Count - this.RueckmeldungenFormular.listEintraege.Rows.Fixed)
        {
            this.RueckmeldungenFormular.chkAlle.CheckState = CheckState.Checked;
        }
        else if (this.AnzahlAusgewaehlteEintraege == 0)
        {
            this.RueckmeldungenFormular.chkAlle.CheckState = CheckState.Unchecked;
        }
        else
        {
            this.RueckmeldungenFormular.chkAlle.CheckState = CheckState.Indeterminate;
        }

        this.IgnoriereEreignis = false;
    }

    /// <summary>
    /// Only a left click on the Explorer column acts. It opens Windows Explorer with the file from
    /// the hidden DateiPfad column of the current row selected.
    /// </summary>
    private void EintragClick(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.RueckmeldungenFormular.listEintraege.Col <= this.RueckmeldungenFormular.listEintraege.Cols.Fixed || this.RueckmeldungenFormular.listEintraege.Col != (int)ColumnResponse.Explorer)
        {
            return;
        }

        try
        {
            // The arguments are passed as "/e,/select,<path>". Any exception from starting the
            // process is turned into a warning that names the file in the Datei column.
            Process.Start("explorer.exe", $"/e,/select,{this.RueckmeldungenFormular.listEintraege[this.RueckmeldungenFormular.listEintraege.Row, (int)ColumnResponse.DateiPfad]}");
        }
        catch (Exception ex)
        {
            var message = $"Die Datei \"{this.RueckmeldungenFormular.listEintraege[this.RueckmeldungenFormular.listEintraege.Row, (int)ColumnResponse.Datei]}\" kann nicht im Windows-Explorer angezeigt werden! {ex.Message}";
            this.MessageBoxService.Show(MessageBoxIcon.Warning, message);
        }

        // Moves the cursor back to the Kasse column of the same row, whether or not Explorer could
        // be started.
        this.RueckmeldungenFormular.listEintraege.Select(this.RueckmeldungenFormular.listEintraege.Row, (int)ColumnResponse.Kasse);
    }

    /// <summary>
    /// Rebuilds the grid from _rueckmeldungsEintraege, either one row per entry or a single
    /// placeholder row when there are none. It throws when the form or the main form is missing.
    /// </summary>
    private void FuelleRueckmeldungsListe()
    {
        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        this.RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
        this.Gui.Hauptformular.Cursor = Cursors.WaitCursor;
        // These columns are hidden but still hold data: DateiPfad is read by the Explorer click
        // and by archiving, and DatumUhrzeit is the sort key.
        this.RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.DateiPfad].Visible = false;
        this.RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.DatumUhrzeit].Visible = false;
        this.RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.Explorer].Style.BackgroundImage = Resources.explorer;
        this.RueckmeldungenFormular.listEintraege.Cols[(int)ColumnResponse.Explorer].Style.BackgroundImageLayout = ImageAlignEnum.Scale;

        // Called before the rows are cleared, so the select-all box and the buttons cannot act on
        // rows that are being replaced.
        this.DisableControls();

        this.RueckmeldungenFormular.listEintraege.BeginUpdate();
        // Removes data rows one at a time from the first non-fixed index until only the fixed
        // header rows remain.
        while (this.RueckmeldungenFormular.listEintraege.Rows.Count > this.RueckmeldungenFormular.listEintraege.Rows.Fixed)
        {
            this.RueckmeldungenFormular.listEintraege.Rows.Remove(this.RueckmeldungenFormular.listEintraege.Rows.Fixed);
        }

        this.RueckmeldungenFormular.listEintraege.EndUpdate();

        if (this._rueckmeldungsEintraege?.Count > 0)
        {
            this.RueckmeldungenFormular.listEintraege.BeginUpdate();
            // Rows are added in one call and then written starting at index 1, which matches
            // Rows.Fixed only when the grid has exactly one fixed row.
            this.RueckmeldungenFormular.listEintraege.Rows.Add(this._rueckmeldungsEintraege.Count);
            var zeile = 1;
            foreach (var rueckmeldungsEintrag in this._rueckmeldungsEintraege)
            {
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Kasse] = rueckmeldungsEintrag.Kasse;
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Datei] = rueckmeldungsEintrag.Datei;
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Datum] = rueckmeldungsEintrag.Datum;
                // The cell text stays empty; the column's background image, scaled into the cell,
                // is what the user sees and clicks.
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Explorer] = string.Empty;
                // Every data row gets false here, because the check handlers and the archive loop
                // cast this cell to bool.
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Auswahl] = false;
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.DateiPfad] = rueckmeldungsEintrag.DateiPfad;
                this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.DatumUhrzeit] = rueckmeldungsEintrag.DatumUhrzeit;
                zeile++;
            }

            this.RueckmeldungenFormular.listEintraege.Select(this.RueckmeldungenFormular.listEintraege.Rows.Fixed, (int)ColumnResponse.Kasse);
            // The grid is sorted newest first by the hidden DateTime column. The visible Datum
            // text is day-first, so sorting it would order by day rather than by year. Selecting
            // again afterwards puts the cursor on the top row of the sorted order.
            this.RueckmeldungenFormular.listEintraege.Sort(SortFlags.Descending, (int)ColumnResponse.DatumUhrzeit);
            this.RueckmeldungenFormular.listEintraege.Select(this.RueckmeldungenFormular.listEintraege.Rows.Fixed, (int)ColumnResponse.Kasse);

            this.RueckmeldungenFormular.listEintraege.EndUpdate();

            this.RueckmeldungenFormular.listEintraege.Enabled = true;
            this.RueckmeldungenFormular.listEintraege.Enabled = true;
            this.RueckmeldungenFormular.chkAlle.Enabled = zeile > 0;
        }
        else
        {
            // With no entries, one row shows a message in the Kasse column. Spill merging lets the
            // text run across the empty cells next to it. The grid stays disabled and select-all
            // stays off from DisableControls.
            this.RueckmeldungenFormular.listEintraege.Rows.Add(1);
            this.RueckmeldungenFormular.listEintraege.AllowMerging = AllowMergingEnum.Spill;
            this.RueckmeldungenFormular.listEintraege[this.RueckmeldungenFormular.listEintraege.Rows.Fixed, (int)ColumnResponse.Kasse] =
                FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.AG
                    ? "Es sind keine Rückmeldungen vorhanden."
                    : "Es sind keine entschlüsselten Dateien vorhanden.";
            this.RueckmeldungenFormular.listEintraege.Enabled = false;
            this.RueckmeldungenFormular.Cursor = Cursors.Default;
            this.Gui.Hauptformular.Cursor = Cursors.Default;
        }

        this.RueckmeldungenFormular.Cursor = Cursors.Default;
        this.Gui.Hauptformular.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Gives the noun for the result message; only a count of exactly 1 gets the singular, so 0
    /// gives the plural.
    /// </summary>
    private string GetDescription(int count, DakotaVariante dakotaVariante)
    {
        string beschreibung;
        if (count == 1)
        {
            if (dakotaVariante == DakotaVariante.AG)
            {
                beschreibung = "Rückmeldung";
            }
            else
            {
                beschreibung = "Datei";
            }
        }
        else
        {
            if (dakotaVariante == DakotaVariante.AG)
            {
                beschreibung = "Rückmeldungen";
            }
            else
            {
                beschreibung = "Dateien";
            }
        }

        return beschreibung;
    }

    /// <summary>
    /// Gives the singular noun that ConfirmDelete uses as the base of both its question forms.
    /// </summary>
    private string GetInstruction(DakotaVariante dakotaVariante)
    {
        string beschreibung;
        if (dakotaVariante == DakotaVariante.AG)
        {
            beschreibung = "Rückmeldung";
        }
        else
        {
            beschreibung = "Datei";
        }

        return beschreibung;
    }

    /// <summary>
    /// Returns true with an empty list when the root directory does not exist. Otherwise it walks
    /// each top-level subdirectory recursively, skipping .tid.xml and .auf files. At the first
    /// failure it returns false with a message in err, and the list keeps only the entries added
    /// before that failure.
    /// </summary>
    private bool LiesRueckmeldungsEintraege(out List<RueckmeldungsEintrag> rueckmeldungsEintraege, out string err)
    {
        rueckmeldungsEintraege = new List<RueckmeldungsEintrag>();
        err = string.Empty;

        if (!Directory.Exists(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt))
        {
            return true;
        }

        try
        {
            foreach (var kassenVerzeichnis in Directory.GetDirectories(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, "*", SearchOption.TopDirectoryOnly))
            {
                try
                {
                    foreach (var datei in Directory.GetFiles(kassenVerzeichnis, "*", SearchOption.AllDirectories))
                    {
                        if (datei.EndsWith(".tid.xml", StringComparison.OrdinalIgnoreCase) || datei.EndsWith(".auf", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        var rueckmeldungsEintrag = new RueckmeldungsEintrag(datei);

                        try
                        {
                            // Kasse is the name of the file's grandparent directory. For example,
                            // "C:\out\K1\sub\x.txt" splits into five parts and [^3] is "K1". A
                            // path with three parts or fewer leaves Kasse empty.
                            var dateipfadBestandteile = datei.Split('\\', '/');
                            if (dateipfadBestandteile.Length > 3)
                            {
                                rueckmeldungsEintrag.Kasse = dateipfadBestandteile[^3];
                            }
                        }
                        catch (Exception ex)
                        {
                            err = "Die Kassenart der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                            return false;
                        }

                        try
                        {
                            rueckmeldungsEintrag.Datei = Path.GetFileName(datei);
                        }
                        catch (Exception ex)
                        {
                            err = "Der Dateiname der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                            return false;
                        }

                        try
                        {
                            // Datum is the display text in dd.MM.yyyy form. The next block reads
                            // the same timestamp again into DatumUhrzeit, which the grid sorts by.
                            rueckmeldungsEintrag.Datum = $"{File.GetLastWriteTime(datei).ToLocalTime():dd.MM.yyyy}";
                        }
                        catch (Exception ex)
                        {
                            err = "Das Datum der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                            return false;
                        }

                        try
                        {
                            rueckmeldungsEintrag.DatumUhrzeit = File.GetLastWriteTime(datei).ToLocalTime();
                        }
                        catch (Exception ex)
                        {
                            err = "Die Uhrzeit der Datei \"" + datei + "\" kann nicht ermittelt werden! " + ex.Message;
                            return false;
                        }

                        rueckmeldungsEintraege.Add(rueckmeldungsEintrag);
                    }
                }
                catch (Exception ex)
                {
                    err = "Das Verzeichnis \"" + kassenVerzeichnis + "\" kann nicht durchsucht werden! " + ex.Message;
                    return false;
                }
            }
        }
        catch (Exception ex)
        {
            err = "Das Verzeichnis \"" + FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt + "\" kann nicht durchsucht werden! " + ex.Message;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ribbon click handler that runs the archive path, which asks for a target file first.
    /// </summary>
    private void RueckMeldungenArchivierenClick(object sender, EventArgs e)
    {
        this.RueckMeldungenArchivierenUndLoeschen(true);
    }

    /// <summary>
    /// Archiviert auf Wunsch nach Auswahl einer Datei ausgewählte Rückmeldungen und löscht die Rückmeldungen anschließend. Beim Löschen werden auch leere Unterordnerstrukturen entfernt.
    /// </summary>
    /// <param name="archivieren">
    /// <c>true</c>, wenn die Rückmeldungen in eine zu erstellende Archivdatei gepackt werden sollen, sonst <c>false</c>.
    /// </param>
    private void RueckMeldungenArchivierenUndLoeschen(bool archivieren)
    {
        // Archiving asks for the target file and stops when the dialog is cancelled or the old
        // file cannot be removed. Plain deleting asks for confirmation instead; the archive path
        // has no separate confirmation.
        var archivDatei = string.Empty;
        if (archivieren && !this.TryGetArchivDatei(out archivDatei))
        {
            return;
        }

        if (!archivieren && !this.ConfirmDelete())
        {
            return;
        }

        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        this.RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
        this.Gui.Hauptformular.Cursor = Cursors.WaitCursor;

        // Counts checked rows whose processing threw; the result message subtracts it from the
        // selected count.
        var fehlgeschlagen = 0;
        ZipArchive? archivDateiZipArchiv = null;
        try
        {
            if (archivieren)
            {
                if (string.IsNullOrWhiteSpace(archivDatei))
                {
                    throw new ArgumentNullException("fileName", "Der Archiv-Dateiname darf nicht null oder leer sein.");
                }

                // Update mode creates the file when it is absent. TryGetArchivDatei has just
                // passed this path to LoescheDatei, and any error from opening leaves the method
                // after the finally block.
                archivDateiZipArchiv = ZipFile.Open(archivDatei, ZipArchiveMode.Update);
            }

            this.Gui.Hauptformular.lblStatus.Text = archivieren ? "archiviere und lösche..." : "lösche...";
            this.Gui.Hauptformular.mainProgressBar.Minimum = 0;
            // The bar runs from 0 to the number of checked rows and moves on only after a row is
            // processed without an exception.
            this.Gui.Hauptformular.mainProgressBar.Maximum = this.AnzahlAusgewaehlteEintraege;
            this.Gui.Hauptformular.mainProgressBar.Value = this.Gui.Hauptformular.mainProgressBar.Minimum;
            this.Gui.Hauptformular.mainProgressBar.Visible = true;
            for (var zeile = this.RueckmeldungenFormular.listEintraege.Rows.Fixed; zeile < this.RueckmeldungenFormular.listEintraege.Rows.Count; zeile++)
            {
                if ((bool)this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.Auswahl])
                {
                    // The path comes from the hidden column. A row with an empty path, or whose
                    // file no longer exists, is skipped and is not counted in fehlgeschlagen.
                    var dateiPfad = this.RueckmeldungenFormular.listEintraege[zeile, (int)ColumnResponse.DateiPfad]?.ToString();

                    // With an open archive, the file is copied into a new entry named by
                    // GetPathLevel(pfad, 2) and then deleted. When the delete reports false, the
                    // entry is removed again, so the archive keeps only files that are gone from
                    // disk. Without an archive the file is just deleted and the result is ignored.
                    void VerarbeiteDatei(string pfad)
                    {
                        if ((archivDateiZipArchiv != null) & archivieren)
                        {
                            var entryName = SolratiaFunctions.SolratiaFunctions.GetPathLevel(pfad, 2);
                            var entry = archivDateiZipArchiv.CreateEntry(entryName, CompressionLevel.Optimal);
                            using (var entryStream = entry.Open())
                            using (var fileStream = File.OpenRead(pfad))
                            {
                                fileStream.CopyTo(entryStream);
                            }

                            if (!this.Helper.FileDelete(pfad))
                            {
                                entry.Delete();
                            }
                        }
                        else
                        {
                            this.Helper.FileDelete(pfad);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(dateiPfad) && File.Exists(dateiPfad))
                    {
                        try
                        {
                            VerarbeiteDatei(dateiPfad);
                            // In the LE variant a companion ".auf" file next to the listed file is
                            // handled in the same way. If that step throws, the whole row counts
                            // as failed even though the main file was already processed.
                            if (FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp == DakotaVariante.LE)
                            {
                                // Zugehörige *.auf Datei verarbeiten, falls vorhanden
                                var aufDateiPfad = dateiPfad + ".auf";
                                if (File.Exists(aufDateiPfad))
                                {
                                    VerarbeiteDatei(aufDateiPfad);
                                }
                            }

                            this.Gui.Hauptformular.mainProgressBar.Value++;
                            this.Gui.Hauptformular.mainProgressBar.StatusBar.Refresh();
                        }
                        catch
                        {
                            fehlgeschlagen++;
                        }
                    }
                }
            }
        }
        finally
        {
            // Disposing the ZipArchive writes the archive to disk. Doing it in finally closes the
            // file even when an exception leaves the loop.
            archivDateiZipArchiv?.Dispose();
        }

        if (archivieren)
        {
            // LastSelectedDirectory receives the chosen archive path and later serves as
            // InitialDirectory in TryGetArchivDatei. The documents folder is used when the path is
            // blank.
            if (string.IsNullOrWhiteSpace(archivDatei))
            {
                archivDatei = DakotaConstant.MyDocumentsPath;
            }

            FunktionenCore.FunktionenCore.LastSelectedDirectory = archivDatei;
        }

        // Removes directories under the output root that were left empty. A failure here is only
        // logged and does not stop the refresh.
        if (!this.Helper.DeleteEmptyDirs(FunktionenCore.FunktionenCore.KonfigurationGesamt.Allgemein.Verzeichnis.AusgangEntschluesselt, out var error))
        {
            this.Logger.LogWarning("{Warning}", error);
        }

        var geloeschteDateien = this.AnzahlAusgewaehlteEintraege - fehlgeschlagen;
        this.RueckmeldungenFormular.Cursor = Cursors.Default;
        this.Gui.Hauptformular.Cursor = Cursors.Default;
        this.Gui.Hauptformular.lblStatus.Text = "bereit";
        this.Gui.Hauptformular.mainProgressBar.Visible = false;
        this.RueckmeldungenFormular.Cursor = Cursors.WaitCursor;
        this.Gui.Hauptformular.Cursor = Cursors.WaitCursor;
        // The list is read again from disk instead of removing rows, so it shows what is really
        // still there. On a read error a warning is shown and the view is locked instead of
        // refilled.
        if (!this.LiesRueckmeldungsEintraege(out this._rueckmeldungsEintraege, out var readError))
        {
            this.RueckmeldungenFormular.Cursor = Cursors.Default;
            this.Gui.Hauptformular.Cursor = Cursors.Default;
            this.MessageBoxService.Show(MessageBoxIcon.Warning, readError);
            this.DisableControls();
            return;
        }

        this.FuelleRueckmeldungsListe();
        this.RueckmeldungenFormular.Cursor = Cursors.Default;
        this.Gui.Hauptformular.Cursor = Cursors.Default;
        // For example, with 5 rows selected and 1 failing, the message reports 4 of 5.
        // GetDescription picks the plural noun because the selected count 5 is not 1, and the
        // archive wording is added only on the archive path.
        var nachricht = $"Es {this.Helper.GetSingularPlural(geloeschteDateien, "wurde", "wurden")} {geloeschteDateien:#,##0} von {this.AnzahlAusgewaehlteEintraege:#,##0} {this.GetDescription(this.AnzahlAusgewaehlteEintraege, FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.VarianteTyp)} {(archivieren ? "archiviert und " : string.Empty)}gelöscht!";
        this.MessageBoxService.Show(MessageBoxIcon.Information, nachricht);
    }

    /// <summary>
    /// Ribbon click handler that runs the delete-only path, which asks for confirmation first.
    /// </summary>
    private void RueckMeldungenLoeschenClick(object sender, EventArgs e)
    {
        this.RueckMeldungenArchivierenUndLoeschen(false);
    }

    /// <summary>
    /// The ribbon buttons belong to the main form, which outlives each list form, so their handlers
    /// are removed before being added; this keeps one subscription per button across repeated
    /// calls. CellChecked and CheckStateChanged are only added, on the form that Anzeigen has just
    /// created.
    /// </summary>
    private void SetzeEreignisse()
    {
        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Click -= this.RueckMeldungenArchivierenClick;
        this.Gui.Hauptformular.ribRueckMeldungenArchivieren.Click += this.RueckMeldungenArchivierenClick;
        this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Click -= this.RueckMeldungenLoeschenClick;
        this.Gui.Hauptformular.ribRueckMeldungenLoeschen.Click += this.RueckMeldungenLoeschenClick;
        this.RueckmeldungenFormular.listEintraege.CellChecked += this.EintragCellChecked;
        this.RueckmeldungenFormular.listEintraege.MouseClick -= this.EintragClick;
        this.RueckmeldungenFormular.listEintraege.MouseClick += this.EintragClick;
        this.RueckmeldungenFormular.chkAlle.CheckStateChanged += this.AuswahlAlleCheckStateChanged;
    }

    /// <summary>
    /// Reads the entries, builds the grid, wires the events and focuses the grid. When the read
    /// fails it shows the error and locks the view without wiring any handlers, so the list cannot
    /// react to clicks.
    /// </summary>
    private void SetzeRueckmeldungen()
    {
        if (this.RueckmeldungenFormular == null)
        {
            throw new InvalidOperationException("RueckmeldungenFormular ist null");
        }

        if (this.Gui?.Hauptformular == null)
        {
            throw new InvalidOperationException("Gui.Hauptformular ist null");
        }

        this.RueckmeldungenFormular.Select();

        if (!this.LiesRueckmeldungsEintraege(out this._rueckmeldungsEintraege, out var error))
        {
            this.Gui.Hauptformular.Cursor = Cursors.Default;
            this.MessageBoxService.Show(MessageBoxIcon.Warning, error);
            this.DisableControls();
            return;
        }

        this.FuelleRueckmeldungsListe();
        this.SetzeEreignisse();
        this.Gui.Hauptformular.Cursor = Cursors.Default;
        this.RueckmeldungenFormular.listEintraege.Select();
    }

    /// <summary>
    /// Returns false when the dialog is not confirmed with OK or when LoescheDatei fails on the
    /// chosen path, in which case a warning is shown. Only on success is fileName set to the chosen
    /// path; otherwise it stays null.
    /// </summary>
    private bool TryGetArchivDatei(out string? fileName)
    {
        fileName = null;

        using (var saveFileDialog = new SaveFileDialog
               {
                   Title = "Geben Sie einen Dateinamen für das Archiv an.",
                   Filter = "Archivdatei (*.zip)|*.zip",
                   AddExtension = true,
                   RestoreDirectory = true,
                   InitialDirectory = FunktionenCore.FunktionenCore.LastSelectedDirectory
               })
        {
            if (saveFileDialog.ShowDialog(this.RueckmeldungenFormular) != DialogResult.OK)
            {
                return false;
            }

            if (!this.Helper.LoescheDatei(saveFileDialog.FileName, out var err))
            {
                this.MessageBoxService.Show(MessageBoxIcon.Warning, "Die Datei \"" + saveFileDialog.FileName + "\" kann nicht gelöscht werden! " + err);
                return false;
            }

            fileName = saveFileDialog.FileName;
            return true;
        }
    }

    /// <summary>
    /// Shows the same "cannot be searched" warning that LiesRueckmeldungsEintraege builds, used by
    /// GetCount for the folder that failed.
    /// </summary>
    private void ZeigeWarnung(string verzeichnis, Exception ex)
    {
        var nachricht = "Das Verzeichnis \"" + verzeichnis + "\" kann nicht durchsucht werden! " + ex.Message;
        this.MessageBoxService.Show(MessageBoxIcon.Warning, nachricht);
    }

    /// <summary>
    /// One file found on disk. DateiPfad is fixed in the constructor; LiesRueckmeldungsEintraege
    /// fills the other fields before adding the entry.
    /// </summary>
    private class RueckmeldungsEintrag
    {
        public string Datei { get; set; } = string.Empty;
        public string DateiPfad { get; } = string.Empty;
        public string Datum { get; set; } = string.Empty;
        public DateTime DatumUhrzeit { get; set; }

        public string Kasse { get; set; } = string.Empty;

        public RueckmeldungsEintrag(string datei)
        {
            this.DateiPfad = datei;
        }
    }

    /// <summary>
    /// Each member is cast to int and used as a grid column index, from Kasse at 0 to DatumUhrzeit
    /// at 6. Reordering the members changes which column every read and write uses.
    /// </summary>
    public enum ColumnResponse
    {
        Kasse = 0,
        Datei,
        Datum,
        Explorer,
        Auswahl,
        DateiPfad,
        DatumUhrzeit
    }
}
