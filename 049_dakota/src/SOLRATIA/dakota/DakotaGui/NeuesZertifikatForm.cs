using C1.Win.SuperTooltip;

using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// "Zertifikat beantragen": Auswahl zwischen neuem Zertifikat und Folgeantrag sowie die Bezeichnung
/// des Zertifikats. ZertifizierungsAntrag setzt den Hinweistext und die Vorauswahl.
/// </summary>
public class NeuesZertifikatForm : Form
{
    public C1SuperLabel lblInfo;
    public RadioButton optNeuesZertifikat;
    public RadioButton optFolgeAntrag;
    public Label lblBezeichnung;
    public TextBox txtBezeichnung;
    public Button cmdOk;
    public Button cmdAbbrechen;

    /// <summary>
    /// Initializes a new instance of the <see cref="NeuesZertifikatForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="messageBoxService">Für den Hinweis auf eine fehlende Bezeichnung</param>
    /// <param name="variante">Angezeigte Variante</param>
    public NeuesZertifikatForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(variante);

        lblInfo = new C1SuperLabel { Location = new Point(12, 12), Size = new Size(456, 110), Text = string.Empty };
        optNeuesZertifikat = new RadioButton { Location = new Point(12, 130), AutoSize = true, Text = "&Neues Zertifikat beantragen" };
        optFolgeAntrag = new RadioButton { Location = new Point(240, 130), AutoSize = true, Text = "&Folgezertifikat beantragen" };
        lblBezeichnung = new Label { Location = new Point(12, 165), AutoSize = true, Text = "&Bezeichnung des Zertifikats:" };
        txtBezeichnung = new TextBox { Location = new Point(12, 185), Size = new Size(456, 23), MaxLength = 100 };
        cmdOk = new Button { Location = new Point(312, 222), Size = new Size(75, 25), Text = "&OK" };
        cmdAbbrechen = new Button { Location = new Point(393, 222), Size = new Size(75, 25), Text = "&Abbrechen", DialogResult = DialogResult.Cancel };
        cmdOk.Click += (_, _) =>
        {
            // Ohne Bezeichnung bleibt der Dialog offen.
            if (string.IsNullOrWhiteSpace(txtBezeichnung.Text))
            {
                messageBoxService.Show(this, MessageBoxIcon.Information, "Geben Sie die Bezeichnung des Zertifikats an!");
                txtBezeichnung.Select();
                return;
            }
            DialogResult = DialogResult.OK;
        };

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(480, 259);
        Controls.Add(lblInfo);
        Controls.Add(optNeuesZertifikat);
        Controls.Add(optFolgeAntrag);
        Controls.Add(lblBezeichnung);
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
        Name = "NeuesZertifikatForm";
        Text = $"{messageBoxService.Caption} - Zertifikat beantragen";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }
}
