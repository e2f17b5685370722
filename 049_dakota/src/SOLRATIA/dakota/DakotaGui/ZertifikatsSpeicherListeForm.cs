/*
 * Lists the certificate store in a details view. The constructor builds the icon list and the
 * columns, and makes a column click toggle the sort order. ReloadViewFrom hands the data to the
 * controller, rebuilds one row per controller entry with an icon chosen from its flags, then
 * re-sorts and resizes the columns. The list stays empty until ReloadViewFrom is called. The
 * method can be called again to refresh.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.DakotaGui.Controllers;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Zeigt die Zertifikate des Zertifikatsspeichers an (Daten über den <see cref="ZertifikatsSpeicherListeController"/>).
/// Das Symbol kennzeichnet das Stammzertifikat, das aktive, abgelaufene und private (zusätzliche) Zertifikate.
/// </summary>
public class ZertifikatsSpeicherListeForm : Form
{
    /// <summary>
    /// Created with the form and kept for its lifetime. Each reload loads into it, and the rows are
    /// built from its list.
    /// </summary>
    private readonly ZertifikatsSpeicherListeController controller = new();

    public ListView listZertifikate;
    public Button cmdSchliessen;

    /// <summary>
    /// Initializes a new instance of the <see cref="ZertifikatsSpeicherListeForm"/> class.
    /// </summary>
    /// <param name="serviceProvider">Der <see cref="IServiceProvider"/></param>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public ZertifikatsSpeicherListeForm(IServiceProvider serviceProvider, FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(serviceProvider);
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        // The order of Add calls fixes the image indices used in ReloadViewFrom: 0 plain, 1
        // expired, 2 private, 3 private and expired, 4 active, 5 root. Reordering these lines
        // would show the wrong icons.
        var bilder = new ImageList();
        bilder.Images.Add(Resources.zertifikatKleinLeer);
        bilder.Images.Add(Resources.zertifikatKleinAbgelaufen);
        bilder.Images.Add(Resources.zertifikatKleinLeerPrivat);
        bilder.Images.Add(Resources.zertifikatKleinAbgelaufenPrivat);
        bilder.Images.Add(Resources.zertifikatKleinAktiv);
        bilder.Images.Add(Resources.zertifikatKleinRoot);

        // Sorting starts on column 1 (Name), ascending. Only one row can be selected.
        listZertifikate = new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            FullRowSelect = true,
            MultiSelect = false,
            SmallImageList = bilder,
            ListViewItemSorter = new ListViewSorter(1, SortOrder.Ascending)
        };
        // Column order must match sub-item order in ReloadViewFrom. The item text fills column 0
        // and each added sub-item fills the next column.
        listZertifikate.Columns.Add(FunktionenCore.FunktionenCore.GetSystemVerzeichnis.Variante.IdBezeichnung);
        listZertifikate.Columns.Add("Name");
        listZertifikate.Columns.Add("Kontaktperson");
        // A width of -2 sizes the column to fit its header.
        listZertifikate.Columns.Add("gültig von", -2, HorizontalAlignment.Center).Tag = "Datum";
        listZertifikate.Columns.Add("gültig bis", -2, HorizontalAlignment.Center).Tag = "Datum";
        listZertifikate.Columns.Add("Seriennummer");
        listZertifikate.Columns.Add("Schlüssellänge");
        // Any column click flips the direction, even when switching to another column. For
        // example, starting from Name ascending, a click on "gültig von" sorts that column
        // descending, and a second click sorts it ascending.
        listZertifikate.ColumnClick += (_, e) =>
        {
            // The cast relies on the sorter being the ListViewSorter assigned when the list was
            // created.
            var sorter = (ListViewSorter)listZertifikate.ListViewItemSorter;
            sorter.ColumnToSort = e.Column;
            sorter.OrderOfSort = sorter.OrderOfSort == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            listZertifikate.Sort();
        };

        cmdSchliessen = new Button { Text = "&Schließen", AutoSize = true, DialogResult = DialogResult.Cancel };
        var knoepfe = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true,
            Padding = new Padding(8)
        };
        knoepfe.Controls.Add(cmdSchliessen);

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(800, 450);
        // The list is added before the button panel. Docking lays out the later-added panel first
        // at the bottom, and the Fill list then takes the remaining space.
        Controls.Add(listZertifikate);
        Controls.Add(knoepfe);
        CancelButton = cmdSchliessen;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "ZertifikatsSpeicherListeForm";
        Text = "Zertifikatsspeicher";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Lädt die Liste aus den Zertifikaten des Zertifikatsspeichers neu.
    /// </summary>
    /// <param name="zertifikate">Die Zertifikate des Zertifikatsspeichers</param>
    /// <param name="activeId">Kennung des aktiven Zertifikats</param>
    public void ReloadViewFrom(IEnumerable<ZertifikatsDetails> zertifikate, string? activeId)
    {
        // The rows are built from controller.Zertifikate, not directly from the zertifikate
        // argument.
        controller.LoadFrom(zertifikate, activeId);

        // BeginUpdate and EndUpdate suppress redrawing while all rows are replaced.
        listZertifikate.BeginUpdate();
        listZertifikate.Items.Clear();
        foreach (var z in controller.Zertifikate)
        {
            // Root takes priority over active, and active over the other flags. Otherwise the
            // index is computed: private adds 2 and expired adds 1. So a private expired
            // certificate gets 2 + 1 = 3, and a plain current one gets 0.
            int bild = z.IsRootCertificate ? 5
                : z.IsActive ? 4
                : (z.IsPrivate ? 2 : 0) + (z.IstAbgelaufen ? 1 : 0);
            var item = new ListViewItem(z.Id, bild);
            item.SubItems.Add(z.Name);
            item.SubItems.Add(z.Ansprechpartner);
            // The "Datum" tag on both date sub-items makes ListViewSorter compare them as dates. A
            // missing date becomes empty text, which parses to null, and Nullable.Compare sorts
            // null before any date.
            item.SubItems.Add(z.GueltigVon?.ToString("dd.MM.yyyy") ?? string.Empty).Tag = "Datum";
            item.SubItems.Add(z.GueltigBis?.ToString("dd.MM.yyyy") ?? string.Empty).Tag = "Datum";
            item.SubItems.Add(z.SerienNummer);
            // A length of 0 or less shows as empty. N0 adds group separators from the current
            // culture; under a German culture, 4096 shows as "4.096 Bit".
            item.SubItems.Add(z.KeyBitLength > 0 ? $"{z.KeyBitLength:N0} Bit" : string.Empty);
            listZertifikate.Items.Add(item);
        }
        // The sorter keeps the column and direction from the user's last click, so a reload keeps
        // the order the user chose.
        listZertifikate.Sort();
        foreach (ColumnHeader spalte in listZertifikate.Columns)
        {
            // A width of -2 resizes each column now that the rows are present.
            spalte.Width = -2;
        }
        listZertifikate.EndUpdate();
    }
}
