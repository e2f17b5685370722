/*
 * Modal password prompt for a certificate. It checks the entry against a stored VerschlWort and
 * reports success through KennwortKorrektEingegeben. Each wrong entry clears the box and counts an
 * attempt. From the third wrong entry on, the lock icon is replaced by a warning icon and a link
 * appears that leads through a security question to printing the configuration. The stored
 * password and the attempt counter are static, so all instances share them, and each constructor
 * overwrites and resets them.
 */
using C1.Win.C1Input;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Datentypen;
using Solratia.dakota.Dokumente;
using Solratia.dakota.Functions;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
    public class KennwortForm : Form
    {
        private IContainer components;
        private C1Button cmdAbbrechen;
        private C1Button cmdOk;
        private Label label1;
        private PictureBox picFalschesKennwort;
        private PictureBox picKennwort;
        private C1SuperLabel lblInfo;
        public TextBox txtKennwort;

        #region Eigenschaften

        /// <summary>
        /// Das vom Benutzer korrekt eingegeben Kennwort wurde eingegeben
        /// </summary>
        public bool KennwortKorrektEingegeben
        {
            get;
            private set;
        }

        /// <summary>
        /// Das zur Zertifikatsdatei gespeicherte Kennwort
        /// </summary>
        private static VerschlWort Kennwort { get; set; }

        /// <summary>
        /// Die zu dem Zertifikat gesetzte Sicherheitsfrage
        /// </summary>
        private VerschlWort Sicherheitsfrage { get; }

        /// <summary>
        /// Die zu dem Zertifikat gesetzte Sicherheitsantwort
        /// </summary>
        private VerschlWort Sicherheitsantwort { get; }

        /// <summary>
        /// Anzahl der Kennworteingaben
        /// </summary>
        private static int Versuche { get; set; }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="kennwort">Kennwort</param>
        public KennwortForm(VerschlWort kennwort, VerschlWort sicherheitsfrage, VerschlWort sicherheitsantwort)
        {
			Formular.SystemZeichenSatzSetzen(this);

			InitializeComponent();

            Kennwort = kennwort;
            Sicherheitsfrage = sicherheitsfrage;
            Sicherheitsantwort = sicherheitsantwort;
            Versuche = 0;
        }

        #endregion

        #region Ereignisbehandlungsroutinen

        /// <summary>
        /// Compacts the dialog for the normal case by placing the buttons right under the password
        /// box and hiding the link text. With the designer values, the buttons move to 39 + 32 + 5
        /// = 76 and the window height becomes 76 + 26 + 60 = 162.
        /// </summary>
        private void Kennwort_Load(object sender, EventArgs e)
        {
			// Programmsymbol setzen
			Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg) ? Resources.solratia_ag_icon : Resources.solratia_le_icon;

            txtKennwort.Select();
            cmdOk.Top = txtKennwort.Top + picKennwort.Height + 5;
            cmdAbbrechen.Top = cmdOk.Top;
            lblInfo.Visible = false;
            Height = cmdOk.Top + cmdOk.Height + 60;
            lblInfo.Visible = false;

            // Warnung & Info bzgl. falschem Kennwort ausblenden
            picFalschesKennwort.Visible = false;
            Refresh();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The comparison is ordinal and ignores case, so an entry that differs only in letter
            // case is accepted.
            if (string.Compare(txtKennwort.Text, Kennwort.Unverschluesselt, StringComparison.OrdinalIgnoreCase) == 0)
            {
                Close();
                // This is the only place the flag becomes true, so Cancel, Esc or closing the
                // window some other way leave it false.
                KennwortKorrektEingegeben = true;
            }
            else
            {
                string meldung = "Das eingegebene Passwort ist nicht korrekt!";
                MsgBox.Show(this, meldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, this.Text, meldung);

                txtKennwort.Select();
                txtKennwort.Text = string.Empty;
                Versuche++;

                // Prüfen, ob beim 3. mal auch der Info für das vorhandene Sicherheitspasswort eingeblendet wird.
                if (Versuche > 2 && !picFalschesKennwort.Visible)
                {
                    // Reached once, when Versuche first exceeds 2, that is after the third wrong
                    // entry. The buttons then move below the link text (73 + 54 + 5 = 132), giving
                    // a height of 132 + 26 + 60 = 218. Later failures skip this block because the
                    // warning icon is already visible.
                    picFalschesKennwort.Top = picKennwort.Top;
                    picFalschesKennwort.Left = picKennwort.Left;
                    picFalschesKennwort.Visible = true;
                    lblInfo.Visible = true;
                    picKennwort.Visible = false;
                    cmdOk.Top = lblInfo.Top + lblInfo.Height + 5;
                    cmdAbbrechen.Top = cmdOk.Top;
                    Height = cmdOk.Top + cmdOk.Height + 60;
                }
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void lblInfo_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
        {
            // Only a correctly answered security question leads on to Drucken().Konfiguration,
            // which receives the active certificate and proxy settings from the global
            // configuration. Any other outcome of the question dialog does nothing here.
            SicherheitsFrageForm sicherheitsFrage = new SicherheitsFrageForm(Sicherheitsfrage, Sicherheitsantwort);
            sicherheitsFrage.ShowDialog(this);
            if (sicherheitsFrage.SicherheitsantwortKorrektEingegeben)
            {
                string dateiname;
                new Views.Drucken().Konfiguration(this, FunktionenCore.ProgrammArgumente.DakotaVariante, FunktionenCore.KonfigurationGesamt.ProxyKonfiguration, FunktionenCore.KonfigurationGesamt.Zertifikate.AktivesZertifikat, false, FunktionenCore.ProgrammTitel, out dateiname);
            }
        }

		#endregion

        #region Designer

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
            this.cmdAbbrechen = new C1Button();
            this.cmdOk = new C1Button();
            this.txtKennwort = new TextBox();
            this.label1 = new Label();
            this.lblInfo = new C1SuperLabel();
            this.picKennwort = new PictureBox();
            this.picFalschesKennwort = new PictureBox();
            ((ISupportInitialize)this.cmdAbbrechen).BeginInit();
            ((ISupportInitialize)this.cmdOk).BeginInit();
            ((ISupportInitialize)this.picKennwort).BeginInit();
            ((ISupportInitialize)this.picFalschesKennwort).BeginInit();
            this.SuspendLayout();
            // 
            // cmdAbbrechen
            // 
            this.cmdAbbrechen.DialogResult = DialogResult.Cancel;
            this.cmdAbbrechen.Location = new Point(250, 133);
            this.cmdAbbrechen.Name = "cmdAbbrechen";
            this.cmdAbbrechen.Size = new Size(85, 26);
            this.cmdAbbrechen.TabIndex = 0;
            this.cmdAbbrechen.Text = "Abbrechen";
            this.cmdAbbrechen.UseVisualStyleBackColor = true;
            this.cmdAbbrechen.VisualStyle = VisualStyle.System;
            this.cmdAbbrechen.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Location = new Point(159, 133);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new Size(85, 26);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.VisualStyle = VisualStyle.System;
            this.cmdOk.Click += new EventHandler(this.cmdOK_Click);
            // 
            // txtKennwort
            // 
            this.txtKennwort.Location = new Point(59, 39);
            this.txtKennwort.Name = "txtKennwort";
            this.txtKennwort.PasswordChar = '*';
            this.txtKennwort.Size = new Size(272, 20);
            this.txtKennwort.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(215, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Geben Sie Ihr Passwort für das Zertifikat an!";
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = Color.Transparent;
            this.lblInfo.Location = new Point(15, 73);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(325, 54);
            this.lblInfo.TabIndex = 5;
            this.lblInfo.Text = "Wenn Sie Ihr Passwort vergessen haben, können Sie es sich <a href=hier>hier</a> nach der Beantwortung einer Sicherheitsabfrage ausdrucken lassen.";
            this.lblInfo.UseMnemonic = true;
            this.lblInfo.LinkClicked += new C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // picKennwort
            // 
            this.picKennwort.Image = Resources.kennwort;
            this.picKennwort.Location = new Point(15, 31);
            this.picKennwort.Name = "picKennwort";
            this.picKennwort.Size = new Size(32, 32);
            this.picKennwort.SizeMode = PictureBoxSizeMode.Zoom;
            this.picKennwort.TabIndex = 3;
            this.picKennwort.TabStop = false;
            // 
            // picFalschesKennwort
            // 
            this.picFalschesKennwort.Image = Resources.kennwortFalsch;
            this.picFalschesKennwort.Location = new Point(29, 133);
            this.picFalschesKennwort.Name = "picFalschesKennwort";
            this.picFalschesKennwort.Size = new Size(32, 32);
            this.picFalschesKennwort.SizeMode = PictureBoxSizeMode.Zoom;
            this.picFalschesKennwort.TabIndex = 3;
            this.picFalschesKennwort.TabStop = false;
            this.picFalschesKennwort.Visible = false;
            // 
            // KennwortForm
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.cmdAbbrechen;
            this.ClientSize = new Size(350, 173);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdAbbrechen);
            this.Controls.Add(this.picKennwort);
            this.Controls.Add(this.picFalschesKennwort);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtKennwort);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KennwortForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Passwort eingeben";
            this.Load += new EventHandler(this.Kennwort_Load);
            ((ISupportInitialize)this.cmdAbbrechen).EndInit();
            ((ISupportInitialize)this.cmdOk).EndInit();
            ((ISupportInitialize)this.picKennwort).EndInit();
            ((ISupportInitialize)this.picFalschesKennwort).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
	}
}
