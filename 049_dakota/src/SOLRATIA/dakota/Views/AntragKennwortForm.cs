/*
 * Collects a password with confirmation, a security question with its answer, and a print choice.
 * The constructor sets the font, builds the controls, then picks the form icon by program variant.
 * Load wires the focus, key and selection handlers and the tooltips, and Shown focuses the first
 * enabled control. Choosing the last question entry reveals a free-text question box, and a
 * rejected password keystroke can raise a brief warning tooltip.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;
using Solratia.dakota.Properties;
using Solratia.dakota.Konstanten;

namespace Solratia.dakota.Views
{
    public partial class AntragKennwortForm : Form
    {
        /// <summary>
        /// Callers can set this but only this form reads it, in the key handler, to decide whether
        /// a rejected keystroke shows a warning.
        /// </summary>
        public bool DialogModus { private get; set; }

        public AntragKennwortForm()
        {
            Formular.SystemZeichenSatzSetzen(this);

            InitializeComponent();

            //Icon-Name der Form entsprechend der verwendeten Variante setzen
            Icon = FunktionenCore.ProgrammArgumente.DakotaVariante == Variante.DakotaVariante.SOLRATIATrustCenterVariante
                       ? Resources.solratia_ag_icon
                       : Resources.solratia_le_icon;
        }

        private void AntragKennwortForm_Shown(object sender, EventArgs e)
        {
            Formular.SelectFirstEnabledControl(this);
        }

        /// <summary>
        /// Handlers are attached here, after InitializeComponent has created the controls; each
        /// GotFocus lambda calls Formular.SelectText on its own control every time that control
        /// gains focus.
        /// </summary>
        private void AntragKennwortForm_Load(object sender, EventArgs e)
        {
            txtKennwort.GotFocus += (a, b) => Formular.SelectText(txtKennwort, true);
            txtKennwort.KeyPress += KeyPressKennwortKonform;

            cboSicherheitsfrage.SelectionChangeCommitted += CboSicherheitsfrageSelectionChangeCommitted;
            cboSicherheitsfrage.GotFocus += (a, b) => Formular.SelectText(cboSicherheitsfrage, true);

            txtEigeneFrage.GotFocus += (a, b) => Formular.SelectText(txtEigeneFrage, true);

            txtAntwort.GotFocus += (a, b) => Formular.SelectText(txtAntwort, true);

            //Tooltip
            toolTip.SetToolTip(txtKennwort, "Bitte geben Sie das Kennwort an.");
            toolTip.SetToolTip(txtKennwortBestaetigen, "Bitte bestätigen Sie das Kennwort.");
            toolTip.SetToolTip(cboSicherheitsfrage, "Bitte wählen Sie eine Sicherheitsfrage aus.");
            toolTip.SetToolTip(txtEigeneFrage, "Bitte geben Sie eine Sicherheitsfrage an.");
            toolTip.SetToolTip(txtAntwort, "Bitte geben Sie die Antwort auf die Sicherheitsfrage an.");
            toolTip.SetToolTip(chkDruck,
                               "Bitte wählen Sie aus, ob Ihre eingegebenen Antragsdaten gedruckt werden sollen.");
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on a user selection, not when SelectedIndex is set
        /// in code. With five entries, picking index 4 shows txtEigeneFrage and picking 0 to 3
        /// hides it again.
        /// </summary>
        private void CboSicherheitsfrageSelectionChangeCommitted(object sender, EventArgs e)
        {
            //Eigene Eingabemöglichkeit bei letztem Eintrag
            txtEigeneFrage.Visible = cboSicherheitsfrage.SelectedIndex == cboSicherheitsfrage.Items.Count - 1;
        }

        private void KeyPressKennwortKonform(object sender, KeyPressEventArgs e)
        {
            var ctrl = (Control) sender;

            Formular.KennwortKonform(sender, e);
            // A key that KennwortKonform marks as Handled is not entered into the box; only then,
            // and only in DialogModus, does the warning appear on the sending control for 1500 ms.
            if (e.Handled && DialogModus)
            {
                string msg = "Bitte verwenden Sie keine Umlaute oder Sonderzeichen!" + Environment.NewLine +
                             " Es sind nur die Zeichen 'A'-'Z', 'a'-'z' und '0'-'9'zugelassen!";

                toolTip.Show(msg, ctrl, 1500);
            }
        }

        private void AntragKennwortForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Formular.HilfeAnzeigen(this, FunktionenCore.Hilfedatei, 1045);
        }
    }
}
