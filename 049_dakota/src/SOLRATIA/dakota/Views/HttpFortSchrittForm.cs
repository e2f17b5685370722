/*
 * Small wait window that runs caller-supplied work on a BackgroundWorker and refuses to close
 * until that work finishes. The constructor attaches the caller's DoWork and RunWorkerCompleted
 * handlers. Shown starts the worker with the stored StammdatenDownloadParameter, and FormClosing
 * cancels any close while the worker is busy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solratia.dakota.Functions;
using Solratia.dakota.Properties;
using Solratia.dakota.Views;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.CommunicationCore;
using Solratia.dakota.Variante;
using DakotaGui.StammdatenDownLoad;

namespace Solratia.dakota.Views
{
	public class HttpFortSchrittForm : Form
	{
        private readonly StammdatenDownloadParameter _stammdatenDownloadParameter;

        private IContainer components;
        private BackgroundWorker bgWorker;
        private ProgressBar pgbMarquee;
        public Label lblInfo;

        #region Konstruktor

        /// <summary>
        /// Hauptformular
        /// </summary>
        public HttpFortSchrittForm(DoWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, StammdatenDownloadParameter stammdatenDownloadParameter)
		{
			Formular.SystemZeichenSatzSetzen(this);

			InitializeComponent();

			// Programmsymbol setzen
			this.Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg
							? dakota.Properties.Resources.solratia_ag_icon
							: dakota.Properties.Resources.solratia_le_icon;

			// The handlers are attached here, before Shown can call RunWorkerAsync, so the work
			// and its completion handling are in place when the worker starts.
			bgWorker.DoWork += doWorkEventHandler;
			bgWorker.RunWorkerCompleted += runWorkerCompletedEventHandler;
			_stammdatenDownloadParameter = stammdatenDownloadParameter;
        }

        #endregion

        #region Ereignisroutinen

        /// <summary>
        /// Wird beim Anzeigen des Formulars ausgelöst
        /// </summary>
        private void HttpFortSchrittForm_Shown(
			object sender,
			EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			this.Cursor = Cursors.WaitCursor;
			this.pgbMarquee.Visible = true;

			this.bgWorker.RunWorkerAsync(_stammdatenDownloadParameter);
		}

		private void HttpFortSchrittForm_FormClosing(
			object sender,
			FormClosingEventArgs e)
		{
			// IsBusy is already false when RunWorkerCompleted runs, so the caller's completion
			// handler can close the form. Any earlier close attempt is cancelled, and with
			// ControlBox off the user has no close button.
			e.Cancel = bgWorker.IsBusy;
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
			this.bgWorker = new BackgroundWorker();
			this.lblInfo = new Label();
			this.pgbMarquee = new ProgressBar();
			this.SuspendLayout();
			// 
			// bgWorker
			// 
			this.bgWorker.WorkerReportsProgress = true;
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new Point(10, 15);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(260, 13);
			this.lblInfo.TabIndex = 4;
			this.lblInfo.Text = "Dateien werden heruntergeladen. Bitte etwas Geduld.";
			// 
			// pgbMarquee
			// 
			this.pgbMarquee.Location = new Point(10, 40);
			this.pgbMarquee.MarqueeAnimationSpeed = 50;
			this.pgbMarquee.Maximum = 50;
			this.pgbMarquee.Name = "pgbMarquee";
			this.pgbMarquee.Size = new Size(290, 20);
			this.pgbMarquee.Step = 1;
			this.pgbMarquee.Style = ProgressBarStyle.Marquee;
			this.pgbMarquee.TabIndex = 3;
			// 
			// HttpFortSchrittForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new Size(314, 101);
			this.ControlBox = false;
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.pgbMarquee);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HttpFortSchrittForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Datenübertragung";
			this.FormClosing += new FormClosingEventHandler(this.HttpFortSchrittForm_FormClosing);
			this.Shown += new EventHandler(this.HttpFortSchrittForm_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
