/*
 * Shows the certificates held by a ZertifikatsListeController in a sortable details list and two
 * drop-down lists, and lets the user open, remove, or mark a certificate as standard or active.
 * Each list row's Tag and each combo item's Key hold the certificate number as a string, and that
 * key ties rows, combo entries, controller entries and configuration entries together. After a
 * change, RefreshListView rebuilds the rows from the controller and ends in EnableSteuerElemente,
 * so the buttons and context menu entries match the selected row. While ReloadView runs, the
 * IgnoriereEvents flag is set, and most handlers return early until it is cleared. The combo box
 * handlers are attached only in Load, after the first fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using SOLRATIA.dakota.CryptServices;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.Datentypen;
using SOLRATIA.dakota.Konstanten;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Controls;
using SOLRATIA.dakota.DakotaGui.Enumeration;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.Stammdaten;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui.Views
{
    /// <summary>
    /// Zeigt eine Liste der verfügbaren/erzeugten Zertifikate an.
    /// </summary>
    public partial class ZertifikatsListeForm : Form
    {
        #region Fields

        /// <summary>
        /// Gibt an ob die initiale Struktur der ListView bereits aufgebaut wurde.
        /// </summary>
        private bool _listViewInitialized;

        #endregion

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ZertifikatsListeForm"/> Klasse.
        /// </summary>
        /// <param name="serviceProvider">Der Service-Provider für die Abhängigkeitsinjektion.</param>
        /// <param name="variante">Die aktuelle Variante.</param>
        /// <param name="dakotaGui">Die Hauptinstanz der GUI.</param>
        public ZertifikatsListeForm(IServiceProvider serviceProvider, Variante.Variante variante, DakotaGui dakotaGui)
        {
            // The form checks all three arguments before using any of them, so a missing argument
            // fails here rather than later inside a handler.
            ArgumentNullException.ThrowIfNull(serviceProvider, nameof(serviceProvider));
            ArgumentNullException.ThrowIfNull(variante, nameof(variante));
            ArgumentNullException.ThrowIfNull(dakotaGui, nameof(dakotaGui));

            // The provider is stored first because the services below and the Logger property are
            // resolved from it. The Logger property resolves the logger again on each access.
            ServiceProvider = serviceProvider;
            Gui = dakotaGui;
            MessageBoxService = ServiceProvider.GetRequiredService<IMessageBoxService>();
            FormularHelper = ServiceProvider.GetRequiredService<FormularHelper>();
            CryptServices = ServiceProvider.GetRequiredService<SOLRATIA.dakota.CryptServices.CryptServices>();
            // The controller is created here rather than taken from the provider, so each form
            // gets its own controller. It stays empty until ReloadView calls Load.
            Controller = new ZertifikatsListeController();

            // Called before InitializeComponent, so the font setting is applied to the form before
            // the designer creates and adds the child controls.
            FormularHelper.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            // Must come after InitializeComponent, because listZertifikate is only created there.
            this.listZertifikate.DoubleBuffer();

            // The window icon is taken from the variant passed to the constructor, not from the
            // designer resources.
            FormExtension.SetVarianteIcon(this, variante);

            // Tooltips initialisieren.
            this.contextEigenschaften.ToolTipText = this.toolTip1.GetToolTip(this.cmdEigenschaften);
            // Each context menu entry reuses the tooltip text of its button or combo box, so the
            // texts are kept in one place: the SetToolTip calls in the designer. This only works
            // after InitializeComponent has created toolTip1.
            this.contextStandard.ToolTipText = this.toolTip1.GetToolTip(this.cboStandard);
            this.contextAktiv.ToolTipText = this.toolTip1.GetToolTip(this.cboAktiv);
            this.contextEntfernen.ToolTipText = this.toolTip1.GetToolTip(this.cmdEntfernen);
        }

        #region Properties

        /// <summary>
        /// Gibt an ob Events ignoriert werden sollen. Wird während Datenwechsel gesetzt.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IgnoriereEvents { private get; set; }

        /// <summary>
        /// Gets den Controller für die Zertifikatsverwaltung.
        /// </summary>
        private ZertifikatsListeController Controller { get; }

        /// <summary>
        /// Gets die Cryptfunktionen für die Zertifikatserstellung.
        /// </summary>
        private SOLRATIA.dakota.CryptServices.CryptServices CryptServices { get; }

        /// <summary>
        /// Gets den FormularHelper zur Formular-Hilfe.
        /// </summary>
        private FormularHelper FormularHelper { get; }

        /// <summary>
        /// Gets die Hauptinstanz der GUI.
        /// </summary>
        private DakotaGui Gui { get; }

        /// <summary>
        /// Gets den Logger für diese Klasse.
        /// </summary>
        private ILogger<ZertifikatsListeForm> Logger => ServiceProvider.GetRequiredService<ILogger<ZertifikatsListeForm>>();

        /// <summary>
        /// Gets dem MessageBoxService.
        /// </summary>
        private IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Gets dem ServiceProvider.
        /// </summary>
        private IServiceProvider ServiceProvider { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Aktiviert/deaktiviert die Steuerelemente je nach Zustand.
        /// </summary>
        public void EnableSteuerElemente()
        {
            // The list and both combos are disabled when they hold no entries. For example, with
            // zero certificates, all three are disabled.
            this.listZertifikate.Enabled = this.listZertifikate.Items.Count > 0;
            this.cboStandard.Enabled = this.cboStandard.Items.Count > 0;
            this.cboAktiv.Enabled = this.cboAktiv.Items.Count > 0;

            // MultiSelect is off, so the count is 0 or 1. With no selection, item is null, and
            // only the Eigenschaften entries depend on this check.
            var item = this.listZertifikate.SelectedItems.Count == 1 ? this.listZertifikate.SelectedItems[0] : null;
            this.cmdEigenschaften.Enabled = item != null;
            this.contextEigenschaften.Enabled = item != null;

            // Without a selected row, no action that needs a certificate can be offered.
            if (item == null)
            {
                this.cmdEntfernen.Enabled = false;
                this.contextEntfernen.Enabled = false;
                this.contextAktiv.Enabled = false;
                this.contextStandard.Enabled = false;
                return;
            }

            // The Tag must be a numeric string, as set in RefreshListView. Any other Tag disables
            // all row actions instead of throwing.
            if (item.Tag is not string key || !int.TryParse(key, out int nummer))
            {
                this.cmdEntfernen.Enabled = false;
                this.contextEntfernen.Enabled = false;
                this.contextAktiv.Enabled = false;
                this.contextStandard.Enabled = false;
                return;
            }

            // The flags come from the controller's entry, not from the row text. A row whose
            // number the controller no longer knows is treated like no selection.
            var dto = this.Controller.FindByNummer(nummer);
            if (dto == null)
            {
                this.cmdEntfernen.Enabled = false;
                this.contextEntfernen.Enabled = false;
                this.contextAktiv.Enabled = false;
                this.contextStandard.Enabled = false;
                return;
            }

            // A deleted certificate can't be removed again, made active or made standard. For
            // example, an active, non-deleted row enables Entfernen and Standard but not Aktiv.
            this.cmdEntfernen.Enabled = !dto.IstGeloescht;
            this.contextEntfernen.Enabled = this.cmdEntfernen.Enabled;
            this.contextAktiv.Enabled = !dto.IstAktiv && !dto.IstGeloescht;
            this.contextStandard.Enabled = !dto.IstStandard && !dto.IstGeloescht;
        }

        /// <summary>
        /// Führt ein vollständiges Reload der View durch.
        /// </summary>
        /// <param name="fuelleComboBoxen">Gibt an ob die ComboBoxen neu befüllt werden sollen.</param>
        public void ReloadView(bool fuelleComboBoxen)
        {
            // The try/finally clears IgnoriereEvents and updates the controls even if loading
            // throws, so the form never stays stuck ignoring events.
            try
            {
                // Set first so that selection changes caused by clearing and refilling the list
                // and combos don't run handlers against half-built data.
                this.IgnoriereEvents = true;

                // The columns must exist before RefreshListView adds subitems and before
                // ResizeColumnHeaders indexes the last column. The flag inside makes repeat calls
                // cheap.
                this.InitializeListViewStructure();
                // Fills Controller.Zertifikate, which RefreshListView and FillCombos both read. It
                // has to run before them.
                this.Controller.Load();
                this.RefreshListView();

                // Passing false keeps the current combo entries and their selection. Only Load
                // passes true here.
                if (fuelleComboBoxen)
                {
                    this.FillCombos();
                }
            }
            finally
            {
                this.IgnoriereEvents = false;
                this.EnableSteuerElemente();
            }
        }

        /// <summary>
        /// Ändert die Größe der Spaltenüberschriften so, dass sie den verfügbaren Platz ausfüllen.
        /// </summary>
        public void ResizeColumnHeaders()
        {
            // Every column except the last is sized to its widest cell. It expects at least one
            // column, which InitializeListViewStructure provides.
            for (int i = 0; i < this.listZertifikate.Columns.Count - 1; i++)
            {
                this.listZertifikate.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.ColumnContent);
            }

            // A width of -2 is the Windows Forms value for sizing by the header. For the last
            // column, it stretches the column to fill the remaining width of the list.
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].Width = -2;
        }

        /// <summary>
        /// SelectionChangeCommitted is raised only for selections made by the user, not when
        /// FillCombos or the context handlers set SelectedIndex or SelectedItem in code. This
        /// handler therefore runs only for real user choices.
        /// </summary>
        private void cboAktiv_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // When nothing is selected, SelectedItem is null and fails the pattern, so no
            // certificate is changed.
            if (this.cboAktiv.SelectedItem is not ComboBoxItem item)
            {
                return;
            }

            this.SetzeAktivesZertifikat(item.Key);
        }

        private void cboStandard_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            if (this.cboStandard.SelectedItem is not ComboBoxItem item)
            {
                return;
            }

            this.SetzeStandardZertifikat(item.Key);
        }

        /// <summary>
        /// Shares ZeigeZertifikatAn with the Enter key, the double-click and the context menu
        /// entry, so all four open the same dialog.
        /// </summary>
        private void cmdEigenschaften_Click(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            this.ZeigeZertifikatAn();
        }

        /// <summary>
        /// No IgnoriereEvents check here, because RemoveCertificate performs it itself. The same
        /// goes for contextEntfernen_Click.
        /// </summary>
        private void cmdEntfernen_Click(object sender, EventArgs e)
        {
            this.RemoveCertificate();
        }

        private void contextAktiv_Click(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // Takes the key from the selected list row and looks up the combo entry with the same
            // key, so the combo shows the choice made through the menu.
            var item = this.listZertifikate.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (item?.Tag is not string key)
            {
                return;
            }

            // If the key isn't found in cboAktiv, for example because the combos haven't been
            // filled yet, the loop ends and nothing is changed.
            foreach (var combo in this.cboAktiv.Items)
            {
                if (combo is ComboBoxItem cbi && string.Equals(cbi.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    // Setting SelectedItem in code doesn't raise SelectionChangeCommitted, so
                    // SetzeAktivesZertifikat is called explicitly and runs only once.
                    this.cboAktiv.SelectedItem = cbi;
                    this.SetzeAktivesZertifikat(key);
                    break;
                }
            }
        }

        private void contextEntfernen_Click(object sender, EventArgs e)
        {
            this.RemoveCertificate();
        }

        private void contextStandard_Click(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // Same steps as contextAktiv_Click, but for cboStandard and the standard certificate.
            if (this.listZertifikate.SelectedItems.Count == 0 || this.listZertifikate.SelectedItems[0].Tag is not string key)
            {
                return;
            }

            foreach (var combo in this.cboStandard.Items)
            {
                if (combo is ComboBoxItem cbi && string.Equals(cbi.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    this.cboStandard.SelectedItem = cbi;
                    this.SetzeStandardZertifikat(key);
                    break;
                }
            }
        }

        /// <summary>
        /// Entfernt ein Zertifikat aus der Liste und der Konfiguration.
        /// </summary>
        /// <param name="key">Der Schlüssel des zu entfernenden Zertifikats.</param>
        private void EntferneZertifikat(string key)
        {
            // The confirmation text is built from the global configuration list, not from the
            // controller, by matching the entry whose number equals the key.
            var richtext = new StringBuilder(string.Empty);

            foreach (Zertifikat item in FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
            {
                // The key is the number string from the row's Tag, so for example key "3" matches
                // the entry with ZertifikatsNummer 3.
                if (item.ZertifikatsNummer == int.Parse(key))
                {
                    // An expired certificate gets only the plain question, and the loop stops. The
                    // warnings below are only for certificates that are still valid.
                    if (item.Antrag.ZertifikatGueltigBis < DateTime.Now)
                    {
                        richtext.Append("Wollen Sie das ausgewählte Zertifikat wirklich löschen?");
                        break;
                    }

                    // Standard is checked before active, so a valid certificate that is both gets
                    // the standard warning.
                    if (item.IstStandardZertifikat)
                    {
                        richtext.Append("Achtung! Das ausgewählte Zertifikat ist Ihr Standardzertifikat und noch gültig!");
                    }
                    else if (item.IstAktivesZertifikat)
                    {
                        richtext.Append("Achtung! Das ausgewählte Zertifikat ist Ihr aktives Zertifikat und noch gültig!");
                    }
                    else
                    {
                        richtext.Append("Achtung! Das ausgewählte Zertifikat ist noch gültig!");
                    }

                    // Every warning for a valid certificate ends with the same two extra
                    // paragraphs: one about the fee for a new certificate and one repeating the
                    // question.
                    richtext.Append($"{Environment.NewLine}{Environment.NewLine}");
                    richtext.Append(
                        $"Das Beantragen eines neuen Zertifikats beim {DakotaConstant.SolratiaTrustCenter} ist kostenpflichtig!");
                    richtext.Append(
                        $"{Environment.NewLine}{Environment.NewLine}Wollen Sie das ausgewählte Zertifikat trotzdem löschen?");
                }
            }

            // Abfrage, ob das Zertifikat gelöscht werden soll.
            if (this.MessageBoxService.Show(this, MessageBoxIcon.Question, richtext.ToString(),
                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            // Parsed again here because the removal call takes a number, while the message text
            // above works on the string key.
            if (!int.TryParse(key, out int nummer))
            {
                return;
            }

            // If removal fails, the reason from the controller is shown, but the method goes on to
            // the count check and the refresh below.
            if (!this.Controller.Remove(nummer, out string fehlertext))
            {
                richtext = new StringBuilder("Das Zertifikat kann nicht gelöscht werden! " + fehlertext);
                this.MessageBoxService.Show(this, MessageBoxIcon.Information, richtext.ToString());
            }

            // The count is read from the global configuration after removal. With zero
            // certificates left, the form doesn't refresh and asks the main GUI to quit instead.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.AnzahlZertifikate < 1)
            {
                // Kein Zertifikat mehr vorhanden, das Programm wird beendet.
                richtext = new StringBuilder($"Es sind keine Zertifikate mehr vorhanden! " +
                                             $"{FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} wird jetzt beendet. " +
                                             $"Starten Sie {FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name} erneut, " +
                                             "um ein neues Zertifikat zu beantragen!");
                this.MessageBoxService.Show(this, MessageBoxIcon.Information, richtext.ToString());
                this.Gui.MenueSteuerung(MenueSelection.Beenden);
                return;
            }

            // Ansicht aktualisieren.
            this.RefreshListView();
            // The combos are refilled because the removed certificate must vanish from both
            // drop-down lists, not only from the list view.
            this.FillCombos();

            // Clearing the list dropped the selection, so the first row is selected again and the
            // buttons are enabled for it.
            if (this.listZertifikate.Items.Count > 0)
            {
                this.listZertifikate.Items[0].Selected = true;
            }

            this.EnableSteuerElemente();
        }

        /// <summary>
        /// Belegt die ComboBoxen mit den verfügbaren Zertifikaten.
        /// </summary>
        private void FillCombos()
        {
            // Both combos are cleared, so repeated calls don't add duplicate entries.
            this.cboStandard.Items.Clear();
            this.cboAktiv.Items.Clear();

            foreach (ZertifikatDto dto in this.Controller.Zertifikate)
            {
                // The Key matches the row Tag format from RefreshListView. A blank Bezeichnung is
                // shown as "Zertifikat für" plus the Id, for example "Zertifikat für 12345" when
                // Id is "12345".
                var item = new ComboBoxItem
                {
                    Key = dto.ZertifikatsNummer.ToString(),
                    Value = string.IsNullOrWhiteSpace(dto.Bezeichnung)
                        ? "Zertifikat für " + dto.Id
                        : dto.Bezeichnung
                };

                // The same ComboBoxItem instance is added to both combos. SelectedIndex points at
                // the item just added, which is always the last one.
                this.cboStandard.Items.Add(item);

                // If no entry is flagged as standard, the combo is left with no selection after
                // Clear. If several are flagged, the last one wins.
                if (dto.IstStandard)
                {
                    this.cboStandard.SelectedIndex = this.cboStandard.Items.Count - 1;
                }

                this.cboAktiv.Items.Add(item);

                if (dto.IstAktiv)
                {
                    this.cboAktiv.SelectedIndex = this.cboAktiv.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Initialisiert die Struktur der ListView (Spaltenüberschriften und ImageList).
        /// </summary>
        private void InitializeListViewStructure()
        {
            // The flag ensures that the columns, image list and sorter are built only once per
            // form. Later reloads reuse them, and the chosen sort column and order are kept.
            if (this._listViewInitialized)
            {
                return;
            }

            this.listZertifikate.Columns.Clear();

            // The first column's header comes from the variant's IdBezeichnung. It shows dto.Id,
            // the row's main text.
            this.listZertifikate.Columns.Add(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung);
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;

            this.listZertifikate.Columns.Add("Institution/Firma");
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;

            this.listZertifikate.Columns.Add("Bezeichnung");
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;

            this.listZertifikate.Columns.Add("Übertragungsart");
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Left;

            // The two validity columns are tagged "Datum", and RefreshListView gives the matching
            // subitems the same tag.
            this.listZertifikate.Columns.Add("gültig von");
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].Tag = "Datum";

            this.listZertifikate.Columns.Add("gültig bis");
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].TextAlign = HorizontalAlignment.Center;
            this.listZertifikate.Columns[this.listZertifikate.Columns.Count - 1].Tag = "Datum";

            // The order of the images fixes their indexes: ohne 0, aktiv 1, standard 2, abgelaufen
            // 3, importiert 4. RefreshListView uses these numbers directly, so reordering the list
            // changes the icons.
            var imagelist = new ImageList();
            imagelist.Images.Add("ohne", Resources.zertifikatKlein);
            imagelist.Images.Add("aktiv", Resources.zertifikatKleinAktiv);
            imagelist.Images.Add("standard", Resources.zertifikatKleinStandard);
            imagelist.Images.Add("abgelaufen", Resources.zertifikatKleinAbgelaufen);
            imagelist.Images.Add("importiert", Resources.zertifikatKleinImportiert);

            this.listZertifikate.SmallImageList = imagelist;
            this.listZertifikate.LargeImageList = imagelist;

            // The initial sort is by the first column, ascending. ColumnClick changes this same
            // sorter instance later.
            this.listZertifikate.ListViewItemSorter = new ListViewSorter(0, SortOrder.Ascending);

            this._listViewInitialized = true;
        }

        /// <summary>
        /// Spaltensortierung wurde geändert.
        /// </summary>
        /// <param name="sender">Das Objekt, von dem das Ereignis ausgelöst wurde.</param>
        /// <param name="e">Die <see cref="ColumnClickEventArgs" /> Instanz mit den Ereignisdaten.</param>
        private void listZertifikate_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // The sorter is set in InitializeListViewStructure. A click before that, or after the
            // sorter was replaced with another type, is logged and ignored.
            if (this.listZertifikate.ListViewItemSorter is not ListViewSorter sorter)
            {
                this.Logger.LogError("ListViewItemSorter ist null. Sortierung kann nicht durchgeführt werden.");
                return;
            }

            // The order is toggled even when a different column is clicked. For example, after an
            // ascending sort on column 0, a click on column 4 sorts column 4 descending.
            sorter.ColumnToSort = e.Column;
            sorter.OrderOfSort = sorter.OrderOfSort == SortOrder.Ascending
                ? SortOrder.Descending
                : SortOrder.Ascending;

            // The wait cursor is shown only for the duration of the sort and reset right after.
            this.Cursor = Cursors.WaitCursor;

            this.listZertifikate.Sort();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Tastendruck im Listenfeld.
        /// </summary>
        /// <param name="sender">Das Objekt, von dem das Ereignis ausgelöst wurde.</param>
        /// <param name="e">Die <see cref="KeyEventArgs" /> Instanz mit den Ereignisdaten.</param>
        private void listZertifikate_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // Enter on the list opens the selected certificate, the same as a double-click.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                this.ZeigeZertifikatAn();
            }
        }

        /// <summary>
        /// Ein Objekt im Listenfeld wurde mit der Maus betätigt.
        /// </summary>
        /// <param name="sender">Das Objekt, von dem das Ereignis ausgelöst wurde.</param>
        /// <param name="e">Die <see cref="MouseEventArgs" /> Instanz mit den Ereignisdaten.</param>
        private void listZertifikate_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // The controls are updated on every click, so the context menu entries reflect the row
            // under the mouse before the menu opens.
            this.EnableSteuerElemente();

            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // The menu appears only when the right click lands on the focused row. A right click
            // on empty space or on another area shows nothing.
            if (this.listZertifikate.FocusedItem != null)
            {
                if (this.listZertifikate.FocusedItem.Bounds.Contains(e.Location))
                {
                    // The menu is shown at the screen position of the cursor, because the form
                    // opens it itself rather than through a ContextMenuStrip property on the list.
                    this.contextMenuStrip1.Show(Cursor.Position);
                }
            }
        }

        /// <summary>
        /// Ein Objekt im Listenfeld wurde doppelt mit der Maus betätigt.
        /// </summary>
        /// <param name="sender">Das Objekt, von dem das Ereignis ausgelöst wurde.</param>
        /// <param name="e">Die <see cref="MouseEventArgs" /> Instanz mit den Ereignisdaten.</param>
        private void listZertifikate_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            this.ZeigeZertifikatAn();
        }

        /// <summary>
        /// Keeps the buttons in line with keyboard selection changes, which MouseClick doesn't
        /// cover.
        /// </summary>
        private void listZertifikate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            this.EnableSteuerElemente();
        }

        /// <summary>
        /// Aktualisiert die Anzeige der Liste.
        /// </summary>
        private void RefreshListView()
        {
            // Safe to call repeatedly, because the guard flag turns repeat calls into no-ops. It
            // lets RefreshListView be called without ReloadView.
            this.InitializeListViewStructure();

            // BeginUpdate suspends repainting while all rows are cleared and re-added. Clearing
            // also drops the selection, so callers reselect afterwards.
            this.listZertifikate.BeginUpdate();
            this.listZertifikate.Items.Clear();

            foreach (ZertifikatDto dto in this.Controller.Zertifikate)
            {
                // The first flag that holds picks the icon: active, then standard, then expired,
                // then imported, else none. For example, a certificate that is both standard and
                // expired shows index 2.
                var imageIndex = dto.IstAktiv
                    ? 1
                    : dto.IstStandard
                        ? 2
                        : dto.IstAbgelaufen
                            ? 3
                            : dto.IsImported ? 4 : 0;

                // The row text is the Id. The Tag holds the certificate number as a string, which
                // every other method uses as the key.
                var item = new ListViewItem(dto.Id, imageIndex) { Tag = dto.ZertifikatsNummer.ToString() };
                item.SubItems.Add(dto.Institution);
                item.SubItems.Add(dto.Bezeichnung);
                item.SubItems.Add(dto.Uebertragungsart);
                // Dates are shown as day.month.year, for example 05.03.2024. A missing date gives
                // an empty cell instead of a default date.
                item.SubItems.Add(dto.GueltigVon.HasValue ? $"{dto.GueltigVon:dd.MM.yyyy}" : string.Empty);
                item.SubItems[item.SubItems.Count - 1].Tag = "Datum";
                item.SubItems.Add(dto.GueltigBis.HasValue ? $"{dto.GueltigBis:dd.MM.yyyy}" : string.Empty);
                item.SubItems[item.SubItems.Count - 1].Tag = "Datum";

                this.listZertifikate.Items.Add(item);
            }

            this.listZertifikate.EndUpdate();
            // Sorting after EndUpdate uses the sorter's current column and order, so a sort chosen
            // by the user survives a refresh.
            this.listZertifikate.Sort();
            this.ResizeColumnHeaders();

            this.EnableSteuerElemente();
        }

        /// <summary>
        /// Entfernt das markierte Zertifikat.
        /// </summary>
        private void RemoveCertificate()
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // With no selected row there is nothing to remove. Otherwise, the row's Tag string is
            // handed to EntferneZertifikat.
            if (this.listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            var item = this.listZertifikate.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (item?.Tag is not string key)
            {
                return;
            }

            this.EntferneZertifikat(key);
        }

        /// <summary>
        /// Wählt ein Item anhand seines Schlüssels im Listenfeld aus.
        /// </summary>
        /// <param name="key">Der Schlüssel des Zertifikats.</param>
        private void SelectItemByKey(string key)
        {
            // Ordinal string comparison of the Tag with the key. Only the first match is selected,
            // and with MultiSelect off, this replaces any earlier selection.
            foreach (ListViewItem item in this.listZertifikate.Items)
            {
                if (item.Tag?.ToString() == key)
                {
                    item.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Setzt das angegebene Zertifikat als aktiv.
        /// </summary>
        /// <param name="key">Der Schlüssel des Zertifikats.</param>
        private void SetzeAktivesZertifikat(string key)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // A key that isn't a number is ignored without changing anything.
            if (!int.TryParse(key, out int nummer))
            {
                return;
            }

            // Only the list is rebuilt here. The combos keep their entries and the selection
            // already set by the user or by the context menu handler.
            this.Controller.SetAktiv(nummer);
            this.RefreshListView();
            this.SelectItemByKey(key);
        }

        /// <summary>
        /// Setzt das angegebene Zertifikat als Standard.
        /// </summary>
        /// <param name="key">Der Schlüssel des Zertifikats.</param>
        private void SetzeStandardZertifikat(string key)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            // The wait cursor is reset on both exits: the early one for a non-numeric key and the
            // normal one after the refresh.
            this.Cursor = Cursors.WaitCursor;

            if (!int.TryParse(key, out int nummer))
            {
                this.Cursor = Cursors.Default;
                return;
            }

            // The refresh rebuilds the icons, so the new standard row shows the standard image.
            // The row is then selected again by its key.
            this.Controller.SetStandard(nummer);
            this.RefreshListView();
            this.SelectItemByKey(key);

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Zeigt das Einzelzertifikat-Fenster an. Das angezeigte Zertifikat wird bei "OK"
        /// in der Zertifikatsverwaltung gespeichert.
        /// </summary>
        /// <param name="zertifikat">Das anzuzeigende Zertifikat.</param>
        /// <param name="neueBezeichnung">Gibt die geänderte Bezeichnung zurück.</param>
        /// <returns>DialogResult des Formulars.</returns>
        private DialogResult ShowSingleCertificate(Zertifikat zertifikat, out string neueBezeichnung)
        {
            // Preset so the out value is defined on every return path, including Cancel.
            neueBezeichnung = string.Empty;

            using ZertifikatEinzelnForm form = new ZertifikatEinzelnForm(this.ServiceProvider, FunktionenCore.FunktionenCore.ProgrammArgumente.Variante, this.CryptServices, this.MessageBoxService, this.FormularHelper)
            {
                Zertifikat = zertifikat
            };

            // Resets the wait cursor set by ZeigeZertifikatAn, so the modal dialog doesn't open
            // with a busy cursor.
            this.Cursor = Cursors.Default;
            var result = form.ShowDialog(this);
            // Any result other than OK returns without changing the certificate or the
            // configuration.
            if (result != DialogResult.OK)
            {
                return result;
            }

            neueBezeichnung = form.Bezeichnung;

            // Assigned to the object before saving, because SetzeZertifikat below reads the new
            // Bezeichnung from it.
            zertifikat.Bezeichnung = neueBezeichnung;

            // Änderungen in die Konfiguration übernehmen.
            if (FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.SetzeZertifikat(zertifikat.ZertifikatsVerzeichnis,
                    zertifikat.Bezeichnung, zertifikat.Sicherheitsfrage, zertifikat.Sicherheitsantwort, out string fehlertext))
            {
                return DialogResult.OK;
            }

            // A failed save is reported and returned as Cancel, so ZeigeZertifikatAn doesn't copy
            // the new designation into the controller's entry.
            this.MessageBoxService.Show(this, MessageBoxIcon.Information, "Das Zertifikat kann nicht gespeichert werden! " + fehlertext);
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Click handler of the "Eigenschaften anzeigen" context menu entry (contextEigenschaften).
        /// It opens the same dialog as the button.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (this.IgnoriereEvents)
            {
                return;
            }

            this.ZeigeZertifikatAn();
        }

        /// <summary>
        /// Zeigt die Eigenschaften des markierten Zertifikats an.
        /// </summary>
        private void ZeigeZertifikatAn()
        {
            if (this.listZertifikate.SelectedItems.Count == 0)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            var item = this.listZertifikate.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (item?.Tag is not string key)
            {
                return;
            }

            // Deleted certificates are skipped, so a selected row for a deleted certificate opens
            // no dialog.
            var zertifikat = FunktionenCore.FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe
                .Where(z => !z.IstGeloescht)
                .FirstOrDefault(z => z.ZertifikatsNummer == int.Parse(key));

            this.Cursor = Cursors.Default;
            if (zertifikat == null)
            {
                return;
            }

            // Only after a successful save is the new designation copied into the controller's
            // entry, so the rebuilt row shows it without reloading from the controller.
            if (this.ShowSingleCertificate(zertifikat, out string neueBezeichnung) == DialogResult.OK)
            {
                var dto = this.Controller.FindByNummer(zertifikat.ZertifikatsNummer);
                if (dto != null)
                {
                    dto.Bezeichnung = neueBezeichnung;
                }

                this.RefreshListView();
            }
        }

        private void ZertifikatsListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help file at the fixed topic number given here.
            this.FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1180);
        }

        private void ZertifikatsListeForm_Load(object sender, EventArgs e)
        {
            // Replaces the designer's placeholder title and label text with the caption and
            // variant name known at run time.
            this.Text = "Konfigurationsassistent von " + this.MessageBoxService.Caption + " - Zertifikate verwalten";
            this.lblStandard.Text = "<b>Beim Start von " + FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.Name + " immer folgendes Zertifikat benutzen:</b>";

            // Loads the controller and fills the list and both combos before the combo handlers
            // are attached, so setting the initial combo selection can't change any certificate.
            this.ReloadView(true);

            // Removing the handler before adding it keeps exactly one subscription, even if Load
            // runs more than once.
            this.cboStandard.SelectionChangeCommitted -= this.cboStandard_SelectionChangeCommitted;
            this.cboStandard.SelectionChangeCommitted += this.cboStandard_SelectionChangeCommitted;

            this.cboAktiv.SelectionChangeCommitted -= this.cboAktiv_SelectionChangeCommitted;
            this.cboAktiv.SelectionChangeCommitted += this.cboAktiv_SelectionChangeCommitted;
        }

        private void ZertifikatsListeForm_ResizeEnd(object sender, EventArgs e)
        {
            this.ResizeColumnHeaders();
        }

        private void ZertifikatsListeForm_Shown(object sender, EventArgs e)
        {
            // Gives the list keyboard focus, so Enter works at once.
            this.listZertifikate.Focus();
            this.listZertifikate.Select();

            // Selecting the first row raises SelectedIndexChanged, which enables the buttons for
            // that row.
            if (this.listZertifikate.Items.Count > 0)
            {
                this.listZertifikate.Items[0].Selected = true;
            }
        }

        #endregion
    }
}
