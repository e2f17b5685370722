/*
 * Lists deletion orders in a C1FlexGrid fed through a BindingSource from the controller. Reload
 * asks the controller to load, warns if it reports an error, rebinds the entries and calls
 * RefreshGrid, which rebuilds every data row. AfterReload is then given the manager to enable the
 * controls and select the first row. A separate select-all checkbox is moved onto the header of
 * the checkbox column each time that header cell is drawn.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.DakotaGui.Models;
using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;
using SOLRATIA.dakota.Variante;

namespace SOLRATIA.dakota.DakotaGui.Views;

public partial class LoeschAuftraegeForm : Form
{
    public LoeschAuftraegeForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;
        MessageBoxService = messageBoxService;

        InitializeComponent();
        FormularHelper.SystemZeichenSatzSetzen(this);
        this.SetVarianteIcon(variante);
        // When a components container exists, the binding source is added to it, so the designer's
        // Dispose releases it together with the form.
        components?.Add(_listBinding);
        Controller = new LoeschauftraegeListeController();
    }

    private readonly BindingSource _listBinding = new();
    private bool _gridInitialized;
    public LoeschauftraegeListeController Controller { get; private set; }
    private FormularHelper FormularHelper { get; }
    private IMessageBoxService MessageBoxService { get; }

    public void AfterReload(Loeschauftraege manager)
    {
        // Fixed rows are headers, so a Count of 4 with 1 fixed row gives three entries; with no
        // entries the grid and the select-all box are disabled and no row is selected.
        var hasItems = listEintraege.Rows.Count - listEintraege.Rows.Fixed > 0;
        listEintraege.Enabled = hasItems;
        chkAlle.Enabled = hasItems;
        manager.SetzeEreignisse();
        listEintraege.Select();
        if (hasItems)
        {
            listEintraege.Select(listEintraege.Rows.Fixed, 0);
        }
    }

    public void RefreshGrid()
    {
        EnsureGridStructure();

        listEintraege.BeginUpdate();

        // Deletes every row below the fixed header rows but keeps the columns, so repeated reloads
        // never duplicate entries.
        while (listEintraege.Rows.Count > listEintraege.Rows.Fixed)
        {
            listEintraege.Rows.Remove(listEintraege.Rows.Fixed);
        }

        foreach (var item in _listBinding.List.Cast<object>())
        {
            // Items of any other type in the bound list are skipped without notice.
            if (item is not LoeschauftragListItemDto dto)
            {
                continue;
            }

            var rowIndex = listEintraege.Rows.Add().Index;
            listEintraege[rowIndex, 0] = dto.Datei;
            listEintraege[rowIndex, 1] = dto.Datum;
            listEintraege[rowIndex, 2] = string.Empty;
            listEintraege[rowIndex, 3] = false;
            // Columns 4 and 5 are hidden and hold the full path and the sortable timestamp behind
            // the shown file name and date; column 3 starts unchecked.
            listEintraege[rowIndex, 4] = dto.DateiPfad;
            listEintraege[rowIndex, 5] = dto.DatumUhrzeit;
        }

        // Sorting needs at least two data rows and orders them descending by the hidden timestamp
        // column.
        if (listEintraege.Rows.Count > listEintraege.Rows.Fixed + 1)
        {
            listEintraege.Sort(SortFlags.Descending, 5);
        }

        listEintraege.EndUpdate();
    }

    public void Reload()
    {
        // A failed load with an empty message shows no warning; in both cases the controller's
        // entries are bound and the grid is rebuilt.
        if (!Controller.Load(out var fehler) && !string.IsNullOrWhiteSpace(fehler))
        {
            MessageBoxService.Show(MessageBoxIcon.Warning, fehler);
        }

        _listBinding.DataSource = Controller.Eintraege;
        RefreshGrid();
    }

    private void EnsureGridStructure()
    {
        // Column setup runs only once per form instance, because this flag is set at its end.
        if (_gridInitialized)
        {
            return;
        }

        listEintraege.Cols[4].Visible = false;
        listEintraege.Cols[5].Visible = false;

        listEintraege.Cols[2].Style.BackgroundImage = Resources.explorer;
        listEintraege.Cols[2].Style.BackgroundImageLayout = C1.Win.FlexGrid.ImageAlignEnum.Scale;
        listEintraege.Cols[2].Caption = "";

        _gridInitialized = true;
    }

    private void listEintraege_MouseEnterCell(object sender, RowColEventArgs e)
    {
        if (e.Row == 0)
        {
            return;
        }

        listEintraege.Cursor = e.Col == 2 ? Cursors.Hand : Cursors.Default;
    }

    private void listEintraege_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
    {
        if (e.Row != 0 || e.Col != 3)
        {
            return;
        }

        // The offsets place the checkbox inside the header cell of column 3, and since they are
        // recomputed on every draw, the box follows column resizing.
        chkAlle.Left = listEintraege.Left + e.Bounds.Left + 3;
        chkAlle.Top = listEintraege.Top + e.Bounds.Top + 6;
    }

    private void LoeschAuftraegeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1145);
    }
}
