using System;
using System.Windows.Forms;

using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;

using static Solratia.dakota.FunktionenCore.FunktionenCore;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Die Klasse EinstellungenKommunikationsserverForm stellt das Formular für die Konfigurationseinstellungen
    /// für die eXTra-Kommunikationsserver dar.
    /// </summary>
    public partial class EinstellungenKommunikationsserverForm : System.Windows.Forms.Form
    {
        #region Declarations

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Verzeichnisangabe für die eXTra-Software und Datenverzeichnis (Zertifizierungsdatei)
        /// </summary>
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        private System.Windows.Forms.Button cmdVerzeichnis;
        /// <summary>
        /// Textfeld für das Verzeichnis
        /// </summary>
        public System.Windows.Forms.TextBox txtVerzeichnis;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Dem eXTra-KomServer wird ein Timeout angegeben
        /// </summary>
        public System.Windows.Forms.TrackBar trbTimeOut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTimeOut;

        #region Weitere Einstellungen
        public System.Windows.Forms.CheckBox chkGenStatusAbfrage;
        public System.Windows.Forms.CheckBox chkGkvKomAutoQuitt;
        public System.Windows.Forms.CheckBox chkDsrvKomAutoQuitt;
        public System.Windows.Forms.Label lblFileProofDays2;
        public System.Windows.Forms.Label lblFileProofDays1;
        public System.Windows.Forms.CheckBox chkFileProof;
        public System.Windows.Forms.NumericUpDown udTage;
        private System.Windows.Forms.ToolTip toolTip1;
        #endregion

        #endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the EinstellungenKommunikationsserverForm class.
		/// </summary>
		/// <param name="controlValueChanged">Ereignisdelegat bei Änderungen an Steuerelementen</param>
		public EinstellungenKommunikationsserverForm(EventHandler controlValueChanged)
        {
            this.SystemZeichenSatzSetzen();
            InitializeComponent();

            this._controlValueChanged = controlValueChanged;
		}

		#endregion

		#region Events

		/// <summary>
		/// Handles the <see cref="Control.Enter"/> event of the EinstellungenKommunikationsserverForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
		private void EinstellungenKommunikationsserverForm_Enter(object sender, System.EventArgs e)
        {
            this.SelectFirstEnabledControl();
        }

        /// <summary>
        /// Der Wert der Trackbar wird ausgelesen um daraus eine Anzeige zu formatieren
        /// </summary>
        /// <param name="sender">Das Objekt, das das Ereignis auslöst.</param>
        /// <param name="e">Eine EventArgs-Datenstruktur, die die Ereignisdaten enthält.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
        private void trbTimeOut_ValueChanged(object sender, EventArgs e)
        {
            int sekunden = this.trbTimeOut.Value % 60;
            int minuten = this.trbTimeOut.Value / 60;
            if (minuten == 0)
            {
                this.lblTimeOut.Text = $"{sekunden} {sekunden.GetSingularPlural("Sekunde", "Sekunden")}";
            }
            else
            {
                this.lblTimeOut.Text = $"{minuten} {minuten.GetSingularPlural("Minute", "Minuten")} {sekunden} {sekunden.GetSingularPlural("Sekunde", "Sekunden")}";
            }

            this.ControlValueChanged(sender, e);
        }

        /// <summary>
        /// Ordnerauswahlbox zur Auswahl des eXTra Verzeichnisses
        /// </summary>
        /// <param name="sender">Das Objekt, das das Ereignis auslöst.</param>
        /// <param name="e">Eine EventArgs-Datenstruktur, die die Ereignisdaten enthält.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
        private void cmdVerzeichnis_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog
            {
                Description = "Bitte wählen Sie das eXTra-Verzeichnis aus.",
                ShowNewFolderButton = true,
                RootFolder = ((KonfigurationCore)FunktionenCore.FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationType.EXTRA ? Environment.SpecialFolder.Personal : Environment.SpecialFolder.Desktop,
                SelectedPath = this.txtVerzeichnis.Text.IfEmpty(Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };

            if ( fbd.ShowDialog(this) == DialogResult.OK )
            {
                this.txtVerzeichnis.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Handles the <see cref="Form.Load"/> event of the EinstellungenKommunikationsserverForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Delegateaufruf ausreichend")]
        private void EinstellungenKommunikationsserverForm_Load(object sender, EventArgs e)
        {
            this.txtVerzeichnis.GotFocus += (a, b) =>
            {
                this.txtVerzeichnis.SelectText(true);
            };
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Delegateaufruf ausreichend")]
        private void ControlValueChanged(object sender, EventArgs e)
        {
            this._controlValueChanged(sender, e);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
        private void udTage_ValueChanged(object sender, EventArgs e)
        {
            lblFileProofDays2.Text = string.Format(DakotaConstant.FormatProvider, "{0} vorhanden {1}", this.udTage.Value.GetSingularPlural("Tag", "Tage"), this.udTage.Value.GetSingularPlural("ist", "sind"));
            ControlValueChanged(sender, e);
        }

        private void EinstellungenKommunikationsserverForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
            this.HilfeAnzeigen(Hilfedatei, 1175);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Es werden die vom Formular benutzten Ressourcen freigegeben.
        /// </summary>
        /// <param name="disposing">True- wenn verwaltete Ressourcen freigegeben werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Es ist eine erforderliche Methode für die Useroberflächenerstellung
        /// und kann mit dem Codebearbeitungsprogramm nicht modifiziert werden.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Native auto-generated code")]
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.c1SuperLabel2 = new C1.Win.C1SuperTooltip.C1SuperLabel();
            this.cmdVerzeichnis = new System.Windows.Forms.Button();
            this.txtVerzeichnis = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.trbTimeOut = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTimeOut = new System.Windows.Forms.Label();
            this.chkGenStatusAbfrage = new System.Windows.Forms.CheckBox();
            this.chkGkvKomAutoQuitt = new System.Windows.Forms.CheckBox();
            this.chkDsrvKomAutoQuitt = new System.Windows.Forms.CheckBox();
            this.lblFileProofDays2 = new System.Windows.Forms.Label();
            this.lblFileProofDays1 = new System.Windows.Forms.Label();
            this.chkFileProof = new System.Windows.Forms.CheckBox();
            this.udTage = new System.Windows.Forms.NumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.trbTimeOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTage)).BeginInit();
            this.SuspendLayout();
            // 
            // c1SuperLabel2
            // 
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(445, 53);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für die Kommunikationsserver</b><br><br>\r\n\r\nÄndern Sie das eXTra" +
                "-Verzeichnis <u>nur</u> auf Anweisung Ihres Softwarehauses!";
            this.c1SuperLabel2.UseMnemonic = true;
            // 
            // cmdVerzeichnis
            // 
            this.cmdVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerzeichnis.Image = Solratia.dakota.Properties.Resources.dateiOeffnenKlein;
            this.cmdVerzeichnis.Location = new System.Drawing.Point(502, 64);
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
            this.txtVerzeichnis.Location = new System.Drawing.Point(112, 67);
            this.txtVerzeichnis.Name = "txtVerzeichnis";
            this.txtVerzeichnis.Size = new System.Drawing.Size(385, 20);
            this.txtVerzeichnis.TabIndex = 2;
            this.txtVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&eXTra-Verzeichnis:";
            // 
            // trbTimeOut
            // 
            this.trbTimeOut.LargeChange = 30;
            this.trbTimeOut.Location = new System.Drawing.Point(106, 104);
            this.trbTimeOut.Maximum = 600;
            this.trbTimeOut.Minimum = 60;
            this.trbTimeOut.Name = "trbTimeOut";
            this.trbTimeOut.Size = new System.Drawing.Size(148, 45);
            this.trbTimeOut.SmallChange = 10;
            this.trbTimeOut.TabIndex = 5;
            this.trbTimeOut.TickFrequency = 60;
            this.trbTimeOut.Value = 60;
            this.trbTimeOut.ValueChanged += new System.EventHandler(this.trbTimeOut_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "eXTra-Time&out:";
            // 
            // lblTimeOut
            // 
            this.lblTimeOut.AutoSize = true;
            this.lblTimeOut.Location = new System.Drawing.Point(260, 104);
            this.lblTimeOut.Name = "lblTimeOut";
            this.lblTimeOut.Size = new System.Drawing.Size(48, 13);
            this.lblTimeOut.TabIndex = 6;
            this.lblTimeOut.Text = "1 Minute";
            // 
            // chkGenStatusAbfrage
            // 
            this.chkGenStatusAbfrage.AutoSize = true;
            this.chkGenStatusAbfrage.Location = new System.Drawing.Point(10, 291);
            this.chkGenStatusAbfrage.Name = "chkGenStatusAbfrage";
            this.chkGenStatusAbfrage.Size = new System.Drawing.Size(377, 17);
            this.chkGenStatusAbfrage.TabIndex = 13;
            this.chkGenStatusAbfrage.Text = "\'Statusabfrage.xml\' bei jedem Programmstart im Datenverzeichnis erzeugen";
            this.chkGenStatusAbfrage.UseVisualStyleBackColor = true;
            this.chkGenStatusAbfrage.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // chkGkvKomAutoQuitt
            // 
            this.chkGkvKomAutoQuitt.Location = new System.Drawing.Point(10, 155);
            this.chkGkvKomAutoQuitt.Name = "chkGkvKomAutoQuitt";
            this.chkGkvKomAutoQuitt.Size = new System.Drawing.Size(467, 43);
            this.chkGkvKomAutoQuitt.TabIndex = 7;
            this.chkGkvKomAutoQuitt.Text = "Nach der Statusabfrage automatisch Empfangsquittungen für den Kommunikationsserve" +
                "r der GKV erzeugen und versenden.";
            this.chkGkvKomAutoQuitt.UseVisualStyleBackColor = true;
            this.chkGkvKomAutoQuitt.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // chkDsrvKomAutoQuitt
            // 
            this.chkDsrvKomAutoQuitt.Location = new System.Drawing.Point(10, 194);
            this.chkDsrvKomAutoQuitt.Name = "chkDsrvKomAutoQuitt";
            this.chkDsrvKomAutoQuitt.Size = new System.Drawing.Size(467, 43);
            this.chkDsrvKomAutoQuitt.TabIndex = 8;
            this.chkDsrvKomAutoQuitt.Text = "Nach der Statusabfrage automatisch Empfangsquittungen für den Kommunikationsserve" +
                "r der Rentenversicherung erzeugen und versenden.";
            this.chkDsrvKomAutoQuitt.UseVisualStyleBackColor = true;
            this.chkDsrvKomAutoQuitt.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // lblFileProofDays2
            // 
            this.lblFileProofDays2.AutoSize = true;
            this.lblFileProofDays2.Location = new System.Drawing.Point(310, 269);
            this.lblFileProofDays2.Name = "lblFileProofDays2";
            this.lblFileProofDays2.Size = new System.Drawing.Size(108, 13);
            this.lblFileProofDays2.TabIndex = 12;
            this.lblFileProofDays2.Text = "Tage vorhanden sind";
            // 
            // lblFileProofDays1
            // 
            this.lblFileProofDays1.AutoSize = true;
            this.lblFileProofDays1.Location = new System.Drawing.Point(29, 269);
            this.lblFileProofDays1.Name = "lblFileProofDays1";
            this.lblFileProofDays1.Size = new System.Drawing.Size(228, 13);
            this.lblFileProofDays1.TabIndex = 10;
            this.lblFileProofDays1.Text = "Warnhinweis anzeigen, wenn Dateien älter als:";
            // 
            // chkFileProof
            // 
            this.chkFileProof.AutoSize = true;
            this.chkFileProof.Location = new System.Drawing.Point(10, 243);
            this.chkFileProof.Name = "chkFileProof";
            this.chkFileProof.Size = new System.Drawing.Size(481, 17);
            this.chkFileProof.TabIndex = 9;
            this.chkFileProof.Text = "Verzeichnisse \"Entschlüsselte Rückmeldedateien\" und \"eXTra\" auf vorhandene Dateien" +
                "  prüfen";
            this.chkFileProof.UseVisualStyleBackColor = true;
            this.chkFileProof.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // udTage
            // 
            this.udTage.Location = new System.Drawing.Point(260, 265);
            this.udTage.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.udTage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTage.Name = "udTage";
            this.udTage.Size = new System.Drawing.Size(44, 20);
            this.udTage.TabIndex = 11;
            this.udTage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udTage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTage.ValueChanged += new System.EventHandler(this.udTage_ValueChanged);
            // 
            // EinstellungenKommunikationsserverForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 322);
            this.Controls.Add(this.udTage);
            this.Controls.Add(this.lblFileProofDays2);
            this.Controls.Add(this.lblFileProofDays1);
            this.Controls.Add(this.chkFileProof);
            this.Controls.Add(this.chkDsrvKomAutoQuitt);
            this.Controls.Add(this.chkGenStatusAbfrage);
            this.Controls.Add(this.chkGkvKomAutoQuitt);
            this.Controls.Add(this.lblTimeOut);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdVerzeichnis);
            this.Controls.Add(this.txtVerzeichnis);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.c1SuperLabel2);
            this.Controls.Add(this.trbTimeOut);
            this.Name = "EinstellungenKommunikationsserverForm";
            this.Text = "EinstellungenKomServerForm";
            this.Load += new System.EventHandler(this.EinstellungenKommunikationsserverForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EinstellungenKommunikationsserverForm_HelpRequested);
            this.Enter += new System.EventHandler(this.EinstellungenKommunikationsserverForm_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.trbTimeOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
