namespace SOLRATIA.dakota.DakotaGui.Views;

partial class EinstellungenUebersichtForm
{
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    private void InitializeComponent()
    {
        lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblInfo.BackColor = System.Drawing.Color.Transparent;
        lblInfo.Location = new System.Drawing.Point(12, 12);
        lblInfo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new System.Drawing.Size(588, 228);
        lblInfo.TabIndex = 0;
        lblInfo.Text = "<b>Konfiguration</b><br>\r\n<br>\r\nÄndern Sie die Versandart für Ihr Zertifikat oder nehmen Sie allgemeein Einstellungn vor.";
        lblInfo.UseMnemonic = true;
        lblInfo.LinkClicked += lblInfo_LinkClicked;
        // 
        // EinstellungenUebersichtForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(612, 253);
        Controls.Add(lblInfo);
        Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        Name = "EinstellungenUebersichtForm";
        Text = "EinstellungenUebersichtForm";
        Load += EinstellungenUebersichtForm_Load;
        HelpRequested += EinstellungenUebersichtForm_HelpRequested;
        ResumeLayout(false);
    }

    #endregion

    public C1.Win.SuperTooltip.C1SuperLabel lblInfo;
}
