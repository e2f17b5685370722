namespace SOLRATIA.dakota.DakotaGui.Views;

partial class KennwortForm
{
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Schaltfläche Abbrechen.
    /// </summary>
    private C1.Win.Input.C1Button cmdAbbrechen;

    /// <summary>
    /// Schaltfläche OK.
    /// </summary>
    private C1.Win.Input.C1Button cmdOk;

    /// <summary>
    /// Beschriftung der Eingabe.
    /// </summary>
    private System.Windows.Forms.Label label1;

    /// <summary>
    /// Bild bei falschem Kennwort.
    /// </summary>
    private System.Windows.Forms.PictureBox picFalschesKennwort;

    /// <summary>
    /// Bild Kennwort.
    /// </summary>
    private System.Windows.Forms.PictureBox picKennwort;

    /// <summary>
    /// Hinweis zum vergessenen Passwort.
    /// </summary>
    private C1.Win.SuperTooltip.C1SuperLabel lblInfo;

    /// <summary>
    /// Eingabe des Passworts.
    /// </summary>
    public System.Windows.Forms.TextBox txtKennwort;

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
        cmdAbbrechen = new C1.Win.Input.C1Button();
        cmdOk = new C1.Win.Input.C1Button();
        txtKennwort = new System.Windows.Forms.TextBox();
        label1 = new System.Windows.Forms.Label();
        lblInfo = new C1.Win.SuperTooltip.C1SuperLabel();
        picKennwort = new System.Windows.Forms.PictureBox();
        picFalschesKennwort = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)cmdAbbrechen).BeginInit();
        ((System.ComponentModel.ISupportInitialize)cmdOk).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picKennwort).BeginInit();
        ((System.ComponentModel.ISupportInitialize)picFalschesKennwort).BeginInit();
        SuspendLayout();
        // 
        // cmdAbbrechen
        // 
        cmdAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cmdAbbrechen.Location = new System.Drawing.Point(250, 133);
        cmdAbbrechen.Name = "cmdAbbrechen";
        cmdAbbrechen.Size = new System.Drawing.Size(85, 26);
        cmdAbbrechen.TabIndex = 0;
        cmdAbbrechen.Text = "Abbrechen";
        cmdAbbrechen.Click += new System.EventHandler(cmdCancel_Click);
        // 
        // cmdOk
        // 
        cmdOk.Location = new System.Drawing.Point(159, 133);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(85, 26);
        cmdOk.TabIndex = 0;
        cmdOk.Text = "OK";
        cmdOk.Click += new System.EventHandler(cmdOK_Click);
        // 
        // txtKennwort
        // 
        txtKennwort.Location = new System.Drawing.Point(59, 39);
        txtKennwort.Name = "txtKennwort";
        txtKennwort.PasswordChar = '*';
        txtKennwort.Size = new System.Drawing.Size(272, 20);
        txtKennwort.TabIndex = 1;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(12, 9);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(215, 13);
        label1.TabIndex = 2;
        label1.Text = "Geben Sie Ihr Passwort für das Zertifikat an!";
        // 
        // lblInfo
        // 
        lblInfo.BackColor = System.Drawing.Color.Transparent;
        lblInfo.Location = new System.Drawing.Point(15, 73);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new System.Drawing.Size(325, 54);
        lblInfo.TabIndex = 5;
        lblInfo.Text = "Wenn Sie Ihr Passwort vergessen haben, können Sie es sich <a href=hier>hier</a> nach der Beantwortung einer Sicherheitsabfrage ausdrucken lassen.";
        lblInfo.UseMnemonic = true;
        lblInfo.LinkClicked += new C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventHandler(lblInfo_LinkClicked);
        // 
        // picKennwort
        // 
        picKennwort.Image = SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.kennwort;
        picKennwort.Location = new System.Drawing.Point(15, 31);
        picKennwort.Name = "picKennwort";
        picKennwort.Size = new System.Drawing.Size(32, 32);
        picKennwort.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picKennwort.TabIndex = 3;
        picKennwort.TabStop = false;
        // 
        // picFalschesKennwort
        // 
        picFalschesKennwort.Image = SOLRATIA.dakota.DakotaGui.Core.Properties.Resources.kennwortFalsch;
        picFalschesKennwort.Location = new System.Drawing.Point(29, 133);
        picFalschesKennwort.Name = "picFalschesKennwort";
        picFalschesKennwort.Size = new System.Drawing.Size(32, 32);
        picFalschesKennwort.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        picFalschesKennwort.TabIndex = 3;
        picFalschesKennwort.TabStop = false;
        picFalschesKennwort.Visible = false;
        // 
        // KennwortForm
        // 
        AcceptButton = cmdOk;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        CancelButton = cmdAbbrechen;
        ClientSize = new System.Drawing.Size(350, 173);
        Controls.Add(lblInfo);
        Controls.Add(cmdOk);
        Controls.Add(cmdAbbrechen);
        Controls.Add(picKennwort);
        Controls.Add(picFalschesKennwort);
        Controls.Add(label1);
        Controls.Add(txtKennwort);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "KennwortForm";
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "Passwort eingeben";
        Load += new System.EventHandler(Kennwort_Load);
        ((System.ComponentModel.ISupportInitialize)cmdAbbrechen).EndInit();
        ((System.ComponentModel.ISupportInitialize)cmdOk).EndInit();
        ((System.ComponentModel.ISupportInitialize)picKennwort).EndInit();
        ((System.ComponentModel.ISupportInitialize)picFalschesKennwort).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
