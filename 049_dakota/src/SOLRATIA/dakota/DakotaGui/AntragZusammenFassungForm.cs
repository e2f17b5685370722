using System.ComponentModel;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Seite "Zusammenfassung" des Zertifizierungsantrags: zeigt die Angaben zur Kontrolle an,
/// bevor der private Schlüssel erzeugt wird. Den Text setzt AntragsDaten.FuelleZusammenFassung.
/// </summary>
public class AntragZusammenFassungForm : Form
{
    public C1SuperLabel lblInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="AntragZusammenFassungForm"/> class.
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public AntragZusammenFassungForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        lblInfo = new C1SuperLabel
        {
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            BackColor = Color.Transparent,
            Location = new Point(12, 12),
            Name = "lblInfo",
            Size = new Size(536, 250),
            TabIndex = 0,
            Text = string.Empty,
            UseMnemonic = true
        };
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(561, 274);
        Controls.Add(lblInfo);
        Name = "AntragZusammenFassungForm";
        Text = "AntragZusammenFassungForm";

        // Setzt den globalen Schriftsatz
        formularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    /// <summary>
    /// Hidden keeps the designer from serializing this value; it defaults to false.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DialogModus
    { private get; set; }
}
