namespace Solratia.dakota.Views
{
    partial class VersandArtLeForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersandArtLeForm));
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.optVerzeichnisAusgabe = new System.Windows.Forms.RadioButton();
            this.optMapi = new System.Windows.Forms.RadioButton();
            this.optSmtp = new System.Windows.Forms.RadioButton();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(23, 250);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(478, 39);
            this.label4.TabIndex = 6;
            this.label4.Text = resources.GetString("label4.Text");
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(23, 172);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(478, 34);
            this.label3.TabIndex = 4;
            this.label3.Text = "Die verschlüsselten Dateien werden als E-Mail in den Postausgang Ihres E-Mail-Standardprogramms abgelegt und können von dort aus z.B. mit Outlook versandt werden.";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(23, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(478, 34);
            this.label2.TabIndex = 2;
            this.label2.Text = "Die verschlüsselten Dateien werden ohne Verwendung eines E-Mail-Programms direkt über das Internet versandt. dakota.le benötigt hierzu weitere Angaben zu Ihrem Postfach.";
            // 
            // optVerzeichnisAusgabe
            // 
            this.optVerzeichnisAusgabe.AutoSize = true;
            this.optVerzeichnisAusgabe.Location = new System.Drawing.Point(7, 222);
            this.optVerzeichnisAusgabe.Name = "optVerzeichnisAusgabe";
            this.optVerzeichnisAusgabe.Size = new System.Drawing.Size(120, 17);
            this.optVerzeichnisAusgabe.TabIndex = 5;
            this.optVerzeichnisAusgabe.TabStop = true;
            this.optVerzeichnisAusgabe.Text = "&Verzeichnisausgabe";
            this.optVerzeichnisAusgabe.UseVisualStyleBackColor = true;
            this.optVerzeichnisAusgabe.CheckedChanged += new System.EventHandler(this.optVerzeichnisAusgabe_CheckedChanged);
            // 
            // optMapi
            // 
            this.optMapi.AutoSize = true;
            this.optMapi.Location = new System.Drawing.Point(7, 144);
            this.optMapi.Name = "optMapi";
            this.optMapi.Size = new System.Drawing.Size(146, 17);
            this.optMapi.TabIndex = 3;
            this.optMapi.TabStop = true;
            this.optMapi.Text = "E-Mail &Standardprogramm";
            this.optMapi.UseVisualStyleBackColor = true;
            this.optMapi.CheckedChanged += new System.EventHandler(this.optMapi_CheckedChanged);
            // 
            // optSmtp
            // 
            this.optSmtp.AutoSize = true;
            this.optSmtp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSmtp.Location = new System.Drawing.Point(7, 66);
            this.optSmtp.Name = "optSmtp";
            this.optSmtp.Size = new System.Drawing.Size(173, 17);
            this.optSmtp.TabIndex = 1;
            this.optSmtp.TabStop = true;
            this.optSmtp.Text = "&dakota E-Mail (empfohlen)";
            this.optSmtp.UseVisualStyleBackColor = true;
            this.optSmtp.CheckedChanged += new System.EventHandler(this.optSmtp_CheckedChanged);
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(10, 8);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(491, 47);
            this.c1SuperLabel1.TabIndex = 9;
            this.c1SuperLabel1.Text = "<b>Einstellen der Versandart</b><br>\r\n<br>\r\nGeben Sie an, wie dakota.le verschlüsselte Daten versenden soll.<br>\r\n<br>\r\n";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // VersandArtLeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(505, 299);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.optVerzeichnisAusgabe);
            this.Controls.Add(this.optMapi);
            this.Controls.Add(this.optSmtp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "VersandArtLeForm";
            this.Text = "VersandArtLeForm";
            this.Shown += new System.EventHandler(this.VersandArtLeForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.RadioButton optVerzeichnisAusgabe;
        public System.Windows.Forms.RadioButton optMapi;
        public System.Windows.Forms.RadioButton optSmtp;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
    }
}
