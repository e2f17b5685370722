using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
	/// <summary>
	/// Reminder that asks whether to back up now. The choice is read from DialogResult: Ja gives
	/// Yes, Nein gives No, Einstellungen gives OK.
	/// </summary>
	public class DatensicherungHinweisForm : Form
	{
		#region Private Methoden

		private IContainer components;

		#endregion

		#region Methoden

		/// <summary>
		/// DatensicherungHinweisForm
		/// </summary>
		public DatensicherungHinweisForm()
		{
			Formular.SystemZeichenSatzSetzen(this);

			this.InitializeComponent();

			this.Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.dakotaSL
							? Properties.Resources.solratia_ag_icon : Properties.Resources.solratia_le_icon);
		}

		#endregion

		#region Vom Anwender ausgelöste Events

		/// <summary>Handles the Click event of the cmdJa control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void cmdJa_Click(object sender, EventArgs e)
		{
			// The result comes from the button's DialogResult property. All three handlers only
			// close the form.
			this.Close();
		}

		/// <summary>Handles the Click event of the cmdNein control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void cmdNein_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>Handles the Click event of the cmdEinstellungen control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void cmdEinstellungen_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Vom Programm ausgelöste Events

		/// <summary>Handles the Shown event of the DatensicherungHinweisForm control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void StammdatenHinweisForm_Shown(object sender, EventArgs e)
		{
			// The title is set on Shown, replacing the designer text. The asterisk sound draws
			// attention to the reminder.
			this.Text = FunktionenCore.ProgrammTitel;

			// Änderungsanzeige
			SystemSounds.Asterisk.Play();
		}

		#endregion

		/// <summary>Releases unmanaged resources and optionally releases managed resources.</summary>
		/// <param name="disposing">
		/// <see langword="true" /> to release both managed and unmanaged
		/// resources; <see langword="false" /> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatensicherungHinweisForm));
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.lblInfo = new C1.Win.C1SuperTooltip.C1SuperLabel();
			this.cmdEinstellungen = new System.Windows.Forms.Button();
			this.cmdNein = new System.Windows.Forms.Button();
			this.cmdJa = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// picLogo
			// 
			this.picLogo.BackColor = System.Drawing.Color.White;
			this.picLogo.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.picLogo.Image = Properties.Resources.programmInfo;
			this.picLogo.InitialImage = Properties.Resources.programmInfo;
			this.picLogo.Location = new System.Drawing.Point(9, 10);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(48, 48);
			this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picLogo.TabIndex = 69;
			this.picLogo.TabStop = false;
			// 
			// lblInfo
			// 
			this.lblInfo.BackColor = System.Drawing.Color.Transparent;
			this.lblInfo.Location = new System.Drawing.Point(61, 10);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(283, 167);
			this.lblInfo.TabIndex = 68;
			this.lblInfo.Text = resources.GetString("lblInfo.Text");
			this.lblInfo.UseMnemonic = true;
			// 
			// cmdEinstellungen
			// 
			this.cmdEinstellungen.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEinstellungen.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdEinstellungen.Location = new System.Drawing.Point(239, 183);
			this.cmdEinstellungen.Name = "cmdEinstellungen";
			this.cmdEinstellungen.Size = new System.Drawing.Size(89, 26);
			this.cmdEinstellungen.TabIndex = 67;
			this.cmdEinstellungen.Text = "&Einstellungen...";
			this.toolTip1.SetToolTip(this.cmdEinstellungen, "Die Einstellungen für die Sicherung ändern.");
			this.cmdEinstellungen.UseVisualStyleBackColor = false;
			this.cmdEinstellungen.Click += new System.EventHandler(this.cmdEinstellungen_Click);
			// 
			// cmdNein
			// 
			this.cmdNein.BackColor = System.Drawing.SystemColors.Control;
			this.cmdNein.DialogResult = System.Windows.Forms.DialogResult.No;
			this.cmdNein.Location = new System.Drawing.Point(146, 183);
			this.cmdNein.Name = "cmdNein";
			this.cmdNein.Size = new System.Drawing.Size(85, 26);
			this.cmdNein.TabIndex = 66;
			this.cmdNein.Text = "&Nein";
			this.cmdNein.UseVisualStyleBackColor = false;
			this.cmdNein.Click += new System.EventHandler(this.cmdNein_Click);
			// 
			// cmdJa
			// 
			this.cmdJa.BackColor = System.Drawing.SystemColors.Control;
			this.cmdJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.cmdJa.Location = new System.Drawing.Point(51, 183);
			this.cmdJa.Name = "cmdJa";
			this.cmdJa.Size = new System.Drawing.Size(85, 26);
			this.cmdJa.TabIndex = 65;
			this.cmdJa.Text = "&Ja";
			this.cmdJa.UseVisualStyleBackColor = false;
			this.cmdJa.Click += new System.EventHandler(this.cmdJa_Click);
			// 
			// DatensicherungHinweisForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(356, 225);
			this.Controls.Add(this.picLogo);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.cmdEinstellungen);
			this.Controls.Add(this.cmdNein);
			this.Controls.Add(this.cmdJa);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DatensicherungHinweisForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DatensicherungHinweisForm";
			this.Shown += new System.EventHandler(this.StammdatenHinweisForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.PictureBox picLogo;
		/// <summary>
		/// Public so the reminder text can be replaced from outside the form.
		/// </summary>
		public C1.Win.C1SuperTooltip.C1SuperLabel lblInfo;
		private System.Windows.Forms.Button cmdEinstellungen;
		private System.Windows.Forms.Button cmdNein;
		private System.Windows.Forms.Button cmdJa;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
