/*
 * Builds the settings page for the communication servers, whose controls are public so that the
 * host form can read and fill them. The page holds an eXTra directory with a folder picker, a
 * timeout slider from 60 to 600 seconds, automatic acknowledgement options, and a file check with
 * a day limit of 1 to 120. Every edit is passed to the callback given to the constructor, which is
 * how the host learns about unsaved changes.
 */
using C1.Win.SuperTooltip;
using SOLRATIA.dakota.DakotaGui.Core.Properties;
using SOLRATIA.dakota.FunktionenCore;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using H = SOLRATIA.dakota.Helper;

namespace SOLRATIA.dakota.DakotaGui.Views
{
	public class EinstellungenKommunikationsserverForm : Form
	{
		/// <summary>
		/// Host callback that is called for every user edit on this page.
		/// </summary>
		private readonly EventHandler _controlValueChanged;

		private IContainer components;
		private C1SuperLabel c1SuperLabel2;
		private Button cmdVerzeichnis;
		public TextBox txtVerzeichnis;
		private Label label3;
		public TrackBar trbTimeOut;
		private Label label1;
		private Label lblTimeOut;
		public CheckBox chkGenStatusAbfrage;
		public CheckBox chkGkvKomAutoQuitt;
		public CheckBox chkDsrvKomAutoQuitt;
		public Label lblFileProofDays2;
		public Label lblFileProofDays1;
		public CheckBox chkFileProof;
		public NumericUpDown udTage;
		private ToolTip toolTip1;

        public EinstellungenKommunikationsserverForm(H.Helper helper, H.FormularHelper formularHelper, EventHandler controlValueChanged)
		{
			ArgumentNullException.ThrowIfNull(helper);
			ArgumentNullException.ThrowIfNull(formularHelper);
			ArgumentNullException.ThrowIfNull(controlValueChanged);

			Helper = helper;
			FormularHelper = formularHelper;
			_controlValueChanged = controlValueChanged;

			// Runs only after both helpers are assigned, because the handlers wired here use them.
			InitializeComponent();
			FormularHelper.SystemZeichenSatzSetzen(this);
			_controlValueChanged = controlValueChanged;
		}

		private H.FormularHelper FormularHelper { get; }
		private H.Helper Helper { get; }

		private void cmdVerzeichnis_Click(object sender, EventArgs e)
		{
			Environment.SpecialFolder rootFolder = DakotaGui.GetRootFolder();
			// Writes the chosen folder into txtVerzeichnis, which raises TextChanged and so also
			// reports the change.
			FormularHelper.FolderBrowser(this, "Bitte wählen Sie das eXTra-Verzeichnis aus.",
			                            txtVerzeichnis, rootFolder);
		}

		private void ControlValueChanged(object? sender, EventArgs e)
		{
			_controlValueChanged(sender, e);
		}

		private void EinstellungenKommunikationsserverForm_Enter(object sender, EventArgs e)
		{
			FormularHelper.SelectFirstEnabledControl(this);
		}

		private void EinstellungenKommunikationsserverForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			FormularHelper.HilfeAnzeigen(this, FunktionenCore.FunktionenCore.Hilfedatei, 1175);
		}

		private void EinstellungenKommunikationsserverForm_Load(object sender, EventArgs e)
		{
			// Bei Fokus den gesamten Text in den Textboxen markieren
			txtVerzeichnis.GotFocus += (_, _) => FormularHelper.SelectText(txtVerzeichnis, true);
		}

		private void trbTimeOut_ValueChanged(object sender, EventArgs e)
		{
			// Splits the seconds value for display, for example 150 becomes 2 minutes and 30
			// seconds.
			int iSek = trbTimeOut.Value % 60;
			int iMinuten = trbTimeOut.Value / 60;

			if (iMinuten == 0)
			{
				lblTimeOut.Text = $"{iSek} {Helper.GetSingularPlural(iSek, "Sekunde", "Sekunden")}";
			}
			else
			{
				lblTimeOut.Text =
					$"{iMinuten} {Helper.GetSingularPlural(iMinuten, "Minute", "Minuten")} {iSek} " +
					$"{Helper.GetSingularPlural(iSek, "Sekunde", "Sekunden")}";
			}

			ControlValueChanged(sender, e);
		}

