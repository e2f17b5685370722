/*
 * Settings page for the communication server: it collects an e-mail address for queries and lets
 * the user choose a fallback transfer by e-mail for when the server cannot be reached. The
 * fallback choice is held in one checkbox and two radio buttons. All three are public, so the
 * caller sets and reads them directly. Toggling the checkbox, even from code, raises
 * CheckedChanged and runs EnableErsatzverfahren, which keeps the radio buttons in line with it.
 * Load sets up focus behaviour and a tooltip for the address box, Shown asks Formular to select
 * the first enabled control, and F1 opens help topic 1015.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOLRATIA.dakota.Helper;
using System.Drawing;

namespace SOLRATIA.dakota.DakotaGui.Views
{
	/// <summary>
	/// Elemente des Formulars:
	/// lblSmtp : Label: Text: Die verschlüsselten Dateien werden ohne
	///                       Verwendung eines E-Mail-Programms direkt über das Internet versandt.
	///                       dakota.ag benötigt hierzu Angaben zu Ihrem Postfach.
	/// lblMapi : Label: Text: Die verschlüsselten Dateien werden als E-Mail in den
	///                       Postausgang Ihres E-Mail-Standardprogramms abgelegt und
	///                       können von dort aus z.B. mit Outlook versandt werden.
	/// optSmtp : RadioButton : dakota E-Mail (empfohlen)
	/// optMapi : RadioButton : E-Mail Standardprogramm
	/// chkErsatzverfahren : CheckBox
	/// </summary>
	public class AntragHttpForm : Form
	{
		private IContainer components;
		private Label label1;
		private Label label2;
		private Label lblMapi;
		private Label lblSmtp;
		public RadioButton optMapi;
		public RadioButton optSmtp;
		public CheckBox chkErsatzverfahren;
		private ToolTip toolTip;
		private Label label3;
		public Button cmdProxy;
		public TextBox txtEmailAdresse;
		private Label label5;

		#region Properties

		public bool DialogModus { private get; set; }

		private FormularHelper Formular { get; }

		#endregion

		#region Konstruktor

		/// <summary>
		/// Hauptformular
		/// </summary>
		public AntragHttpForm(FormularHelper formularHelper, Variante.Variante variante)
		{
			// Formular must be assigned first, because the Load, Shown and HelpRequested handlers
			// all call through it.
			Formular = formularHelper;
			Formular.SystemZeichenSatzSetzen(this);

			InitializeComponent();

			// Programmsymbol setzen
			this.SetVarianteIcon(variante);

			// The transfer has no proxy settings any more, so there is no proxy dialog for the
			// button to open.
			cmdProxy.Visible = false;
		}

		#endregion

		#region Ereignisroutinen

		/// <summary>
		/// Keeps the rule that the two fallback options are usable only while the checkbox is
		/// checked. Unchecking clears both radio buttons, so no stale choice survives. Checking
		/// with neither option selected picks optSmtp, and an existing choice is kept. For example,
		/// going from unchecked to checked with nothing chosen leaves optSmtp selected.
		/// </summary>
		private void EnableErsatzverfahren()
		{
			// Netzlaufwerk und E-Mail sind als Ersatzverfahren möglich
			lblSmtp.Enabled = (chkErsatzverfahren.CheckState == CheckState.Checked);
			optSmtp.Enabled = (chkErsatzverfahren.CheckState == CheckState.Checked);

			lblMapi.Enabled = (chkErsatzverfahren.CheckState == CheckState.Checked);
			optMapi.Enabled = (chkErsatzverfahren.CheckState == CheckState.Checked);

			// Option zurücksetzen
			if (chkErsatzverfahren.CheckState == CheckState.Unchecked)
			{
				optSmtp.Checked = false;
				optMapi.Checked = false;
			}
			else
			{
				if (!optSmtp.Checked && !optMapi.Checked)
				{
					optSmtp.Checked = true;
				}
			}
		}

		private void chkErsatzverfahren_CheckedChanged(object sender, EventArgs e)
		{
			EnableErsatzverfahren();
		}

        private void AntragHttpForm_Shown(object sender, EventArgs e)
        {
            Formular.SelectFirstEnabledControl(this);
        }

        private void AntragHttpForm_Load(object sender, EventArgs e)
        {
            // The delegate runs on every focus gain, not just the first, so the address box is
            // handed to Formular.SelectText each time it is entered.
            txtEmailAdresse.GotFocus += delegate
            {
                // Text selektieren
                Formular.SelectText(txtEmailAdresse, true);
            };
            toolTip.SetToolTip(txtEmailAdresse, "Bitte geben Sie Ihre E-Mail-Adresse an.");
        }

        private void AntragHttpForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1015);
        }
        #endregion

        #region Designer

        /// <summary>
        /// components owns the tooltip, so disposing it here releases the tooltip together with the
        /// form.
        /// </summary>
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
            this.components = new Container();
            this.label1 = new Label();
            this.label2 = new Label();
            this.lblMapi = new Label();
            this.lblSmtp = new Label();
            this.optMapi = new RadioButton();
            this.optSmtp = new RadioButton();
            this.chkErsatzverfahren = new CheckBox();
            this.toolTip = new ToolTip(this.components);
            this.label3 = new Label();
            this.cmdProxy = new Button();
            this.txtEmailAdresse = new TextBox();
            this.label5 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 36);
            this.label1.Name = "label1";
            this.label1.Size = new Size(273, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Geben Sie ggf. die Verbindungsdaten für Ihren Proxy an.";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.Location = new Point(13, 100);
            this.label2.Name = "label2";
            this.label2.Size = new Size(551, 26);
            this.label2.TabIndex = 4;
            this.label2.Text = "Falls die Übertragung nicht möglich ist, können Sie ein Ersatzverfahren für die Übertragung angeben.";
            // 
            // lblMapi
            // 
            this.lblMapi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMapi.Enabled = false;
            this.lblMapi.Location = new Point(51, 262);
            this.lblMapi.Name = "lblMapi";
            this.lblMapi.Size = new Size(513, 39);
            this.lblMapi.TabIndex = 9;
            this.lblMapi.Text = "Die verschlüsselten Dateien werden als E-Mail in den Postausgang Ihres E-Mail-Standardprogramms abgelegt und können von dort aus z.B. mit Outlook versandt werden.";
            // 
            // lblSmtp
            // 
            this.lblSmtp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblSmtp.Enabled = false;
            this.lblSmtp.Location = new Point(51, 179);
            this.lblSmtp.Name = "lblSmtp";
            this.lblSmtp.Size = new Size(513, 39);
            this.lblSmtp.TabIndex = 7;
            this.lblSmtp.Text = "Die verschlüsselten Dateien werden ohne Verwendung eines E-Mail-Programms direkt über das Internet versandt. dakota.ag benötigt hierzu Angaben zu Ihrem Postfach.";
            // 
            // optMapi
            // 
            this.optMapi.AutoSize = true;
            this.optMapi.Enabled = false;
            this.optMapi.Location = new Point(34, 233);
            this.optMapi.Name = "optMapi";
            this.optMapi.Size = new Size(146, 17);
            this.optMapi.TabIndex = 8;
            this.optMapi.Text = "E-Mail &Standardprogramm";
            this.optMapi.UseVisualStyleBackColor = true;
            // 
            // optSmtp
            // 
            this.optSmtp.AutoSize = true;
            this.optSmtp.Enabled = false;
            this.optSmtp.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.optSmtp.Location = new Point(34, 150);
            this.optSmtp.Name = "optSmtp";
            this.optSmtp.Size = new Size(173, 17);
            this.optSmtp.TabIndex = 6;
            this.optSmtp.Text = "&dakota E-Mail (empfohlen)";
            this.optSmtp.UseVisualStyleBackColor = true;
            // 
            // chkErsatzverfahren
            // 
            this.chkErsatzverfahren.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.chkErsatzverfahren.AutoSize = true;
            this.chkErsatzverfahren.Location = new Point(15, 128);
            this.chkErsatzverfahren.Name = "chkErsatzverfahren";
            this.chkErsatzverfahren.Size = new Size(549, 17);
            this.chkErsatzverfahren.TabIndex = 5;
            this.chkErsatzverfahren.Text = "&Immer folgendes Ersatzverfahren nutzen, wenn die Übertragung an den Kommunikationsserver nicht möglich ist";
            this.chkErsatzverfahren.UseVisualStyleBackColor = true;
            this.chkErsatzverfahren.CheckedChanged += new EventHandler(this.chkErsatzverfahren_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(10, 8);
            this.label3.Name = "label3";
            this.label3.Size = new Size(257, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Einstellungen für den Kommunikationsserver";
            // 
            // cmdProxy
            // 
            this.cmdProxy.Location = new Point(302, 29);
            this.cmdProxy.Name = "cmdProxy";
            this.cmdProxy.Size = new Size(120, 26);
            this.cmdProxy.TabIndex = 10;
            this.cmdProxy.Text = "Pro&xy einstellen...";
            this.cmdProxy.UseVisualStyleBackColor = true;
            // 
            // txtEmailAdresse
            // 
            this.txtEmailAdresse.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEmailAdresse.Location = new Point(172, 63);
            this.txtEmailAdresse.Name = "txtEmailAdresse";
            this.txtEmailAdresse.Size = new Size(392, 20);
            this.txtEmailAdresse.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 67);
            this.label5.Name = "label5";
            this.label5.Size = new Size(154, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "&E-Mail-Adresse für Rückfragen:";
            // 
            // AntragHttpForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(599, 331);
            this.Controls.Add(this.txtEmailAdresse);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmdProxy);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkErsatzverfahren);
            this.Controls.Add(this.lblMapi);
            this.Controls.Add(this.lblSmtp);
            this.Controls.Add(this.optMapi);
            this.Controls.Add(this.optSmtp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "AntragHttpForm";
            this.Text = "KomServerForm";
            this.Load += new EventHandler(this.AntragHttpForm_Load);
            this.Shown += new EventHandler(this.AntragHttpForm_Shown);
            this.HelpRequested += new HelpEventHandler(this.AntragHttpForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
