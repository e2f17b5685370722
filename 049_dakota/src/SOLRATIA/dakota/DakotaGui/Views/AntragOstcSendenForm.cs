using System.ComponentModel;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

/// <summary>
/// Shows only an informational text before sending. The text comes from the form's resources, and
/// the form has no event handlers.
/// </summary>
public class AntragOstcSendenForm : Form
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AntragOstcSendenForm"/> class. 
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public AntragOstcSendenForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;

        // The controls must exist before the font and icon are applied below.
        InitializeComponent();

        // Setzt den globalen Schriftsatz
        FormularHelper.SystemZeichenSatzSetzen(this);

        // Icon für das Formular setzen
        FormExtension.SetVarianteIcon(this, variante);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DialogModus
    { private get; set; }

    private FormularHelper FormularHelper { get; }

    #region Vom Designer generiert

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only the designer container is disposed here; the injected helper is left alone.
        if (disposing)
        {
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    public C1SuperLabel lblInfo;
    private System.ComponentModel.IContainer components;

    #endregion

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(AntragOstcSendenForm));
        lblInfo = new C1SuperLabel();
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        lblInfo.BackColor = Color.Transparent;
        lblInfo.Location = new Point(12, 12);
        lblInfo.Margin = new Padding(4, 3, 4, 3);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new Size(726, 136);
        lblInfo.TabIndex = 22;
        lblInfo.Text = string.Empty;
        lblInfo.UseMnemonic = true;
        // 
        // AntragOstcSendenForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(750, 300);
        Controls.Add(lblInfo);
        Margin = new Padding(4, 3, 4, 3);
        Name = "AntragOstcSendenForm";
        Text = "AntragOstcForm";
        ResumeLayout(false);
    }

    #endregion
}
