namespace SOLRATIA.dakota.Formulare
{
    partial class TestVersandForm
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
            this.pgbMarquee = new System.Windows.Forms.ProgressBar();
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.cmdOk = new System.Windows.Forms.Button();
            this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // pgbMarquee
            // 
            this.pgbMarquee.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbMarquee.Location = new System.Drawing.Point(12, 147);
            this.pgbMarquee.MarqueeAnimationSpeed = 50;
            this.pgbMarquee.Name = "pgbMarquee";
            this.pgbMarquee.Size = new System.Drawing.Size(460, 19);
            this.pgbMarquee.Step = 1;
            this.pgbMarquee.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pgbMarquee.TabIndex = 1;
            this.pgbMarquee.Visible = false;
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Enabled = false;
            this.cmdOk.Location = new System.Drawing.Point(387, 172);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(85, 26);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.White;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInfo.Location = new System.Drawing.Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(462, 131);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "c1SuperLabel1<br>\r\n";
            this.lblInfo.UseMnemonic = true;
            // 
            // TestVersandForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(483, 210);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.pgbMarquee);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(499, 248);
            this.Name = "TestVersandForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TestSmtpForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestVersandForm_FormClosing);
            this.Shown += new System.EventHandler(this.TestVersandForm_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar pgbMarquee;
        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.Button cmdOk;
        public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
    }
}
