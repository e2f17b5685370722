/*
 * Shows the certificates of the shared configuration in a list and lets the user view, remove, or
 * make one the default or active certificate, through buttons, a context menu, keys, double clicks
 * and two combo boxes. Every change goes to the certificate collection under
 * FunktionenCore.KonfigurationGesamt. After each change,
 * DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe refills the list and combo boxes from that
 * collection, and EnableSteuerElemente then recomputes which controls can be used for the current
 * selection. The list items carry the certificate number as a string in their Tag, and the combo
 * entries carry the same number as their Key. Callers can set IgnoriereEvents to stop the
 * user-input handlers while they change the controls from outside.
 */
namespace SOLRATIA.dakota.Formulare
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using C1.Win.C1SuperTooltip;
    using C1.Win.C1Win7Pack;

    /// <summary>
    /// Dieses Fenster zeigt die Zertifikats-Liste an.
    /// </summary>
    public class ZertifikatsListeForm : Form
    {
        /// <summary>
        /// Owns the context menu and the tooltip component, which Dispose releases.
        /// </summary>
        private IContainer components;
        public ListView listZertifikate;
        public Button cmdEntfernen;
        public Button cmdEigenschaften;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem contextEigenschaften;
        private ToolTip toolTip1;
        private ToolStripMenuItem contextStandard;
        private ToolStripMenuItem contextAktiv;
        private ToolStripMenuItem contextEntfernen;
        public ComboBox cboStandard;
        public ComboBox cboAktiv;
        private C1SuperLabel c1SuperLabel1;
        private C1SuperLabel c1SuperLabel2;
        public C1SuperLabel lblStandard;
        private C1SuperLabel c1SuperLabel4;
        public Button cmdAbbrechen;
        public Button cmdOk;

        /// <summary>
        /// Ereignisse ignorieren?
        /// </summary>
        public bool IgnoriereEvents { private get; set; }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ZertifikatsListeForm"/> Klasse.
        /// </summary>
        public ZertifikatsListeForm()
        {
            // This runs before InitializeComponent, so it acts on the form before the designer
            // code creates the child controls.
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();
            // The list view exists only after InitializeComponent, so this call must come after
            // it.
            Formular.DoubleBuffer(listZertifikate);

            // The window icon depends on the program variant. Only
            // SOLRATIAAntragGemeinsamkeitenMk20 gets the ag icon, and every other variant gets the
            // le icon.
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante ==
            Variante.DakotaVarianteEnum.SOLRATIAAntragGemeinsamkeitenMk20
            ? Properties.Resources.solratia_ag_icon
            : Properties.Resources.solratia_le_icon;
            // The context menu items reuse the tooltip texts that InitializeComponent assigned to
            // the matching button or combo box, so each menu entry and its control show the same
            // hint. This only works after InitializeComponent has run.
            contextEigenschaften.ToolTipText = toolTip1.GetToolTip(cmdEigenschaften);
            contextStandard.ToolTipText = toolTip1.GetToolTip(cboStandard);
            contextAktiv.ToolTipText = toolTip1.GetToolTip(cboAktiv);
            contextEntfernen.ToolTipText = toolTip1.GetToolTip(cmdEntfernen);
        }

        /// <summary>
        /// Ermittelt die Breite der Spaltenüberschriften.
        /// </summary>
        public void ResizeColumnHeaders()
        {
            // Sizes every column except the last one to its content. The loop stops at Count - 1
            // so the last column is left to the width setting below, which means the list must
            // have at least one column.
            for (int i = 0; i < listZertifikate.Columns.Count - 1; i++)
            {
                listZertifikate.AutoResizeColumn(i,
                    ColumnHeaderAutoResizeStyle.ColumnContent);
            }

            var columnHeader =
            listZertifikate.Columns[listZertifikate.Columns.Count - 1];
            columnHeader.Width = -2; //// füllt den Rest der Breite aus
        }

        /// <summary>
        /// Weist die Breite der Spaltenüberschriften neu zu.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void ZertifikatsListeForm_ResizeEnd(object sender, EventArgs e)
        {
            // Recomputes the column widths only once the user finishes a resize, not on each step
            // of the drag.
            ResizeColumnHeaders();
        }

        /// <summary>
        /// Setzt im Fenster den Fokus.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void ZertifikatsListeForm_Shown(object sender, EventArgs e)
        {
            // Puts the keyboard focus on the list and selects the first row if there is one, so
            // Enter and the buttons act on a certificate right away.
            listZertifikate.Focus();
            listZertifikate.Select();
            if (listZertifikate.Items.Count > 0)
            {
                listZertifikate.Items[0].Selected = true;
            }

            // The combo handlers are attached here rather than in InitializeComponent. Shown is
            // raised only the first time the form is displayed, so they are attached exactly once,
            // and any commit before the form is displayed reaches no handler.
            cboStandard.SelectionChangeCommitted += cboStandard_SelectionChangeCommitted;
            cboAktiv.SelectionChangeCommitted += cboAktiv_SelectionChangeCommitted;
        }

        /// <summary>
        /// Behandelt die Tasten.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void listZertifikate_KeyDown(object sender, KeyEventArgs e)
        {
            // IgnoriereEvents has a private getter and a public setter, so only outside callers
            // can set it. The input handlers here return at once while it is true.
            if (IgnoriereEvents)
            {
                return;
            }

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                ZeigeZertifikatAn();
            }
        }

        /// <summary>
        /// Zeigt das Zertifikat an.
        /// </summary>
        private void ZeigeZertifikatAn()
        {
            // With no selected row there is nothing to show, so the method leaves before it
            // changes the cursor.
            if (listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            // The row Tag must hold a decimal certificate number, because Int32.Parse throws
            // otherwise. Example: a Tag of "7" finds the first certificate numbered 7 that is not
            // marked as deleted.
            var key = listZertifikate.SelectedItems[0].Tag.ToString();
            var zertifikat = FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe.Where(zertifikat1 => !zertifikat1.IstGeloescht).FirstOrDefault(
                zertifikat2 => zertifikat2.ZertifikatsNummer == Int32.Parse(key));
            // A number that matches only deleted certificates, or none at all, gives null. The
            // cursor is then reset, and no dialog opens.
            if (zertifikat == null)
            {
                Cursor = Cursors.Default;
                return;
            }

            string fehlerText;
            // Opens the detail dialog for the certificate. Only when it closes with OK is the
            // returned text written into the third column (SubItems[2]) of the selected row.
            if (DakotaGui.ZertifikateVerwalten.ZeigeEinzelnesZertifikatAn(
                this, zertifikat, out fehlerText) == DialogResult.OK)
            {
                listZertifikate.SelectedItems[0].SubItems[2].Text = fehlerText;
            }
        }

        /// <summary>
        /// Doppelklick, ruft das Zertifikat auf.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void listZertifikate_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            ZeigeZertifikatAn();
        }

        /// <summary>
        /// Das Zertifikat wird angezeigt.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            ZeigeZertifikatAn();
        }

        /// <summary>
        /// Zeigt das Kontextmenü an.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void listZertifikate_MouseClick(object sender, MouseEventArgs e)
        {
            // Every mouse click, left or right, refreshes the control states first, because the
            // click may have changed the selection.
            if (IgnoriereEvents)
            {
                return;
            }

            EnableSteuerElemente();

            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // The context menu opens only when the right click lands inside the bounds of the
            // focused row. A right click on empty space below the rows shows nothing.
            var hti = listZertifikate.FocusedItem;
            if (hti.Bounds.Contains(e.Location))
            {
                contextMenuStrip1.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// Setzt das Zertifikat als Standardzertifikat.
        /// </summary>
        /// <param name="key">Die Nummer des Zertifikates.</param>
        private void SetzeStandardZertifikat(string key)
        {
            // Serves both the default combo box and the context menu. A key that is not an integer
            // ends the method here, before the configuration is touched.
            if (IgnoriereEvents)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            int nummer;
            if (!Int32.TryParse(key, out nummer))
            {
                return;
            }

            string fehlerText;
            // A failure is only reported to the user. The configuration flag reset and the list
            // refill below run whether or not setting the default certificate succeeded.
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeStandardZertifikat(
                nummer, out fehlerText))
            {
                string meldung = "Das Standardzertifikat kann nicht gesetzt werden! " +
                    fehlerText;
                MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Standardzertifikat setzen", meldung);
            }

            // Clears the configuration flag ZertifikatsKenwortAbgefragt after the default
            // certificate changes.
            FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = false;
            // The refill rebuilds the rows and the combo boxes, so the row icons and entries show
            // the new default, and the old selection is lost.
            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe(this, false);
            // Auswahl wiederherstellen
            var hit =
                listZertifikate.Items.Cast<ListViewItem>().Where(
                    item => String.Compare(item.Tag.ToString(), key, StringComparison.OrdinalIgnoreCase) == 0);
            // Selects the first refilled row whose Tag equals the key, ignoring case. Example: key
            // "12" selects the row tagged "12", and the break stops after that one.
            foreach (var item in hit)
            {
                item.Selected = true;
                break;
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Setzt das Zertifikat als aktives Zertifikat.
        /// </summary>
        /// <param name="key">Die Nummer des Zertifikates.</param>
        private void SetzeAktivesZertifikat(string key)
        {
            // Works like SetzeStandardZertifikat but for the active certificate, and it does not
            // switch to the wait cursor.
            if (IgnoriereEvents)
            {
                return;
            }

            int nummer;
            if (!Int32.TryParse(key, out nummer))
            {
                return;
            }

            string fehlerText;
            // As with the default certificate, a failure is only reported. The flag reset and the
            // refill below run in both cases.
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeAktivesZertifikat(nummer,
                out fehlerText))
            {
                string meldung =
                    "Das Zertifikat kann nicht als aktives Zertifikat festgelegt werden! " +
                    fehlerText;
                MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Aktives Zertifikat setzen",
                    meldung);
            }

            FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = false;
            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe(this, false);
            // Auswahl wiederherstellen
            var hit =
                listZertifikate.Items.Cast<ListViewItem>().Where(
                    item => String.Compare(item.Tag.ToString(), key, StringComparison.OrdinalIgnoreCase) == 0);
            // Selects the first refilled row with a matching Tag, compared without regard to case.
            // The return ends the method at that match.
            foreach (var item in hit)
            {
                item.Selected = true;
                return;
            }
        }

        /// <summary>
        /// Ein neues Standardzertifikat wurde ausgewählt.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void cboStandard_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Only entries of type ComboBoxItem carry a Key. Any other selected object, or no
            // selection, is ignored.
            var cbi = cboStandard.SelectedItem as ComboBoxItem;
            if (cbi == null)
            {
                return;
            }

            SetzeStandardZertifikat(cbi.Key);
        }

        /// <summary>
        /// Ein neues aktives Zertifikat wurde ausgewählt.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void cboAktiv_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Same rule as for the default combo box: only a ComboBoxItem with a Key leads to a
            // change.
            var cbi = cboAktiv.SelectedItem as ComboBoxItem;
            if (cbi == null)
            {
                return;
            }

            SetzeAktivesZertifikat(cbi.Key);
        }

        /// <summary>
        /// Setzt ein neues Standardzertifikat.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void contextStandard_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Looks for the combo entry whose Key equals the selected row's Tag, ignoring case. If
            // no entry matches, nothing is changed.
            var key = listZertifikate.SelectedItems[0].Tag.ToString();
            for (int i = 0; i < cboStandard.Items.Count; i++)
            {
                var cbi = cboStandard.Items[i] as ComboBoxItem;
                // The search stops completely at the first entry that is not a ComboBoxItem, so
                // entries after it are never checked.
                if (cbi == null)
                {
                    return;
                }

                if (String.Compare(cbi.Key, key, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
                // combo box is updated here without running its handler. SetzeStandardZertifikat
                // is then called directly, exactly once.
                cboStandard.SelectedIndex = i;
                SetzeStandardZertifikat(key);
                return;
            }
        }

        /// <summary>
        /// Setzt ein neues aktives Zertifikat.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void contextAktiv_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Mirrors contextStandard_Click for the active certificate. The combo box shows the
            // choice first, and then SetzeAktivesZertifikat stores it.
            var key = listZertifikate.SelectedItems[0].Tag.ToString();
            for (int i = 0; i < cboAktiv.Items.Count; i++)
            {
                // A non-ComboBoxItem entry ends the whole search here, as in the default handler.
                var cbi = cboAktiv.Items[i] as ComboBoxItem;
                if (cbi == null)
                {
                    return;
                }

                if (String.Compare(cbi.Key, key, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                // The programmatic index change raises no commit event, so the explicit call below
                // is the only one that updates the configuration.
                cboAktiv.SelectedIndex = i;
                SetzeAktivesZertifikat(key);
                return;
            }
        }

        /// <summary>
        /// Ein neues Zertifikat wurde ausgewählt, Steuerelmente anpassen.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void listZertifikate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            EnableSteuerElemente();
        }

        /// <summary>
        /// Klick auf Eigenschaften.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void cmdEigenschaften_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            ZeigeZertifikatAn();
        }

        /// <summary>
        /// Sortiert die Listenansicht nach einer bestimmten Spalte.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void listZertifikate_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // The list's ListViewItemSorter must already be a ListViewSorter, because the cast
            // fails otherwise.
            var sorter = (ListViewSorter)listZertifikate.ListViewItemSorter;
            sorter.Column = e.Column;
            // The sort order flips on every header click, even when the clicked column differs
            // from the last one. Example: after an ascending sort on column 0, a click on column 1
            // sorts column 1 in descending order.
            sorter.Order = sorter.Order == SortOrder.Ascending
                               ? SortOrder.Descending
                               : SortOrder.Ascending;
            // The wait cursor covers the sort of the whole list.
            Cursor = Cursors.WaitCursor;
            listZertifikate.Sort();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Eintrag aus der Zertifikatsliste entfernen.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void cmdEntfernen_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // The remove button and the context menu entry both lead to EntferneZertifikat with
            // the selected row's Tag.
            if (listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            EntferneZertifikat(listZertifikate.SelectedItems[0].Tag.ToString());
        }

        /// <summary>
        /// Zertifikat entfernen.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void contextEntfernen_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            if (listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            EntferneZertifikat(listZertifikate.SelectedItems[0].Tag.ToString());
        }

        /// <summary>
        /// Entfernt das Zertifikat aus der Zertifikatsliste.
        /// </summary>
        /// <param name="key">Der Schlüssel für das ausgewählte Zertifikat.
        /// </param>
        private void EntferneZertifikat(string key)
        {
            string meldung = String.Empty;
            Zertifikat zertifikat = null;
            // Finds the certificate whose number matches the key and builds the confirmation text
            // from its state.
            foreach (var zert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                if (zert.ZertifikatsNummer != Int32.Parse(key))
                {
                    continue;
                }

                zertifikat = zert;
                // A certificate whose validity date lies before the current time gets a plain
                // question, and the loop ends there. A still-valid one gets a warning that
                // mentions its default or active role. The default role takes precedence over the
                // active one.
                if (zert.ZertifizierungsAntrag.ZertifikatGueltigBis < DateTime.Now)
                {
                    meldung = "Wollen Sie das ausgewählte Zertifikat wirklich löschen?";
                    break;
                }

                if (zert.IstStandardZertifikat)
                {
                    meldung =
                        "Achtung! Das ausgewählte Zertifikat ist Ihr Standardzertifikat und noch gültig!";
                }
                else if (zert.IstAktivesZertifikat)
                {
                    meldung =
                        "Achtung! Das ausgewählte Zertifikat ist Ihr aktives Zertifikat und noch gültig!";
                }
                else
                {
                    meldung = "Achtung! Das ausgewählte Zertifikat ist noch gültig!";
                }

                // Still-valid certificates also get a note that applying for a new certificate
                // costs money, followed by the question.
                meldung += Environment.NewLine + Environment.NewLine;
                meldung += "Das Beantragen eines neuen Zertifikats beim SOLRATIA Trust Center ist kostenpflichtig!";
                meldung += Environment.NewLine + Environment.NewLine +
                           "Wollen Sie das ausgewählte Zertifikat trotzdem löschen?";
            }

            // Button2 (No) is the default answer, so pressing Enter does not delete the
            // certificate. Only an explicit No stops here.
            var bt = MsgBox.Show(this, MessageBoxIcon.Question, meldung,
                FunktionenCore.ProgrammTitel,
                TaskDialogCommonIcon.Information, "Zertifikat löschen", meldung,
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
            if (bt == DialogResult.No)
            {
                return;
            }

            int nummer;
            if (!Int32.TryParse(key, out nummer))
            {
                return;
            }

            string error = default(string);
            // If the removal fails, the error text from the collection is shown, and the method
            // then goes on with the count check and the refill.
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.EntferneZertifikat(
                zertifikat, ref error))
            {
                meldung = "Das Zertifikat kann nicht gelöscht werden! " + error;
                MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information, "Zertifikat löschen", meldung);
            }

            // When the last certificate is gone, the user is told to restart the program and the
            // program is ended through DakotaGui.MenueSteuerung. The return skips the refill. The
            // variant name fills both {0} placeholders.
            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate < 1)
            {
                meldung =
                    String.Format(
                        StringHelper.FormatProvider,
                        "Es sind keine Zertifikate mehr vorhanden! {0} wird jetzt beendet. Starten Sie {0} erneut, um ein neues Zertifikat zu beantragen!",
                        Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante));
                MsgBox.Show(this, MessageBoxIcon.Asterisk, meldung,
                    FunktionenCore.ProgrammTitel,
                    TaskDialogCommonIcon.Information,
                    "Keine Zertifikate vorhanden", meldung);
                DakotaGui.MenueSteuerung(MenueAuswahlEnum.Beenden);
                return;
            }

            // Listenansicht neu füllen
            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe(this, true);
            if (listZertifikate.Items.Count > 0)
            {
                listZertifikate.Items[0].Selected = true;
            }

            EnableSteuerElemente();
        }

        /// <summary>
        /// Die Steuerelemente anpassen.
        /// </summary>
        public void EnableSteuerElemente()
        {
            // The list and each combo box are enabled only while they contain items. The view,
            // remove, set-active and set-default actions first depend on there being a selected
            // row.
            listZertifikate.Enabled = listZertifikate.Items.Count > 0;

            cboStandard.Enabled = cboStandard.Items.Count > 0;
            cboAktiv.Enabled = cboAktiv.Items.Count > 0;

            cmdEigenschaften.Enabled = listZertifikate.Enabled &&
                listZertifikate.SelectedItems.Count > 0;
            contextEigenschaften.Enabled = listZertifikate.Enabled &&
                listZertifikate.SelectedItems.Count > 0;

            // Unlike the properties button, the remove entries do not check whether the list
            // itself is enabled.
            cmdEntfernen.Enabled = listZertifikate.SelectedItems.Count > 0;
            contextEntfernen.Enabled = listZertifikate.SelectedItems.Count > 0;

            contextAktiv.Enabled = listZertifikate.SelectedItems.Count > 0;
            contextStandard.Enabled = listZertifikate.SelectedItems.Count > 0;

            if (listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            // With a row selected, its image index narrows the rules further. Index 0 disables
            // remove, set-active and set-default. Index 1 disables only set-active, and index 2
            // disables only set-default. Example: a row with index 1 can be removed or made the
            // default, but not made active.
            cmdEntfernen.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 0;
            contextEntfernen.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 0;

            contextAktiv.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 1 &&
                listZertifikate.SelectedItems[0].ImageIndex != 0;
            contextStandard.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 2 &&
                listZertifikate.SelectedItems[0].ImageIndex != 0;
        }

        /// <summary>
        /// Lädt die Einstellungen beim Laden des Formulares.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="e">Die Daten des Ereignisses.</param>
        private void ZertifikatsListeForm_Load(object sender, EventArgs e)
        {
            // The window title is built at load time from the program title, which replaces the
            // designer text.
            Text = "Konfigurationsassistent von " + FunktionenCore.ProgrammTitel +
                " - " + "Zertifikate verwalten";
        }

        /// <summary>
        /// Hilfe aufrufen.
        /// </summary>
        /// <param name="sender">Der Auslöser dieses Ereignisses.
        /// </param>
        /// <param name="hlpevent">Die Daten des Ereignisses.</param>
        private void ZertifikatsListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the program's help file at topic number 1180.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei,
                1180);
        }

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here. The child controls are released by
            // base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Erstellt die Steuerelemente des Fensters.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            listZertifikate = new ListView();
            cmdEntfernen = new Button();
            cmdEigenschaften = new Button();
            contextMenuStrip1 = new ContextMenuStrip(components);
            contextEigenschaften = new ToolStripMenuItem();
            contextStandard = new ToolStripMenuItem();
            contextAktiv = new ToolStripMenuItem();
            contextEntfernen = new ToolStripMenuItem();
            toolTip1 = new ToolTip(components);
            cboStandard = new ComboBox();
            cboAktiv = new ComboBox();
            c1SuperLabel1 = new C1SuperLabel();
            c1SuperLabel2 = new C1SuperLabel();
            lblStandard = new C1SuperLabel();
            c1SuperLabel4 = new C1SuperLabel();
            cmdAbbrechen = new Button();
            cmdOk = new Button();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            //
            // listZertifikate
            //
            listZertifikate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listZertifikate.FullRowSelect = true;
            listZertifikate.HideSelection = false;
            listZertifikate.Location = new Point(2, 77);
            listZertifikate.MultiSelect = false;
            listZertifikate.Name = "listZertifikate";
            listZertifikate.Size = new Size(624, 193);
            listZertifikate.TabIndex = 6;
            listZertifikate.UseCompatibleStateImageBehavior = false;
            listZertifikate.View = View.Details;
            listZertifikate.ColumnClick += listZertifikate_ColumnClick;
            listZertifikate.SelectedIndexChanged += listZertifikate_SelectedIndexChanged;
            listZertifikate.KeyDown += listZertifikate_KeyDown;
            listZertifikate.MouseClick += listZertifikate_MouseClick;
            listZertifikate.MouseDoubleClick += listZertifikate_MouseDoubleClick;
            //
            // cmdEntfernen
            //
            cmdEntfernen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdEntfernen.DialogResult = DialogResult.Cancel;
            cmdEntfernen.Image = Properties.Resources.loeschenKlein;
            cmdEntfernen.ImageAlign = ContentAlignment.MiddleLeft;
            cmdEntfernen.Location = new Point(630, 121);
            cmdEntfernen.Name = "cmdEntfernen";
            cmdEntfernen.Size = new Size(113, 26);
            cmdEntfernen.TabIndex = 8;
            cmdEntfernen.Text = "     Ent&fernen...";
            toolTip1.SetToolTip(cmdEntfernen, "Das markierte Zertifikat entfernen.");
            cmdEntfernen.UseVisualStyleBackColor = true;
            cmdEntfernen.Click += cmdEntfernen_Click;
            //
            // cmdEigenschaften
            //
            cmdEigenschaften.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdEigenschaften.DialogResult = DialogResult.Cancel;
            cmdEigenschaften.Image = Properties.Resources.eigenschaftenKlein;
            cmdEigenschaften.ImageAlign = ContentAlignment.MiddleLeft;
            cmdEigenschaften.Location = new Point(630, 89);
            cmdEigenschaften.Name = "cmdEigenschaften";
            cmdEigenschaften.Size = new Size(113, 26);
            cmdEigenschaften.TabIndex = 7;
            cmdEigenschaften.Text = "   &Eigenschaften...";
            toolTip1.SetToolTip(cmdEigenschaften, "Die Eigenschaften des markierten Zertifikats anzeigen.");
            cmdEigenschaften.UseVisualStyleBackColor = true;
            cmdEigenschaften.Click += cmdEigenschaften_Click;
            //
            // contextMenuStrip1
            //
            contextMenuStrip1.Items.AddRange(new ToolStripItem[]
            {
                contextEigenschaften,
                contextStandard,
                contextAktiv,
                contextEntfernen
            });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(237, 92);
            //
            // contextEigenschaften
            //
            contextEigenschaften.Image = Properties.Resources.eigenschaftenKlein;
            contextEigenschaften.Name = "contextEigenschaften";
            contextEigenschaften.Size = new Size(236, 22);
            contextEigenschaften.Text = "Eigenschaften anzeigen";
            contextEigenschaften.Click += toolStripMenuItem1_Click;
            //
            // contextStandard
            //
            contextStandard.Image = Properties.Resources.zertifikatKleinStandard;
            contextStandard.Name = "contextStandard";
            contextStandard.Size = new Size(236, 22);
            contextStandard.Text = "Als Standardzertifikat festlegen";
            contextStandard.Click += contextStandard_Click;
            //
            // contextAktiv
            //
            contextAktiv.Image = Properties.Resources.zertifikatKleinAktiv;
            contextAktiv.Name = "contextAktiv";
            contextAktiv.Size = new Size(236, 22);
            contextAktiv.Text = "Als aktives Zertifikat festlegen";
            contextAktiv.Click += contextAktiv_Click;
            //
            // contextEntfernen
            //
            contextEntfernen.Image = Properties.Resources.loeschenKlein;
            contextEntfernen.Name = "contextEntfernen";
            contextEntfernen.Size = new Size(236, 22);
            contextEntfernen.Text = "Zertifikat entfernen..";
            contextEntfernen.Click += contextEntfernen_Click;
            //
            // cboStandard
            //
            cboStandard.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboStandard.DropDownStyle = ComboBoxStyle.DropDownList;
            cboStandard.FormattingEnabled = true;
            cboStandard.Location = new Point(490, 10);
            cboStandard.Name = "cboStandard";
            cboStandard.Size = new Size(136, 21);
            cboStandard.TabIndex = 2;
            toolTip1.SetToolTip(cboStandard, "Das Zertifikat auswählen, dass beim Programmstart immer genutzt werden soll.");
            //
            // cboAktiv
            //
            cboAktiv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboAktiv.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAktiv.FormattingEnabled = true;
            cboAktiv.Location = new Point(490, 39);
            cboAktiv.Name = "cboAktiv";
            cboAktiv.Size = new Size(136, 21);
            cboAktiv.TabIndex = 5;
            toolTip1.SetToolTip(cboAktiv, "Das Zertifikat auswählen, dass für die aktuelle Verarbeitung genutzt werden soll.");
            //
            // c1SuperLabel1
            //
            c1SuperLabel1.AutoSize = true;
            c1SuperLabel1.BackColor = Color.Transparent;
            c1SuperLabel1.Images.Add(new ImageEntry("zertifikatKleinStandard.png", Properties.Resources.zertifikatKleinStandard));
            c1SuperLabel1.Location = new Point(377, 8);
            c1SuperLabel1.Name = "c1SuperLabel1";
            c1SuperLabel1.Size = new Size(107, 25);
            c1SuperLabel1.TabIndex = 1;
            c1SuperLabel1.Text = "<img src='res://zertifikatKleinStandard.png'> &Standardzertifikat:";
            c1SuperLabel1.UseMnemonic = true;
            //
            // c1SuperLabel2
            //
            c1SuperLabel2.AutoSize = true;
            c1SuperLabel2.BackColor = Color.Transparent;
            c1SuperLabel2.Images.Add(new ImageEntry("zertifikatKleinAktiv.png", Properties.Resources.zertifikatKleinAktiv));
            c1SuperLabel2.Location = new Point(377, 37);
            c1SuperLabel2.Name = "c1SuperLabel2";
            c1SuperLabel2.Size = new Size(104, 25);
            c1SuperLabel2.TabIndex = 4;
            c1SuperLabel2.Text = "<img src='res://zertifikatKleinAktiv.png'> &Aktives Zertifikat:";
            c1SuperLabel2.UseMnemonic = true;
            //
            // lblStandard
            //
            lblStandard.AutoSize = true;
            lblStandard.BackColor = Color.Transparent;
            lblStandard.Location = new Point(11, 11);
            lblStandard.Name = "lblStandard";
            lblStandard.Size = new Size(360, 19);
            lblStandard.TabIndex = 0;
            lblStandard.Text = "<b>Beim Start von dakota.ag immer folgendes Zertifikat benutzen:</b>";
            lblStandard.UseMnemonic = true;
            //
            // c1SuperLabel4
            //
            c1SuperLabel4.AutoSize = true;
            c1SuperLabel4.BackColor = Color.Transparent;
            c1SuperLabel4.Location = new Point(11, 40);
            c1SuperLabel4.Name = "c1SuperLabel4";
            c1SuperLabel4.Size = new Size(344, 19);
            c1SuperLabel4.TabIndex = 3;
            c1SuperLabel4.Text = "<b>Für die aktuelle Verarbeitung folgendes Zertifikat benutzen:</b>";
            c1SuperLabel4.UseMnemonic = true;
            //
            // cmdAbbrechen
            //
            cmdAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdAbbrechen.DialogResult = DialogResult.Cancel;
            cmdAbbrechen.Location = new Point(630, 212);
            cmdAbbrechen.Name = "cmdAbbrechen";
            cmdAbbrechen.Size = new Size(113, 26);
            cmdAbbrechen.TabIndex = 9;
            cmdAbbrechen.Text = "&Abbrechen";
            cmdAbbrechen.UseVisualStyleBackColor = true;
            cmdAbbrechen.Visible = false;
            //
            // cmdOk
            //
            cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOk.DialogResult = DialogResult.OK;
            cmdOk.Location = new Point(630, 244);
            cmdOk.Name = "cmdOk";
            cmdOk.Size = new Size(113, 26);
            cmdOk.TabIndex = 10;
            cmdOk.Text = "OK";
            cmdOk.UseVisualStyleBackColor = true;
            cmdOk.Visible = false;
            //
            // ZertifikatsListeForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(748, 276);
            Controls.Add(cmdOk);
            Controls.Add(cmdAbbrechen);
            Controls.Add(c1SuperLabel4);
            Controls.Add(lblStandard);
            Controls.Add(c1SuperLabel2);
            Controls.Add(c1SuperLabel1);
            Controls.Add(cboAktiv);
            Controls.Add(cboStandard);
            Controls.Add(cmdEigenschaften);
            Controls.Add(cmdEntfernen);
            Controls.Add(listZertifikate);
            Name = "ZertifikatsListeForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ZertifikatsListeForm";
            Load += ZertifikatsListeForm_Load;
            Shown += ZertifikatsListeForm_Shown;
            ResizeEnd += ZertifikatsListeForm_ResizeEnd;
            HelpRequested += ZertifikatsListeForm_HelpRequested;
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
