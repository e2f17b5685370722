using System.ComponentModel;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class VersicherungsNummernListeForm : Form
{
    IContainer components;
    public ListView listVersicherungsNummern;
    ContextMenuStrip contextMenu;
    public ToolStripMenuItem detailsAnzeigenToolStrip;
    public ToolStripMenuItem listeDruckenToolStrip;
    public ToolStripMenuItem eintragDruckenToolStrip;
    public ToolStripMenuItem entryDeleteToolStrip;

    public VersicherungsNummernListeForm(IServiceProvider serviceProvider, FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        ServiceProvider = serviceProvider;
        FormularHelper = formularHelper;
        FormularHelper.SystemZeichenSatzSetzen(this);

        InitializeComponent();
        this.SetVarianteIcon(variante);
    }

    ILogger<VersicherungsNummernListeForm> Logger => ServiceProvider.GetRequiredService<ILogger<VersicherungsNummernListeForm>>();

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SortColumn { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SortOrder SortOrder { get; set; }

    IServiceProvider ServiceProvider { get; }

    FormularHelper FormularHelper { get; }

    public void ResizeColumnHeaders()
    {
        for (var i = 0;
             i < this.listVersicherungsNummern.Columns.Count - 1;
             i++)
        {
            this.listVersicherungsNummern.AutoResizeColumn(i,
                                                           ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        // Dummy-Spalte in letzte column damit die Anzeige bei einem Resize passt
        this.listVersicherungsNummern.Columns[this.listVersicherungsNummern.Columns.Count - 1].Width = -2;
    }

    void listVersicherungsNummern_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // Sortiert bei Klick auf Spaltenkopf
        if (this.listVersicherungsNummern.ListViewItemSorter is not ListViewSorter listViewSorter)
        {
            Logger.LogError("ListViewItemSorter ist null. Sortierung kann nicht durchgeführt werden.");
            return;
        }

        listViewSorter.ColumnToSort = e.Column;
        listViewSorter.OrderOfSort = listViewSorter.OrderOfSort == SortOrder.Ascending
                                         ? SortOrder.Descending
                                         : SortOrder.Ascending;

        Cursor = Cursors.WaitCursor;
        this.listVersicherungsNummern.Sort();
        Cursor = Cursors.Default;

        SortOrder = listViewSorter.OrderOfSort;
        SortColumn = e.Column;
    }

    void listVersicherungsNummern_MouseClick(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right)
        {
            return;
        }

        if (this.listVersicherungsNummern.FocusedItem == null)
        {
            return;
        }

        if (this.listVersicherungsNummern.FocusedItem.Bounds.Contains(e.Location))
        {
            this.contextMenu.Show(Cursor.Position);
        }
    }

    void VersicherungsNummernListeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        FormularHelper.HilfeAnzeigen(this,
                                     FunktionenCore.FunktionenCore.Hilfedatei,
                                     1135);
    }

    void VersicherungsNummernListeForm_ResizeEnd(object sender, EventArgs e)
    {
        ResizeColumnHeaders();
    }

    void VersicherungsNummernListeForm_Shown(object sender, EventArgs e)
    {
        this.listVersicherungsNummern.Focus();
        this.listVersicherungsNummern.Select();

        if (this.listVersicherungsNummern.Items.Count > 0)
        {
            this.listVersicherungsNummern.Items[0].Selected = true;
        }
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.components = new Container();
        this.listVersicherungsNummern = new ListView();
        this.contextMenu = new ContextMenuStrip(this.components);
        this.listeDruckenToolStrip = new ToolStripMenuItem();
        this.eintragDruckenToolStrip = new ToolStripMenuItem();
        this.detailsAnzeigenToolStrip = new ToolStripMenuItem();
        this.entryDeleteToolStrip = new ToolStripMenuItem();
        this.contextMenu.SuspendLayout();
        this.SuspendLayout();
        //
        // listVersicherungsNummern
        //
        this.listVersicherungsNummern.Anchor = AnchorStyles.Top |
                                               AnchorStyles.Bottom |
                                               AnchorStyles.Left |
                                               AnchorStyles.Right;
        this.listVersicherungsNummern.FullRowSelect = true;
        this.listVersicherungsNummern.HideSelection = false;
        this.listVersicherungsNummern.Location = new Point(0, 0);
        this.listVersicherungsNummern.MultiSelect = false;
        this.listVersicherungsNummern.Name = "listVersicherungsNummern";
        this.listVersicherungsNummern.Size = new Size(439, 189);
        this.listVersicherungsNummern.TabIndex = 0;
        this.listVersicherungsNummern.UseCompatibleStateImageBehavior = false;
        this.listVersicherungsNummern.View = View.Details;
        this.listVersicherungsNummern.ColumnClick += listVersicherungsNummern_ColumnClick;
        this.listVersicherungsNummern.MouseClick += listVersicherungsNummern_MouseClick;
        //
        // contextMenuStrip1
        //
        this.contextMenu.Items.AddRange(new ToolStripItem[]
                                        {
                                            this.listeDruckenToolStrip,
                                            this.eintragDruckenToolStrip,
                                            this.detailsAnzeigenToolStrip,
                                            this.entryDeleteToolStrip
                                        });
        this.contextMenu.Name = "contextMenuStrip1";
        this.contextMenu.Size = new Size(181,
                                         114);
        //
        // listeDruckenToolStrip
        //
        this.listeDruckenToolStrip.Image = Resources.listeDrucken;
        this.listeDruckenToolStrip.Name = "listeDruckenToolStrip";
        this.listeDruckenToolStrip.Size = new Size(180, 22);
        this.listeDruckenToolStrip.Text = "&Liste drucken";
        //
        // eintragDruckenToolStrip
        //
        this.eintragDruckenToolStrip.Image = Resources.listeDrucken;
        this.eintragDruckenToolStrip.Name = "eintragDruckenToolStrip";
        this.eintragDruckenToolStrip.Size = new Size(180, 22);
        this.eintragDruckenToolStrip.Text = "&Eintrag drucken";
        //
        // detailsAnzeigenToolStrip
        //
        this.detailsAnzeigenToolStrip.Image = Resources.eigenschaftenKlein;
        this.detailsAnzeigenToolStrip.Name = "detailsAnzeigenToolStrip";
        this.detailsAnzeigenToolStrip.Size = new Size(180, 22);
        this.detailsAnzeigenToolStrip.Text = "D&etails anzeigen";
        //
        // entryDeleteToolStrip
        //
        this.entryDeleteToolStrip.Image = Resources.loeschenKlein;
        this.entryDeleteToolStrip.Name = "eintragLöschenToolStripMenuItem";
        this.entryDeleteToolStrip.Size = new Size(180, 22);
        this.entryDeleteToolStrip.Text = "Eintrag l&öschen";
        //
        // VersicherungsNummernListeForm
        //
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(438, 189);
        this.Controls.Add(this.listVersicherungsNummern);
        this.Name = "VersicherungsNummernListeForm";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Rückgemeldete  Versicherungsnummern";
        this.Shown += VersicherungsNummernListeForm_Shown;
        this.ResizeEnd += VersicherungsNummernListeForm_ResizeEnd;
        this.HelpRequested += VersicherungsNummernListeForm_HelpRequested;
        this.contextMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion
}
