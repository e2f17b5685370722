namespace SOLRATIA.dakota.DakotaGui.Views;

partial class DatenSicherungImportFortschrittForm
{
    private System.ComponentModel.IContainer? components = null;
    private System.Windows.Forms.Label lblInfo;
    private System.ComponentModel.BackgroundWorker bgWorker;
    private System.Windows.Forms.ProgressBar prgBar;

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
        lblInfo = new System.Windows.Forms.Label();
        bgWorker = new System.ComponentModel.BackgroundWorker();
        prgBar = new System.Windows.Forms.ProgressBar();
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.AutoSize = true;
        lblInfo.Location = new System.Drawing.Point(12, 9);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new System.Drawing.Size(239, 13);
        lblInfo.TabIndex = 0;
        lblInfo.Text = "Die Sicherung wird importiert. Bitte etwas Geduld.";
        // 
        // bgWorker
        // 
        bgWorker.WorkerReportsProgress = true;
        bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(bgWorker_DoWork);
        bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
        // 
        // prgBar
        // 
        prgBar.Location = new System.Drawing.Point(15, 37);
        prgBar.Name = "prgBar";
        prgBar.Size = new System.Drawing.Size(304, 23);
        prgBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        prgBar.TabIndex = 1;
        prgBar.Visible = false;
        // 
        // DatenSicherungImportFortschrittForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.White;
        ClientSize = new System.Drawing.Size(331, 123);
        ControlBox = false;
        Controls.Add(prgBar);
        Controls.Add(lblInfo);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "DatenSicherungImportFortschrittForm";
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Sicherung importieren";
        Load += new System.EventHandler(DatenSicherungImportFortschrittForm_Load);
        Shown += new System.EventHandler(DatenSicherungImportFortschrittForm_Shown);
        ResumeLayout(false);
        PerformLayout();
    }
}
