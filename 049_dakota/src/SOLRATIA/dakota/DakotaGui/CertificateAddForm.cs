/*
 * Lets the user choose which certificates of a key file go into the certificate store by moving
 * rows between two lists. listAuswahl is filled with rows, and each row's ZertifikatsDetails is
 * registered through AddCertificate. Buttons and double-clicks move the selected rows between the
 * lists through Verschiebe, which also enables OK only while the lower list has rows. After the
 * dialog, SelectedCertificates maps every row left in listZertifikate back to a registered object
 * by case-insensitive serial number comparison, with a null serial counted as empty. Rows without
 * a match are dropped.
 */
using SOLRATIA.dakota.Crypt;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Auswahl der Zertifikate einer Schlüsseldatei, die in den Zertifikatsspeicher übernommen werden.
/// listAuswahl enthält die noch nicht gespeicherten Zertifikate (von AnnahmeStellenEinlesenForm
/// gefüllt, zu jedem Eintrag wird AddCertificate aufgerufen), listZertifikate die übernommenen.
/// </summary>
public class CertificateAddForm : Form
{
    /// <summary>
    /// Index of the sub-item that holds the serial number. Every row in listZertifikate needs at
    /// least six sub-items, or reading SelectedCertificates throws.
    /// </summary>
    private const int SpalteSeriennummer = 5;
    /// <summary>
    /// Keeps the registered details in insertion order. A lookup takes the first entry whose serial
    /// number matches.
    /// </summary>
    private readonly List<ZertifikatsDetails> zertifikate = new();

    public ListView listAuswahl;
    public ListView listZertifikate;
    public Button cmdHinzufuegen;
    public Button cmdEntfernen;
    public Button cmdOk;
    public Button cmdAbbrechen;

    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateAddForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public CertificateAddForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        // Both lists share one setup. HideSelection false keeps the selection visible after focus
        // moves to a button, so the user still sees what Hinzufügen or Entfernen will move.
        ListView Liste() => new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            FullRowSelect = true,
            HideSelection = false
        };
        listAuswahl = Liste();
        listZertifikate = Liste();
        // A double-click moves the selected rows like the buttons do, from the list that was
        // clicked to the other one.
        listAuswahl.DoubleClick += (_, _) => Verschiebe(listAuswahl, listZertifikate);
        listZertifikate.DoubleClick += (_, _) => Verschiebe(listZertifikate, listAuswahl);

        cmdHinzufuegen = new Button { Text = "&Hinzufügen", AutoSize = true };
        cmdEntfernen = new Button { Text = "&Entfernen", AutoSize = true };
        // Starts disabled because the lower list is empty, and Verschiebe enables it. A click
        // closes the form with OK.
        cmdOk = new Button { Text = "&OK", AutoSize = true, DialogResult = DialogResult.OK, Enabled = false };
        cmdAbbrechen = new Button { Text = "&Abbrechen", AutoSize = true, DialogResult = DialogResult.Cancel };
        cmdHinzufuegen.Click += (_, _) => Verschiebe(listAuswahl, listZertifikate);
        cmdEntfernen.Click += (_, _) => Verschiebe(listZertifikate, listAuswahl);

        // One column and five rows, filled in the order controls are added: label, upper list,
        // button row, label, lower list. The two lists split the leftover height 50/50.
        var tabelle = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 5, Padding = new Padding(8) };
        tabelle.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        tabelle.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tabelle.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        tabelle.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        tabelle.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        var verschieben = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        verschieben.Controls.Add(cmdHinzufuegen);
        verschieben.Controls.Add(cmdEntfernen);
        tabelle.Controls.Add(new Label { Text = "Zertifikate der Schlüsseldatei, die nicht in Ihrem Zertifikatsspeicher enthalten sind:", AutoSize = true });
        tabelle.Controls.Add(listAuswahl);
        tabelle.Controls.Add(verschieben);
        tabelle.Controls.Add(new Label { Text = "Diese Zertifikate werden in den Zertifikatsspeicher übernommen:", AutoSize = true });
        tabelle.Controls.Add(listZertifikate);

        var knoepfe = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true,
            Padding = new Padding(8)
        };
        // Right-to-left flow puts Abbrechen rightmost and OK to its left.
        knoepfe.Controls.Add(cmdAbbrechen);
        knoepfe.Controls.Add(cmdOk);

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(760, 520);
        Controls.Add(tabelle);
        Controls.Add(knoepfe);
        AcceptButton = cmdOk;
        CancelButton = cmdAbbrechen;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "CertificateAddForm";
        Text = "Zertifikate hinzufügen";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Die in listZertifikate übernommenen Zertifikate
    /// </summary>
    public IEnumerable<ZertifikatsDetails> SelectedCertificates =>
        listZertifikate.Items.Cast<ListViewItem>()
            .Select(item => zertifikate.FirstOrDefault(z => string.Equals(z.SerienNummer ?? string.Empty, item.SubItems[SpalteSeriennummer].Text, StringComparison.OrdinalIgnoreCase)))
            .Where(z => z != null)
            .Select(z => z!);

    /// <summary>
    /// Merkt sich das Zertifikat zu einem Eintrag in listAuswahl.
    /// </summary>
    public void AddCertificate(ZertifikatsDetails zertifikat)
    {
        ArgumentNullException.ThrowIfNull(zertifikat);
        // There is no duplicate check. A second entry with the same serial number is never
        // returned, because lookups stop at the first match.
        zertifikate.Add(zertifikat);
    }

    /// <summary>
    /// Passt die Spaltenbreiten beider Listen an Inhalt und Überschrift an.
    /// </summary>
    public void ResizeColumnHeaders()
    {
        foreach (var liste in new[] { listAuswahl, listZertifikate })
        {
            foreach (ColumnHeader spalte in liste.Columns)
            {
                // -2 is the ListView autosize value that fits a column to its header. In the last
                // column it fills the remaining width instead.
                spalte.Width = -2;
            }
        }
    }

    private void Verschiebe(ListView von, ListView nach)
    {
        // Copies the selection to a list first, because removing an item changes the live
        // SelectedItems collection being enumerated.
        foreach (ListViewItem item in von.SelectedItems.Cast<ListViewItem>().ToList())
        {
            // Removes the item before adding it, since a ListViewItem can belong to only one
            // ListView at a time. Its sub-items, the serial number among them, move with it.
            von.Items.Remove(item);
            nach.Items.Add(item);
        }
        // Recomputed after every call, even when nothing was selected and nothing moved.
        cmdOk.Enabled = listZertifikate.Items.Count > 0;
    }
}
