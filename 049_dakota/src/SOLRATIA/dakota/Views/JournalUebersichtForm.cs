/*
 * Window showing rich text in a C1SuperLabel whose content the caller supplies through the public
 * lblInfo. Clicking a link in that text starts its href through the shell, and F1 opens help topic
 * 1130.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Win7Pack;
using Solratia.dakota.Functions;
using Solratia.dakota.Properties;
using Solratia.dakota.Variante;

namespace Solratia.dakota.Views
{
	public class JournalUebersichtForm : Form
	{
        private IContainer components;
        /// <summary>
        /// Public so the caller can replace the designer placeholder text with its own markup and
        /// links.
        /// </summary>
        public C1SuperLabel lblInfo;

        #region Konstruktor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public JournalUebersichtForm()
		{
			Formular.SystemZeichenSatzSetzen(this);
			InitializeComponent();

			// Programmsymbol setzen
			Icon = (FunktionenCore.ProgrammArgumente.DakotaVariante == DakotaVariante.DakotaAg) ? Resources.solratia_ag_icon : Resources.solratia_le_icon;
        }

        #endregion

        #region Ereignisroutinen

        private void lblInfo_LinkClicked(object sender, C1.Win.C1SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
        {
            try
            {
                // The href is passed to Process.Start unchanged, so it may name a web address, a
                // file or a program. Any failure, such as an unknown target, is caught and shown
                // as a warning with the exception message instead of propagating.
                System.Diagnostics.Process.Start(e.HRef);
            }
            catch (Exception ex)
            {
                string sMeldung = string.Format(Konstanten.Konstante.DakotaConstant.FormatProvider, "Die Aktion kann nicht gestartet werden! {0}", ex.Message);
                MsgBox.Show(this, sMeldung, FunktionenCore.ProgrammTitel, TaskDialogCommonIcon.Warning, "Aktion ausführen", sMeldung);
            }
        }

        private void JournalUebersichtForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1130);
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
            this.lblInfo = new C1SuperLabel();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblInfo.BackColor = Color.Transparent;
            this.lblInfo.Location = new Point(10, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(396, 207);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "<b>Journal</b>";
            this.lblInfo.UseMnemonic = true;
            this.lblInfo.LinkClicked += new C1SuperLabelLinkClickedEventHandler(this.lblInfo_LinkClicked);
            // 
            // JournalUebersichtForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(417, 228);
            this.Controls.Add(this.lblInfo);
            this.Name = "JournalUebersichtForm";
            this.Text = "JournalUebersichtForm";
            this.HelpRequested += new HelpEventHandler(this.JournalUebersichtForm_HelpRequested);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
