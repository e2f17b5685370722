using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Fragt beim Importieren einer Sicherung die Bezeichnung des Zertifikats ab; vorbelegt ist der
/// Vorschlag aus der Sicherung. Den Hinweistext setzt der Aufrufer in lblInfo.
/// </summary>
public class ZertifikatsNameForm : Form
{
    public Label lblInfo;
    public TextBox txtBezeichnung;
    public Button cmdOk;
    public Button cmdAbbrechen;

    /// <summary>
    /// Initializes a new instance of the <see cref="ZertifikatsNameForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    /// <param name="zertifikatsBezeichnung">Vorgeschlagene Bezeichnung</param>
    public ZertifikatsNameForm(FormularHelper formularHelper, Variante.Variante variante, string zertifikatsBezeichnung)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        lblInfo = new Label { Location = new Point(12, 12), Size = new Size(436, 45) };
        txtBezeichnung = new TextBox
        {
            Location = new Point(12, 62),
            Size = new Size(436, 23),
            MaxLength = 100,
            Text = zertifikatsBezeichnung ?? string.Empty
        };
        cmdOk = new Button { Location = new Point(292, 100), Size = new Size(75, 25), Text = "&OK", DialogResult = DialogResult.OK };
        cmdAbbrechen = new Button { Location = new Point(373, 100), Size = new Size(75, 25), Text = "&Abbrechen", DialogResult = DialogResult.Cancel };

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(460, 137);
        Controls.Add(lblInfo);
        Controls.Add(txtBezeichnung);
        Controls.Add(cmdOk);
        Controls.Add(cmdAbbrechen);
        AcceptButton = cmdOk;
        CancelButton = cmdAbbrechen;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Name = "ZertifikatsNameForm";
        Text = "Bezeichnung des Zertifikats";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }
}
