/*
 * Shows a confirmation dialog asking whether an ID already listed as a Meldestelle keeps that
 * status, with an info label and a yes/no radio pair in a group box. The constructor checks its
 * arguments, builds the controls, then applies the shared font and variant icon. Texts in {{...}}
 * braces are kept as literal placeholders here. Apart from layout, the only wired event is the
 * help request.
 */
using System.ComponentModel;

using C1.Win.SuperTooltip;

using SOLRATIA.dakota.FunktionenCore;
using SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views;

public class AntragOstcBestaetigenForm : Form
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AntragOstcBestaetigenForm"/> class. 
    /// </summary>
    /// <param name="formularHelper">Instanz von Form Helper Funktionen</param>
    /// <param name="variante">Angezeigte Variante</param>
    public AntragOstcBestaetigenForm(FormularHelper formularHelper, Variante.Variante variante)
    {
        ArgumentNullException.ThrowIfNull(formularHelper);
        ArgumentNullException.ThrowIfNull(variante);

        FormularHelper = formularHelper;

        //
        // Required for Windows Form Designer support
        //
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

    private void AntragOstcBestaetigenForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        // Opens help topic 1070 in the shared help file.
        FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1070);
    }

    #region Vom Designer generiert

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {

        if (disposing)
        {
            // InitializeComponent never assigns components, so it stays null and the
            // null-conditional call skips it.
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    public C1SuperLabel lblInfo;
    public C1SuperLabel lblId;
    public GroupBox grpMeldestelle;
    /// <summary>
    /// Both radio buttons sit in grpMeldestelle, so choosing one clears the other; neither starts
    /// checked.
    /// </summary>
    public RadioButton optMeldestellenStatusYes;
    public RadioButton optMeldestellenStatusNo;
    private System.ComponentModel.IContainer components;
    #endregion

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(AntragOstcBestaetigenForm));
        lblInfo = new C1SuperLabel();
        grpMeldestelle = new GroupBox();
        lblId = new C1SuperLabel();
        optMeldestellenStatusNo = new RadioButton();
        optMeldestellenStatusYes = new RadioButton();
        grpMeldestelle.SuspendLayout();
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        lblInfo.BackColor = Color.Transparent;
        lblInfo.Location = new Point(12, 12);
        lblInfo.Margin = new Padding(4, 3, 4, 3);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new Size(536, 145);
        lblInfo.TabIndex = 24;
        lblInfo.Text = string.Empty;
        lblInfo.UseMnemonic = true;
        // 
        // grpMeldestelle
        // 
        grpMeldestelle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        grpMeldestelle.Controls.Add(lblId);
        grpMeldestelle.Controls.Add(optMeldestellenStatusNo);
        grpMeldestelle.Controls.Add(optMeldestellenStatusYes);
        grpMeldestelle.Location = new Point(12, 163);
        grpMeldestelle.Name = "grpMeldestelle";
        grpMeldestelle.Size = new Size(536, 99);
        grpMeldestelle.TabIndex = 28;
        grpMeldestelle.TabStop = false;
        // 
        // lblId
        // 
        lblId.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
        lblId.Location = new Point(6, 11);
        lblId.Name = "lblId";
        lblId.Size = new Size(504, 27);
        lblId.TabIndex = 30;
        lblId.Text = "{{CAP_NAME_ID}} {{ID}} ist bereits als Meldestelle geführt. Möchten Sie den Status beibehalten?";
        lblId.UseMnemonic = true;
        // 
        // optMeldestellenStatusNo
        // 
        optMeldestellenStatusNo.AutoSize = true;
        optMeldestellenStatusNo.Location = new Point(6, 69);
        optMeldestellenStatusNo.Name = "optMeldestellenStatusNo";
        optMeldestellenStatusNo.Size = new Size(328, 19);
        optMeldestellenStatusNo.TabIndex = 29;
        optMeldestellenStatusNo.TabStop = true;
        optMeldestellenStatusNo.Text = "Nein, der Status \"Meldestelle\" soll für {{NAME_ID}} enden.";
        optMeldestellenStatusNo.UseVisualStyleBackColor = true;
        // 
        // optMeldestellenStatusYes
        // 
        optMeldestellenStatusYes.AutoSize = true;
        optMeldestellenStatusYes.Location = new Point(6, 44);
        optMeldestellenStatusYes.Name = "optMeldestellenStatusYes";
        optMeldestellenStatusYes.Size = new Size(236, 19);
        optMeldestellenStatusYes.TabIndex = 28;
        optMeldestellenStatusYes.TabStop = true;
        optMeldestellenStatusYes.Text = "Ja, {{NAME_ID}} soll Meldestelle bleiben.";
        optMeldestellenStatusYes.UseVisualStyleBackColor = true;
        // 
        // AntragOstcBestaetigenForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(561, 274);
        Controls.Add(grpMeldestelle);
        Controls.Add(lblInfo);
        Margin = new Padding(4, 3, 4, 3);
        Name = "AntragOstcBestaetigenForm";
        Text = "AntragOstcBestaetigenForm";
        HelpRequested += AntragOstcBestaetigenForm_HelpRequested;
        grpMeldestelle.ResumeLayout(false);
        grpMeldestelle.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
}