		private void udTage_ValueChanged(object sender, EventArgs e)
		{
			// Builds the label text from the day count with Tag/Tage and ist/sind, replacing the
			// designer default "Tage vorhanden sind".
			lblFileProofDays2.Text = Helper.GetSingularPlural((long)udTage.Value, "Tag", "Tage") + " vorhanden " +
			                         Helper.GetSingularPlural((long)udTage.Value, "ist", "sind");
			ControlValueChanged(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The trackbar handler is attached only after its value is set to 60, so building the form
		/// reports no change; lblTimeOut is preset to match that value.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			c1SuperLabel2 = new C1SuperLabel();
			cmdVerzeichnis = new Button();
			txtVerzeichnis = new TextBox();
			label3 = new Label();
			trbTimeOut = new TrackBar();
			label1 = new Label();
			lblTimeOut = new Label();
			chkGenStatusAbfrage = new CheckBox();
			chkGkvKomAutoQuitt = new CheckBox();
			chkDsrvKomAutoQuitt = new CheckBox();
			lblFileProofDays2 = new Label();
			lblFileProofDays1 = new Label();
			chkFileProof = new CheckBox();
			udTage = new NumericUpDown();
			toolTip1 = new ToolTip(components);
			((ISupportInitialize)trbTimeOut).BeginInit();
			((ISupportInitialize)udTage).BeginInit();
			SuspendLayout();
			// 
			// c1SuperLabel2
			// 
			c1SuperLabel2.BackColor = Color.Transparent;
			c1SuperLabel2.Location = new Point(10, 10);
			c1SuperLabel2.Name = "c1SuperLabel2";
			c1SuperLabel2.Size = new Size(445, 53);
			c1SuperLabel2.TabIndex = 0;
			c1SuperLabel2.Text = "<b>Einstellungen für die Kommunikationsserver</b><br><br>\r\n\r\nÄndern Sie das eXTra-Verzeichnis <u>nur</u> auf Anweisung Ihres Softwarehauses!";
			c1SuperLabel2.UseMnemonic = true;
			// 
			// cmdVerzeichnis
			// 
			cmdVerzeichnis.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdVerzeichnis.Image = Resources.dateiOeffnenKlein;
			cmdVerzeichnis.Location = new Point(502, 64);
			cmdVerzeichnis.Name = "cmdVerzeichnis";
			cmdVerzeichnis.Size = new Size(26, 26);
			cmdVerzeichnis.TabIndex = 3;
			toolTip1.SetToolTip(cmdVerzeichnis, "Ein Verzeichnis auswählen.");
			cmdVerzeichnis.UseVisualStyleBackColor = true;
			cmdVerzeichnis.Click += cmdVerzeichnis_Click;
			// 
			// txtVerzeichnis
			// 
			txtVerzeichnis.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtVerzeichnis.Location = new Point(112, 67);
			txtVerzeichnis.Name = "txtVerzeichnis";
			txtVerzeichnis.Size = new Size(385, 20);
			txtVerzeichnis.TabIndex = 2;
			txtVerzeichnis.TextChanged += ControlValueChanged;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(10, 71);
			label3.Name = "label3";
			label3.Size = new Size(110, 15);
			label3.TabIndex = 1;
			label3.Text = "&eXTra-Verzeichnis:";
			// 
			// trbTimeOut
			// 
			trbTimeOut.LargeChange = 30;
			trbTimeOut.Location = new Point(106, 104);
			trbTimeOut.Maximum = 600;
			trbTimeOut.Minimum = 60;
			trbTimeOut.Name = "trbTimeOut";
			trbTimeOut.Size = new Size(148, 56);
			trbTimeOut.SmallChange = 10;
			trbTimeOut.TabIndex = 5;
			trbTimeOut.TickFrequency = 60;
			trbTimeOut.Value = 60;
			trbTimeOut.ValueChanged += trbTimeOut_ValueChanged;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(10, 104);
			label1.Name = "label1";
			label1.Size = new Size(92, 15);
			label1.TabIndex = 4;
			label1.Text = "eXTra-Time&out:";
			// 
			// lblTimeOut
			// 
			lblTimeOut.AutoSize = true;
			lblTimeOut.Location = new Point(260, 104);
			lblTimeOut.Name = "lblTimeOut";
			lblTimeOut.Size = new Size(55, 15);
			lblTimeOut.TabIndex = 6;
			lblTimeOut.Text = "1 Minute";
			// 
			// chkGenStatusAbfrage
			// 
			chkGenStatusAbfrage.AutoSize = true;
			chkGenStatusAbfrage.Location = new Point(10, 316);
			chkGenStatusAbfrage.Name = "chkGenStatusAbfrage";
			chkGenStatusAbfrage.Size = new Size(446, 19);
			chkGenStatusAbfrage.TabIndex = 14;
			chkGenStatusAbfrage.Text = "'Statusabfrage.xml' bei jedem Programmstart im Datenverzeichnis erzeugen";
			chkGenStatusAbfrage.UseVisualStyleBackColor = true;
			chkGenStatusAbfrage.CheckStateChanged += ControlValueChanged;
			// 
			// chkGkvKomAutoQuitt
			// 
			chkGkvKomAutoQuitt.Location = new Point(10, 143);
			chkGkvKomAutoQuitt.Name = "chkGkvKomAutoQuitt";
			chkGkvKomAutoQuitt.Size = new Size(467, 43);
			chkGkvKomAutoQuitt.TabIndex = 7;
			chkGkvKomAutoQuitt.Text = "Nach der Statusabfrage automatisch Empfangsquittungen für den Kommunikationsserver der GKV erzeugen und versenden.";
			chkGkvKomAutoQuitt.UseVisualStyleBackColor = true;
			chkGkvKomAutoQuitt.CheckStateChanged += ControlValueChanged;
			// 
			// chkDsrvKomAutoQuitt
			// 
			chkDsrvKomAutoQuitt.Location = new Point(10, 181);
			chkDsrvKomAutoQuitt.Name = "chkDsrvKomAutoQuitt";
			chkDsrvKomAutoQuitt.Size = new Size(467, 43);
			chkDsrvKomAutoQuitt.TabIndex = 8;
			chkDsrvKomAutoQuitt.Text = "Nach der Statusabfrage automatisch Empfangsquittungen für den Kommunikationsserver der Rentenversicherung erzeugen und versenden.";
			chkDsrvKomAutoQuitt.UseVisualStyleBackColor = true;
			chkDsrvKomAutoQuitt.CheckStateChanged += ControlValueChanged;
			// 
			// lblFileProofDays2
			// 
			lblFileProofDays2.AutoSize = true;
			lblFileProofDays2.Location = new Point(310, 294);
			lblFileProofDays2.Name = "lblFileProofDays2";
			lblFileProofDays2.Size = new Size(122, 15);
			lblFileProofDays2.TabIndex = 13;
			lblFileProofDays2.Text = "Tage vorhanden sind";
			// 
			// lblFileProofDays1
			// 
			lblFileProofDays1.AutoSize = true;
			lblFileProofDays1.Location = new Point(29, 294);
			lblFileProofDays1.Name = "lblFileProofDays1";
			lblFileProofDays1.Size = new Size(263, 15);
			lblFileProofDays1.TabIndex = 11;
			lblFileProofDays1.Text = "Warnhinweis anzeigen, wenn Dateien älter als:";
			// 
			// chkFileProof
			// 
			chkFileProof.AutoSize = true;
			chkFileProof.Location = new Point(10, 268);
			chkFileProof.Name = "chkFileProof";
			chkFileProof.Size = new Size(545, 19);
			chkFileProof.TabIndex = 10;
			chkFileProof.Text = "Verzeichnisse \"Entschlüsselte Rückmeldedateien\" und \"eXTra\" auf vorhandene Dateien  prüfen";
			chkFileProof.UseVisualStyleBackColor = true;
			chkFileProof.CheckStateChanged += ControlValueChanged;
			// 
			// udTage
			// 
			udTage.Location = new Point(260, 290);
			udTage.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
			udTage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			udTage.Name = "udTage";
			udTage.Size = new Size(44, 20);
			udTage.TabIndex = 12;
			udTage.Value = new decimal(new int[] { 1, 0, 0, 0 });
			udTage.ValueChanged += udTage_ValueChanged;
			// 
			// EinstellungenKommunikationsserverForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(534, 346);
			Controls.Add(udTage);
			Controls.Add(lblFileProofDays2);
			Controls.Add(lblFileProofDays1);
			Controls.Add(chkFileProof);
			Controls.Add(chkDsrvKomAutoQuitt);
			Controls.Add(chkGenStatusAbfrage);
			Controls.Add(chkGkvKomAutoQuitt);
			Controls.Add(lblTimeOut);
			Controls.Add(label1);
			Controls.Add(cmdVerzeichnis);
			Controls.Add(txtVerzeichnis);
			Controls.Add(label3);
			Controls.Add(c1SuperLabel2);
			Controls.Add(trbTimeOut);
			Name = "EinstellungenKommunikationsserverForm";
			Text = "EinstellungenKomServerForm";
			Load += EinstellungenKommunikationsserverForm_Load;
			HelpRequested += EinstellungenKommunikationsserverForm_HelpRequested;
			Enter += EinstellungenKommunikationsserverForm_Enter;
			((ISupportInitialize)trbTimeOut).EndInit();
			((ISupportInitialize)udTage).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
