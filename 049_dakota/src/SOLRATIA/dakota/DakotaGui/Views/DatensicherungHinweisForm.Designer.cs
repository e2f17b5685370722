namespace SOLRATIA.dakota.DakotaGui.Views;

partial class DatensicherungHinweisForm
{
    private System.ComponentModel.IContainer? components = null;
    private System.Windows.Forms.PictureBox picLogo;
    public C1.Win.SuperTooltip.C1SuperLabel lblInfo;
    private System.Windows.Forms.Button cmdEinstellungen;
    private System.Windows.Forms.Button cmdNein;
    private System.Windows.Forms.Button cmdJa;
    private System.Windows.Forms.ToolTip toolTip1;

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
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatensicherungHinweisForm));
        picLogo = new System.Windows.Forms.PictureBox();
        lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
        cmdEinstellungen = new System.Windows.Forms.Button();
        cmdNein = new System.Windows.Forms.Button();
        cmdJa = new System.Windows.Forms.Button();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        ((System.ComponentModel.ISupportInitialize)picLogo).BeginInit();
        SuspendLayout();
        // 
        // picLogo
        // 
        picLogo.BackColor = System.Drawing.Color.White;
        picLogo.Cursor = System.Windows.Forms.Cursors.Arrow;
        picLogo.Image = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.programmInfo;
        picLogo.InitialImage = global::SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.programmInfo;
        picLogo.Location = new System.Drawing.Point(9, 10);
        picLogo.Name = "picLogo";
        picLogo.Size = new System.Drawing.Size(48, 48);
        picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        picLogo.TabIndex = 69;
        picLogo.TabStop = false;
        // 
        // lblInfo
        // 
        lblInfo.BackColor = System.Drawing.Color.Transparent;
        lblInfo.Location = new System.Drawing.Point(61, 10);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new System.Drawing.Size(283, 167);
        lblInfo.TabIndex = 68;
        lblInfo.Text = string.Empty;
        lblInfo.UseMnemonic = true;
        // 
        // cmdEinstellungen
        // 
        cmdEinstellungen.BackColor = System.Drawing.SystemColors.Control;
        cmdEinstellungen.DialogResult = System.Windows.Forms.DialogResult.OK;
        cmdEinstellungen.Location = new System.Drawing.Point(239, 183);
        cmdEinstellungen.Name = "cmdEinstellungen";
        cmdEinstellungen.Size = new System.Drawing.Size(89, 26);
        cmdEinstellungen.TabIndex = 67;
        cmdEinstellungen.Text = "&Einstellungen...";
        toolTip1.SetToolTip(cmdEinstellungen, "Die Einstellungen für die Sicherung ändern.");
        cmdEinstellungen.UseVisualStyleBackColor = false;
        cmdEinstellungen.Click += new System.EventHandler(cmdEinstellungen_Click);
        // 
        // cmdNein
        // 
        cmdNein.BackColor = System.Drawing.SystemColors.Control;
        cmdNein.DialogResult = System.Windows.Forms.DialogResult.No;
        cmdNein.Location = new System.Drawing.Point(146, 183);
        cmdNein.Name = "cmdNein";
        cmdNein.Size = new System.Drawing.Size(85, 26);
        cmdNein.TabIndex = 66;
        cmdNein.Text = "&Nein";
        cmdNein.UseVisualStyleBackColor = false;
        cmdNein.Click += new System.EventHandler(cmdNein_Click);
        // 
        // cmdJa
        // 
        cmdJa.BackColor = System.Drawing.SystemColors.Control;
        cmdJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
        cmdJa.Location = new System.Drawing.Point(51, 183);
        cmdJa.Name = "cmdJa";
        cmdJa.Size = new System.Drawing.Size(85, 26);
        cmdJa.TabIndex = 65;
        cmdJa.Text = "&Ja";
        cmdJa.UseVisualStyleBackColor = false;
        cmdJa.Click += new System.EventHandler(cmdJa_Click);
        // 
        // DatensicherungHinweisForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(356, 225);
        Controls.Add(picLogo);
        Controls.Add(lblInfo);
        Controls.Add(cmdEinstellungen);
        Controls.Add(cmdNein);
        Controls.Add(cmdJa);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "DatensicherungHinweisForm";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "DatensicherungHinweisForm";
        Shown += new System.EventHandler(StammdatenHinweisForm_Shown);
        ((System.ComponentModel.ISupportInitialize)picLogo).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
