using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Eigenständiger Dialog (ohne Hauptfenster) zum Einlesen der Annahmestellen: DakotaGui.AnnahmeStellenEinlesen
/// setzt das AnnahmeStellenEinlesenForm in panelMain. Nach erfolgreichem Einlesen wird der Dialog mit
/// OK geschlossen, "Abbrechen" schließt ihn mit Cancel.
/// </summary>
public class AnnahmeStellenAssistentForm : Form
{
    public Panel panelMain;
    public Button cmdAbbrechen;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnnahmeStellenAssistentForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="messageBoxService">Liefert die Überschrift des Dialogs</param>
    /// <param name="variante">Angezeigte Variante</param>
    public AnnahmeStellenAssistentForm(FormularHelper formularHelper, IMessageBoxService messageBoxService, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(messageBoxService);
        ArgumentNullException.ThrowIfNull(variante);

        panelMain = new Panel { Dock = DockStyle.Fill, Name = "panelMain" };
        cmdAbbrechen = new Button { Text = "&Abbrechen", AutoSize = true, DialogResult = DialogResult.Cancel };
        var knoepfe = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true,
            Padding = new Padding(8)
        };
        knoepfe.Controls.Add(cmdAbbrechen);

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(640, 480);
        Controls.Add(panelMain);
        Controls.Add(knoepfe);
        CancelButton = cmdAbbrechen;
        ShowInTaskbar = true;
        StartPosition = FormStartPosition.CenterScreen;
        Name = "AnnahmeStellenAssistentForm";
        Text = $"{messageBoxService.Caption} - Annahmestellen einlesen";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }
}
