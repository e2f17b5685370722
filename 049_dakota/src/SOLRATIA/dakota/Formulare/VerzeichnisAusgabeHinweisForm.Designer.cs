namespace SOLRATIA.dakota.DakotaGui.Views
{
  partial class VerzeichnisAusgabeHinweisForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.cmdOk = new System.Windows.Forms.Button();
      this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.SuspendLayout();
      // 
      // cmdOk
      // 
      this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.cmdOk.Location = new System.Drawing.Point(194, 269);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new System.Drawing.Size(85, 26);
      this.cmdOk.TabIndex = 3;
      this.cmdOk.Text = "OK";
      this.cmdOk.UseVisualStyleBackColor = true;
      // 
      // lblInfo
      // 
      this.lblInfo.BackColor = System.Drawing.Color.Transparent;
      this.lblInfo.Location = new System.Drawing.Point(13, 12);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(446, 251);
      this.lblInfo.TabIndex = 4;
      this.lblInfo.Text = string.Empty;
      this.lblInfo.UseMnemonic = true;
      this.lblInfo.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
      // 
      // VerzeichnisAusgabeHinweisForm
      // 
      this.AcceptButton = this.cmdOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(473, 300);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.cmdOk);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "VerzeichnisAusgabeHinweisForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Hinweis zur Verzeichnisausgabe";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button cmdOk;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
  }
}
