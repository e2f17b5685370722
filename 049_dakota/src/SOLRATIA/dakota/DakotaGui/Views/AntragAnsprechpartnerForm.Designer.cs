namespace SOLRATIA.dakota.DakotaGui.Views;

partial class AntragAnsprechpartnerForm
{
  /// <summary>
  /// Erforderliche Designervariable.
  /// </summary>
  private System.ComponentModel.IContainer components;

  public System.Windows.Forms.TextBox txtVorname;
  private C1.Win.SuperTooltip.C1SuperLabel c1SuperLabel3;
  public System.Windows.Forms.TextBox txtNachname;
  public System.Windows.Forms.TextBox txtEmailAdresse;
  public C1.Win.SuperTooltip.C1SuperLabel lblEmailAdresse;
  public C1.Win.SuperTooltip.C1SuperLabel lblInfo;
  private System.Windows.Forms.ToolTip toolTip;
  private C1.Win.SuperTooltip.C1SuperLabel lblVorname;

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
    components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntragAnsprechpartnerForm));
    lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
    lblVorname = new C1.Win.SuperTooltip.C1SuperLabel();
    txtVorname = new System.Windows.Forms.TextBox();
    c1SuperLabel3 = new C1.Win.SuperTooltip.C1SuperLabel();
    txtNachname = new System.Windows.Forms.TextBox();
    lblEmailAdresse = new C1.Win.SuperTooltip.C1SuperLabel();
    txtEmailAdresse = new System.Windows.Forms.TextBox();
    toolTip = new System.Windows.Forms.ToolTip(components);
    SuspendLayout();
    // 
    // lblInfo
    // 
    lblInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    lblInfo.BackColor = System.Drawing.Color.Transparent;
    lblInfo.Location = new System.Drawing.Point(12, 12);
    lblInfo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    lblInfo.Name = "lblInfo";
    lblInfo.Size = new System.Drawing.Size(671, 152);
    lblInfo.TabIndex = 0;
    lblInfo.Text = string.Empty;
    lblInfo.UseMnemonic = true;
    // 
    // lblVorname
    // 
    lblVorname.AutoSize = true;
    lblVorname.BackColor = System.Drawing.Color.Transparent;
    lblVorname.Location = new System.Drawing.Point(16, 171);
    lblVorname.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    lblVorname.Name = "lblVorname";
    lblVorname.Size = new System.Drawing.Size(56, 21);
    lblVorname.TabIndex = 3;
    lblVorname.Text = "&Vorname:";
    lblVorname.UseMnemonic = true;
    // 
    // txtVorname
    // 
    txtVorname.Location = new System.Drawing.Point(126, 171);
    txtVorname.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    txtVorname.Name = "txtVorname";
    txtVorname.Size = new System.Drawing.Size(490, 23);
    txtVorname.TabIndex = 4;
    // 
    // c1SuperLabel3
    // 
    c1SuperLabel3.AutoSize = true;
    c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
    c1SuperLabel3.Location = new System.Drawing.Point(15, 200);
    c1SuperLabel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    c1SuperLabel3.Name = "c1SuperLabel3";
    c1SuperLabel3.Size = new System.Drawing.Size(75, 21);
    c1SuperLabel3.TabIndex = 5;
    c1SuperLabel3.Text = "Na&chname <font color='red'>*</font>:";
    c1SuperLabel3.UseMnemonic = true;
    // 
    // txtNachname
    // 
    txtNachname.Location = new System.Drawing.Point(126, 200);
    txtNachname.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    txtNachname.Name = "txtNachname";
    txtNachname.Size = new System.Drawing.Size(490, 23);
    txtNachname.TabIndex = 6;
    // 
    // lblEmailAdresse
    // 
    lblEmailAdresse.AutoSize = true;
    lblEmailAdresse.BackColor = System.Drawing.Color.Transparent;
    lblEmailAdresse.Location = new System.Drawing.Point(15, 228);
    lblEmailAdresse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    lblEmailAdresse.Name = "lblEmailAdresse";
    lblEmailAdresse.Size = new System.Drawing.Size(97, 21);
    lblEmailAdresse.TabIndex = 7;
    lblEmailAdresse.Text = "&E-Mail-Adresse <font color='red'>*</font>:";
    lblEmailAdresse.UseMnemonic = true;
    // 
    // txtEmailAdresse
    // 
    txtEmailAdresse.Location = new System.Drawing.Point(126, 228);
    txtEmailAdresse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    txtEmailAdresse.Name = "txtEmailAdresse";
    txtEmailAdresse.Size = new System.Drawing.Size(490, 23);
    txtEmailAdresse.TabIndex = 8;
    // 
    // toolTip
    // 
    toolTip.IsBalloon = true;
    // 
    // AntragAnsprechpartnerForm
    // 
    AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    ClientSize = new System.Drawing.Size(694, 262);
    Controls.Add(lblEmailAdresse);
    Controls.Add(txtEmailAdresse);
    Controls.Add(c1SuperLabel3);
    Controls.Add(txtNachname);
    Controls.Add(lblVorname);
    Controls.Add(txtVorname);
    Controls.Add(lblInfo);
    Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
    Name = "AntragAnsprechpartnerForm";
    Text = "AntragAnsprechpartnerForm";
    Load += AntragAnsprechpartnerForm_Load;
    Shown += AntragAnsprechpartnerForm_Shown;
    HelpRequested += AntragAnsprechpartnerForm_HelpRequested;
    ResumeLayout(false);
    PerformLayout();
  }

  #endregion
}
