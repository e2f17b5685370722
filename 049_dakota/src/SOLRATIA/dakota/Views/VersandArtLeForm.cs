/*
 * Dialog for choosing how encrypted data is sent: direct e-mail, the default mail program, or
 * output to a directory. The three radio buttons are public, so callers can preset and read them.
 * Each CheckedChanged handler passes control to SetzeOption, which clears the other two buttons.
 * On first display, the checked option receives focus.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Solratia.dakota.Views
{
    public partial class VersandArtLeForm : Form
    {
        public bool DialogModus
        {
            private get; set;
        }

        public VersandArtLeForm()
        {
            Formular.SystemZeichenSatzSetzen(this);
            InitializeComponent();

            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.SOLRATIADak_Agentur ?
                Properties.Resources.solratia_ag_icon :
                Properties.Resources.solratia_le_icon;
        }

        private void SetzeOption(object sender)
        {
            // Acts only for the button that has just become checked. The unchecking events this
            // causes on the other buttons fall through every branch, because their Checked is
            // false.
            if (sender == optSmtp && optSmtp.Checked)
            {
                this.optMapi.Checked = false;
                this.optVerzeichnisAusgabe.Checked = false;
            }
            else if (sender == optMapi && optMapi.Checked)
            {
                this.optSmtp.Checked = false;
                this.optVerzeichnisAusgabe.Checked = false;
            }
            else if (sender == optVerzeichnisAusgabe && optVerzeichnisAusgabe.Checked)
            {
                this.optSmtp.Checked = false;
                this.optMapi.Checked = false;
            }
        }

        private void optSmtp_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        private void optMapi_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        private void optVerzeichnisAusgabe_CheckedChanged(object sender, EventArgs e)
        {
            SetzeOption(sender);
        }

        private void VersandArtLeForm_Shown(object sender, EventArgs e)
        {
            // Focuses the checked option; if none is checked, focus stays where the form put it.
            if (optSmtp.Checked) { optSmtp.Select(); }
            if (optMapi.Checked) { optMapi.Select(); }
            if (optVerzeichnisAusgabe.Checked) { optVerzeichnisAusgabe.Select(); }
        }
    }
}
