using System;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
	partial class EinstellungenVerschluesselnForm
	{
		/// <summary>
		/// Variable zum Beibehalten der Designerkompatibilität
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verschiedene verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.cmdVerzeichnis = new System.Windows.Forms.Button();
			this.txtVerzeichnis = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.c1SuperLabel1 = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.chkBcc = new System.Windows.Forms.CheckBox();
			this.lblBcc = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.txtBcc = new System.Windows.Forms.TextBox();
			this.c1SuperLabel3 = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.c1SuperLabel4 = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.chkArchivLoeschen = new System.Windows.Forms.CheckBox();
			this.lblArchivLoeschenTage = new System.Windows.Forms.Label();
			this.chkNichtArchivieren = new System.Windows.Forms.CheckBox();
			this.udArchivLoeschenTage = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.udArchivLoeschenTage)).BeginInit();
			this.SuspendLayout();
			// 
			// c1SuperLabel2
			// 
			this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
			this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
			this.c1SuperLabel2.Name = "c1SuperLabel2";
			this.c1SuperLabel2.Size = new System.Drawing.Size(363, 53);
			this.c1SuperLabel2.TabIndex = 0;
			this.c1SuperLabel2.Text = "<b>Einstellungen für das Datenverzeichnis</b><br><br>\r\n\r\nÄndern Sie dieses Verzei" +
				"chnis <u>nur</u> auf Anweisung Ihres Softwarehauses!";
			this.c1SuperLabel2.UseMnemonic = true;
			// 
			// cmdVerzeichnis
			// 
			this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdVerzeichnis.Image = SOLRATIA.dakota.Properties.Resources.dateiOeffnenKlein;
			this.cmdVerzeichnis.Location = new System.Drawing.Point(484, 65);
			this.cmdVerzeichnis.Name = "cmdVerzeichnis";
			this.cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
			this.cmdVerzeichnis.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
			this.cmdVerzeichnis.UseVisualStyleBackColor = true;
			this.cmdVerzeichnis.Click += new System.EventHandler(this.cmdVerzeichnis_Click);
			// 
			// txtVerzeichnis
			// 
			this.txtVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtVerzeichnis.Location = new System.Drawing.Point(80, 68);
			this.txtVerzeichnis.Name = "txtVerzeichnis";
			this.txtVerzeichnis.Size = new System.Drawing.Size(398, 20);
			this.txtVerzeichnis.TabIndex = 2;
			this.txtVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 71);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "&Verzeichnis:";
			// 
			// c1SuperLabel1
			// 
			this.c1SuperLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.c1SuperLabel1.BackColor = System.Drawing.Color.Transparent;
			this.c1SuperLabel1.Location = new System.Drawing.Point(10, 111);
			this.c1SuperLabel1.Name = "c1SuperLabel1";
			this.c1SuperLabel1.Size = new System.Drawing.Size(268, 19);
			this.c1SuperLabel1.TabIndex = 4;
			this.c1SuperLabel1.Text = "<b>Einstellungen für E-Mail-Blindkopien</b>";
			this.c1SuperLabel1.UseMnemonic = true;
			// 
			// chkBcc
			// 
			this.chkBcc.AutoSize = true;
			this.chkBcc.Location = new System.Drawing.Point(21, 136);
			this.chkBcc.Name = "chkBcc";
			this.chkBcc.Size = new System.Drawing.Size(357, 17);
			this.chkBcc.TabIndex = 5;
			this.chkBcc.Text = "Alle E-Mails als Blind&kopie (BCC) an folgende E-Mail-Adressen senden:";
			this.chkBcc.UseVisualStyleBackColor = true;
			this.chkBcc.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
			this.chkBcc.Click += new System.EventHandler(this.chkBcc_Click);
			// 
			// lblBcc
			// 
			this.lblBcc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBcc.BackColor = System.Drawing.Color.Transparent;
			this.lblBcc.Location = new System.Drawing.Point(91, 183);
			this.lblBcc.Name = "lblBcc";
			this.lblBcc.Size = new System.Drawing.Size(419, 41);
			this.lblBcc.TabIndex = 8;
			this.lblBcc.Text = "Sie können mehrere E-Mail-Adressen nacheinander eintragen, je durch Semikolon (;" +
				") getrennt.";
			this.lblBcc.UseMnemonic = true;
			// 
			// txtBcc
			// 
			this.txtBcc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBcc.Location = new System.Drawing.Point(35, 157);
			this.txtBcc.Name = "txtBcc";
			this.txtBcc.Size = new System.Drawing.Size(452, 20);
			this.txtBcc.TabIndex = 6;
			this.txtBcc.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// c1SuperLabel3
			// 
			this.c1SuperLabel3.BackColor = System.Drawing.Color.Transparent;
			this.c1SuperLabel3.Location = new System.Drawing.Point(35, 183);
			this.c1SuperLabel3.Name = "c1SuperLabel3";
			this.c1SuperLabel3.Size = new System.Drawing.Size(57, 31);
			this.c1SuperLabel3.TabIndex = 7;
			this.c1SuperLabel3.Text = "<b>Hinweis:</b>";
			this.c1SuperLabel3.UseMnemonic = true;
			// 
			// c1SuperLabel4
			// 
			this.c1SuperLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.c1SuperLabel4.BackColor = System.Drawing.Color.Transparent;
			this.c1SuperLabel4.Location = new System.Drawing.Point(13, 229);
			this.c1SuperLabel4.Name = "c1SuperLabel4";
			this.c1SuperLabel4.Size = new System.Drawing.Size(296, 19);
			this.c1SuperLabel4.TabIndex = 9;
			this.c1SuperLabel4.Text = "<b>Einstellungen für das Archivieren von Dateien</b>";
			this.c1SuperLabel4.UseMnemonic = true;
			// 
			// chkArchivLoeschen
			// 
			this.chkArchivLoeschen.AutoSize = true;
			this.chkArchivLoeschen.Location = new System.Drawing.Point(21, 278);
			this.chkArchivLoeschen.Name = "chkArchivLoeschen";
			this.chkArchivLoeschen.Size = new System.Drawing.Size(197, 17);
			this.chkArchivLoeschen.TabIndex = 11;
			this.chkArchivLoeschen.Text = "Archivierte Dateien, die älter sind als";
			this.chkArchivLoeschen.UseVisualStyleBackColor = true;
			this.chkArchivLoeschen.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// lblArchivLoeschenTage
			// 
			this.lblArchivLoeschenTage.AutoSize = true;
			this.lblArchivLoeschenTage.Location = new System.Drawing.Point(295, 280);
			this.lblArchivLoeschenTage.Name = "lblArchivLoeschenTage";
			this.lblArchivLoeschenTage.Size = new System.Drawing.Size(72, 13);
			this.lblArchivLoeschenTage.TabIndex = 13;
			this.lblArchivLoeschenTage.Text = "Tage löschen";
			// 
			// chkNichtArchivieren
			// 
			this.chkNichtArchivieren.AutoSize = true;
			this.chkNichtArchivieren.Location = new System.Drawing.Point(21, 254);
			this.chkNichtArchivieren.Name = "chkNichtArchivieren";
			this.chkNichtArchivieren.Size = new System.Drawing.Size(144, 17);
			this.chkNichtArchivieren.TabIndex = 10;
			this.chkNichtArchivieren.Text = "Dateien nicht archivieren";
			this.chkNichtArchivieren.UseVisualStyleBackColor = true;
			this.chkNichtArchivieren.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// udArchivLoeschenTage
			// 
			this.udArchivLoeschenTage.Location = new System.Drawing.Point(232, 276);
			this.udArchivLoeschenTage.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
			this.udArchivLoeschenTage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udArchivLoeschenTage.Name = "udArchivLoeschenTage";
			this.udArchivLoeschenTage.Size = new System.Drawing.Size(46, 20);
			this.udArchivLoeschenTage.TabIndex = 12;
			this.udArchivLoeschenTage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udArchivLoeschenTage.ThousandsSeparator = true;
			this.udArchivLoeschenTage.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.udArchivLoeschenTage.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// EinstellungenVerschluesselnForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(520, 305);
			this.Controls.Add(this.udArchivLoeschenTage);
			this.Controls.Add(this.chkNichtArchivieren);
			this.Controls.Add(this.lblArchivLoeschenTage);
			this.Controls.Add(this.chkArchivLoeschen);
			this.Controls.Add(this.c1SuperLabel4);
			this.Controls.Add(this.c1SuperLabel3);
			this.Controls.Add(this.txtBcc);
			this.Controls.Add(this.lblBcc);
			this.Controls.Add(this.chkBcc);
			this.Controls.Add(this.c1SuperLabel1);
			this.Controls.Add(this.c1SuperLabel2);
			this.Controls.Add(this.cmdVerzeichnis);
			this.Controls.Add(this.txtVerzeichnis);
			this.Controls.Add(this.label3);
			this.Name = "EinstellungenVerschluesselnForm";
			this.Text = "EinstellungenVerschluesselnForm";
			this.Load += new System.EventHandler(this.EinstellungenVerschluesselnForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenVerschluesselnForm_HelpRequested);
			this.Enter += new System.EventHandler(this.EinstellungenVerschluesselnForm_Enter);
			((System.ComponentModel.ISupportInitialize)(this.udArchivLoeschenTage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
		private System.Windows.Forms.Button cmdVerzeichnis;
		public TextBox txtVerzeichnis;
		private System.Windows.Forms.Label label3;
		private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel1;
		public C1.Win.C1SuperTooltip.C1SuperLabel lblBcc;
		public TextBox txtBcc;
		public CheckBox chkBcc;
		public C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel3;
		private System.Windows.Forms.ToolTip toolTip1;
		private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel4;
		public CheckBox chkArchivLoeschen;
		private Label lblArchivLoeschenTage;
		public CheckBox chkNichtArchivieren;
		public NumericUpDown udArchivLoeschenTage;
	}
}
