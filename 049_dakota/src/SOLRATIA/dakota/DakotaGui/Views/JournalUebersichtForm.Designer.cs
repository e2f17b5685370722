namespace SOLRATIA.dakota.DakotaGui.Views;

partial class JournalUebersichtForm
{
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Info-Anzeige.
    /// </summary>
    public C1.Win.SuperTooltip.C1SuperLabel lblInfo;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// </summary>
    private void InitializeComponent()
    {
        lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        lblInfo.BackColor = System.Drawing.Color.Transparent;
        lblInfo.Location = new System.Drawing.Point(10, 10);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new System.Drawing.Size(396, 207);
        lblInfo.TabIndex = 0;
        lblInfo.Text = "<b>Journal</b>";
        lblInfo.UseMnemonic = true;
        lblInfo.LinkClicked += new C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventHandler(lblInfo_LinkClicked);
        // 
        // JournalUebersichtForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(417, 228);
        Controls.Add(lblInfo);
        Name = "JournalUebersichtForm";
        Text = "JournalUebersichtForm";
        HelpRequested += new System.Windows.Forms.HelpEventHandler(JournalUebersichtForm_HelpRequested);
        ResumeLayout(false);
    }
}
