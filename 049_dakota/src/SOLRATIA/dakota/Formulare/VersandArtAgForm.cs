/*
 * Lets the user choose how encrypted data is sent, through the communication server or by output
 * to a directory, via two public radio buttons that the caller sets and reads. The checked
 * handlers clear the other option, Shown moves focus to the checked one, and help requests open
 * the program's help file.
 */
using System;
using System.Windows.Forms;

namespace SOLRATIA.dakota.Formulare
{
    public partial class VersandArtAgForm : Form
    {
        public VersandArtAgForm()
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();

            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVarianteEnum.Ag ?
                Properties.Resources.solratia_ag_icon :
                Properties.Resources.solratia_le_icon;
        }

        public bool DialogModus { private get; set; }

        /// <summary>
        /// When the option that raised the event becomes checked, the other is cleared; the handler
        /// raised by that clearing finds its own option unchecked and changes nothing.
        /// </summary>
        private void SetzeOption(object sender)
        {
            if (sender == optKomServer)
            {
                if (optKomServer.Checked)
                {
                    optVerzeichnisAusgabe.Checked = false;
                }
            }
            else
            {
                if (optVerzeichnisAusgabe.Checked)
                {
                    optKomServer.Checked = false;
                }
            }
        }

        private void optKomServer_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        private void optVerzeichnisAusgabe_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        /// <summary>
        /// Focuses whichever option the caller pre-checked; if neither is checked, focus is left as
        /// it is.
        /// </summary>
        private void VersandArtAgForm_Shown(object sender, EventArgs e)
        {
            if (optKomServer.Checked)
            {
                optKomServer.Select();
                optKomServer.Focus();
            }
            else if (optVerzeichnisAusgabe.Checked)
            {
                optVerzeichnisAusgabe.Select();
                optVerzeichnisAusgabe.Focus();
            }
        }

        private void VersandArtAgForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Passes this form, the help file from FunktionenCore.Hilfedatei and the number 1010
            // to Formular.HilfeAnzeigen.
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1010);
        }
    }
}
