/*
 * Shows the program's certificates in a list, with two drop-downs for the standard and the active
 * certificate, and lets the user view, mark or remove a certificate through buttons, a context
 * menu, double-click or Enter. The list and both drop-downs are filled by
 * DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe, which the standard, active and remove
 * actions call again; afterwards the affected row is found again by comparing its Tag with the
 * certificate number as a string. All changes go to the shared
 * FunktionenCore.KonfigurationGesamt.Zertifikate configuration. Nearly every handler returns at
 * once while IgnoriereEvents is set, so callers can refill or toggle controls without setting off
 * actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Protokoll;

namespace Solratia.dakota.Views
{
    public partial class ZertifikatsListeForm : Form
    {
        #region Properties

        /// <summary>
        /// Flag, das auf das Verwalten des Zertifikate-Arrays zeigt
        /// 
        /// Sollen die Events nicht ausgeführt werden, da zum Bsp. die Steuerelemente nur aktiviert / 
        /// deaktiviert werden sollen, dann kann dieses auf true gesetzt werden.
        /// 
        /// Nach der Ausführung muss wieder auf false gesetzt werden.
        /// </summary>
        public bool IgnoriereEvents { private get; set; }

        #endregion // Properties

        #region Konstruktor

        /// <summary>
        /// Builds the controls, turns on double buffering for the list and picks the window icon
        /// from the program variant.
        /// </summary>
        public ZertifikatsListeForm()
        {
            Solratia.dakota.Views.Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            Solratia.dakota.Views.Formular.DoubleBuffer(listZertifikate);

            // The Kon variant gets the ag icon; every other variant gets the le icon.
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.Kon ? global::Solratia.dakota.Properties.Resources.solratia_ag_icon : global::Solratia.dakota.Properties.Resources.solratia_le_icon;

            // Tooltip auf context-items kopieren
            contextEigenschaften.ToolTipText = toolTip1.GetToolTip(cmdEigenschaften);
            // The context items for standard and active perform the same action as the drop-downs,
            // so they reuse the drop-downs' tooltips rather than those of any button.
            contextStandard.ToolTipText = toolTip1.GetToolTip(cboStandard);
            contextAktiv.ToolTipText = toolTip1.GetToolTip(cboAktiv);
            contextEntfernen.ToolTipText = toolTip1.GetToolTip(cmdEntfernen);
        }

        #endregion // Konstruktor

        #region Event-Handler

        /// <summary>
        /// Methode zur Anpassung der Spaltenbreiten, nach Änderung der Größe des Zertifikate-Dialoges.
        /// </summary>
        public void ResizeColumnHeaders()
        {
            // Every column except the last is sized to its widest cell content.
            for (int i = 0; i < listZertifikate.Columns.Count - 1; i++)
            {
                listZertifikate.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            // A width of -2 makes the ListView size the last column to its header and stretch it
            // over the remaining width, so the list has no gap on the right. The method expects at
            // least one column to exist.
            listZertifikate.Columns[listZertifikate.Columns.Count - 1].Width = -2;
        }

        private void ZertifikatsListeForm_ResizeEnd(object sender, EventArgs e)
        {
            // Called after the user finishes resizing the dialog, because the stretched last
            // column no longer fits the new width.
            ResizeColumnHeaders();
        }

        private void ZertifikatsListeForm_Shown(object sender, EventArgs e)
        {
            // Moves keyboard focus to the list so Enter and the arrow keys work at once.
            listZertifikate.Focus();
            listZertifikate.Select();

            // Selecting the first row raises SelectedIndexChanged, which enables the buttons for
            // that row.
            if (listZertifikate.Items.Count > 0)
            {
                listZertifikate.Items[0].Selected = true;
            }

            // The drop-down handlers are attached only here, once the form is shown, and
            // SelectionChangeCommitted is raised only by a user choice, not when code sets
            // SelectedIndex.
            cboStandard.SelectionChangeCommitted += cboStandard_SelectionChangeCommitted;
            cboAktiv.SelectionChangeCommitted += cboAktiv_SelectionChangeCommitted;
        }

        /// <summary>
        /// Methode zur Behandlung von "KeyDown" bei Betätigung von bestimmten Tasten auf der Tastatur.
        /// In diesem konkreten Fall wird bei Eingabe von [Enter] das Zertifikat angezeigt.
        /// </summary>
        /// <param name="sender">Die Programmkomponente (Senderelement) welche das Ereignis ausgelöst hat.</param>
        /// <param name="e">Argumente (z.B. Ereignisdaten) welche mit dem Ereignis gesendet wurde.</param>
        private void listZertifikate_KeyDown(object sender, KeyEventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Enter opens the properties dialog of the selected certificate, like a double-click.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                ZeigeZertifikatAn();
            }
        }

        /// <summary>
        /// Anzeigen des ausgewählten Zertifikates
        /// </summary>
        private void ZeigeZertifikatAn()
        {
            // Returns without a selection; the caller need not check for one.
            if (listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            // The row's Tag holds the certificate number as text, and it is parsed back to an int
            // to find the certificate.
            string key = listZertifikate.SelectedItems[0].Tag.ToString();
            // Certificates flagged as deleted are skipped, so a row whose certificate was deleted
            // does not open a dialog.
            Zertifikat zertifikat = FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe
                .Where(zertifikat2 => zertifikat2.IstGeloescht == false)
                .FirstOrDefault(zert => zert.ZertifikatsNummer == int.Parse(key));

            if (zertifikat == null)
            {
                Cursor = Cursors.Default;
                return;
            }

            // The dialog returns the subject through betreff; only on OK is the third column
            // (SubItems[2]) updated in place, so the list shows the new subject without a refill.
            if (DakotaGui.ZertifikateVerwalten.ZeigeEinzelnesZertifikatAn(this, zertifikat, out string betreff) == DialogResult.OK)
            {
                listZertifikate.SelectedItems[0].SubItems[2].Text = betreff;
            }
        }

        private void listZertifikate_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            ZeigeZertifikatAn();
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            ZeigeZertifikatAn();
        }

        private void listZertifikate_MouseClick(object sender, MouseEventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            EnableSteuerElemente();

            // The click above refreshes the button states for any mouse button; only a right click
            // goes on to the context menu.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // The menu opens only when the click lies within the focused row, so a right click on
            // empty list space shows nothing.
            if (listZertifikate.FocusedItem.Bounds.Contains(e.Location))
            {
                contextMenuStrip1.Show(Cursor.Position);
            }
        }

        private void SetzeStandardZertifikat(string key)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;

            // The key comes from a drop-down entry or from a row Tag and must parse as a
            // certificate number.
            if (!int.TryParse(key, out int zertifikatsNummer))
            {
                return;
            }

            // A failed change only shows the returned reason; the steps below still run.
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeStandardZertifikat(zertifikatsNummer, out string meldung))
            {
                string msg = "Das Standardzertifikat kann nicht gesetzt werden! " + meldung;
                MsgBox.Show(this, MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Standardzertifikat setzen", msg);
            }

            // The flag is cleared after every attempt, whether or not the change succeeded.
            FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = false;

            // The list and drop-downs are rebuilt so their icons and entries show the new standard
            // certificate.
            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe(this, false);

            // Finds the row whose Tag matches the key, ignoring case, so the same certificate
            // stays selected after the refill; if none matches, nothing is selected.
            List<ListViewItem> items = listZertifikate.Items.Cast<ListViewItem>()
                .Where(item => string.Compare(item.Tag.ToString(), key, StringComparison.OrdinalIgnoreCase) == 0)
                .ToList();
            if (items.Count > 0)
            {
                items[0].Selected = true;
            }

            Cursor = Cursors.Default;
        }

        private void SetzeAktivesZertifikat(string key)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            if (!int.TryParse(key, out int zertifikatsNummer))
            {
                return;
            }

            // Same sequence as for the standard certificate: set it, report a failure, clear the
            // flag, refill, then reselect the row by key.
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeAktivesZertifikat(zertifikatsNummer, out string meldung))
            {
                string msg = "Das Zertifikat kann nicht als aktives Zertifikat festgelegt werden! " + meldung;
                MsgBox.Show(this, MessageBoxIcon.Asterisk, msg, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Aktives Zertifikat setzen", msg);
            }

            FunktionenCore.KonfigurationGesamt.Allgemein.ZertifikatsKenwortAbgefragt = false;

            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe(this, false);
            List<ListViewItem> items = listZertifikate.Items.Cast<ListViewItem>()
                .Where(item => string.Compare(item.Tag.ToString(), key, StringComparison.OrdinalIgnoreCase) == 0)
                .ToList();
            if (items.Count > 0)
            {
                items[0].Selected = true;
            }
        }

        private void cboStandard_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Only ComboBoxItem entries carry a key; anything else is ignored.
            if (!(cboStandard.SelectedItem is ComboBoxItem box))
            {
                return;
            }

            SetzeStandardZertifikat(box.Key);
        }

        private void cboAktiv_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            if (!(cboAktiv.SelectedItem is ComboBoxItem box))
            {
                return;
            }

            SetzeAktivesZertifikat(box.Key);
        }

        private void contextStandard_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Assumes a selected row; the context items are disabled by EnableSteuerElemente while
            // nothing is selected.
            string key = listZertifikate.SelectedItems[0].Tag.ToString();
            for (int i = 0; i < cboStandard.Items.Count; i++)
            {
                // The search ends at the first entry that is not a ComboBoxItem, so later entries
                // are not checked.
                if (!(cboStandard.Items[i] is ComboBoxItem box))
                {
                    return;
                }

                if (string.Compare(box.Key, key, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so
                    // the drop-down is updated to match and the change is applied by the explicit
                    // call. If no entry's key matches, nothing happens.
                    cboStandard.SelectedIndex = i;
                    SetzeStandardZertifikat(key);
                    return;
                }
            }
        }

        private void contextAktiv_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Mirrors contextStandard_Click for the active drop-down.
            string key = listZertifikate.SelectedItems[0].Tag.ToString();
            for (int i = 0; i < cboAktiv.Items.Count; i++)
            {
                if (!(cboAktiv.Items[i] is ComboBoxItem box))
                {
                    return;
                }

                if (string.Compare(box.Key, key, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cboAktiv.SelectedIndex = i;
                    SetzeAktivesZertifikat(key);
                    return;
                }
            }
        }

        private void listZertifikate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            EnableSteuerElemente();
        }

        private void cmdEigenschaften_Click(object sender, EventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            ZeigeZertifikatAn();
        }

        private void listZertifikate_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (IgnoriereEvents)
            {
                return;
            }

            // Assumes the list's ListViewItemSorter was set to a ListViewSorter before the form is
            // used.
            ListViewSorter sorter = (ListViewSorter)listZertifikate.ListViewItemSorter;

            sorter.ColumnToSort = e.Column;
            // The order toggles on every click whatever the column: after ascending on column 0, a
            // click on column 2 sorts column 2 descending.
            sorter.OrderOfSort = sorter.OrderOfSort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;

            Cursor = Cursors.WaitCursor;
            listZertifikate.Sort();
            Cursor = Cursors.Default;
        }

        private void cmdEntfernen_Click(object sender, EventArgs e)
        {
            // The button and the context item share RemoveCertificate, which checks
            // IgnoriereEvents and the selection.
            RemoveCertificate();
        }

        private void contextEntfernen_Click(object sender, EventArgs e)
        {
            RemoveCertificate();
        }

        private void RemoveCertificate()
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
        /// Löscht das Zertifikat aus der Anwendung
        /// </summary>
        private void EntferneZertifikat(string key)
        {
            StringBuilder strMsg = new StringBuilder(string.Empty);
            Zertifikat zertifikat = null;
            // Searches the whole list, deleted entries included, by certificate number.
            foreach (Zertifikat zert in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                if (zert.ZertifikatsNummer == int.Parse(key))
                {
                    zertifikat = zert;

                    // An expired certificate gets only a plain confirmation; the loop stops there.
                    if (zert.Antrag.ZertifikatGueltigBis < DateTime.Now)
                    {
                        strMsg.Append("Wollen Sie das ausgewählte Zertifikat wirklich löschen?");
                        break;
                    }

                    // For a still valid certificate the warning names its role, with standard
                    // taking priority over active, and then notes that a new certificate from the
                    // trust center costs money.
                    if (zert.IstStandardZertifikat)
                    {
                        strMsg.Append("Achtung! Das ausgewählte Zertifikat ist Ihr Standardzertifikat und noch gültig!");
                    }
                    else if (zert.IstAktivesZertifikat)
                    {
                        strMsg.Append("Achtung! Das ausgewählte Zertifikat ist Ihr aktives Zertifikat und noch gültig!");
                    }
                    else
                    {
                        strMsg.Append("Achtung! Das ausgewählte Zertifikat ist noch gültig!");
                    }

                    strMsg.Append(Environment.NewLine + Environment.NewLine);
                    strMsg.Append(@"Das Beantragen eines neuen Zertifikats beim " + DakotaConstant.SolratiaTrustCenter + @" ist kostenpflichtig!");
                    strMsg.Append(Environment.NewLine + Environment.NewLine + "Wollen Sie das ausgewählte Zertifikat trotzdem löschen?");
                }
            }

            // Button2 (No) is the default, so pressing Enter does not delete; only an explicit No
            // returns here.
            if (MsgBox.Show(this, MessageBoxIcon.Question,
                        strMsg.ToString(),
                        FunktionenCore.ProgrammTitel,
                        TaskDialogCommonIcon.Information,
                        "Zertifikat löschen",
                        strMsg.ToString(),
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            if (!int.TryParse(key, out int zertifikatsNummer))
            {
                return;
            }

            // A failed removal shows the reason, but the count check and the refill below still
            // run.
            if (!FunktionenCore.KonfigurationGesamt.Zertifikate.EntferneZertifikat(zertifikat, out string meldung))
            {
                strMsg = new StringBuilder("Das Zertifikat kann nicht gelöscht werden! " + meldung);
                MsgBox.Show(this, MessageBoxIcon.Asterisk, strMsg.ToString(), FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Zertifikat löschen", strMsg.ToString());
            }

            // With no certificates left the program cannot continue; the message inserts the
            // variant name in both {0} places and then asks DakotaGui to end the program, skipping
            // the refill.
            if (FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate < 1)
            {
                strMsg = new StringBuilder(string.Format(DakotaConstant.FormatProvider, "Es sind keine Zertifikate mehr vorhanden! {0} wird jetzt beendet. Starten Sie {0} erneut, um ein neues Zertifikat zu beantragen!", Variante.GetName(FunktionenCore.ProgrammArgumente.DakotaVariante)));
                MsgBox.Show(this, MessageBoxIcon.Asterisk, strMsg.ToString(), FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information, "Keine Zertifikate vorhanden", strMsg.ToString());

                DakotaGui.MenueSteuerung(MenueSelection.Beenden);
                return;
            }

            // Rebuilds the list after the removal and selects the first row, since the removed row
            // no longer exists.
            DakotaGui.ZertifikateVerwalten.FuelleZertifikatsListe(this, true);
            if (listZertifikate.Items.Count > 0)
            {
                listZertifikate.Items[0].Selected = true;
            }

            // Called explicitly so the buttons match the new list even when the selection did not
            // change.
            EnableSteuerElemente();
        }

        #endregion // Event-Handler

        #region Public-Methoden

        /// <summary>
        /// Schaltet Steuerelemente aktiv und passiv.
        /// </summary>
        public void EnableSteuerElemente()
        {
            // The list and each drop-down are enabled only when they hold entries.
            listZertifikate.Enabled = listZertifikate.Items.Count > 0;
            cboStandard.Enabled = cboStandard.Items.Count > 0;
            cboAktiv.Enabled = cboAktiv.Items.Count > 0;

            // Properties needs an enabled list with a selection; removing and the two context
            // actions need only a selection.
            cmdEigenschaften.Enabled = listZertifikate.Enabled && listZertifikate.SelectedItems.Count > 0;
            contextEigenschaften.Enabled = listZertifikate.Enabled && listZertifikate.SelectedItems.Count > 0;

            cmdEntfernen.Enabled = listZertifikate.SelectedItems.Count > 0;
            contextEntfernen.Enabled = listZertifikate.SelectedItems.Count > 0;

            contextAktiv.Enabled = listZertifikate.SelectedItems.Count > 0;
            contextStandard.Enabled = listZertifikate.SelectedItems.Count > 0;
            // Without a selection every selection-dependent control stays disabled from the lines
            // above.
            if (listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            // The row's image index limits the actions: 0 blocks removing and both marking
            // actions, 1 blocks only "set active" and 2 blocks only "set standard". For example,
            // index 1 leaves Remove and "set standard" enabled and "set active" disabled.
            cmdEntfernen.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 0;
            contextEntfernen.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 0;

            contextAktiv.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 1 && listZertifikate.SelectedItems[0].ImageIndex != 0;
            contextStandard.Enabled = listZertifikate.SelectedItems[0].ImageIndex != 2 && listZertifikate.SelectedItems[0].ImageIndex != 0;
        }

        #endregion // Public-Methoden

        #region Event-Handler

        private void ZertifikatsListeForm_Load(object sender, EventArgs e)
        {
            // The window title is set at load from the program title.
            Text = "Konfigurationsassistent von " + FunktionenCore.ProgrammTitel + " - Zertifikate verwalten";
        }

        private void ZertifikatsListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 or the help button opens the program's help file, passing the fixed value 1180.
            Solratia.dakota.Views.Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1180);
        }

        #endregion // Event-Handler
    } //Ende Klasse ZertifikatsListeForm
} //Ende Namespace
