using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Kennwort vergessen: stellt die Sicherheitsfrage des aktiven Zertifikats. Erst wenn die
/// Sicherheitsantwort richtig eingegeben wurde, wird der Dialog mit OK geschlossen und
/// <see cref="SicherheitsantwortKorrektEingegeben"/> ist true.
/// </summary>
public class SicherheitsFrageForm : Form
{
    private readonly IMessageBoxService messageBoxService;
    private readonly VerschlWort sicherheitsantwort;

    public Label lblFrage;
    public TextBox txtFrage;
    public Label lblAntwort;
    public TextBox txtAntwort;
    public Button cmdOk;
    public Button cmdAbbrechen;

    /// <summary>
    /// Initializes a new instance of the <see cref="SicherheitsFrageForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    /// <param name="messageBoxService">Für den Hinweis auf eine falsche Antwort</param>
    /// <param name="sicherheitsfrage">Die Sicherheitsfrage des aktiven Zertifikats</param>
    /// <param name="sicherheitsantwort">Die Sicherheitsantwort des aktiven Zertifikats</param>
    public SicherheitsFrageForm(FormularHelper formularHelper, Variante.Variante variante, IMessageBoxService messageBoxService, VerschlWort sicherheitsfrage, VerschlWort sicherheitsantwort)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(sicherheitsfrage);
        ArgumentNullException.ThrowIfNull(sicherheitsantwort);

        this.messageBoxService = messageBoxService;
        this.sicherheitsantwort = sicherheitsantwort;

        lblFrage = new Label { Location = new Point(12, 12), AutoSize = true, Text = "Sicherheitsfrage:" };
        txtFrage = new TextBox { Location = new Point(12, 32), Size = new Size(396, 23), ReadOnly = true, Text = sicherheitsfrage.Unverschluesselt };
        lblAntwort = new Label { Location = new Point(12, 66), AutoSize = true, Text = "&Sicherheitsantwort:" };
        txtAntwort = new TextBox { Location = new Point(12, 86), Size = new Size(396, 23), UseSystemPasswordChar = true };
        cmdOk = new Button { Location = new Point(252, 124), Size = new Size(75, 25), Text = "&OK" };
        cmdAbbrechen = new Button { Location = new Point(333, 124), Size = new Size(75, 25), Text = "&Abbrechen", DialogResult = DialogResult.Cancel };
        cmdOk.Click += CmdOkClick;

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(420, 161);
        Controls.Add(lblFrage);
        Controls.Add(txtFrage);
        Controls.Add(lblAntwort);
        Controls.Add(txtAntwort);
        Controls.Add(cmdOk);
        Controls.Add(cmdAbbrechen);
        AcceptButton = cmdOk;
        CancelButton = cmdAbbrechen;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "SicherheitsFrageForm";
        Text = "Kennwort vergessen";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// true, sobald die Sicherheitsantwort richtig eingegeben wurde
    /// </summary>
    public bool SicherheitsantwortKorrektEingegeben { get; private set; }

    private void CmdOkClick(object? sender, EventArgs e)
    {
        // Groß-/Kleinschreibung und Leerzeichen am Anfang und Ende werden nicht beachtet.
        SicherheitsantwortKorrektEingegeben = !string.IsNullOrWhiteSpace(txtAntwort.Text) &&
            string.Equals(txtAntwort.Text.Trim(), (sicherheitsantwort.Unverschluesselt ?? string.Empty).Trim(), StringComparison.CurrentCultureIgnoreCase);
        if (!SicherheitsantwortKorrektEingegeben)
        {
            messageBoxService.Show(this, MessageBoxIcon.Information, "Die Sicherheitsantwort ist nicht richtig!");
            txtAntwort.SelectAll();
            txtAntwort.Select();
            return;
        }
        DialogResult = DialogResult.OK;
    }
}
