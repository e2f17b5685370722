using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Solratia.dakota.FunktionenCore;
using Solratia.dakota.Konfiguration;
using Solratia.dakota.Konstanten;
using Solratia.dakota.Properties;

using C1.Win.C1Ribbon;

using static Solratia.dakota.FunktionenCore.FunktionenCore;

namespace Solratia.dakota.Views
{
    /// <summary>
    /// Die Klasse EinstellungenForm stellt das Formular der Konfigurationseinstellungen dar.
    /// </summary>
    public partial class EinstellungenForm : Form
    {
        #region Declarations

        /// <summary>
        /// Gets or sets the topic id.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Designeransatz")]
        public int TopicId { private get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the EinstellungenForm class.
        /// </summary>
        /// <param name="proxyEinstellung">Ereignisdelegat für die Proxy-Einstellungen</param>
        public EinstellungenForm(EventHandler proxyEinstellung)
        {
            // Called before InitializeComponent, so its effect is in place before any control is
            // created.
            this.SystemZeichenSatzSetzen();
            this.InitializeComponent();

            // Every variant other than GKV gets the le icon.
            this.Icon = ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.GKV
                                ? Resources.solratia_ag_icon
                                : Resources.solratia_le_icon;

            // The proxy dialog belongs to the caller; this form only wires the button to the
            // handler passed in.
            this.cmdProxy.Click += proxyEinstellung;
        }
        #endregion
        #region Events

        /// <summary>
        /// Handles the <see cref="Form.Shown"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
        private void EinstellungenForm_Shown(object sender, EventArgs e)
        {
            // Runs on Shown, after scaling and layout, so the hidden lblSize already has the width
            // the title path must fit.
            string title = ProgrammTitel + " - Einstellungen";
            Text = ProgrammTitel + " - Einstellungen";
            if (ProgrammArgumente.Programmfunktion == ProgArg.ProgramFunction.KONFIGURATION)
            {
                // lblSize is never displayed; its font and size only serve as the measure for
                // shortening the KonfigIni path.
                title += $" {Formular.PathWithEllipsis(KonfigIni, this.lblSize.Font, this.lblSize.Size)}";
            }
            this.Text = title;
        }

        /// <summary>
        /// Handles the <see cref="Control.Click"/> event of the cmdAbbrechen control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
        private void cmdAbbrechen_Click(object sender, EventArgs e)
        {
            // DialogResult.Cancel already ends a modal display; Close also ends a modeless one.
            this.Close();
        }

        /// <summary>
        /// Handles the <see cref="Control.HelpRequested"/> event of the treeView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="hlpevent">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0165:Asynchronous methods should return a Task instead of void", Justification = "Eventhandler")]
        private void treeView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // TopicId can only be set from outside, so the opener chooses the help topic; if never
            // set it stays 0.
            this.HilfeAnzeigen(Hilfedatei, this.TopicId);
        }

        #endregion
    }
}
