namespace SOLRATIA.dakota.DakotaGui.Views;

partial class HttpFortSchrittForm
{
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Hintergrundprozess für den Download.
    /// </summary>
    private System.ComponentModel.BackgroundWorker bgWorker;

    /// <summary>
    /// Fortschrittsanzeige.
    /// </summary>
    private System.Windows.Forms.ProgressBar pgbMarquee;

    /// <summary>
    /// Info-Anzeige.
    /// </summary>
    public System.Windows.Forms.Label lblInfo;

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
        bgWorker = new System.ComponentModel.BackgroundWorker();
        lblInfo = new System.Windows.Forms.Label();
        pgbMarquee = new System.Windows.Forms.ProgressBar();
        SuspendLayout();
        // 
        // bgWorker
        // 
        bgWorker.WorkerReportsProgress = true;
        // 
        // lblInfo
        // 
        lblInfo.AutoSize = true;
        lblInfo.Location = new System.Drawing.Point(10, 15);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new System.Drawing.Size(260, 13);
        lblInfo.TabIndex = 4;
        lblInfo.Text = "Dateien werden heruntergeladen. Bitte etwas Geduld.";
        // 
        // pgbMarquee
        // 
        pgbMarquee.Location = new System.Drawing.Point(10, 40);
        pgbMarquee.MarqueeAnimationSpeed = 50;
        pgbMarquee.Maximum = 50;
        pgbMarquee.Name = "pgbMarquee";
        pgbMarquee.Size = new System.Drawing.Size(290, 20);
        pgbMarquee.Step = 1;
        pgbMarquee.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        pgbMarquee.TabIndex = 3;
        // 
        // HttpFortSchrittForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(314, 101);
        ControlBox = false;
        Controls.Add(lblInfo);
        Controls.Add(pgbMarquee);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "HttpFortSchrittForm";
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Datenübertragung";
        FormClosing += new System.Windows.Forms.FormClosingEventHandler(HttpFortSchrittForm_FormClosing);
        Shown += new System.EventHandler(HttpFortSchrittForm_Shown);
        ResumeLayout(false);
        PerformLayout();
    }
}
