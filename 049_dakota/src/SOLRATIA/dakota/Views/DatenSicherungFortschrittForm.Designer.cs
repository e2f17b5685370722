using System.Windows.Forms;
namespace Solratia.dakota.Views
{
    partial class DatenSicherungFortschrittForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die ProgressBarKind-Enumeration
        /// </summary>
        private enum ProgressBarKind
        {
            /// <summary>Für die Gesamtliste</summary>
            Gesamt=0,
            /// <summary>Für das aktuelle Zertifkat</summary>
            Zertifikat=1
        }

        /// <summary>
        /// Eigene Arguments-Klasse, um das Ergebnis zu transportieren.
        /// </summary>
        private class SicherungsErgebnis
        {
            /// <summary>
            /// Das Ergebnis
            /// </summary>
            public bool Ergebnis { get; set; }
            /// <summary>
            /// Die Fehlermeldung
            /// </summary>
            public string FehlerMeldung { get; set; }
        }



        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.bgWorker = new System.ComponentModel.BackgroundWorker();
            this.pgbBarGesamt = new System.Windows.Forms.ProgressBar();
            this.lblInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pgbBarZertifkat = new System.Windows.Forms.ProgressBar();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bgWorker
            // 
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
            this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
            this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
            // 
            // pgbBarGesamt
            // 
            this.pgbBarGesamt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbBarGesamt.Location = new System.Drawing.Point(10, 34);
            this.pgbBarGesamt.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.pgbBarGesamt.MarqueeAnimationSpeed = 50;
            this.pgbBarGesamt.Name = "pgbBarGesamt";
            this.pgbBarGesamt.Size = new System.Drawing.Size(312, 24);
            this.pgbBarGesamt.Step = 1;
            this.pgbBarGesamt.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pgbBarGesamt.TabIndex = 1;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(6, 3);
            this.lblInfo.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(283, 13);
            this.lblInfo.TabIndex = 2;
            this.lblInfo.Text = "Ihre Zertifikatsdaten werden gesichert. Bitte etwas Geduld.";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pgbBarZertifkat, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pgbBarGesamt, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblInfo, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(332, 94);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // pgbBarZertifkat
            // 
            this.pgbBarZertifkat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbBarZertifkat.Location = new System.Drawing.Point(10, 65);
            this.pgbBarZertifkat.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.pgbBarZertifkat.MarqueeAnimationSpeed = 25;
            this.pgbBarZertifkat.Name = "pgbBarZertifkat";
            this.pgbBarZertifkat.Size = new System.Drawing.Size(312, 24);
            this.pgbBarZertifkat.Step = 1;
            this.pgbBarZertifkat.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pgbBarZertifkat.TabIndex = 3;
            // 
            // DatenSicherungFortschrittForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(332, 94);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatenSicherungFortschrittForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sicherung erstellen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DatenSicherungFortschrittForm_FormClosing);
            this.Load += new System.EventHandler(this.DatenSicherungFortschrittForm_Load);
            this.Shown += new System.EventHandler(this.DatenSicherungFortschrittForm_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Eigene Eigenschaften
        /// <summary>
        /// Ermittelt das Sicherungsergebnis
        /// JA = Alles ok, NEIN = Ein Fehler
        /// </summary>
        public bool Ergebnis
        {
            get;
            private set;
        }

        /// <summary>
        /// Ermittelt, ob eine Fehlermeldung aufgetreten ist
        /// </summary>
        public string FehlerMeldung
        {
            get;
            private set;
        }

        /// <summary>
        /// Das zu sichernde Zertifikat (null=alle)
        /// </summary>
        public Zertifikat ZuSicherndesZertifikat
        {
            private get;
            set;
        }
        #endregion

        private System.ComponentModel.BackgroundWorker bgWorker;
        private System.Windows.Forms.ProgressBar pgbBarGesamt;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ProgressBar pgbBarZertifkat;
    }
}
