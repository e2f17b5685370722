/*
 * A settings page for the communication server. It holds the eXTra directory (typed in or picked
 * through a folder dialog), a timeout slider in seconds with a readable minutes/seconds label, an
 * option to check files with a warning age in days, and several auto-acknowledgement check boxes.
 * The controls are public so the owning code can read and write their values. Every edit, whether
 * through a control's change event or through a value-changed handler after it updates its label,
 * goes through ControlValueChanged to the callback passed to the constructor.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.Konfiguration;
using SOLRATIA.dakota.FunktionenCore;

namespace SOLRATIA.dakota.Formulare
{
    public class EinstellungenKommunikationsserverForm : Form
    {
        /// <summary>
        /// Callback that is told of every user edit. It is invoked without a null check, so the
        /// constructor argument must not be null.
        /// </summary>
        private readonly System.EventHandler _controlValueChanged;

        public EinstellungenKommunikationsserverForm(System.EventHandler controlValueChanged)
        {
            Formular.SystemZeichenSatzSetzen(this);

            //' Dieser Aufruf ist für den Designer erforderlich.
            InitializeComponent();

            // This is assigned only after InitializeComponent. That is fine here because the
            // designer sets trbTimeOut.Value and udTage.Value before subscribing their
            // ValueChanged handlers, so no notification fires during construction.
            _controlValueChanged = controlValueChanged;
        }

        private void EinstellungenKommunikationsserverForm_Enter(object sender, System.EventArgs e)
        {
            Formular.SelectFirstEnabledControl(this);
        }

        private void trbTimeOut_ValueChanged(object sender, System.EventArgs e)
        {
            // The slider value is in seconds, from 60 to 600. For example, 150 gives 2 minutes and
            // 30 seconds, shown as "2 Minuten 30 Sekunden", and 120 shows "2 Minuten 0 Sekunden".
            // The seconds-only branch is reached only for values below 60, which is under the
            // slider's Minimum.
            int sekunden = trbTimeOut.Value % 60;
            int minuten = trbTimeOut.Value / 60;
            lblTimeOut.Text = minuten == 0 ?
                string.Format(StringHelper.FormatProvider, "{0} {1}", sekunden, (sekunden == 1 ? "Sekunde" : "Sekunden"))
                :
                string.Format(StringHelper.FormatProvider, "{0} {1} {2} {3}",
                    minuten, (minuten == 1 ? "Minute" : "Minuten"),
                    sekunden, (sekunden == 1 ? "Sekunde" : "Sekunden"));
            ControlValueChanged(sender, e);
        }

        private void cmdVerzeichnis_Click(object sender, System.EventArgs e)
        {
            // The dialog's root is the Personal folder for the network installation type and the
            // Desktop otherwise. It opens on the current text, or on the Personal folder when the
            // text is empty.
            var dlg = new FolderBrowserDialog
            {
                Description = @"Bitte wählen Sie das eXTra-Verzeichnis aus.",
                ShowNewFolderButton = true,
                RootFolder = ((KonfigurationCore)FunktionenCore.Konfiguration).InstallationsTyp == KonfigurationCore.InstallationsTypEnum.DakotaNetzwerkKV ? System.Environment.SpecialFolder.Personal : System.Environment.SpecialFolder.Desktop,
                SelectedPath = !string.IsNullOrEmpty(txtVerzeichnis.Text) ? txtVerzeichnis.Text : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
            };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // The path is written back only on OK. The resulting TextChanged event then
                // reports the edit through ControlValueChanged.
                txtVerzeichnis.Text = dlg.SelectedPath;
            }
        }

        private void EinstellungenKommunikationsserverForm_Load(object sender, System.EventArgs e)
        {
            // Selects the whole path whenever the text box gets focus.
            txtVerzeichnis.GotFocus += (i, g) => Formular.SelectText(txtVerzeichnis, true);
        }
        
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            _controlValueChanged(sender, e);
        }

        private void udTage_ValueChanged(object sender, System.EventArgs e)
        {
            // Chooses singular or plural wording to match the day count, which ranges from 1 to
            // 120, so 1 reads "Tag vorhanden ist" and 5 reads "Tage vorhanden sind".
            lblFileProofDays2.Text = string.Format(StringHelper.FormatProvider, "{0} vorhanden {1}", (udTage.Value == decimal.One ? "Tag" : "Tage"), (udTage.Value == decimal.One ? "ist" : "sind"));
            ControlValueChanged(sender, e);
        }

        private void EinstellungenKommunikationsserverForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
           // Opens help topic 1175 from the application's help file.
           Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1175);
        }

        //' Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //'Für Windows Form-Designer erforderlich
        private IContainer components;

        //'HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        //'Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        //'Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        private C1.Win.C1SuperTooltip.C1SuperLabel c1SuperLabel2;
        private System.Windows.Forms.Button cmdVerzeichnis;
        public System.Windows.Forms.TextBox txtVerzeichnis;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TrackBar trbTimeOut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTimeOut;
        public System.Windows.Forms.CheckBox chkGenStatusAbfrage;
        public System.Windows.Forms.CheckBox chkGkvKomAutoQuitt;
        public System.Windows.Forms.CheckBox chkEubpKomAutoQuitt;
        public System.Windows.Forms.CheckBox chkDrvKomAutoQuitt;
        public System.Windows.Forms.Label lblFileProofDays2;
        public System.Windows.Forms.Label lblFileProofDays1;
        public System.Windows.Forms.CheckBox chkFileProof;
        public System.Windows.Forms.NumericUpDown udTage;
        private ToolTip toolTip1;
        public System.Windows.Forms.CheckBox chkDsvvKomAutoQuitt;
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
            this.chkEubpKomAutoQuitt = new System.Windows.Forms.CheckBox();
            this.chkDrvKomAutoQuitt = new System.Windows.Forms.CheckBox();
            this.lblFileProofDays2 = new System.Windows.Forms.Label();
            this.lblFileProofDays1 = new System.Windows.Forms.Label();
            this.chkFileProof = new System.Windows.Forms.CheckBox();
            this.udTage = new System.Windows.Forms.NumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkDsvvKomAutoQuitt = new System.Windows.Forms.CheckBox();
            this.trbTimeOut.BeginInit();
            this.udTage.BeginInit();
            this.SuspendLayout();
            //'c1SuperLabel2
            //'
            this.c1SuperLabel2.BackColor = System.Drawing.Color.Transparent;
            this.c1SuperLabel2.Location = new System.Drawing.Point(10, 10);
            this.c1SuperLabel2.Name = "c1SuperLabel2";
            this.c1SuperLabel2.Size = new System.Drawing.Size(445, 53);
            this.c1SuperLabel2.TabIndex = 0;
            this.c1SuperLabel2.Text = "<b>Einstellungen für die Kommunikationsserver</b><br><br>\r\n\r\nÄndern" +
    " Sie das eXTra-Verzeichnis <u>nur</u> auf Anweisung Ihres Softwarehauses!";
            this.c1SuperLabel2.UseMnemonic = true;
            //'cmdVerzeichnis
            //'
            this.cmdVerzeichnis.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cmdVerzeichnis.Image = global::SOLRATIA.dakota.Properties.Resources.dateiOeffnenKlein;
            this.cmdVerzeichnis.Location = new System.Drawing.Point(502, 64);
            this.cmdVerzeichnis.Name = "cmdVerzeichnis";
            this.cmdVerzeichnis.Size = new System.Drawing.Size(26, 26);
            this.cmdVerzeichnis.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cmdVerzeichnis, "Ein Verzeichnis auswählen.");
            this.cmdVerzeichnis.UseVisualStyleBackColor = true;
            this.cmdVerzeichnis.Click += new System.EventHandler(this.cmdVerzeichnis_Click);
            //'txtVerzeichnis
            //'
            this.txtVerzeichnis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVerzeichnis.Location = new System.Drawing.Point(112, 67);
            this.txtVerzeichnis.Name = "txtVerzeichnis";
            this.txtVerzeichnis.Size = new System.Drawing.Size(385, 20);
            this.txtVerzeichnis.TabIndex = 2;
            this.txtVerzeichnis.TextChanged += new System.EventHandler(this.ControlValueChanged);
            //'label3
            //'
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "&eXTra-Verzeichnis:";
            //'trbTimeOut
            //'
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
            //'label1
            //'
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "eXTra-Time&out:";
            //'lblTimeOut
            //'
            this.lblTimeOut.AutoSize = true;
            this.lblTimeOut.Location = new System.Drawing.Point(260, 104);
            this.lblTimeOut.Name = "lblTimeOut";
            this.lblTimeOut.Size = new System.Drawing.Size(48, 13);
            this.lblTimeOut.TabIndex = 6;
            this.lblTimeOut.Text = "1 Minute";
            //'chkGenStatusAbfrage
            //'
            this.chkGenStatusAbfrage.AutoSize = true;
            this.chkGenStatusAbfrage.Location = new System.Drawing.Point(12, 190);
            this.chkGenStatusAbfrage.Name = "chkGenStatusAbfrage";
            this.chkGenStatusAbfrage.Size = new System.Drawing.Size(377, 17);
            this.chkGenStatusAbfrage.TabIndex = 11;
            this.chkGenStatusAbfrage.Text = "\'Statusabfrage.xml\' bei jedem Programmstart im Datenverzeichnis erzeugen";
            this.chkGenStatusAbfrage.UseVisualStyleBackColor = true;
            this.chkGenStatusAbfrage.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            //'chkGkvKomAutoQuitt
            //'
            this.chkGkvKomAutoQuitt.AutoSize = true;
            this.chkGkvKomAutoQuitt.Location = new System.Drawing.Point(12, 212);
            this.chkGkvKomAutoQuitt.Name = "chkGkvKomAutoQuitt";
            this.chkGkvKomAutoQuitt.Size = new System.Drawing.Size(418, 17);
            this.chkGkvKomAutoQuitt.TabIndex = 12;
            this.chkGkvKomAutoQuitt.Text = "nach der Statusabfrage automatisch Empfangsquittungen erzeugen und versenden";
            this.chkGkvKomAutoQuitt.UseVisualStyleBackColor = true;
            this.chkGkvKomAutoQuitt.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            //'chkEubpKomAutoQuitt
            //'
            this.chkEubpKomAutoQuitt.AutoSize = true;
            this.chkEubpKomAutoQuitt.Location = new System.Drawing.Point(12, 255);
            this.chkEubpKomAutoQuitt.Name = "chkEubpKomAutoQuitt";
            this.chkEubpKomAutoQuitt.Size = new System.Drawing.Size(418, 17);
            this.chkEubpKomAutoQuitt.TabIndex = 14;
            this.chkEubpKomAutoQuitt.Text = "nach der Statusabfrage automatisch Empfangsquittungen erzeugen und versenden";
            this.chkEubpKomAutoQuitt.UseVisualStyleBackColor = true;
            this.chkEubpKomAutoQuitt.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            //'chkDrvKomAutoQuitt
            //'
            this.chkDrvKomAutoQuitt.AutoSize = true;
            this.chkDrvKomAutoQuitt.Location = new System.Drawing.Point(12, 233);
            this.chkDrvKomAutoQuitt.Name = "chkDrvKomAutoQuitt";
            this.chkDrvKomAutoQuitt.Size = new System.Drawing.Size(418, 17);
            this.chkDrvKomAutoQuitt.TabIndex = 13;
            this.chkDrvKomAutoQuitt.Text = "nach der Statusabfrage automatisch Empfangsquittungen erzeugen und versenden";
            this.chkDrvKomAutoQuitt.UseVisualStyleBackColor = true;
            this.chkDrvKomAutoQuitt.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            //'lblFileProofDays2
            //'
            this.lblFileProofDays2.AutoSize = true;
            this.lblFileProofDays2.Location = new System.Drawing.Point(312, 168);
            this.lblFileProofDays2.Name = "lblFileProofDays2";
            this.lblFileProofDays2.Size = new System.Drawing.Size(108, 13);
            this.lblFileProofDays2.TabIndex = 10;
            this.lblFileProofDays2.Text = "Tage vorhanden sind";
            //'lblFileProofDays1
            //'
            this.lblFileProofDays1.AutoSize = true;
            this.lblFileProofDays1.Location = new System.Drawing.Point(31, 168);
            this.lblFileProofDays1.Name = "lblFileProofDays1";
            this.lblFileProofDays1.Size = new System.Drawing.Size(228, 13);
            this.lblFileProofDays1.TabIndex = 8;
            this.lblFileProofDays1.Text = "Warnhinweis anzeigen, wenn Dateien älter als:";
            //'chkFileProof
            //'
            this.chkFileProof.AutoSize = true;
            this.chkFileProof.Location = new System.Drawing.Point(12, 142);
            this.chkFileProof.Name = "chkFileProof";
            this.chkFileProof.Size = new System.Drawing.Size(481, 17);
            this.chkFileProof.TabIndex = 7;
            this.chkFileProof.Text = "Verzeichnisse \"Entschlüsselte Rückmeldedateien\" und \"eXTra\" auf vorhandene Dateien " +
    " prüfen";
            this.chkFileProof.UseVisualStyleBackColor = true;
            this.chkFileProof.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            //'udTage
            //'
            this.udTage.Location = new System.Drawing.Point(262, 164);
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
            this.udTage.TabIndex = 9;
            this.udTage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udTage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udTage.ValueChanged += new System.EventHandler(this.udTage_ValueChanged);
            //'chkDsvvKomAutoQuitt
            //'
            this.chkDsvvKomAutoQuitt.AutoSize = true;
            this.chkDsvvKomAutoQuitt.Location = new System.Drawing.Point(12, 278);
            this.chkDsvvKomAutoQuitt.Name = "chkDsvvKomAutoQuitt";
            this.chkDsvvKomAutoQuitt.Size = new System.Drawing.Size(418, 17);
            this.chkDsvvKomAutoQuitt.TabIndex = 15;
            this.chkDsvvKomAutoQuitt.Text = "nach der Statusabfrage automatisch Empfangsquittungen erzeugen und versenden";
            this.chkDsvvKomAutoQuitt.UseVisualStyleBackColor = true;
            this.chkDsvvKomAutoQuitt.CheckStateChanged += new System.EventHandler(this.ControlValueChanged);
            //'EinstellungenKommunikationsserverForm
            //'
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 304);
            this.Controls.Add(this.chkDsvvKomAutoQuitt);
            this.Controls.Add(this.udTage);
            this.Controls.Add(this.lblFileProofDays2);
            this.Controls.Add(this.lblFileProofDays1);
            this.Controls.Add(this.chkFileProof);
            this.Controls.Add(this.chkDrvKomAutoQuitt);
            this.Controls.Add(this.chkEubpKomAutoQuitt);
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
            this.trbTimeOut.EndInit();
            this.udTage.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
