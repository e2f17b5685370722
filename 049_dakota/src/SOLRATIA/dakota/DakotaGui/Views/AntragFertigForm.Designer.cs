namespace SOLRATIA.dakota.DakotaGui.Views;

partial class AntragFertigForm
{
  /// <summary>
  /// Erforderliche Designervariable.
  /// </summary>
  private System.ComponentModel.IContainer components;

  public C1.Win.SuperTooltip.C1SuperLabel lblInfo;

  /// <summary>
  /// Verwendete Ressourcen bereinigen.
  /// </summary>
  /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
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
    lblInfo.Location = new System.Drawing.Point(10, 10);
    lblInfo.Name = "lblInfo";
    lblInfo.Size = new System.Drawing.Size(624, 222);
    lblInfo.TabIndex = 1;
    lblInfo.Text = "Jetzt ist alles fertig!";
    lblInfo.UseMnemonic = true;
    // 
    // AntragFertigForm
    // 
    AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    ClientSize = new System.Drawing.Size(645, 243);
    Controls.Add(lblInfo);
    Name = "AntragFertigForm";
    Text = "AntragFertigForm";
    HelpRequested += AntragFertigForm_HelpRequested;
    ResumeLayout(false);
  }

  #endregion
}
