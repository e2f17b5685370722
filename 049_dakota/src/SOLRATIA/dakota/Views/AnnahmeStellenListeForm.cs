/*
 * Shows Annahmestellen in a details ListView. The list can be sorted by the clicked column, and
 * the selected row opens in AnnahmeStelleEinzelnForm. Only rows with image index 2 or 3 can have
 * their e-mail address edited or be deleted. Deleting works from the details dialog (only when
 * IsDavVersion is set) or from the context menu. Edits and deletions go through
 * ChangeAnnahmestelle or DeleteAnnahmestellen into SaveAnnahmestellenListe. That method applies
 * them to the shared FunktionenCore.KonfigurationGesamt.Annahmestellen list twice, once for the
 * standard data and once for the data loaded from AnnahmestZusatz.ini, writing each file back and,
 * for deletions, also cleaning certificates. Failures are shown only in dialog or OLE mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Solratia.dakota.Views.Controls;

using C1.Win.C1Win7Pack;
using Solratia.dakota.Crypt;
using Solratia.dakota.FunktionenCore;
using Solratia.dakota.ProgArg;

namespace Solratia.dakota.Views
{
  /// <summary>
  /// ZeigeAnnahmeStelleAn maps row sub-items 0 to 12 onto the detail form's text boxes, so every
  /// row needs at least 13 sub-items. SaveAnnahmestellenListe matches rows on sub-item 0 and writes
  /// sub-item 6.
  /// </summary>
  public class AnnahmeStellenListeForm : Form
  {
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// MultiSelect is off, so SelectedItems holds at most one row in the handlers below.
    /// </summary>
    public System.Windows.Forms.ListView listAnnahmeStellen;
    internal System.Windows.Forms.ContextMenuStrip contextMenu;
    private System.Windows.Forms.ToolStripMenuItem ShowItem;
    /// <summary>
    /// Starts hidden (Visible is false in InitializeComponent); its Enabled state is recomputed
    /// each time the context menu opens.
    /// </summary>
    internal System.Windows.Forms.ToolStripMenuItem DeleteItem;

    /// <summary>
    /// Constructor
    /// </summary>
    public AnnahmeStellenListeForm()
    {
      // Called before InitializeComponent, so it acts on the form before its controls are created.
      Formular.SystemZeichenSatzSetzen(this);
      InitializeComponent();
      // Double buffering the list view reduces flicker when it is sorted or its columns are
      // resized.
      Formular.DoubleBuffer(this.listAnnahmeStellen);
      // The AG variant gets its own icon; every other variant uses the other one.
      this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AG ? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon;
    }

    #region Events

    private void listAnnahmeStellen_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // The cast requires ListViewItemSorter to hold a ListViewSorter before the first column
      // click.
      ListViewSorter ObjListViewItemSorter = (ListViewSorter)this.listAnnahmeStellen.ListViewItemSorter;
      ObjListViewItemSorter.ColumnToSort = e.Column;
      // Each click sets the column and flips the previous order, so a new column does not restart
      // at ascending. For example, after ascending on column 0, clicking column 3 sorts column 3
      // descending.
      ObjListViewItemSorter.OrderOfSort = ObjListViewItemSorter.OrderOfSort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
      // The wait cursor is shown only while Sort runs synchronously.
      this.Cursor = Cursors.WaitCursor;
      this.listAnnahmeStellen.Sort();
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Anpassung der Spaltenbreiten
    /// </summary>
    public void ResizeColumnHeaders()
    {
      // Every column except the last is sized to its content; the bound Count - 1 leaves the last
      // column to the next line. Requires at least one column.
      for (int holeIndex = 0; holeIndex < this.listAnnahmeStellen.Columns.Count - 1; holeIndex++)
      {
        this.listAnnahmeStellen.AutoResizeColumn(holeIndex, ColumnHeaderAutoResizeStyle.ColumnContent);
      }

      // Width -2 is the WinForms value that sizes a column to its header; on the last column it
      // stretches the column to fill the remaining list width.
      this.listAnnahmeStellen.Columns[this.listAnnahmeStellen.Columns.Count - 1].Width = -2;
    }

    private void AnnahmeStellenListeForm_ResizeEnd(object sender, EventArgs e)
    {
      // Re-fits the columns once the user finishes resizing the form, not on every intermediate
      // size.
      this.ResizeColumnHeaders();
    }

    /// <summary>
    /// FocusEvent
    /// </summary>
    private void AnnahmeStellenListeForm_Shown(object sender, EventArgs e)
    {
      // Focus and Select put keyboard input on the list, so Enter reaches
      // listAnnahmeStellen_KeyDown straight away.
      this.listAnnahmeStellen.Focus();
      this.listAnnahmeStellen.Select();

      // Selecting the first row, when there is one, means Enter or the context menu have a row to
      // act on without a click first.
      if (this.listAnnahmeStellen.Items.Count > 0)
      {
        this.listAnnahmeStellen.Items[0].Selected = true;
      }
    }

    /// <summary>
    /// ANzeigt die Einzelheiten der ausgewählten Annahmestelle in einem separaten Formular
    /// </summary>
    /// <param name="deleteVisible"></param>
    private void ZeigeAnnahmeStelleAn(bool deleteVisible)
    {
      // With nothing selected, no dialog opens.
      if (this.listAnnahmeStellen.SelectedItems.Count == 0)
      {
        return;
      }
      this.Cursor = Cursors.WaitCursor;
      // The first selected row is kept, the selection is cleared and that row alone is reselected
      // and scrolled into view before the modal dialog covers the list.
      ListViewItem annahmestellenDetailsItem = this.listAnnahmeStellen.SelectedItems[0];
      this.listAnnahmeStellen.SelectedItems.Clear();
      annahmestellenDetailsItem.Selected = true;
      annahmestellenDetailsItem.EnsureVisible();

      // Rows with image index 2 or 3 are the only ones whose e-mail may be edited or that may be
      // deleted. DeleteItem_Click and contextMenu_Opening apply the same test.
      bool annahmestellenImageIndex = annahmestellenDetailsItem.ImageIndex == 2 || annahmestellenDetailsItem.ImageIndex == 3;

      // The title uses sub-item 1, or sub-item 0 when 1 is blank. The validity text joins 9 and 10
      // with "-" only if both are non-blank: "A","B" gives "A - B", "A","" gives "A  ". The serial
      // text adds " / " only if 12 is non-empty: "S1","" gives "S1". DeleteVisible needs both the
      // argument and the image-index test.
      AnnahmeStelleEinzelnForm asFormularStellenDetails = new AnnahmeStelleEinzelnForm
                                                            {
                                                              DeleteVisible = deleteVisible && annahmestellenImageIndex,
                                                              Text = string.Format(DakotaConstant.FormatProvider,
                                                                                   "Detailinformation zu {0}",
                                                                                   !string.IsNullOrWhiteSpace(annahmestellenDetailsItem.SubItems[1].Text) ? annahmestellenDetailsItem.SubItems[1].Text : annahmestellenDetailsItem.SubItems[0].Text),
                                                              txtId = {Text = annahmestellenDetailsItem.SubItems[0].Text},
                                                              txtGueltigKeit =
                                                                {
                                                                  Text = string.Format(DakotaConstant.FormatProvider, "{0} {1} {2}", annahmestellenDetailsItem.SubItems[9].Text,
                                                                                       string.IsNullOrWhiteSpace(annahmestellenDetailsItem.SubItems[10].Text) ||
                                                                                       string.IsNullOrWhiteSpace(annahmestellenDetailsItem.SubItems[9].Text) ? "" : "-",
                                                                                       annahmestellenDetailsItem.SubItems[10].Text)
                                                                },
                                                              txtSerienNummer =
                                                                {
                                                                  Text =
                                                                    annahmestellenDetailsItem.SubItems[11].Text + (annahmestellenDetailsItem.SubItems[12].Text.Length > 0 ? " / " : "") + annahmestellenDetailsItem.SubItems[12].Text
                                                                },
                                                              txtName = {Text = annahmestellenDetailsItem.SubItems[1].Text},
                                                              txtStrasse = {Text = annahmestellenDetailsItem.SubItems[2].Text},
                                                              txtPlz = {Text = annahmestellenDetailsItem.SubItems[3].Text},
                                                              txtOrt = {Text = annahmestellenDetailsItem.SubItems[4].Text},
                                                              txtTelefon = {Text = annahmestellenDetailsItem.SubItems[7].Text},
                                                              txtTelefax = {Text = annahmestellenDetailsItem.SubItems[8].Text},
                                                              txtAnsprechpartner = {Text = annahmestellenDetailsItem.SubItems[5].Text},
                                                              txtEmail = {Text = annahmestellenDetailsItem.SubItems[6].Text}
                                                            };
      // For all other rows the e-mail box is read-only, so OK cannot carry a changed address for
      // them.
      asFormularStellenDetails.txtEmail.ReadOnly = !annahmestellenImageIndex;
      this.Cursor = Cursors.Default;
      // Modal with this form as owner; the cursor is reset first so the dialog is not shown with
      // the wait cursor.
      DialogResult dialogresult = asFormularStellenDetails.ShowDialog(this);
      // Without IsDavVersion the dialog is view-only: whatever it returns, nothing is saved or
      // deleted.
      if (!FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.IsDavVersion)
      {
        asFormularStellenDetails.Dispose();
        return;
      }
      // OK saves the edited e-mail address, Yes deletes the row, and any other result leaves
      // everything unchanged.
      if (dialogresult == DialogResult.OK || dialogresult == DialogResult.Yes)
      {
        // Annahmestellen-Liste anpassen
        List<ListViewItem> item = new List<ListViewItem> { annahmestellenDetailsItem };

        if (dialogresult == DialogResult.OK)
        {
          this.ChangeAnnahmestelle(annahmestellenDetailsItem, asFormularStellenDetails.txtEmail.Text);
        }
        else
        {
          this.DeleteAnnahmestellen(item);
        }
      }
      // Formular freigeben und schließen
      asFormularStellenDetails.Dispose();
    }

    /// <summary>
    /// Disables the whole form during the synchronous save, so no second edit or delete can start
    /// until it returns. The e-mail address goes into both the configuration and sub-item 6 of the
    /// row.
    /// </summary>
    private void ChangeAnnahmestelle(ListViewItem listViewItem, string emailAddress)
    {
      List<ListViewItem> item = new List<ListViewItem>();
      item.Add(listViewItem);
      this.Cursor = Cursors.WaitCursor;
      this.Enabled = false;
      SaveAnnahmestellenListe(item, true, emailAddress, false);
      this.Enabled = true;
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Saves first and removes the rows from the list view afterwards, because
    /// SaveAnnahmestellenListe identifies entries by each row's sub-item 0. An empty list still
    /// rewrites and rereads the Annahmestellen files.
    /// </summary>
    private void DeleteAnnahmestellen(List<ListViewItem> items)
    {
      this.Cursor = Cursors.WaitCursor;
      this.Enabled = false;
      SaveAnnahmestellenListe(items, false, string.Empty, true);

      foreach (ListViewItem annahmestellenitem in items)
      {
        this.listAnnahmeStellen.Items.Remove(annahmestellenitem);
      }

      this.listAnnahmeStellen.SelectedItems.Clear();
      this.Enabled = true;
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Applies a change (changeItem, with the new e-mail address) or a deletion (deleteItem) for
    /// each row, matched on Id against sub-item 0 ignoring case. The first pass works on the
    /// currently loaded data and is followed by writing the standard file. The method then loads
    /// AnnahmestZusatz.ini, repeats the pass, writes that file back if it exists, and reads the
    /// standard file again. changeItem is tested first, so passing both flags only changes.
    /// </summary>
    private static void SaveAnnahmestellenListe(List<ListViewItem> items, bool changeItem, string emailAddress, bool deleteItem)
    {
      // Annahmestelle aus den Annahmestellen entfernen und Zertifikate aus dem System und der Zertifikatsdatei entfernen
      string error;
      foreach (ListViewItem annahmestellenitem in items)
      {
        foreach (Annahmestelle annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
        {
          if (string.Compare(annahmestelle.Id, annahmestellenitem.SubItems[0].Text, StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            if (changeItem)
            {
              // Only this first pass updates sub-item 6 of the row; the second pass changes the
              // configuration alone.
              annahmestelle.EmailAdresse = new EmailAdresse(emailAddress);
              annahmestellenitem.SubItems[6].Text = emailAddress;
              break;
            }
            if (deleteItem)
            {
              // Removing from the list the enclosing foreach enumerates is only workable because
              // the break below leaves that loop before its next step.
              FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Remove(annahmestelle);
              // The entry's certificate is removed by serial number from the store of each
              // configured certificate, using that certificate's directory and Antrag.Id.
              foreach (Zertifikat empfaenger in FunktionenCore.KonfigurationGesamt.Zertifikate.ZertifikatsListe)
              {
                // Zertifikat aus dem Zertifikatsspeicher entfernen
                switch (FunktionenCore.Crypt.LoescheZertifikatAusZertifikatsspeicher(empfaenger.ZertifikatsVerzeichnis,
                                                                   empfaenger.Antrag.Id,
                                                                   null,
                                                                   annahmestelle.SerienNummer,
                                                                   out error))
                {
                  // Ok and NoCerification both count as success. Any other result shows the error
                  // in dialog or OLE mode, is otherwise dropped, and the loop goes on with the
                  // next certificate.
                  case Crypt.DeleteCertificateResult.Ok:
                  case Crypt.DeleteCertificateResult.NoCerification:
                    break;
                  default:
                    // Fehler im Zertifikatsspeicher
                    if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                    {
                      MsgBox.Show(MessageBoxIcon.Exclamation, error, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zertifikat aus dem Zertifikatsspeicher entfernen", error);
                    }
                    break;
                }
              }
              break;
            }
          }
        }
      }
      // Standard-Annahmestellen-Datei schreiben
      if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.SetAnnahmestellen(string.Empty, out error))
      {
        // Failures here and below only surface in dialog or OLE mode; the method carries on either
        // way.
        if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
        {
          MsgBox.Show(MessageBoxIcon.Exclamation, error, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Standard-Annahmestellen speichern", error);
        }
      }
      // Neue Annahmestellendatei einlesen
      string annahmestellenDatei = "AnnahmestZusatz.ini";
      // The additional file sits in the system directory next to the certificate file handled
      // below.
      annahmestellenDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, annahmestellenDatei);

      // Loads the additional Annahmestellen so the second pass can apply the same change or
      // deletion to them.
      if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(annahmestellenDatei, out error))
      {
        if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
        {
          MsgBox.Show(MessageBoxIcon.Exclamation, error, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zusätzliche Annahmestellen lesen", error);
        }
      }

      foreach (ListViewItem annahmestellenitem in items)
      {
        foreach (Annahmestelle annahmestelle in FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe)
        {
          if (string.Compare(annahmestelle.Id, annahmestellenitem.SubItems[0].Text, StringComparison.InvariantCultureIgnoreCase) == 0)
          {
            // Annahmestelle verändern
            if (changeItem)
            {
              // break ends the search for this row after the first match, as in the first pass.
              annahmestelle.EmailAdresse = new EmailAdresse(emailAddress);
              break;
            }

            // Annahmestelle löschen
            if (deleteItem)
            {
              // As in the first pass, the break that follows each path below is what makes this
              // removal during enumeration workable.
              FunktionenCore.KonfigurationGesamt.Annahmestellen.AnnahmestellenListe.Remove(annahmestelle);
              // Zertifikatsdatei aktualisieren

              string zertifikatsDatei = "Zusatz" + (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.AG ? ".agv" : ".key");
              // Zusatz.agv for the AG variant, Zusatz.key otherwise, in the system directory.
              zertifikatsDatei = Path.Combine(FunktionenCore.GetSystemVerzeichnis.Path, zertifikatsDatei);
              // The file is read with the DVN procedure prefix and SHA256, and certificate issuers
              // are validated according to the ValidateCertificateIssuer option.
              List<ZertifikatsDetails> certificateList = new CryptHelper(FunktionenCore.KonfigurationGesamt.Allgemein.Optionen.ValidateCertificateIssuer).LeseZertifikatsDatei(zertifikatsDatei,
                                                                                                    ProcedurePrefix.DVN,
                                                                                                    SignatureAlgorithm.SHA256,
                                                                                                    out error);
              // A null list or any error text stops handling of this row, and the certificate file
              // is left untouched.
              if (certificateList == null || !string.IsNullOrEmpty(error))
              {
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                  MsgBox.Show(MessageBoxIcon.Exclamation, error, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zusätzliche Zertifikate lesen", error);
                }
                break;
              }
              // Only the first entry with a matching Id is removed; the break is needed because
              // the list is modified while being enumerated.
              foreach (ZertifikatsDetails zertifikatsDetailse in certificateList)
              {
                // Das zu veändernde Zertifikat aus der Datei entfernen
                if (string.Compare(zertifikatsDetailse.Id, annahmestelle.Id, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                  certificateList.Remove(zertifikatsDetailse);
                  break;
                }
              }
              // Zertifikatsdatei erneut erzeugen 
              File.Delete(zertifikatsDatei);
              try
              {
                // The old file has been deleted just before this, so when no certificates remain
                // it simply stays absent. Append mode on the fresh path starts from an empty file.
                if (certificateList.Count > 0)
                {
                  using (TextWriter file = new StreamWriter(zertifikatsDatei, true, DakotaConstant.StandardEncoding))
                  {
                    foreach (ZertifikatsDetails zertifikatsDetailse in certificateList)
                    {
                      // WriteLine adds its own newline after Environment.NewLine, so each entry's
                      // CertificateData is followed by an empty line.
                      file.WriteLine(zertifikatsDetailse.CertificateData + Environment.NewLine);
                    }

                    file.Close();
                  }
                }
                // Leaves the Annahmestellen loop after the rewrite, continuing with the next row.
                break;
              }
              catch (Exception ex)
              {
                // The exception message is appended to a fixed German text and shown only in
                // dialog or OLE mode.
                string errorText = "Die Datei mit den zusätzlichen Zertifikaten kann nicht aktualisiert werden! " + Environment.NewLine + ex.Message;
                if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
                {
                  MsgBox.Show(MessageBoxIcon.Exclamation, errorText, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zusätzliche Zertifikate entfernen", errorText);
                }
                break;
              }
            }
          }
        }
      }
      // Zusätzliche Annahmestellen-Datei schreiben
      if (File.Exists(annahmestellenDatei) && !FunktionenCore.KonfigurationGesamt.Annahmestellen.SetAnnahmestellen(annahmestellenDatei, out error))
      {
        // The additional file is written back only if it already exists, so this step never
        // creates it.
        if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
        {
          MsgBox.Show(MessageBoxIcon.Exclamation, error, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Zusätzliche Annahmestellen speichern", error);
        }
      }
      // Standard-Annahmestellen-Datei lesen
      if (!FunktionenCore.KonfigurationGesamt.Annahmestellen.GetAnnahmestellen(string.Empty, out error))
      {
        // Reading the standard file comes last, after the additional file has been written.
        if (FunktionenCore.ProgrammArgumente.DialogModus || FunktionenCore.ProgrammArgumente.OleModus)
        {
          MsgBox.Show(MessageBoxIcon.Exclamation, error, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Standard-Annahmestellen lesen", error);
        }
      }
    }
    #endregion

    private void listAnnahmeStellen_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // Double-click opens the details with deletion allowed (subject to the image-index test).
      this.ZeigeAnnahmeStelleAn(true);
    }

    private void listAnnahmeStellen_KeyDown(object sender, KeyEventArgs e)
    {
      // Details anzeigen mit RETURN
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
      {
        // Return and Enter are the same key code in WinForms; both open the details.
        this.ZeigeAnnahmeStelleAn(true);
      }
    }

    private void toolStripMenuItem1_Click(object sender, EventArgs e)
    {
      // The Details anzeigen menu entry opens the same dialog as double-click and Enter.
      this.ZeigeAnnahmeStelleAn(true);
    }

    private void listAnnahmeStellen_MouseClick(object sender, MouseEventArgs e)
    {
      // Left clicks only select; the context menu is tied to the right button.
      if (e.Button != MouseButtons.Right)
      {
        return;
      }
      //Make sure the mouse is actually over the selected item and not just the last item clicked before displaying the context menu.
      if (this.listAnnahmeStellen.FocusedItem != null && this.listAnnahmeStellen.FocusedItem.Bounds.Contains(e.Location))
      {
        // Opens only when the click lies within the focused row's bounds, so right-clicking empty
        // space shows nothing.
        this.contextMenu.Show(Cursor.Position);
      }
    }

    private void AnnahmeStellenListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Opens help topic 1120 from the application help file.
      Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1120);
    }

    /// <summary>
    /// Asks for confirmation, then deletes only selected rows with image index 2 or 3 and skips
    /// others without notice. If none qualify, DeleteAnnahmestellen still rewrites and rereads the
    /// files.
    /// </summary>
    private void DeleteItem_Click(object sender, EventArgs e)
    {

      // Wollen sie den markierten Eintrag wirklich löschen?
      if (MsgBox.Show(this, MessageBoxIcon.Question, "Wollen Sie die markierte(n) Annahmestelle(n) wirklich löschen?", FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Information,
                       "Zusätzliche Annahmestelle(n) löschen", "Wollen Sie die markierte(n) Annahmestelle(n) wirklich löschen?", MessageBoxButtons.YesNo) !=
           DialogResult.Yes)
      {
        return;
      }
      // Annahmestellen aus der Liste und der Datei entfernen
      List<ListViewItem> items = new List<ListViewItem>();
      foreach (ListViewItem item in this.listAnnahmeStellen.SelectedItems)
      {
        if (item.ImageIndex == 2 || item.ImageIndex == 3)
        {
          items.Add(item);
        }
      }
      this.DeleteAnnahmestellen(items);
      items.Clear();
    }

    private void contextMenu_Opening(object sender, CancelEventArgs e)
    {
      // The menu entry is enabled only if a selected row has image index 2 or 3.
      this.DeleteItem.Enabled = this.listAnnahmeStellen.SelectedItems.Cast<ListViewItem>().Any(item => item.ImageIndex == 2 || item.ImageIndex == 3);
    }
  
    #region Disposing and InitializeComponent
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components owns the context menu, so disposing it releases the menu as well.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form-Designer-generierter Code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      this.listAnnahmeStellen = new System.Windows.Forms.ListView();
      this.contextMenu = new System.Windows.Forms.ContextMenuStrip(components);
      this.ShowItem = new System.Windows.Forms.ToolStripMenuItem();
      this.DeleteItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // listAnnahmeStellen
      // 
      this.listAnnahmeStellen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.listAnnahmeStellen.FullRowSelect = true;
      this.listAnnahmeStellen.HideSelection = false;
      this.listAnnahmeStellen.Location = new System.Drawing.Point(3, 3);
      this.listAnnahmeStellen.MultiSelect = false;
      this.listAnnahmeStellen.Name = "listAnnahmeStellen";
      this.listAnnahmeStellen.Size = new System.Drawing.Size(497, 235);
      this.listAnnahmeStellen.TabIndex = 0;
      this.listAnnahmeStellen.UseCompatibleStateImageBehavior = false;
      this.listAnnahmeStellen.View = System.Windows.Forms.View.Details;
      this.listAnnahmeStellen.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listAnnahmeStellen_ColumnClick);
      this.listAnnahmeStellen.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listAnnahmeStellen_KeyDown);
      this.listAnnahmeStellen.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listAnnahmeStellen_MouseClick);
      this.listAnnahmeStellen.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listAnnahmeStellen_MouseDoubleClick);
      // 
      // contextMenu
      // 
      this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                  this.ShowItem,
                  this.DeleteItem});
      this.contextMenu.Name = "contextMenuStrip1";
      this.contextMenu.Size = new System.Drawing.Size(181, 70);
      this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
      // 
      // ShowItem
      // 
      this.ShowItem.Image = global::Solratia.dakota.Properties.Resources.eigenschaften;
      this.ShowItem.Name = "ShowItem";
      this.ShowItem.Size = new System.Drawing.Size(180, 22);
      this.ShowItem.Text = "Details anzeigen";
      this.ShowItem.ToolTipText = "Ausgewählten Eintrag anzeigen.";
      this.ShowItem.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
      // 
      // DeleteItem
      // 
      this.DeleteItem.Image = global::Solratia.dakota.Properties.Resources.loeschenKlein;
      this.DeleteItem.Name = "DeleteItem";
      this.DeleteItem.Size = new System.Drawing.Size(180, 22);
      this.DeleteItem.Text = "Löschen";
      this.DeleteItem.ToolTipText = "Ausgewählte Einträge löschen.";
      this.DeleteItem.Visible = false;
      this.DeleteItem.Click += new System.EventHandler(this.DeleteItem_Click);
      // 
      // AnnahmeStellenListeForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(501, 242);
      this.Controls.Add(this.listAnnahmeStellen);
      this.Name = "AnnahmeStellenListeForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "AnnahmeStellenListeForm";
      this.Shown += new System.EventHandler(this.AnnahmeStellenListeForm_Shown);
      this.ResizeEnd += new System.EventHandler(this.AnnahmeStellenListeForm_ResizeEnd);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AnnahmeStellenListeForm_HelpRequested);
      this.contextMenu.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
