namespace SOLRATIA.dakota.DakotaGui.Views
{
  partial class AssistentForm
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox picLogo;
    public System.Windows.Forms.Button cmdWeiter;
    public System.Windows.Forms.Button cmdZurueck;
    public System.Windows.Forms.Button cmdSicherungImportieren;
    public System.Windows.Forms.Button cmdZertifizierungsantragDrucken;
    private System.Windows.Forms.Button cmdAbbrechen;
    public System.Windows.Forms.Panel panelMain;
    public System.Windows.Forms.ToolTip toolTip;
    public System.Windows.Forms.ImageList imageList;
    public System.Windows.Forms.ImageList imgFortschritt;
    public System.Windows.Forms.Panel panInfo;
    public System.Windows.Forms.OpenFileDialog openFileDialog;
    public System.Windows.Forms.PictureBox picZertifizierungsAntrag;
    public System.Windows.Forms.PictureBox picVersandArt;
    public System.Windows.Forms.Label lblZertifizierungsAntrag;
    public System.Windows.Forms.Label lblVersandart;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.panInfo = new System.Windows.Forms.Panel();
      this.picZertifizierungsAntrag = new System.Windows.Forms.PictureBox();
      this.picVersandArt = new System.Windows.Forms.PictureBox();
      this.lblZertifizierungsAntrag = new System.Windows.Forms.Label();
      this.lblVersandart = new System.Windows.Forms.Label();
      this.picLogo = new System.Windows.Forms.PictureBox();
      this.imgFortschritt = new System.Windows.Forms.ImageList(this.components);
      this.panelMain = new System.Windows.Forms.Panel();
      this.cmdWeiter = new System.Windows.Forms.Button();
      this.cmdZurueck = new System.Windows.Forms.Button();
      this.cmdSicherungImportieren = new System.Windows.Forms.Button();
      this.cmdZertifizierungsantragDrucken = new System.Windows.Forms.Button();
      this.cmdAbbrechen = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.panInfo.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picZertifizierungsAntrag)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picVersandArt)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // panInfo
      // 
      this.panInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.panInfo.BackColor = System.Drawing.Color.CornflowerBlue;
      this.panInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.panInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panInfo.Controls.Add(this.picZertifizierungsAntrag);
      this.panInfo.Controls.Add(this.picVersandArt);
      this.panInfo.Controls.Add(this.lblZertifizierungsAntrag);
      this.panInfo.Controls.Add(this.lblVersandart);
      this.panInfo.Controls.Add(this.picLogo);
      this.panInfo.Location = new System.Drawing.Point(1, 14);
      this.panInfo.Name = "panInfo";
      this.panInfo.Size = new System.Drawing.Size(163, 382);
      this.panInfo.TabIndex = 7;
      this.panInfo.TabStop = true;
      // 
      // picZertifizierungsAntrag
      // 
      this.picZertifizierungsAntrag.BackColor = System.Drawing.Color.White;
      this.picZertifizierungsAntrag.Location = new System.Drawing.Point(8, 63);
      this.picZertifizierungsAntrag.Name = "picZertifizierungsAntrag";
      this.picZertifizierungsAntrag.Size = new System.Drawing.Size(28, 28);
      this.picZertifizierungsAntrag.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.picZertifizierungsAntrag.TabIndex = 23;
      this.picZertifizierungsAntrag.TabStop = false;
      // 
      // picVersandArt
      // 
      this.picVersandArt.BackColor = System.Drawing.Color.White;
      this.picVersandArt.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.fortSchrittInBearbeitung;
      this.picVersandArt.Location = new System.Drawing.Point(9, 23);
      this.picVersandArt.Name = "picVersandArt";
      this.picVersandArt.Size = new System.Drawing.Size(28, 28);
      this.picVersandArt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.picVersandArt.TabIndex = 22;
      this.picVersandArt.TabStop = false;
      // 
      // lblZertifizierungsAntrag
      // 
      this.lblZertifizierungsAntrag.AutoSize = true;
      this.lblZertifizierungsAntrag.Location = new System.Drawing.Point(46, 71);
      this.lblZertifizierungsAntrag.Name = "lblZertifizierungsAntrag";
      this.lblZertifizierungsAntrag.Size = new System.Drawing.Size(102, 13);
      this.lblZertifizierungsAntrag.TabIndex = 21;
      this.lblZertifizierungsAntrag.Text = "Zertifizierungsantrag";
      // 
      // lblVersandart
      // 
      this.lblVersandart.AutoSize = true;
      this.lblVersandart.Location = new System.Drawing.Point(46, 31);
      this.lblVersandart.Name = "lblVersandart";
      this.lblVersandart.Size = new System.Drawing.Size(58, 13);
      this.lblVersandart.TabIndex = 20;
      this.lblVersandart.Text = "Versandart";
      // 
      // picLogo
      // 
      this.picLogo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.picLogo.BackColor = System.Drawing.Color.White;
      this.picLogo.Cursor = System.Windows.Forms.Cursors.Hand;
      this.picLogo.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.IhrLogo;
      this.picLogo.Location = new System.Drawing.Point(17, 280);
      this.picLogo.Name = "picLogo";
      this.picLogo.Size = new System.Drawing.Size(129, 87);
      this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.picLogo.TabIndex = 17;
      this.picLogo.TabStop = false;
      this.picLogo.Click += new System.EventHandler(this.picLogo_Click);
      // 
      // imgFortschritt
      // 
      this.imgFortschritt.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imgFortschritt.ImageSize = new System.Drawing.Size(48, 48);
      this.imgFortschritt.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // panelMain
      // 
      this.panelMain.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.panelMain.BackColor = System.Drawing.Color.White;
      this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelMain.Location = new System.Drawing.Point(169, 14);
      this.panelMain.Name = "panelMain";
      this.panelMain.Size = new System.Drawing.Size(641, 382);
      this.panelMain.TabIndex = 0;
      // 
      // cmdWeiter
      // 
      this.cmdWeiter.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.cmdWeiter.Location = new System.Drawing.Point(725, 408);
      this.cmdWeiter.Name = "cmdWeiter";
      this.cmdWeiter.Size = new System.Drawing.Size(85, 26);
      this.cmdWeiter.TabIndex = 1;
      this.cmdWeiter.Text = "&Weiter";
      this.cmdWeiter.UseVisualStyleBackColor = true;
      this.cmdWeiter.Click += new System.EventHandler(this.cmdWeiter_Click);
      // 
      // cmdZurueck
      // 
      this.cmdZurueck.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.cmdZurueck.Location = new System.Drawing.Point(637, 408);
      this.cmdZurueck.Name = "cmdZurueck";
      this.cmdZurueck.Size = new System.Drawing.Size(85, 26);
      this.cmdZurueck.TabIndex = 2;
      this.cmdZurueck.Text = "&Zurück";
      this.cmdZurueck.UseVisualStyleBackColor = true;
      this.cmdZurueck.Click += new System.EventHandler(this.cmdZurueck_Click);
      // 
      // cmdSicherungImportieren
      // 
      this.cmdSicherungImportieren.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.cmdSicherungImportieren.ImageAlign = System.Drawing.ContentAlignment.TopRight;
      this.cmdSicherungImportieren.Location = new System.Drawing.Point(356, 408);
      this.cmdSicherungImportieren.Name = "cmdSicherungImportieren";
      this.cmdSicherungImportieren.Size = new System.Drawing.Size(147, 26);
      this.cmdSicherungImportieren.TabIndex = 5;
      this.cmdSicherungImportieren.Text = "Sicherung &importieren...";
      this.toolTip.SetToolTip(this.cmdSicherungImportieren, "Vorhandene Sicherung auswählen und importieren.");
      this.cmdSicherungImportieren.UseVisualStyleBackColor = true;
      // 
      // cmdZertifizierungsantragDrucken
      // 
      this.cmdZertifizierungsantragDrucken.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.cmdZertifizierungsantragDrucken.Location = new System.Drawing.Point(269, 408);
      this.cmdZertifizierungsantragDrucken.Name = "cmdZertifizierungsantragDrucken";
      this.cmdZertifizierungsantragDrucken.Size = new System.Drawing.Size(186, 26);
      this.cmdZertifizierungsantragDrucken.TabIndex = 4;
      this.cmdZertifizierungsantragDrucken.Text = "Ze&rtifizierungsantrag erneut drucken";
      this.toolTip.SetToolTip(this.cmdZertifizierungsantragDrucken, "Zertifizierungsantrag drucken.");
      this.cmdZertifizierungsantragDrucken.UseVisualStyleBackColor = true;
      this.cmdZertifizierungsantragDrucken.Visible = false;
      // 
      // cmdAbbrechen
      // 
      this.cmdAbbrechen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdAbbrechen.Location = new System.Drawing.Point(169, 408);
      this.cmdAbbrechen.Name = "cmdAbbrechen";
      this.cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
      this.cmdAbbrechen.TabIndex = 3;
      this.cmdAbbrechen.Text = "&Abbrechen";
      this.cmdAbbrechen.UseVisualStyleBackColor = true;
      this.cmdAbbrechen.Click += new System.EventHandler(this.cmdAbbrechen_Click);
      // 
      // toolTip
      // 
      this.toolTip.StripAmpersands = true;
      this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList.ImageSize = new System.Drawing.Size(12, 12);
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // openFileDialog
      // 
      this.openFileDialog.FileName = "openFileDialog1";
      this.openFileDialog.ShowReadOnly = true;
      // 
      // AssistentForm
      // 
      this.AcceptButton = this.cmdWeiter;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdAbbrechen;
      this.ClientSize = new System.Drawing.Size(814, 441);
      this.Controls.Add(this.cmdSicherungImportieren);
      this.Controls.Add(this.cmdAbbrechen);
      this.Controls.Add(this.cmdZertifizierungsantragDrucken);
      this.Controls.Add(this.cmdZurueck);
      this.Controls.Add(this.cmdWeiter);
      this.Controls.Add(this.panelMain);
      this.Controls.Add(this.panInfo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AssistentForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "AssistentForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AssistentForm_FormClosing);
      this.Load += new System.EventHandler(this.AssistentForm_Load);
      this.Shown += new System.EventHandler(this.AssistentForm_Shown);
      this.panInfo.ResumeLayout(false);
      this.panInfo.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picZertifizierungsAntrag)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picVersandArt)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
