using Solratia.dakota;

namespace Solratia.dakota.Views
{
  partial class HilfeKontakteForm
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button cmdOk;
    private System.Windows.Forms.Panel panel1;
    public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.cmdOk = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdOk
      // 
      this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdOk.Location = new System.Drawing.Point(404, 195);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new System.Drawing.Size(85, 26);
      this.cmdOk.TabIndex = 0;
      this.cmdOk.Text = "OK";
      this.cmdOk.UseVisualStyleBackColor = true;
      this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
      // 
      // panel1
      // 
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel1.AutoScroll = true;
      this.panel1.Controls.Add(this.lblInfo);
      this.panel1.Location = new System.Drawing.Point(10, 10);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(480, 179);
      this.panel1.TabIndex = 42;
      // 
      // lblInfo
      // 
      this.lblInfo.AutoSize = true;
      this.lblInfo.BackColor = System.Drawing.Color.Transparent;
      this.lblInfo.Location = new System.Drawing.Point(3, 3);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(78, 19);
      this.lblInfo.TabIndex = 42;
      this.lblInfo.Text = "c1SuperLabel1";
      this.lblInfo.UseMnemonic = true;
      this.lblInfo.LinkClicked += new C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
      // 
      // HilfeKontakteForm
      // 
      this.AcceptButton = this.cmdOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.cmdOk;
      this.ClientSize = new System.Drawing.Size(501, 227);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.cmdOk);
      this.MinimumSize = new System.Drawing.Size(517, 265);
      this.Name = "HilfeKontakteForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Kontakte";
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
