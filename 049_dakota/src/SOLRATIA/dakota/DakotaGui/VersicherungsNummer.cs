/*
 * Loads insurance-number records through FunktionenCore.VersicherungsNummer and shows them as a
 * sortable list form in the main window's panel. The records come either from the active
 * certificate's directory or from files passed in by the caller. Anzeigen creates the list form,
 * wires the ribbon buttons and the list's context menu through SetzeEreignisse, then fills the
 * list; every other handler needs that form and throws InvalidOperationException without it.
 * Loaded records live in RueckgemeldeteVersicherungsNummern, which filling, deleting and list
 * printing share, while details and single-entry printing read the selected row back by fixed
 * subitem index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SOLRATIA.dakota.DakotaGui.Views;
using SOLRATIA.dakota.Drucken;
using SOLRATIA.dakota.Extensions;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui
{
    internal class VersicherungsNummer
    {
        /// <summary>
        /// Each dependency is checked for null before it is stored. The logger, message box service
        /// and FormularHelper come from the container through GetRequiredService, which throws when
        /// a service is not registered, so a missing registration fails here rather than at the
        /// first click.
        /// </summary>
        public VersicherungsNummer(IServiceProvider serviceProvider, Helper.Helper helper, DakotaGui gui, DruckService druckService)
        {
            ArgumentNullException.ThrowIfNull(serviceProvider);
            ArgumentNullException.ThrowIfNull(helper);
            ArgumentNullException.ThrowIfNull(gui);
            ArgumentNullException.ThrowIfNull(druckService);

            ServiceProvider = serviceProvider;
            Helper = helper;
            Gui = gui;
            DruckService = druckService;
            Logger = ServiceProvider.GetRequiredService<ILogger<VersicherungsNummer>>();
            MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
            FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
        }

        private DruckService DruckService { get; }
        private FormularHelper FormularHelper { get; }
        private DakotaGui Gui { get; }
        private Helper.Helper Helper { get; }
        private ILogger<VersicherungsNummer> Logger { get; }
        private IMessageBoxService MessageBoxService { get; }
        /// <summary>
        /// Records from the most recent load, shared by filling, deleting and list printing. It is
        /// null before any load, and every reader checks for that. It may hold entries flagged
        /// IsDeleted, which get no row in the list.
        /// </summary>
        private List<VersicherungsNummerRueckmeldung> RueckgemeldeteVersicherungsNummern { get; set; }
        private IServiceProvider ServiceProvider { get; }
        /// <summary>
        /// Replaced by a new form on each Anzeigen call. Every handler reads it and throws
        /// InvalidOperationException when it is null, and the handlers are only wired inside
        /// Anzeigen after it is set.
        /// </summary>
        private VersicherungsNummernListeForm VersicherungsNummernListeFormular { get; set; }

        /// <summary>
        /// Pass null to read from the active certificate's directory, or a sequence of file paths
        /// to show only their records; blank paths in the sequence are skipped. Throws when the
        /// main form is null.
        /// </summary>
        public void Anzeigen(IEnumerable<string> nutzdatenDateien = null)
        {
            if (Gui.Hauptformular == null)
                throw new InvalidOperationException("Gui.Hauptformular ist null.");

            // The wait cursor spans form creation and the file reading in
            // FuelleVersicherungsNummernListe, and is reset before the form is placed in the
            // panel.
            Gui.Hauptformular.Cursor = Cursors.WaitCursor;
            // A fresh form per call starts with no columns, so
            // SetzeHeaderVersicherungsNummernListe adds each header exactly once.
            VersicherungsNummernListeFormular = new VersicherungsNummernListeForm(ServiceProvider, FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante);
            // The four buttons are disabled before loading. A failed load returns before the
            // enable step at the end of FuelleVersicherungsNummernListe, so they stay off; a
            // successful load turns them on only when rows exist.
            Gui.Hauptformular.vsNrListeDrucken.Enabled = false;
            Gui.Hauptformular.vsNrEintragDrucken.Enabled = false;
            Gui.Hauptformular.vsNrDetailsAnzeigen.Enabled = false;
            Gui.Hauptformular.vsNrDelete.Enabled = false;
            // Must run after the new form exists, because SetzeEreignisse attaches handlers to its
            // list and its context menu entries.
            SetzeEreignisse();
            FuelleVersicherungsNummernListe(nutzdatenDateien);
            Gui.Hauptformular.Cursor = Cursors.Default;
            // Placement in the panel and tab selection also happen after a load error, so the user
            // then sees the headers with an empty list.
            Gui.SetzeFormularInHauptPanel(VersicherungsNummernListeFormular);
            Gui.Hauptformular.ribVsNrAnzeigen.Visible = true;
            Gui.Hauptformular.SelectTab(Gui.Hauptformular.ribVsNrAnzeigen);
        }

        /// <summary>
        /// Acts on the first selected row only. Nothing happens without a selection or when the
        /// user answers No.
        /// </summary>
        private void DeleteVsNr()
        {
            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            var selectedItem = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (selectedItem == null)
                return;

            string message = "Wollen Sie den Eintrag wirklich löschen?";

            // Button2 makes No the default answer, so pressing Enter in the dialog does not
            // delete.
            if (MessageBoxService.Show(VersicherungsNummernListeFormular, MessageBoxIcon.Question, message, MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            selectedItem.SubItems[10].Text = bool.TrueString;

            string dateiPfad = string.Empty;

            // Without loaded records nothing is written and the row stays in the list.
            if (RueckgemeldeteVersicherungsNummern != null)
            {
                // Hidden subitem 12 holds the record Id. The first record whose Id matches,
                // ignoring case, is flagged and supplies the file path that is rewritten.
                foreach (var rueckmeldung in RueckgemeldeteVersicherungsNummern)
                {
                    if (string.Equals(rueckmeldung.Id, selectedItem.SubItems[12].Text, StringComparison.OrdinalIgnoreCase))
                    {
                        rueckmeldung.IsDeleted = true;
                        dateiPfad = rueckmeldung.Path;
                        break;
                    }
                }

                // The whole record list, including the newly flagged entry, is handed to
                // WriteVsNrFile. On failure the message is logged and shown, and the row remains
                // visible.
                var vsNr = new FunktionenCore.VersicherungsNummer(ServiceProvider.GetRequiredService<ILogger<FunktionenCore.VersicherungsNummer>>(), Helper);

                if (!vsNr.WriteVsNrFile(dateiPfad, RueckgemeldeteVersicherungsNummern, out string error))
                {
                    message = "Die Versicherungsnummer kann nicht gelöscht werden! " + error;
                    Logger.LogWarning("{Warning}", message);
                    MessageBoxService.Show(VersicherungsNummernListeFormular, message);
                    return;
                }

                // Den gelöschten Eintrag aus der Liste entfernen
                VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Remove(selectedItem);

                // Once the last row is removed, the columns are cleared because
                // SetzeHeaderVersicherungsNummernListe appends headers unconditionally. The list
                // is then refilled with null, which reads again from the active certificate's
                // directory.
                if (VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count == 0)
                {
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Clear();
                    FuelleVersicherungsNummernListe(null);
                }
            }
        }

        /// <summary>
        /// EventHandler adapter so the ribbon button and the context menu entry can both call
        /// DeleteVsNr.
        /// </summary>
        private void DeleteVsNr(object sender, EventArgs e)
        {
            DeleteVsNr();
        }

        /// <summary>
        /// Copies subitems 0 to 10 of the first selected row into a modal details form; without a
        /// selection no dialog opens.
        /// </summary>
        private void DetailsAnzeigen()
        {
            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            var selectedItem = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (selectedItem == null)
                return;

            // Details
            var detailsFormular = new VersicherungsNummernDetailsForm(FormularHelper, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante)
            {
                txtDatei = { Text = selectedItem.SubItems[0].Text },
                txtErstellDatum =
                {
                    Text = selectedItem.SubItems[1].Text
                },
                txtKrankenKasse =
                {
                    Text = selectedItem.SubItems[2].Text
                },
                txtArbeitGeber = { Text = selectedItem.SubItems[3].Text },
                txtPersonalNummer = { Text = selectedItem.SubItems[4].Text },
                txtName = { Text = selectedItem.SubItems[5].Text },
                txtVorname = { Text = selectedItem.SubItems[6].Text },
                txtGeburtsdatum = { Text = selectedItem.SubItems[7].Text },
                txtVersicherungsNummer = { Text = selectedItem.SubItems[8].Text },
                txtBeschaeftigungsBeginn = { Text = selectedItem.SubItems[9].Text },
                txtPruefErgebnis = { Text = selectedItem.SubItems[10].Text }
            };

            // The using block disposes the details form as soon as the modal dialog closes.
            using (detailsFormular)
            {
                detailsFormular.ShowDialog(VersicherungsNummernListeFormular);
            }
        }

        /// <summary>
        /// Keys.Enter and Keys.Return share one enum value, so any Enter press on the list opens
        /// the details; all other keys are ignored.
        /// </summary>
        private void DetailsAnzeigen(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                DetailsAnzeigen();
            }
        }

        /// <summary>
        /// Picked by the MouseDoubleClick delegate type in SetzeEreignisse; the mouse button and
        /// position are not checked.
        /// </summary>
        private void DetailsAnzeigen(object sender, MouseEventArgs e)
        {
            DetailsAnzeigen();
        }

        /// <summary>
        /// Matches EventHandler, so it serves both the ribbon button and the context menu entry.
        /// </summary>
        private void DetailsAnzeigen(object sender, EventArgs e)
        {
            DetailsAnzeigen();
        }

        /// <summary>
        /// Rebuilds a record from the displayed row text instead of looking it up in
        /// RueckgemeldeteVersicherungsNummern. Date columns are parsed back with
        /// Helper.Text2DateTime, and the Id and the deletion flag are not carried over.
        /// </summary>
        private void EintragDrucken(object sender, EventArgs e)
        {
            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            var selectedItem = VersicherungsNummernListeFormular.listVersicherungsNummern.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (selectedItem == null)
                return;

            var eintrag = new VersicherungsNummerRueckmeldung
            {
                Dateiname = selectedItem.SubItems[0].Text,
                ErstellDatum = Helper.Text2DateTime(selectedItem.SubItems[1].Text),
                KrankenkassenBetriebsnummer = selectedItem.SubItems[2].Text,
                ArbeitgeberBetriebsnummer = selectedItem.SubItems[3].Text,
                Personalnummer = selectedItem.SubItems[4].Text,
                Name = selectedItem.SubItems[5].Text,
                Vorname = selectedItem.SubItems[6].Text,
                Geburtsdatum = Helper.Text2DateTime(selectedItem.SubItems[7].Text),
                Versicherungsnummer = selectedItem.SubItems[8].Text,
                BeschaeftigungsBeginn = Helper.Text2DateTime(selectedItem.SubItems[9].Text),
                PruefErgebnis = selectedItem.SubItems[10].Text
            };

            // Print errors come back through the out parameter. They are shown only when the
            // program runs in dialog mode; otherwise this handler displays nothing.
            DruckService.VersicherungsNummernEintrag(Gui.Hauptformular, eintrag, MessageBoxService.Caption, out string error);
            if (!error.IsEmpty() && FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
            {
                MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Error, error);
            }
        }

        /// <summary>
        /// Adds the column headers, loads records into RueckgemeldeteVersicherungsNummern, then
        /// rebuilds the rows and sets the enabled state of the controls. Each load error is logged
        /// and shown, and it ends the method after the headers were added but before any row or
        /// button changes.
        /// </summary>
        private void FuelleVersicherungsNummernListe(IEnumerable<string> nutzdatenDateien)
        {
            if (Gui.Hauptformular == null)
                throw new InvalidOperationException("Gui.Hauptformular ist null.");

            // Headers come first so the list shows its columns even when loading fails below.
            SetzeHeaderVersicherungsNummernListe();

            string error;
            var vsNr = new FunktionenCore.VersicherungsNummer(ServiceProvider.GetRequiredService<ILogger<FunktionenCore.VersicherungsNummer>>(), Helper);

            // Null selects the certificate directory. A non-null but empty sequence gives an empty
            // list and skips the certificate check.
            if (nutzdatenDateien == null)
            {
                // Without an active certificate there is no directory to read, so the method stops
                // here.
                if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat == null)
                {
                    error = "Es ist kein aktives Zertifikat vorhanden! Die Versicherungsnummern können nicht angezeigt werden!";
                    Logger.LogWarning("{Warning}", error);
                    MessageBoxService.Show(VersicherungsNummernListeFormular, error);
                    return;
                }

                RueckgemeldeteVersicherungsNummern = vsNr.LeseRueckgemeldeteVersicherungsNummern(
                    FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat.ZertifikatsVerzeichnis, out error);

                // Failure is detected through the out string, not a return value: any non-empty
                // message aborts the load.
                if (!error.IsEmpty())
                {
                    error = "Die Versicherungsnummern können nicht angezeigt werden! " + error;
                    Logger.LogWarning("{Warning}", error);
                    MessageBoxService.Show(VersicherungsNummernListeFormular, error);
                    return;
                }
            }
            else
            {
                // Records from all given files are appended in input order. The first file that
                // cannot be read aborts the whole load.
                RueckgemeldeteVersicherungsNummern = new List<VersicherungsNummerRueckmeldung>();

                foreach (var nutzdatenDatei in nutzdatenDateien)
                {
                    if (string.IsNullOrWhiteSpace(nutzdatenDatei))
                        continue;

                    // The out list holds this file's records and is appended only when reading
                    // succeeded.
                    if (!vsNr.LeseDateiMitRueckgemeldeteVersicherungsNummern(nutzdatenDatei, out var vsnr, out error))
                    {
                        error = "Die Versicherungsnummern der Datei \"" + nutzdatenDatei + "\" können nicht angezeigt werden! " + error;
                        Logger.LogWarning("{Warning}", error);
                        MessageBoxService.Show(VersicherungsNummernListeFormular, error);
                        return;
                    }

                    RueckgemeldeteVersicherungsNummern.AddRange(vsnr);
                }
            }

            // The records are already loaded when this check runs, so a missing form surfaces only
            // after the files were read.
            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Clear();

            if (RueckgemeldeteVersicherungsNummern != null && RueckgemeldeteVersicherungsNummern.Count > 0)
            {
                foreach (var x in RueckgemeldeteVersicherungsNummern)
                {
                    // Flagged records stay in the backing list but get no row.
                    if (x.IsDeleted) continue;

                    // Each row gets 13 subitems in a fixed order that DetailsAnzeigen,
                    // EintragDrucken and DeleteVsNr read by index. The order is: 0 file name, 1
                    // creation date, 2 health insurer number, 3 employer number, 4 personnel
                    // number, 5 name, 6 first name, 7 birth date, 8 insurance number, 9 employment
                    // start, 10 check result, 11 deletion flag, 12 Id. Only the first 11 have
                    // column headers, so the last two are not displayed.
                    var listItem = new ListViewItem
                    {
                        Text = x.Dateiname
                    };

                    // Dates are formatted as day.month.four-digit year, and a null date becomes an
                    // empty string. The "Datum" tag matches the tag on the corresponding column
                    // header.
                    listItem.SubItems.Add($"{x.ErstellDatum:dd.MM.yyyy}");
                    listItem.SubItems[listItem.SubItems.Count - 1].Tag = "Datum";
                    listItem.SubItems.Add(x.KrankenkassenBetriebsnummer);
                    listItem.SubItems.Add(x.ArbeitgeberBetriebsnummer);
                    listItem.SubItems.Add(x.Personalnummer);
                    listItem.SubItems.Add(x.Name);
                    listItem.SubItems.Add(x.Vorname);
                    listItem.SubItems.Add($"{x.Geburtsdatum:dd.MM.yyyy}");
                    listItem.SubItems[listItem.SubItems.Count - 1].Tag = "Datum";
                    listItem.SubItems.Add(x.Versicherungsnummer);
                    listItem.SubItems.Add($"{x.BeschaeftigungsBeginn:dd.MM.yyyy}");
                    listItem.SubItems[listItem.SubItems.Count - 1].Tag = "Datum";
                    listItem.SubItems.Add(x.PruefErgebnis);
                    // Always "False" here, since flagged records were skipped above.
                    listItem.SubItems.Add(x.IsDeleted.ToString());
                    listItem.SubItems.Add(x.Id);
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Add(listItem);
                }

                // The initial order is column 1, the creation date, descending, so the newest
                // entries come first.
                VersicherungsNummernListeFormular.listVersicherungsNummern.ListViewItemSorter = new ListViewSorter(1, SortOrder.Descending);
                VersicherungsNummernListeFormular.listVersicherungsNummern.Sort();
                VersicherungsNummernListeFormular.ResizeColumnHeaders();
            }

            // The list and all four ribbon buttons are enabled only when at least one row exists;
            // with zero rows all of them are disabled.
            VersicherungsNummernListeFormular.listVersicherungsNummern.Enabled =
                VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;

            Gui.Hauptformular.vsNrListeDrucken.Enabled =
                VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;

            Gui.Hauptformular.vsNrEintragDrucken.Enabled =
                VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;

            Gui.Hauptformular.vsNrDetailsAnzeigen.Enabled =
                VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;

            Gui.Hauptformular.vsNrDelete.Enabled =
                VersicherungsNummernListeFormular.listVersicherungsNummern.Items.Count > 0;
        }

        /// <summary>
        /// Does nothing when no records are loaded.
        /// </summary>
        private void ListeDrucken(object sender, EventArgs e)
        {
            if (RueckgemeldeteVersicherungsNummern == null || RueckgemeldeteVersicherungsNummern.Count == 0)
                return;

            // RueckgemeldeteVersicherungsNummern nach eingestellter Sortierung in der Anzeige sortieren
            SortiereListeWieInAnzeige();
            // Prints the backing records list, which was just sorted in place to follow the
            // display, rather than the rows themselves.
            DruckService.VersicherungsNummernListe(Gui.Hauptformular,
                RueckgemeldeteVersicherungsNummern, MessageBoxService.Caption, out string error);

            if (!error.IsEmpty() && FunktionenCore.FunktionenCore.ProgrammArgumente.IsDialogModus)
            {
                MessageBoxService.Show(Gui.Hauptformular, MessageBoxIcon.Error, error);
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls never attach it twice.
        /// This matters for the main form's ribbon buttons, which outlive the list form replaced on
        /// every Anzeigen call.
        /// </summary>
        private void SetzeEreignisse()
        {
            if (Gui.Hauptformular == null)
                throw new InvalidOperationException("Gui.Hauptformular ist null.");

            Gui.Hauptformular.vsNrListeDrucken.Click -= ListeDrucken;
            Gui.Hauptformular.vsNrListeDrucken.Click += ListeDrucken;
            Gui.Hauptformular.vsNrEintragDrucken.Click -= EintragDrucken;
            Gui.Hauptformular.vsNrEintragDrucken.Click += EintragDrucken;
            Gui.Hauptformular.vsNrDetailsAnzeigen.Click -= DetailsAnzeigen;
            Gui.Hauptformular.vsNrDetailsAnzeigen.Click += DetailsAnzeigen;
            Gui.Hauptformular.vsNrDelete.Click -= DeleteVsNr;
            Gui.Hauptformular.vsNrDelete.Click += DeleteVsNr;

            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            // Anzeigen in der Liste
            VersicherungsNummernListeFormular.listVersicherungsNummern.MouseDoubleClick -= DetailsAnzeigen;
            // The DetailsAnzeigen overload is chosen by delegate type: MouseEventHandler here,
            // KeyEventHandler for KeyDown, EventHandler for clicks.
            VersicherungsNummernListeFormular.listVersicherungsNummern.MouseDoubleClick += DetailsAnzeigen;
            VersicherungsNummernListeFormular.listVersicherungsNummern.KeyDown -= DetailsAnzeigen;
            VersicherungsNummernListeFormular.listVersicherungsNummern.KeyDown += DetailsAnzeigen;

            // Kontextmenü der Liste
            VersicherungsNummernListeFormular.listeDruckenToolStrip.Click -= ListeDrucken;
            VersicherungsNummernListeFormular.listeDruckenToolStrip.Click += ListeDrucken;
            VersicherungsNummernListeFormular.eintragDruckenToolStrip.Click -= EintragDrucken;
            VersicherungsNummernListeFormular.eintragDruckenToolStrip.Click += EintragDrucken;
            VersicherungsNummernListeFormular.detailsAnzeigenToolStrip.Click -= DetailsAnzeigen;
            VersicherungsNummernListeFormular.detailsAnzeigenToolStrip.Click += DetailsAnzeigen;
            VersicherungsNummernListeFormular.entryDeleteToolStrip.Click -= DeleteVsNr;
            VersicherungsNummernListeFormular.entryDeleteToolStrip.Click += DeleteVsNr;
        }

        /// <summary>
        /// Adds 11 headers in the same order as row subitems 0 to 10, with date columns centered
        /// and tagged "Datum". It appends without clearing, so callers must start from an empty
        /// column set.
        /// </summary>
        private void SetzeHeaderVersicherungsNummernListe()
        {
            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            // Spaltenüberschriften erstellen
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Datei");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("vom");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Center;
            VersicherungsNummernListeFormular.listVersicherungsNummern
                .Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns
                        .Count - 1].Tag = "Datum";

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Krankenkasse");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Betrieb");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Personal-Nr.");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Name");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Vorname");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Geburtsdatum");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Center;
            VersicherungsNummernListeFormular.listVersicherungsNummern
                .Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns
                        .Count - 1].Tag = "Datum";

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Versicherungs-Nr.");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Beschäftigungsbeginn");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Center;
            VersicherungsNummernListeFormular.listVersicherungsNummern
                .Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns
                        .Count - 1].Tag = "Datum";

            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Add("Prüfergebnis");
            VersicherungsNummernListeFormular.listVersicherungsNummern.Columns[
                    VersicherungsNummernListeFormular.listVersicherungsNummern.Columns.Count - 1]
                .TextAlign = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Sorts RueckgemeldeteVersicherungsNummern in place by the form's SortColumn and
        /// SortOrder, so list printing follows the display. SortColumn values 0 to 10 map to the
        /// same fields as the columns; any other value leaves the order unchanged.
        /// </summary>
        private void SortiereListeWieInAnzeige()
        {
            if (VersicherungsNummernListeFormular == null)
                throw new InvalidOperationException("VersicherungsNummernListeFormular ist null.");

            if (RueckgemeldeteVersicherungsNummern != null)
            {
                if (VersicherungsNummernListeFormular.SortColumn == 0)
                {
                    // Descending comes from negating the ascending result. For example, comparing
                    // "a" with "b" gives a negative value, so "a" comes first ascending, while the
                    // negated positive value puts "b" first descending.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                                    string.Compare(x.Dateiname, y.Dateiname, StringComparison.OrdinalIgnoreCase) :
                                    -string.Compare(x.Dateiname, y.Dateiname, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 1)
                {
                    // Missing dates count as DateTime.MinValue, so they come first in ascending
                    // order and last in descending order.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? DateTime.Compare(x.ErstellDatum ?? DateTime.MinValue, y.ErstellDatum ?? DateTime.MinValue)
                        : -DateTime.Compare(x.ErstellDatum ?? DateTime.MinValue, y.ErstellDatum ?? DateTime.MinValue));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 2)
                {
                    // String fields compare ordinally ignoring case, and string.Compare ranks null
                    // before any string.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        string.Compare(x.KrankenkassenBetriebsnummer, y.KrankenkassenBetriebsnummer, StringComparison.OrdinalIgnoreCase) :
                        -string.Compare(x.KrankenkassenBetriebsnummer, y.KrankenkassenBetriebsnummer, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 3)
                {
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        string.Compare(x.ArbeitgeberBetriebsnummer, y.ArbeitgeberBetriebsnummer, StringComparison.OrdinalIgnoreCase) :
                        -string.Compare(x.ArbeitgeberBetriebsnummer, y.ArbeitgeberBetriebsnummer, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 4)
                {
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        string.Compare(x.Personalnummer, y.Personalnummer, StringComparison.OrdinalIgnoreCase) :
                        -string.Compare(x.Personalnummer, y.Personalnummer, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 5)
                {
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase) :
                        -string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 6)
                {
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        string.Compare(x.Vorname, y.Vorname, StringComparison.OrdinalIgnoreCase) :
                        -string.Compare(x.Vorname, y.Vorname, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 7)
                {
                    // Birth dates follow the same MinValue substitution as the creation date.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        DateTime.Compare(x.Geburtsdatum ?? DateTime.MinValue, y.Geburtsdatum ?? DateTime.MinValue) :
                        -DateTime.Compare(x.Geburtsdatum ?? DateTime.MinValue, y.Geburtsdatum ?? DateTime.MinValue));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 8)
                {
                    // Insurance numbers are compared as text, character by character, not as
                    // numbers.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) =>
                        VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ? string.Compare(x.Versicherungsnummer, y.Versicherungsnummer, StringComparison.OrdinalIgnoreCase) : -string.Compare(x.Versicherungsnummer, y.Versicherungsnummer, StringComparison.OrdinalIgnoreCase));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 9)
                {
                    // Employment start dates use the same null handling as the other date columns.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending
                        ? DateTime.Compare(x.BeschaeftigungsBeginn ?? DateTime.MinValue, y.BeschaeftigungsBeginn ?? DateTime.MinValue)
                        : -DateTime.Compare(x.BeschaeftigungsBeginn ?? DateTime.MinValue, y.BeschaeftigungsBeginn ?? DateTime.MinValue));
                }

                if (VersicherungsNummernListeFormular.SortColumn == 10)
                {
                    // Column 10 is the last mapped index. List.Sort is not stable, so records with
                    // equal keys may change their relative order between calls.
                    RueckgemeldeteVersicherungsNummern.Sort((x, y) => VersicherungsNummernListeFormular.SortOrder == SortOrder.Ascending ?
                        string.Compare(x.PruefErgebnis, y.PruefErgebnis, StringComparison.OrdinalIgnoreCase) :
                        -string.Compare(x.PruefErgebnis, y.PruefErgebnis, StringComparison.OrdinalIgnoreCase));
                }
            }
        }
    }
}
