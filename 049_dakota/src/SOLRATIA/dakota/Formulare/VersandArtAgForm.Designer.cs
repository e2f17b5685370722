namespace SOLRATIA.dakota.Formulare
{
    partial class VersandArtAgForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersandArtAgForm));
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.optVerzeichnisAusgabe = new System.Windows.Forms.RadioButton();
            this.optKomServer = new System.Windows.Forms.RadioButton();
            this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(22, 161);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(574, 69);
            this.label4.TabIndex = 3;
            this.label4.Text = resources.GetString("label4.Text");
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(22, 97);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(423, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "Die verschlüsselten Dateien werden über den Kommunikationsserver versandt.";
            // 
            // optVerzeichnisAusgabe
            // 
            this.optVerzeichnisAusgabe.AutoSize = true;
            this.optVerzeichnisAusgabe.Location = new System.Drawing.Point(6, 130);
            this.optVerzeichnisAusgabe.Name = "optVerzeichnisAusgabe";
            this.optVerzeichnisAusgabe.Size = new System.Drawing.Size(120, 17);
            this.optVerzeichnisAusgabe.TabIndex = 2;
            this.optVerzeichnisAusgabe.TabStop = true;
            this.optVerzeichnisAusgabe.Text = "&Verzeichnisausgabe";
            this.optVerzeichnisAusgabe.UseVisualStyleBackColor = true;
            this.optVerzeichnisAusgabe.CheckedChanged += new System.EventHandler(this.optVerzeichnisAusgabe_CheckedChanged);
            // 
            // optKomServer
            // 
            this.optKomServer.AutoSize = true;
            this.optKomServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optKomServer.Location = new System.Drawing.Point(6, 66);
            this.optKomServer.Name = "optKomServer";
            this.optKomServer.Size = new System.Drawing.Size(221, 17);
            this.optKomServer.TabIndex = 0;
            this.optKomServer.TabStop = true;
            this.optKomServer.Text = "&Kommunikationsserver (empfohlen)";
            this.optKomServer.UseVisualStyleBackColor = true;
            this.optKomServer.CheckedChanged += new System.EventHandler(this.optKomServer_CheckedChanged);
            // 
            // c1SuperLabel1
            // 
            this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel1.Location = new System.Drawing.Point(6, 5);
            this.c1SuperLabel1.Name = "c1SuperLabel1";
            this.c1SuperLabel1.Size = new System.Drawing.Size(625, 47);
            this.c1SuperLabel1.TabIndex = 10;
            this.c1SuperLabel1.Text = "<b>Einstellen der Versandart</b><br>\r\n<br>\r\nGeben Sie an, wie dakota.ag verschlüsselte Daten versenden soll.<br>\r\n<br>\r\n";
            this.c1SuperLabel1.UseMnemonic = true;
            // 
            // VersandArtAgForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(656, 261);
            this.Controls.Add(this.c1SuperLabel1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.optVerzeichnisAusgabe);
            this.Controls.Add(this.optKomServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "VersandArtAgForm";
            this.Text = "VersandArAgForm";
            this.Shown += new System.EventHandler(this.VersandArtAgForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.VersandArtAgForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.RadioButton optVerzeichnisAusgabe;
        public System.Windows.Forms.RadioButton optKomServer;
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
    }
}
