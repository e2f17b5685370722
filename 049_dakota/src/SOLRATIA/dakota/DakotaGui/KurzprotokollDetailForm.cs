/*
 * Shows one short-log entry as a read-only dialog with one labelled text box per field and a
 * button strip at the bottom. The constructor only lays out the controls. It fills no values and
 * attaches no handlers, so the caller must fill the public text boxes, set Guid and wire the
 * delete and resend buttons before showing it. The only button that closes the form on its own is
 * Schließen.
 */
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Detailanzeige eines Kurzprotokolleintrags. KurzProtokoll füllt die Felder und hängt die
/// Handler für "Löschen" und "Erneut versenden" an.
/// </summary>
public class KurzprotokollDetailForm : Form
{
    public TextBox txtDatei;
    public TextBox txtDateiTyp;
    public Label lblKassenArt;
    public TextBox txtKassenArt;
    public TextBox txtAbsender;
    public TextBox txtEmpfaenger;
    public TextBox txtVersandEmpfangsart;
    public Label lblResponseId;
    public TextBox txtResponseId;
    public TextBox txtPruefen;
    public TextBox txtVerEntschluesseln;
    public TextBox txtUebertragenEmpfangen;
    public Button cmdNeuversand;
    public Button cmdLoeschen;
    public Button cmdSchliessen;

    /// <summary>
    /// Initializes a new instance of the <see cref="KurzprotokollDetailForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public KurzprotokollDetailForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        // Both arguments are checked before any control is created, so a null argument leaves no
        // half-built form.
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        // A two-column table docked to the top. AutoSize lets it grow with each added row.
        // Controls added one after another fill the cells left to right, row by row.
        var tabelle = new TableLayoutPanel
        {
            ColumnCount = 2,
            Dock = DockStyle.Top,
            AutoSize = true,
            Padding = new Padding(8)
        };
        // The first column is fixed at 170 pixels for the captions. The second column takes all
        // remaining width.
        tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
        tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

        // Pairs a caption with a read-only text box. It works only because the label is added
        // before its text box, which puts the label in column 0 and the text box in column 1. The
        // label is handed out so the caller can keep the captions it needs.
        TextBox Zeile(string beschriftung, out Label label)
        {
            label = new Label { Text = beschriftung, AutoSize = true, Anchor = AnchorStyles.Left };
            var text = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            tabelle.Controls.Add(label);
            tabelle.Controls.Add(text);
            return text;
        }

        // The row order here is the top-to-bottom order on screen. Only Kassenart and ResponseId
        // keep their label, as public fields the caller can reach; the other labels are discarded.
        txtDatei = Zeile("Datei:", out _);
        txtDateiTyp = Zeile("Dateityp:", out _);
        txtKassenArt = Zeile("Kassenart:", out lblKassenArt);
        txtAbsender = Zeile("Absender:", out _);
        txtEmpfaenger = Zeile("Empfänger:", out _);
        txtVersandEmpfangsart = Zeile("Versand-/Empfangsart:", out _);
        txtResponseId = Zeile("ResponseId:", out lblResponseId);
        txtPruefen = Zeile("Prüfen:", out _);
        txtVerEntschluesseln = Zeile("Ver-/Entschlüsseln:", out _);
        txtUebertragenEmpfangen = Zeile("Übertragen/Empfangen:", out _);

        cmdNeuversand = new Button { Text = "&Erneut versenden", AutoSize = true };
        cmdLoeschen = new Button { Text = "&Löschen", AutoSize = true };
        // Only Schließen carries a DialogResult, so clicking it closes the form with Cancel. The
        // other two buttons leave the form open unless the caller's handlers close it.
        cmdSchliessen = new Button { Text = "&Schließen", AutoSize = true, DialogResult = DialogResult.Cancel };
        // In a right-to-left flow the first control added sits furthest right. The three buttons
        // therefore read, from left to right: Erneut versenden, Löschen, Schließen.
        var knoepfe = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true,
            Padding = new Padding(8)
        };
        knoepfe.Controls.Add(cmdSchliessen);
        knoepfe.Controls.Add(cmdLoeschen);
        knoepfe.Controls.Add(cmdNeuversand);

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(600, 360);
        Controls.Add(tabelle);
        Controls.Add(knoepfe);
        // Pressing Escape clicks Schließen.
        CancelButton = cmdSchliessen;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "KurzprotokollDetailForm";
        Text = "Details zum Protokolleintrag";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Guid des angezeigten Protokolleintrags
    /// </summary>
    public string Guid { get; set; } = string.Empty;
}
